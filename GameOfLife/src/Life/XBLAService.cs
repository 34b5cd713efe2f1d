/*
 * Singleton that keeps a local achievement table, a won-games counter and a saved score, and talks
 * to Xbox Live gamer services for achievements and the lifetime leaderboard. The constructor
 * restores state from three isolated-storage files. Initialize hooks the sign-in events and
 * creates the award timer. Update, called from the game loop, pumps the gamer-services dispatcher
 * and sends queued achievement keys one at a time as the timer allows. Remote calls are
 * asynchronous: their callbacks rewrite m_achievements or m_leaderboards and move m_state, which
 * callers poll with GetState and clear with ResetState.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace GameOfLife.Life
{
    public class XBLAService
    {
        /// <summary>
        /// Order matters, because GetAchiStringID numbers the localized titles by each member's
        /// position.
        /// </summary>
        public enum AchievementId
        {
            LivingTheLife,
            VarietIsTheSpiceOfLife,
            FamilyValues,
            GoldPlated,
            DontBlameMe,
            TopOfTheWorld,
            MVP,
            MoneyMoneyMoney,
            InItToWinIt,
            OnPatrol,
            LifetimeAchievement
        };

        /// <summary>
        /// Only Initialize, ResetState, SetState and DeactivateXBLA ever put m_state back to ready.
        /// Callbacks and failures move it among the other values.
        /// </summary>
        public enum XBLState
        {
            ready,
            waiting,
            comleted,
            update,
            error
        };

        // Singleton
        public static XBLAService Instance
        {
            // The single instance is created on first access, and because the constructor reads
            // storage, that first access does file I/O.
            get
            {
                if (instance == null)
                    instance = new XBLAService();

                return instance;
            }
        }

        // constructor
        XBLAService()
        {
            m_gamesWon = 0;
            m_isLoged = false;
            m_achievementsUnlockQueue = new Queue<string>();

            // init Achievements dictionary
            m_achievements = new Dictionary<string, bool>();

            // if the files exists, read it
            using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // The won-games file holds a single Int32. A missing or unreadable file leaves the
                // count at zero.
                if (isf.FileExists("xbl_gameswon.dat"))
                {
                    try
                    {
                        using (var stream = isf.OpenFile("xbl_gameswon.dat", FileMode.Open))
                        {
                            BinaryReader reader = new BinaryReader(stream);
                            m_gamesWon = reader.ReadInt32();
                        }
                    }
                    catch
                    {
                        // Fail silently...
                    }
                }

                // achievements.dat is an Int32 count followed by that many string/bool pairs, the
                // layout SaveAchievements writes. A read failure keeps the pairs read before it
                // and skips the defaults, which are used only when the file is absent.
                if (isf.FileExists("achievements.dat"))
                {
                    try
                    {
                        using (var stream = isf.OpenFile("achievements.dat", FileMode.Open))
                        {
                            BinaryReader reader = new BinaryReader(stream);
                            int count = reader.ReadInt32();

                            for (int i = 0; i < count; i++)
                            {
                                // Arguments evaluate left to right, so the key string is read
                                // before its flag. A duplicate key makes Add throw and ends the
                                // read.
                                m_achievements.Add(reader.ReadString(), reader.ReadBoolean());
                            }

                            // Queuing every earned key means awards already accepted remotely are
                            // sent again too, and Update drains them one per timer period.
                            foreach (KeyValuePair<string, bool> pair in m_achievements)
                                if (pair.Value)
                                    m_achievementsUnlockQueue.Enqueue(pair.Key);
                        }
                    }
                    catch
                    {
                        // silently fail
                    }
                }
                else
                {
                    // Filling the Achievement dictionary by default
                    m_achievements.Add(GetAchievementKeyName(AchievementId.DontBlameMe), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.FamilyValues), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.GoldPlated), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.InItToWinIt), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.LifetimeAchievement), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.LivingTheLife), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.MoneyMoneyMoney), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.MVP), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.OnPatrol), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.TopOfTheWorld), false);
                    m_achievements.Add(GetAchievementKeyName(AchievementId.VarietIsTheSpiceOfLife), false);
                }

                // m_isLoged is still false here, so WriteLeaderboard takes its local branch and
                // rewrites this same file with the score just read.
                if (isf.FileExists("xbl_leaderboard.dat"))
                {
                    try
                    {
                        using (var stream = isf.OpenFile("xbl_leaderboard.dat", FileMode.Open))
                        {
                            BinaryReader reader = new BinaryReader(stream);
                            int score = reader.ReadInt32();

                            WriteLeaderboard(score);
                        }
                    }
                    catch
                    {
                        //fail silently
                    }
                }
            }// end using
        }

        public string GetAchiStringID(AchievementId _id)
        {
            // Titles are numbered from 1 by enum position: LivingTheLife (0) gives S_ACH1_TITLE
            // and LifetimeAchievement (10) gives S_ACH11_TITLE.
            int achiNum = (int)_id + 1;
            string key = "S_ACH%_TITLE";
            key = key.Replace("%", achiNum.ToString());
            return Localization.Instance.GetString( key );
        }

        public void AddGameWon()
        {
            ++m_gamesWon;

            // The test is equality, so only the tenth win triggers the unlock and later wins just
            // keep counting.
            if (m_gamesWon == 10)
                UnlockAchievement(AchievementId.LifetimeAchievement);

            // CreateFile overwrites the file with the new Int32 count that the constructor reads
            // back.
            using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (var stream = isf.CreateFile("xbl_gameswon.dat"))
                {
                    BinaryWriter writer = new BinaryWriter(stream);
                    writer.Write(m_gamesWon);
                    writer.Close();
                }
            }
        }

        public void Initialize(AppServiceProvider Services)
        {
            try
            {
                // This is set first, so a GameUpdateRequiredException from the dispatcher leaves
                // the state at update rather than ready.
                m_state = XBLState.ready;
                // Initialize the GamerServices library.
                GamerServicesDispatcher.Initialize(Services);
                // We don't actually need to do anything about the signed in gamer 
                // and signed out gamer, we just need to subscribe to the SignIn and SignOut events so we know what's going on.
                SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
                // The handlers are attached only if the dispatcher initialized. Without them
                // m_isLoged never becomes true, and Update returns before it reaches m_timer.
                SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);

                // The timer used to deal with the delay between 2 asynchronous calls of AwardAchievement
                m_timer = new FGTimer();
            }
            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
        }

        public void SaveAchievements()
        {
            using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // FileMode.Create truncates any earlier file. The layout matches the constructor's
                // reader: an Int32 count, then a key string and a flag per entry.
                using (var stream = isf.OpenFile("achievements.dat", FileMode.Create))
                {
                    BinaryWriter writer = new BinaryWriter(stream);
                    writer.Write(m_achievements.Count);

                    foreach (KeyValuePair<string, bool> pair in m_achievements)
                    {
                        writer.Write(pair.Key);
                        writer.Write(pair.Value);
                    }

                    writer.Close();
                }
            }
        }

        private void SynchroAchievementsCallback(IAsyncResult result)
        {
            // The gamer passed as state to BeginGetAchievements comes back here. Any other state
            // object leaves m_state unchanged.
            var machine = result.AsyncState as SignedInGamer;

            try
            {
                //this is a bit extreme, but it's safer:
                //the goal is to synchronise the m_achievements list with those that are locked / unlocked remotely

                if (machine != null)
                {
                    try
                    {
                        AchievementCollection achievements = machine.EndGetAchievements(result);
                        // The table is cleared and refilled from the remote collection, so its
                        // keys become the remote keys and entries known only locally are dropped.
                        m_achievements.Clear();

                        foreach (var ach in achievements)
                        {
                            m_achievements.Add(ach.Key, ach.IsEarned);
                        }

                        m_state = XBLState.comleted;

                    }
                    catch (GameUpdateRequiredException)
                    {
                        m_state = XBLState.update;
                    }
                    catch
                    {
                        // Any other failure, including one from EndGetAchievements, sets the state
                        // to error, and the table may already be cleared or only partly refilled.
                        m_state = XBLState.error;
                    }
                }
            }

            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
        }

        private void SynchronizeAchievements()
        {
            // Unlike StartGetAchievements, this leaves m_state as it is until the callback sets
            // it.
            SignedInGamer machine = Gamer.SignedInGamers[PlayerIndex.One];
            try
            {
                machine.BeginGetAchievements(new AsyncCallback(SynchroAchievementsCallback), machine);
            }
            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
        }

        // When the gamer signs in to Live, we initialize the leaderboard
        // and synchronize the achievements
        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // Only a Live sign-in counts, and any other sign-in leaves m_isLoged false.
            if (e.Gamer.IsSignedInToLive)
            {
                m_isLoged = true;
                // With m_isLoged now true, InitLeaderboard writes a zero score to the remote
                // leaderboard. In trial or when deactivated, that zero goes to the local file
                // instead.
                InitLeaderboard();
                SynchronizeAchievements();
            }
        }

        // When player one signs out, queued awards wait until the next sign-in
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (e.Gamer.PlayerIndex == PlayerIndex.One)
                m_isLoged = false;
        }

        public XBLState GetState()
        {
            return m_state;
        }

        public void SetState(XBLState state)
        {
            m_state = state;
        }

        public void StartGetAchievements()
        {
            // The state is set before the guards, so when the player is not signed in or the
            // service is deactivated, m_state stays at waiting until something else changes it.
            m_state = XBLState.waiting;

            if (!m_isLoged || m_deactivated)
                return;

            SignedInGamer machine = Gamer.SignedInGamers[PlayerIndex.One];

            try
            {
                machine.BeginGetAchievements(new AsyncCallback(GetAchievementsCallback), machine);
            }
            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
        }

        public void CheckUpdate()
        {
            try
            {
                SignedInGamer machine = Gamer.SignedInGamers[PlayerIndex.One];
                // The callback is null: the call is made only so that GameUpdateRequiredException
                // can surface, and its result is never ended.
                machine.BeginGetAchievements(null, machine);
            }
            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
        }

        private void GetAchievementsCallback(IAsyncResult result)
        {
            var machine = result.AsyncState as SignedInGamer;

            //this is a bit extreme, but it's safer:
            //the goal is to synchronise the m_achievements list with those that are locked / unlocked remotely

            // If a gamer was signed in
            if (machine != null)
            {
                try
                {
                    // Get an achievement collection.
                    AchievementCollection achievements = machine.EndGetAchievements(result);
                    // This is the same replace-all refresh as SynchroAchievementsCallback.
                    m_achievements.Clear();

                    foreach (var ach in achievements)
                    {
                        m_achievements.Add(ach.Key, ach.IsEarned);
                    }

                    m_state = XBLState.comleted;

                }
                catch (GameUpdateRequiredException)
                {
                    m_state = XBLState.update;
                }
                catch
                {
                    m_state = XBLState.error;
                }
            }
        }

        public Dictionary<string, bool> GetAchievements()
        {
            // Returns the live dictionary, so callers see later refreshes and any change they make
            // alters the service's own table.
            return m_achievements;
        }

        public void UnlockAchievement(AchievementId id)
        {
            // Trial mode drops the unlock entirely, so nothing is queued or recorded.
            if (Guide.IsTrialMode)
              return;

            // The key is queued on every call, even for an achievement already earned, so repeats
            // are sent again by Update.
            m_achievementsUnlockQueue.Enqueue(GetAchievementKeyName(id));
            // The indexer needs the key to exist in m_achievements, whether from the defaults, the
            // saved file or a remote refresh; a missing key throws KeyNotFoundException.
            if (!m_achievements[GetAchievementKeyName(id)])
            {
                // Only a first unlock flips the local flag and passes the localized title to
                // UnlockNonXBLAAchi, on LifeEngine's Game or EndGame depending on which page type
                // the root frame shows.
                m_achievements[GetAchievementKeyName(id)] = true;

                // Log non XBLA
                if (((App)App.Current).RootFrame.Content is ModeGame)
                    LifeEngine.Instance.Game.UnlockNonXBLAAchi(GetAchiStringID(id));
                else if (((App)App.Current).RootFrame.Content is ModeEndgame)
                    LifeEngine.Instance.EndGame.UnlockNonXBLAAchi(GetAchiStringID(id));
            }
        }

        public void StartUnlockAchievement(string key)
        {
            // The timer restarts before the request, so Update waits a full period before the next
            // key even if the request fails with GameUpdateRequiredException.
            m_timer.start(10000);
            SignedInGamer machine = Gamer.SignedInGamers[PlayerIndex.One];

            try
            {
                machine.BeginAwardAchievement(key, new AsyncCallback(AwardAchievementCallback), machine);
            }
            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
        }

        private void AwardAchievementCallback(IAsyncResult result)
        {
            var machine = result.AsyncState as SignedInGamer;

            // If a gamer was signed in
            if (machine != null)
            {
                try
                {
                    // Only the update-required failure changes m_state, and other failures leave
                    // it as it was.
                    machine.EndAwardAchievement(result);
                }
                catch (GameUpdateRequiredException)
                {
                    m_state = XBLState.update;
                }
                catch
                {
                    // the award is sent again at the next start from the saved achievements
                }
                return;
            }
        }

        private string GetAchievementKeyName(AchievementId id)
        {
            switch (id)
            {
                case AchievementId.DontBlameMe:
                    return "DontBlameMe";
                case AchievementId.FamilyValues:
                    return "FamilyValues";
                case AchievementId.GoldPlated:
                    return "GoldPlated";
                case AchievementId.InItToWinIt:
                    return "InItToWinIt";
                case AchievementId.LifetimeAchievement:
                    return "LifetimeAchievement";
                case AchievementId.LivingTheLife:
                    return "LivingTheLife";
                case AchievementId.MoneyMoneyMoney:
                    return "MoneyMoneyMoney";
                case AchievementId.MVP:
                    return "MVP";
                case AchievementId.OnPatrol:
                    return "OnPatrol";
                case AchievementId.TopOfTheWorld:
                    return "TopOfTheWorld";
                // This id maps to VarietyIsTheSpiceOfLife, so its stored and sent key differs from
                // the enum member's name.
                case AchievementId.VarietIsTheSpiceOfLife:
                    return "VarietyIsTheSpiceOfLife";
                // Every enum member has a case, so this branch is reached only by an integer cast
                // to a value outside the enum.
                default:
                    return "";
            }
        }

        public bool IsTrial()
        {
            // Trial status here comes from LifeEngine, while UnlockAchievement checks
            // Guide.IsTrialMode directly.
            return LifeEngine.Instance.IsTrialMode;
        }

        public void InitLeaderboard()
        {
            WriteLeaderboard(0);
        }

        #region Affichage Leaderboard
        public void StartReadLeaderboard()
        {
            SignedInGamer machine = Gamer.SignedInGamers[PlayerIndex.One];
            LeaderboardIdentity id = LeaderboardIdentity.Create(LeaderboardKey.BestScoreLifeTime);
            m_state = XBLState.waiting;

            try
            {
                // This asks for a page of 10 entries. Any failure other than update-required is
                // swallowed and leaves m_state at waiting.
                LeaderboardReader.BeginRead(id, machine, 10, LeaderboardReadCallback, machine);
            }
            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
            catch (Exception)
            {
            }
        }

        private void LeaderboardReadCallback(IAsyncResult result)
        {
            var machine = result.AsyncState as SignedInGamer;

            // With no network the read result is never ended and the state becomes error.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                m_state = XBLState.error;
                return;
            }

            if (machine != null && machine.IsSignedInToLive)
            {
                try
                {
                    LeaderboardReader reader = LeaderboardReader.EndRead(result);

                    // Ranks follow the order of entries in the page, counting from 1, and advance
                    // only for entries built without an exception.
                    int i = 1;

                    // using local list to handle outside inner of BeginInvoke
                    ObservableCollection<XBLeaderboardItem> l_tempLeaderboards = new ObservableCollection<XBLeaderboardItem>();

                    foreach (LeaderboardEntry entry in reader.Entries) // Each page of the score
                    {
                        {
                            try
                            {
                                // XNA bug requestion rating in catch formula (bug can happen with empty leaderboard)
                                long testBugXNA = entry.Rating;

                                XBLeaderboardItem item = new XBLeaderboardItem();
                                item.name = entry.Gamer.Gamertag;
                                // Rating is a long and is narrowed to int before it is formatted.
                                item.score = ModeChoosePlayer.getMoneyString( (int)entry.Rating );
                                item.rank = i;
                                i++;

                                try
                                {
                                    item.startDownloadingAvatar(entry.Gamer);
                                }
                                catch
                                {
                                    // on winphone it is not possible to retrieved avatar !!!
                                }

                                l_tempLeaderboards.Add(item);
                                
                            }
                            catch
                            {
                                // A failed entry is skipped and the loop goes on, and the error
                                // set here is replaced by comleted once the loop ends.
                                m_state = XBLState.error;
                            }
                        }
                    }

                    // Thread Thread_UI
                    Deployment.Current.Dispatcher.BeginInvoke(delegate()
                    {
                        // inserting value back
                        m_leaderboards.Clear();
                        // ObservableCollection raises change events, and filling it inside the
                        // dispatched delegate keeps those events on the UI thread.
                        foreach (var item in l_tempLeaderboards)
                            m_leaderboards.Add(item);
                    });



                    // PageDown is called but the new page is never read, so only the first 10 rows
                    // show up.
                    if (reader.CanPageDown)
                        reader.PageDown();
                    // This is set at once, while the dispatched refill may not have run yet, so a
                    // caller that sees comleted can still find the old rows briefly.
                    m_state = XBLState.comleted;

                }
                catch (GameUpdateRequiredException)
                {
                    m_state = XBLState.update;
                }
                catch
                {
                    m_state = XBLState.error;
                }
        }

        else
        {
            // "You currently need to be signed into Xbox Live to post scores to a leaderboard."
            m_state = XBLState.error;
        }
    }

    public void ResetState()
    {
        m_state = XBLState.ready;
    }

    public ObservableCollection<XBLeaderboardItem> GetLeaderboards()
    {
        // This is the live collection that the leaderboard callback updates in place.
        return m_leaderboards;
    }

    public void WriteLeaderboard(int score)
    {
        // Xbla
        if (m_isLoged && !IsTrial() && !m_deactivated)
        {
            // Gather information about signed in gamer.
            SignedInGamer machine = Gamer.SignedInGamers[PlayerIndex.One];

            // Select the leaderboard which stores the lifetime score.
            LeaderboardIdentity id = LeaderboardIdentity.Create(LeaderboardKey.BestScoreLifeTime);

            // Write the score.
            LeaderboardEntry lb = machine.LeaderboardWriter.GetLeaderboard(id);
            // Setting Rating on the writer's entry is the whole remote write, and the method
            // returns without touching the local file.
            lb.Rating = score;
            return;
        }

        // On sauvegarde le niveau d'argent en local
        // It works only in case of trial, otherwise, it erases leaderboard (bug from XNA)
        using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
        {
            // This branch runs when the player is signed out, in trial, or the service is
            // deactivated. The single Int32 written here is what the constructor reads and passes
            // back through WriteLeaderboard on the next start.
            using (var stream = isf.CreateFile("xbl_leaderboard.dat"))
            {
                BinaryWriter writer = new BinaryWriter(stream);
                writer.Write(score);
                writer.Close();
            }
        }
    }
    #endregion

    // called in the update loop
    public void Update()
    {
        // Trial or deactivated mode skips everything, including the dispatcher pump.
        if (m_deactivated == false && !IsTrial())
        {
            try
            {
                // The dispatcher is pumped before the sign-in check, so it runs on every active
                // update even while the player is signed out.
                GamerServicesDispatcher.Update();

                if (!m_isLoged)
                    return;

                // At most one key goes out per call, and only once the timer started by the
                // previous send has run out.
                if (m_achievementsUnlockQueue.Count > 0 && m_timer.isOver())
                    StartUnlockAchievement(m_achievementsUnlockQueue.Dequeue());
            }
            catch (GameUpdateRequiredException)
            {
                m_state = XBLState.update;
            }
        }
    }

    internal void DeactivateXBLA()
    {
        // After this, Update, StartGetAchievements and the remote branch of WriteLeaderboard all
        // skip Live. m_deactivated is public, so other code can also set it.
        m_deactivated = true;
        ResetState();
    }



    static XBLAService instance;

    /// <summary>
    /// readonly fixes only the reference, and each remote refresh replaces its contents.
    /// </summary>
    readonly Dictionary<string, bool> m_achievements;
    public ObservableCollection<XBLeaderboardItem> m_leaderboards = new ObservableCollection<XBLeaderboardItem>();
    XBLState m_state;
    public bool m_deactivated = false;
    private int m_gamesWon;
    private bool initialized = false;

    /// <summary>
    /// Holds keys waiting to be sent to Live, filled by UnlockAchievement and by the constructor
    /// from saved earned flags.
    /// </summary>
    readonly Queue<string> m_achievementsUnlockQueue = new Queue<string>();
    bool m_isLoged = false;
    /// <summary>
    /// The timer is null until Initialize runs, and Update uses it to space award requests.
    /// </summary>
    FGTimer m_timer;
    bool m_isTrialMode;
}
}
