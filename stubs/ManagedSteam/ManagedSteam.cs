// Stand-in of the Steam client wrapper: no Steam client runs here. Stats keep the achievements in memory for
// the life of one Steam instance; StoreStats queues a UserAchievementStored callback for each newly unlocked
// achievement and Steam.Update() delivers the queued callbacks, as a client's callback pump does.
// The overlay calls show nothing; the user data folder is a folder under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using ManagedSteam.CallbackStructures;
using ManagedSteam.Exceptions;

namespace ManagedSteam
{
    public delegate void CallbackEvent<T>(T value);
    public delegate void ExceptionThrownDelegate(Exception e);

    public enum OverlayDialog
    {
        Friends,
    }

    public struct SteamString
    {
        public string Path;

        public SteamString(string path)
        {
            Path = path;
        }
    }

    public interface IFriends
    {
        event CallbackEvent<GameOverlayActivated> GameOverlayActivated;
        void ActivateGameOverlay(OverlayDialog dialog);
        void ActivateGameOverlayToWebPage(string url);
    }

    public interface IUser
    {
        SteamString GetUserDataFolder();
    }

    public interface IStats
    {
        event CallbackEvent<UserAchievementStored> UserAchievementStored;
        bool GetAchievement(string name, out bool achieved);
        bool SetAchievement(string name);
        bool ClearAchievement(string name);
        bool StoreStats();
    }

    public class Steam
    {
        static Steam loaded;

        public event ExceptionThrownDelegate ExceptionThrown;

        readonly Friends friends = new Friends();
        readonly User user = new User();
        readonly Stats stats;
        readonly Queue<Action> pendingCallbacks = new Queue<Action>();

        Steam()
        {
            stats = new Stats(this);
        }

        public IFriends Friends { get { return friends; } }
        public IUser User { get { return user; } }
        public IStats Stats { get { return stats; } }

        /// <summary>
        /// One instance at a time: a second call before Shutdown or ReleaseManagedResources throws.
        /// </summary>
        public static Steam Initialize()
        {
            if (loaded != null)
            {
                throw new AlreadyLoadedException("Steam is already initialized.");
            }
            loaded = new Steam();
            return loaded;
        }

        /// <summary>
        /// Delivers the callbacks queued since the last call. A handler's exception goes to
        /// ExceptionThrown when someone listens, otherwise it is thrown.
        /// </summary>
        public void Update()
        {
            while (pendingCallbacks.Count > 0)
            {
                Action callback = pendingCallbacks.Dequeue();
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    if (ExceptionThrown == null)
                    {
                        throw;
                    }
                    ExceptionThrown(e);
                }
            }
        }

        public void ReleaseManagedResources()
        {
            Shutdown();
        }

        public void Shutdown()
        {
            pendingCallbacks.Clear();
            if (loaded == this)
            {
                loaded = null;
            }
        }

        internal void QueueCallback(Action callback)
        {
            pendingCallbacks.Enqueue(callback);
        }
    }

    class Friends : IFriends
    {
        public event CallbackEvent<GameOverlayActivated> GameOverlayActivated;

        public void ActivateGameOverlay(OverlayDialog dialog)
        {
        }

        public void ActivateGameOverlayToWebPage(string url)
        {
        }
    }

    class User : IUser
    {
        public SteamString GetUserDataFolder()
        {
            string path = Path.Combine(UnityEngine.Application.persistentDataPath, "SteamUserData");
            Directory.CreateDirectory(path);
            return new SteamString(path);
        }
    }

    class Stats : IStats
    {
        readonly Steam steam;
        readonly HashSet<string> achieved = new HashSet<string>();
        readonly List<string> unlockedSinceStore = new List<string>();

        public Stats(Steam steamIn)
        {
            steam = steamIn;
        }

        public event CallbackEvent<UserAchievementStored> UserAchievementStored;

        public bool GetAchievement(string name, out bool isAchieved)
        {
            isAchieved = achieved.Contains(name);
            return true;
        }

        public bool SetAchievement(string name)
        {
            if (achieved.Add(name))
            {
                unlockedSinceStore.Add(name);
            }
            return true;
        }

        public bool ClearAchievement(string name)
        {
            achieved.Remove(name);
            unlockedSinceStore.Remove(name);
            return true;
        }

        /// <summary>
        /// Each achievement unlocked since the last store is reported once, on the next Steam.Update.
        /// </summary>
        public bool StoreStats()
        {
            foreach (string name in unlockedSinceStore)
            {
                UserAchievementStored stored = new UserAchievementStored(name);
                steam.QueueCallback(() => { if (UserAchievementStored != null) UserAchievementStored(stored); });
            }
            unlockedSinceStore.Clear();
            return true;
        }
    }
}

namespace ManagedSteam.Exceptions
{
    public class AlreadyLoadedException : Exception
    {
        public AlreadyLoadedException(string message) : base(message) { }
    }

    public class SteamInitializeFailedException : Exception
    {
        public SteamInitializeFailedException(string message) : base(message) { }
    }

    public class SteamInterfaceInitializeFailedException : Exception
    {
        public SteamInterfaceInitializeFailedException(string message) : base(message) { }
    }
}

namespace ManagedSteam.CallbackStructures
{
    public struct GameOverlayActivated
    {
        public bool Active;
    }

    /// <summary>
    /// An achievement without progress reports 0 / 0; this stand-in has no app id, so GameID is 0.
    /// </summary>
    public struct UserAchievementStored
    {
        public ulong GameID;
        public string Name;
        public uint CurrentProgress;
        public uint MaxProgress;

        public UserAchievementStored(string name)
        {
            GameID = 0;
            Name = name;
            CurrentProgress = 0;
            MaxProgress = 0;
        }
    }
}
