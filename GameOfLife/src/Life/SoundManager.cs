/*
 * Holds the single shared sound state: music and effect volumes, the vibration setting, background
 * songs and short effects loaded through a ContentManager. init must run first, because it stores
 * the ContentManager, reads or seeds the music, sfx and vib settings, and leaves sound disabled
 * until SetEnable(true) is called. Effects play either fire-and-forget or as tracked instances in
 * a list that a DispatcherTimer prunes and MuteAllInstancedSounds stops. Background music switches
 * between the theme and in-game songs; m_menuMusicPlay and m_SoundMenu record which one was chosen
 * so that a MediaPlayer state change can restart the right one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;
using Microsoft;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;
using System.Windows.Threading;
using Microsoft.Devices;

namespace GameOfLife.Life
{
    public class SoundManager
    {
        /// <summary>
        /// Created once in the constructor; each Tick runs Update.
        /// </summary>
        private readonly DispatcherTimer dt;
        public static int kVibrateTime = 250;

        /// <summary>
        /// Each value maps to an asset name under sounds/ through GetSoundName.
        /// </summary>
        public enum Sounds
        {
	        eBadSound=0,
            eBeach,
	        eCarHonk,
            eCarMove,
            eCarRevving,
            eCarStop,
	        eFrontendBack,
	        eFrontendSelect,
            eGoodSound,
            eIngameMusic,
	        eLostMoney,
	        eMenuOpen,
            eMountains,
	        eNextCard,
            ePlayerChild,
	        ePlayerGetCash,
            ePlayerHoliday,
            ePlayerLoseCash,
	        ePlayerLoseJobF,
	        ePlayerLoseJobM,
	        ePlayerMarries,
	        ePlayerRetire,
	        ePlayerRetiresLoop,
	        ePlayerSchool,
	        ePlayerSued,
            ePlayerWinCompetition,
	        eSchoolFees,
	        eSpinnerClick,
            eSpinnerNumber,
	        eThemeMusic
        };

        private static SoundManager m_instance;

        /// <summary>
        /// Created on first access; the constructor is private, so this is the only way to get an
        /// instance.
        /// </summary>
        public static SoundManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SoundManager();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Music and effect volumes, which init sets to 1.0 when no setting is stored.
        /// </summary>
        public float m_SFXVolume;
        public float m_musicVolume;
        public Song song1;
        public Song song2;
        public bool m_VibrationEnable;
        /// <summary>
        /// While false, PlayCorrectBGMusic stops the music without starting another song.
        /// </summary>
        public bool m_mainMenuReached = false;

        /// <summary>
        /// Instances started by PlaySound with createInstance true. The list is accessed under a
        /// lock and pruned by Update.
        /// </summary>
        private readonly List<SoundEffectInstance> soundInstancesList = new List<SoundEffectInstance>();
        private SoundEffect m_click;
        private ContentManager m_content;
        /// <summary>
        /// True while the theme is the chosen background song, false for in-game music.
        /// </summary>
        private bool m_menuMusicPlay = false;
        private bool m_SoundEnable;
        /// <summary>
        /// Records whether menu music was the last started; the media state handler copies it back
        /// into m_menuMusicPlay.
        /// </summary>
        private bool m_SoundMenu = false;
        private bool m_SoundStartEnable = false;
        /// <summary>
        /// Music volume in X and effect volume in Y, filled by VolumeSave.
        /// </summary>
        private Vector2 tempVolume;
        /// <summary>
        /// One looped car-move instance, created by the first PlayCarSound and then reused.
        /// </summary>
        private SoundEffectInstance movingCar;

        private SoundManager()
        {
            if (dt == null)
            {
                dt = new DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 100);
                dt.Tick += Update;
                dt.Start();
            }
        }

        /// <summary>
        /// Does nothing while sound is disabled. The instance is created once, looped, using the
        /// effect volume at that moment; Update keeps its volume in step afterwards. Play is called
        /// only when the loop is not already playing, so calling this every frame does not restart
        /// it.
        /// </summary>
        public void PlayCarSound()
        {
            if (!m_SoundEnable) return;
            if (movingCar == null)
            {
                SoundEffect s = m_content.Load<SoundEffect>("sounds/car_move");
                movingCar = s.CreateInstance();
                movingCar.Volume = m_SFXVolume;
                movingCar.IsLooped = true;
                movingCar.Stop();
            }

            if (movingCar.State != SoundState.Playing)
            {
                movingCar.Play();
            }
        }

        /// <summary>
        /// The instance is only stopped, not discarded, so PlayCarSound can reuse it.
        /// </summary>
        public void StopCarSound()
        {
            if (movingCar != null && movingCar.State == SoundState.Playing)
            {
                movingCar.Stop();
            }
        }

        /// <summary>
        /// Each tick removes at most one stopped instance because of the break, so a list holding
        /// three stopped instances needs three ticks to empty. The tick also reapplies m_SFXVolume
        /// to the car loop so volume changes reach it.
        /// </summary>
        void Update(object sender, EventArgs e)
        {
            if (soundInstancesList.Count > 0)
                lock (soundInstancesList)
                    for (int i = 0; i < soundInstancesList.Count; i++)
                        if (soundInstancesList[i].State == SoundState.Stopped)
                        {
                            soundInstancesList.RemoveAt(i);
                            break;
                        }
            if (movingCar != null)
            {
                movingCar.Volume = m_SFXVolume;
            }
        }

        /// <summary>
        /// Stops only tracked instances; effects played without createInstance cannot be stopped
        /// here. Stopped instances stay in the list until Update removes them.
        /// </summary>
        public void MuteAllInstancedSounds()
        {
            lock (soundInstancesList)
                for (int i = 0; i < soundInstancesList.Count; i++)
                    soundInstancesList[i].Stop();
        }

        /// <summary>
        /// Changes only the fields; MediaPlayer.Volume is not set here. If called before any
        /// VolumeSave, both volumes become 0, because tempVolume starts as a zero vector.
        /// </summary>
        public void VolumeRestore()
        {
            m_musicVolume = tempVolume.X;
            m_SFXVolume = tempVolume.Y;
        }

        public void VolumeSave()
        {
            tempVolume = new Vector2(m_musicVolume, m_SFXVolume);
        }

        /// <summary>
        /// Must run before any method that loads content, since m_content is null until this point.
        /// Missing settings are seeded with 1.0 for both volumes and true for vibration, and the
        /// music value is applied to MediaPlayer.Volume straight away.
        /// </summary>
        public void init(ContentManager content)
        {
            m_content = content;
            m_SoundEnable = false;

            if (IsolatedStorageSettings.ApplicationSettings.Contains("music"))
            {
                m_musicVolume = (float)IsolatedStorageSettings.ApplicationSettings["music"];
                MediaPlayer.Volume = m_musicVolume;
            }
            else
            {
                m_musicVolume = 1.0f;
                MediaPlayer.Volume = m_musicVolume;
                IsolatedStorageSettings.ApplicationSettings["music"] = 1.0f;
            }

            MediaPlayer.MediaStateChanged += MediaPlayer_MediaStateChanged;

            if (IsolatedStorageSettings.ApplicationSettings.Contains("sfx"))
                m_SFXVolume = (float)IsolatedStorageSettings.ApplicationSettings["sfx"];
            else
            {
                m_SFXVolume = 1.0f;
                IsolatedStorageSettings.ApplicationSettings["sfx"] = 1.0f;
            }

            // The spinner click is loaded once here for PlayClick instead of on every call.
            m_click = m_content.Load<SoundEffect>("sounds/spinner_click");
            if (!IsolatedStorageSettings.ApplicationSettings.Contains("vib"))
            {
                m_VibrationEnable = true;
                IsolatedStorageSettings.ApplicationSettings["vib"] = true;
            }
            else
            {
                m_VibrationEnable = (bool)IsolatedStorageSettings.ApplicationSettings["vib"];
            }

            // song1 and song2 serve as the reference durations for IsIngameSong.
            song1 = m_content.Load<Song>("sounds/theme_music");
            song2 = m_content.Load<Song>("sounds/ingame_music");
        }

        /// <summary>
        /// Songs are told apart by Duration alone. The result is true when the song has the same
        /// length as either the theme or the in-game track, so any other song of equal length also
        /// counts.
        /// </summary>
        public bool IsIngameSong(Song song)
        {
            return song.Duration == song1.Duration || song.Duration == song2.Duration;
        }

        /// <summary>
        /// Acts only when the game controls the media player, playback is paused and the engine is
        /// not obscured. It re-enables sound and restores the menu choice from m_SoundMenu. If the
        /// active song is not one of the game's, the chosen background track is restarted;
        /// otherwise the paused game track resumes unless the media player popup is showing.
        /// </summary>
        private void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            if (MediaPlayer.GameHasControl && MediaPlayer.State == MediaState.Paused &&
                !LifeEngine.Instance.IsObscured)
            {
                SetEnable(true);
                m_menuMusicPlay = m_SoundMenu;
                if (!Instance.IsIngameSong(MediaPlayer.Queue.ActiveSong) && MediaPlayer.State == MediaState.Paused)
                {
                    SoundManager.Instance.SetEnable(true);

                    PlayCorrectBGMusic();
                    LifeEngine.Instance.m_musicConfirmed = false;
                }
                else
                    if (IsIngameSong(MediaPlayer.Queue.ActiveSong) &&
                        LifeEngine.Instance.IsMediaPlayerPopup() == false)
                        MediaPlayer.Resume();
            }
        }

        public void SetEnable(bool val)
        {
            m_SoundEnable = val;
        }

        public void SetStartEnable(bool val)
        {
            m_SoundStartEnable = val;
        }

        /// <summary>
        /// Stores and saves the setting at once so that it persists.
        /// </summary>
        public void SetVibrations(bool val)
        {
            m_VibrationEnable = val;
            IsolatedStorageSettings.ApplicationSettings["vib"] = val;
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        /// <summary>
        /// Reads the saved setting rather than the field; init seeds this key, so init must run
        /// first.
        /// </summary>
        public bool GetVibrations()
        {
            return (bool)IsolatedStorageSettings.ApplicationSettings["vib"];
        }

        public bool IsVib()
        {
            return m_VibrationEnable;
        }

        public bool IsEnable()
        {
            return m_SoundEnable;
        }

        public bool IsStartEnable()
        {
            return m_SoundStartEnable;
        }

        /// <summary>
        /// Skipped when vibration is off or SkipManager reports that it is skipping.
        /// </summary>
        public void Vibrate(int milisecond)
        {
            if (m_VibrationEnable && !SkipManager.Instance.IsSkipping())
            {
                VibrateController.Default.Start(TimeSpan.FromMilliseconds(milisecond));
            }
        }

        /// <summary>
        /// Applies the volume to MediaPlayer at once and saves it. SetSFXVolume only stores its
        /// value, because the effect volume is read each time a sound plays.
        /// </summary>
        public void SetMusicVolume(float val)
        {
            m_musicVolume = val;
            MediaPlayer.Volume = m_musicVolume;
            IsolatedStorageSettings.ApplicationSettings["music"] = val;
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        public void SetSFXVolume(float val)
        {
            m_SFXVolume = val;
            IsolatedStorageSettings.ApplicationSettings["sfx"] = val;
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        /// <summary>
        /// Reads the saved value; after SetMusicVolume it matches m_musicVolume.
        /// </summary>
        public float GetMusicVolume()
        {
            return (float)IsolatedStorageSettings.ApplicationSettings["music"];
        }

        public float GetSFXVolume()
        {
            return m_SFXVolume;
        }

        /// <summary>
        /// Silent while sound is disabled or skipping is active. The asset path is sounds/ plus the
        /// name from GetSoundName. With createInstance, the instance is tracked so
        /// MuteAllInstancedSounds can stop it; otherwise the effect plays once at the current
        /// effect volume, with no pitch or pan change, and cannot be stopped.
        /// </summary>
        public void PlaySound(Sounds sound, bool createInstance = false)
        {
            if (!m_SoundEnable || SkipManager.Instance.IsSkipping())
                return;

            string buffer = GetSoundName(sound);
            // ContentManager returns the cached asset for a name it has already loaded, so
            // repeated calls do not reload the file.
            SoundEffect s = m_content.Load<SoundEffect>("sounds/" + buffer);
            if (s != null)
            {
                if (createInstance)
                {
                    SoundEffectInstance instance = s.CreateInstance();
                    instance.Volume = m_SFXVolume;
                    instance.Pan = instance.Pitch = 0;
                    instance.Play();
                    lock (soundInstancesList)
                        soundInstancesList.Add(instance);
                }
                else
                {
                    s.Play(m_SFXVolume, 0f, 0f);
                }
            }
        }

        /// <summary>
        /// Starts the theme only if menu music is not already marked as playing and the game
        /// controls the media player, so calling this every frame keeps the song going instead of
        /// restarting it. The volume is reapplied in every case.
        /// </summary>
        public void PlayBackgroundMusicMenu()
        {
            if (!m_SoundEnable)
                return;

            MediaPlayer.Volume = m_musicVolume;
            if (!m_menuMusicPlay && MediaPlayer.GameHasControl)
            {
                // Stop the song
                MediaPlayer.Stop();
                // Start the song playing
                m_menuMusicPlay = true;
                m_SoundMenu = true;
                MediaPlayer.Play(m_content.Load<Song>("sounds/theme_music"));
                MediaPlayer.Volume = m_musicVolume;
                MediaPlayer.IsRepeating = true;
            }
        }

        /// <summary>
        /// Always stops the music first, and starts nothing when m_mainMenuReached is false.
        /// Otherwise m_menuMusicPlay chooses the theme (true) or the in-game song (false). The
        /// volume comes from the saved setting.
        /// </summary>
        public void PlayCorrectBGMusic()
        {
            MediaPlayer.Stop();

            if (m_mainMenuReached)
            {
                if (m_menuMusicPlay == true)
                {
                    m_menuMusicPlay = true;
                    MediaPlayer.Play(m_content.Load<Song>("sounds/theme_music"));
                    MediaPlayer.IsRepeating = true;
                }
                else
                {
                    // Start the song playing
                    m_menuMusicPlay = false;
                    MediaPlayer.Play(m_content.Load<Song>("sounds/ingame_music"));
                    MediaPlayer.IsRepeating = true;
                }
            }
            MediaPlayer.Volume = GetMusicVolume();
        }

        /// <summary>
        /// Unlike the menu version, this restarts unconditionally and clears both menu flags, so a
        /// later state change brings back in-game music.
        /// </summary>
        public void PlayBackgroundMusicIngame()
        {
            if (!m_SoundEnable)
                return;

            // Stop the song
            MediaPlayer.Stop();
            m_menuMusicPlay = false;
            m_SoundMenu = false;

            MediaPlayer.Play(m_content.Load<Song>("sounds/ingame_music"));
            MediaPlayer.IsRepeating = true;
        }

        /// <summary>
        /// Plays the click cached by init at the current effect volume.
        /// </summary>
        public void PlayClick()
        {
            if (!m_SoundEnable || SkipManager.Instance.IsSkipping())
                return;

            if (m_click != null)
            {
                m_click.Play(m_SFXVolume, 0f, 0f);
            }
        }

        /// <summary>
        /// Returns the asset name without the sounds/ prefix; a value with no case gives an empty
        /// string.
        /// </summary>
        private string GetSoundName(Sounds sound)
        {
            string buffer = "";
            switch (sound)
            {
                case Sounds.eBadSound:
                    buffer = "bad_sound"; break;
                case Sounds.eBeach:
                    buffer = "beach"; break;
                case Sounds.eCarHonk:
                    buffer = "car_honk"; break;
                case Sounds.eCarMove:
                    buffer = "car_move"; break;
                case Sounds.eCarRevving:
                    buffer = "car_revving"; break;
                case Sounds.eCarStop:
                    buffer = "car_stop"; break;
                case Sounds.eFrontendBack:
                    buffer = "frontend_back"; break;
                case Sounds.eFrontendSelect:
                    buffer = "frontend_select"; break;
                case Sounds.eGoodSound:
                    buffer = "good_sound"; break;
                case Sounds.eIngameMusic:
                    buffer = "ingame_music"; break;
                case Sounds.eLostMoney:
                    buffer = "lost_money"; break;
                case Sounds.eMenuOpen:
                    buffer = "menu_open"; break;
                case Sounds.eMountains:
                    buffer = "mountains"; break;
                case Sounds.eNextCard:
                    buffer = "next_card"; break;
                case Sounds.ePlayerGetCash:
                    buffer = "player_get_cash"; break;
                case Sounds.ePlayerHoliday:
                    buffer = "player_holiday"; break;
                case Sounds.ePlayerLoseCash:
                    buffer = "player_lose_cash"; break;
                case Sounds.ePlayerLoseJobF:
                    buffer = "player_lose_job_f"; break;
                case Sounds.ePlayerLoseJobM:
                    buffer = "player_lose_job_m"; break;
                case Sounds.ePlayerMarries:
                    buffer = "player_marries"; break;
                case Sounds.ePlayerRetire:
                    buffer = "player_retire"; break;
                case Sounds.ePlayerRetiresLoop:
                    buffer = "player_retires_loop"; break;
                case Sounds.ePlayerSchool:
                    buffer = "player_school"; break;
                case Sounds.ePlayerSued:
                    buffer = "player_sued"; break;
                case Sounds.ePlayerWinCompetition:
                    buffer = "player_win_competition"; break;
                case Sounds.eSchoolFees:
                    buffer = "school_fees"; break;
                case Sounds.eSpinnerClick:
                    buffer = "spinner_click"; break;
                case Sounds.eSpinnerNumber:
                    buffer = "spinner_number"; break;
                case Sounds.eThemeMusic:
                    buffer = "theme_music"; break;
                case Sounds.ePlayerChild:
                    buffer = "player_child"; break;
            }
            return buffer;
        }
    }
}
