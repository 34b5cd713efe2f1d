// Stand-in for the parts of Microsoft.Xna.Framework.GamerServices the phone game calls: the
// dispatcher, the phone's gamer (player one's local profile, which is never signed in to Live),
// achievements and leaderboards. There is no Live service here: nobody signs in or out (SignedIn and
// SignedOut are never raised), every asynchronous call completes at once, and its End call throws
// GamerPrivilegeException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class GamerServicesDispatcher
    {
        public static void Initialize(IServiceProvider serviceProvider)
        {
        }

        public static void Update()
        {
        }
    }

    public class GameUpdateRequiredException : Exception
    {
    }

    /// <summary>
    /// A Live call that is over as soon as it is begun; its callback runs before Begin returns.
    /// </summary>
    internal sealed class LiveCall : IAsyncResult
    {
        private LiveCall(object state)
        {
            AsyncState = state;
        }

        public object AsyncState { get; }

        public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        internal static IAsyncResult Begin(AsyncCallback callback, object state)
        {
            var call = new LiveCall(state);
            callback?.Invoke(call);
            return call;
        }

        internal static Exception NotSignedIn()
        {
            return new GamerPrivilegeException("No gamer is signed in to Live.");
        }
    }

    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; internal set; }

        public IAsyncResult BeginGetProfile(AsyncCallback callback, object asyncState)
        {
            return LiveCall.Begin(callback, asyncState);
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            throw LiveCall.NotSignedIn();
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public static event EventHandler<SignedInEventArgs> SignedIn;

        public static event EventHandler<SignedOutEventArgs> SignedOut;

        /// <summary>
        /// One: the phone's profile is player one.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return PlayerIndex.One; }
        }

        /// <summary>
        /// False: the phone's profile is never signed in to Live here.
        /// </summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        /// <summary>
        /// Null, as for any gamer not signed in to Live.
        /// </summary>
        public LeaderboardWriter LeaderboardWriter
        {
            get { return null; }
        }

        public IAsyncResult BeginGetAchievements(AsyncCallback callback, object asyncState)
        {
            return LiveCall.Begin(callback, asyncState);
        }

        public AchievementCollection EndGetAchievements(IAsyncResult result)
        {
            throw LiveCall.NotSignedIn();
        }

        public IAsyncResult BeginAwardAchievement(string achievementKey, AsyncCallback callback, object asyncState)
        {
            return LiveCall.Begin(callback, asyncState);
        }

        public void EndAwardAchievement(IAsyncResult result)
        {
            throw LiveCall.NotSignedIn();
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; }
    }

    /// <summary>
    /// The gamers on this device: as on a phone, player one is the phone's own profile.
    /// </summary>
    public sealed class SignedInGamerCollection
    {
        private readonly SignedInGamer phoneGamer = new SignedInGamer("Player");

        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? phoneGamer : null; }
        }
    }

    public sealed class GamerProfile
    {
        private GamerProfile()
        {
        }

        public Stream GetGamerPicture()
        {
            return Stream.Null;
        }
    }

    public sealed class Achievement
    {
        private Achievement()
        {
        }

        public string Key { get; private set; }

        public bool IsEarned { get; private set; }
    }

    public sealed class AchievementCollection : IEnumerable<Achievement>
    {
        private readonly List<Achievement> achievements = new List<Achievement>();

        private AchievementCollection()
        {
        }

        public IEnumerator<Achievement> GetEnumerator()
        {
            return achievements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public enum LeaderboardKey
    {
        BestScoreLifeTime,
    }

    public struct LeaderboardIdentity
    {
        public LeaderboardKey Key { get; private set; }

        public static LeaderboardIdentity Create(LeaderboardKey key)
        {
            return new LeaderboardIdentity { Key = key };
        }
    }

    public sealed class LeaderboardEntry
    {
        private LeaderboardEntry()
        {
        }

        public Gamer Gamer { get; private set; }

        public long Rating { get; set; }
    }

    public sealed class LeaderboardWriter
    {
        private LeaderboardWriter()
        {
        }

        public LeaderboardEntry GetLeaderboard(LeaderboardIdentity leaderboardId)
        {
            throw LiveCall.NotSignedIn();
        }
    }

    public sealed class LeaderboardReader
    {
        private LeaderboardReader()
        {
        }

        public IEnumerable<LeaderboardEntry> Entries
        {
            get { return new LeaderboardEntry[0]; }
        }

        public bool CanPageDown
        {
            get { return false; }
        }

        public static IAsyncResult BeginRead(LeaderboardIdentity leaderboardId, Gamer pivotGamer, int pageSize, AsyncCallback callback, object asyncState)
        {
            return LiveCall.Begin(callback, asyncState);
        }

        public static LeaderboardReader EndRead(IAsyncResult result)
        {
            throw LiveCall.NotSignedIn();
        }

        public void PageDown()
        {
        }
    }
}
