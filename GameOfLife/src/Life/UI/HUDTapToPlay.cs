/*
 * Drives a HUD panel that slides vertically between an off-screen offset of 550 and an on-screen
 * offset of 385. It shows a per-player prompt and fires a callback when tapped. StartScrollOn,
 * StartScrollOff and ForceOnScreen only change the state and the timer. UpdateTapToSpin must run
 * each frame to turn that state into a y offset and apply it with SetPos. SetPlayerName chooses
 * the prompt and also sets the Spinner and player spin flags.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Threading;
namespace GameOfLife.Life.UI
{
    public class HUDTapToPlay : Element
    {
        readonly FGTimer m_Timer;
        readonly Image m_currTabBg;
        readonly Image m_currTabPly;
        readonly Text m_text;
        /// <summary>
        /// SetNextHudMode stores this value and GetNextMode returns it; nothing else in this class
        /// reads it. It starts as kHudNormal.
        /// </summary>
        Hud.HudMode m_NextHudMode;
        int m_ScrollOffset;

        public enum TapToPlayState
        {
            kTS_OnScreen,
            kTS_OffScreen,
            kTS_ScrollOn,
            kTS_ScrollOff
        };
        TapToPlayState m_State;
        System.Action m_func;
        bool m_pressed;
        public HUDTapToPlay(Vector2 pos, Vector2 size)
            : base(pos, size)
        {
            m_ScrollOffset = 0;
            m_State = TapToPlayState.kTS_OffScreen;
            m_NextHudMode = Hud.HudMode.kHudNormal;
            m_Timer = new FGTimer();

            // The panel pieces are a black box at x 188, the HUDMid art spanning x 198 to 604, and
            // 32-wide end caps at x 170 and x 604. The tab images placed at y −60 rise above the
            // panel's top edge.
            Button box = new Button(new Vector2(188, 0), new Vector2(426, 158), Color.Black, Color.Black, "", "", "",
                                    Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center,
                                    "georgiaSmall");
            Button extra = new Button(new Vector2(198, 30), new Vector2(406, 128), Color.Black, Color.Black, "", "ui/HUDMid", "",
                                    Image.eImageStyle.normal, Text.eTextStyle.border, Text.eTextAligment.center,
                                    "funhouse_hud");
            extra.SetTextOffset(new Vector2(0, 10));

            //Special cases for languages affected by Funhouse
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "pl-PL" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ru-RU" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-TW")
            {
                // Polish, Russian and Traditional Chinese use "helvetica" with a border. Japanese,
                // Korean and Simplified Chinese use "helvetica" without one. All other cultures
                // use bordered "funhouse_hud".
                m_text = new Text(new Vector2(170, 42), new Vector2(460, 50), Color.Black, "", Text.eTextStyle.border,
                                  Text.eTextAligment.centerHV, "helvetica");
            }
            else if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ko-KR" || System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN")
            {
                m_text = new Text(new Vector2(170, 42), new Vector2(460, 50), Color.Black, "", Text.eTextStyle.normal,
                                  Text.eTextAligment.centerHV, "helvetica");
            }
            else //normal language, just normal funhouse
            {
                m_text = new Text(new Vector2(170, 42), new Vector2(460, 50), Color.Black, "", Text.eTextStyle.border,
                                  Text.eTextAligment.centerHV, "funhouse_hud");
            }

            Image left = new Image(new Vector2(170, 30), new Vector2(32, 128), "ui/HUDLeft");
            AddChild(left);
            AddChild(extra);
            AddChild(box);
            Image right = new Image(new Vector2(574 + 30, 30), new Vector2(32, 128), "ui/HUDRight");
            AddChild(right);
            m_currTabBg = new Image(new Vector2(180, -60), new Vector2(110, 110), "ui/TabBgRed", Image.eImageStyle.normal);
            AddChild(m_currTabBg);
            m_currTabPly = new Image(new Vector2(180, -60), new Vector2(110, 110), "ui/TabBob", Image.eImageStyle.normal);
            AddChild(m_currTabPly);

            AddChild(m_text);
        }

        public bool IsOnScreen()
        {
            return m_State == TapToPlayState.kTS_OnScreen;
        }
        public bool IsOffScreen()
        {
            return m_State == TapToPlayState.kTS_OffScreen;
        }
        public void SetOnClick(System.Action func)
        {
            m_func = func;
        }

        public void SetPlayerTextures(Texture2D bg, Texture2D charTex)
        {
            m_currTabBg.SetTexture(bg);
            m_currTabPly.SetTexture(charTex);
        }

        public Hud.HudMode GetNextMode()
        {
            return m_NextHudMode;
        }
        /// <summary>
        /// The fixed states pin the offset. During a scroll, the offset moves 115 per 500 timer
        /// units using integer math. For example, 250 elapsed gives 250*115/500 = 57, so scroll-on
        /// sits at 550−57 = 493 and scroll-off at 385+57 = 442. Once the timer is over, the offset
        /// takes its end value and the state settles. dt is not read.
        /// </summary>
        public void UpdateTapToSpin(int dt)
        {
            switch (m_State)
            {
                case TapToPlayState.kTS_OffScreen:
                    m_ScrollOffset = 550;
                    break;
                case TapToPlayState.kTS_OnScreen:
                    m_ScrollOffset = 385;
                    break;
                case TapToPlayState.kTS_ScrollOn:
                    if (m_Timer.isOver())
                    {
                        m_ScrollOffset = 385;
                        m_State = TapToPlayState.kTS_OnScreen;
                    }
                    else
                    {
                        m_ScrollOffset = m_Timer.elapsedTime() * 115 / 500;
                        m_ScrollOffset = 550 - m_ScrollOffset;
                    }
                    break;
                case TapToPlayState.kTS_ScrollOff:
                    if (m_Timer.isOver())
                    {
                        m_ScrollOffset = 550;
                        m_State = TapToPlayState.kTS_OffScreen;
                    }
                    else
                    {
                        m_ScrollOffset = m_Timer.elapsedTime() * 115 / 500;
                        m_ScrollOffset = 385 + m_ScrollOffset;
                    }
                    break;
            }

            // Only the y offset varies and x is always 0, so the first call replaces the pos given
            // to the constructor.
            SetPos(new Vector2(0, m_ScrollOffset));
        }
        public override void Update(int dt, GestureSample gesture, Vector2 parentPos)
        {
            // The callback fires whenever the gesture position falls inside the panel, whatever
            // the gesture type, and a null callback is skipped. Children still receive the gesture
            // through base.Update afterwards.
            if (Intersect(gesture.Position, parentPos))
            {
                if(m_func != null)
                    m_func();
            }
            base.Update(dt, gesture, parentPos);
        }
        public void SetPlayerName(Player apPlayer)
        {
            // Human players get spin turned on, except when m_isPNP is set and the player already
            // has IsTapOrSpinMessage. AI players, or a null Game, leave the spin flags untouched
            // here.
            if (!apPlayer.isAI())
            {
                if (LifeEngine.Instance.Game != null)
                {
                    if (LifeEngine.Instance.Game.m_isPNP)
                    {
                        if (!apPlayer.IsTapOrSpinMessage())
                        {
                            Spinner.Instance.SetEnable(true);
                            apPlayer.SetSpinEnabled(true);
                        }
                    }
                    else
                    {
                        Spinner.Instance.SetEnable(true);
                        apPlayer.SetSpinEnabled(true);
                    }
                }
            }

            string content;
            if (LifeEngine.Instance.Game != null)
            {
                if (LifeEngine.Instance.Game.m_isPNP)
                {
                    // With m_isPNP set, the tap-or-spin prompt needs all three conditions: player
                    // spin enabled, Spinner enabled, and the game in kStatePowerBar. Otherwise the
                    // player tap-to-play prompt is shown. Without m_isPNP, or with no Game,
                    // tap-or-spin is used.
                    string strID = (apPlayer.IsSpinEnabled() && Spinner.Instance.m_enable && LifeEngine.Instance.Game.m_currState == ModeGame.State.kStatePowerBar) ? "S_TAP_OR_SPIN" : "S_PLAYER_TAP_TO_PLAY";
                    content = Localization.Instance.GetString(strID);
                }
                else
                    content = Localization.Instance.GetString("S_TAP_OR_SPIN");
            }
            else
                content = Localization.Instance.GetString("S_TAP_OR_SPIN");

            // The literal "\\0" is a backslash followed by 0, and it is replaced with the player's
            // name.
            content = content.Replace("\\0", apPlayer.getName());
            m_text.SetText(content);
            // This call overrides the earlier SetEnable(true). It disables the spinner while it is
            // already spinning or when the player's spin is off.
            Spinner.Instance.SetEnable(apPlayer.IsSpinEnabled() && !Spinner.Instance.IsSpinning());
        }
        public void SetNextHudMode(Hud.HudMode mode)
        {
            m_NextHudMode = mode;
        }
        /// <summary>
        /// From off-screen, the scroll gets a full 500. Reversing a scroll-off part way gets only
        /// 500 minus the time already run, so 200 into a scroll-off gives a 300 scroll-on. Any
        /// other state leaves the timer as it is.
        /// </summary>
        public void StartScrollOn()
        {
            if (m_State == TapToPlayState.kTS_OffScreen)
            {
                m_Timer.start(500);
            }
            else if (m_State == TapToPlayState.kTS_ScrollOff)
            {
                m_Timer.start(500 - m_Timer.elapsedTime());
            }
            m_State = TapToPlayState.kTS_ScrollOn;
        }
        /// <summary>
        /// Mirrors StartScrollOn: a full 500 from on-screen, or the remainder when reversing a
        /// scroll-on.
        /// </summary>
        public void StartScrollOff()
        {
            if (m_State == TapToPlayState.kTS_ScrollOn)
            {
                m_Timer.start(500 - m_Timer.elapsedTime());
            }
            else if (m_State == TapToPlayState.kTS_OnScreen)
            {
                m_Timer.start(500);
            }
            m_State = TapToPlayState.kTS_ScrollOff;
        }
        /// <summary>
        /// Sets the state and offset without calling SetPos, so the panel moves only on the next
        /// UpdateTapToSpin.
        /// </summary>
        public void ForceOnScreen()
        {
            m_State = TapToPlayState.kTS_OnScreen;
            m_ScrollOffset = 385;
        }
    }
}
