/*
 * Wraps the managed Steamworks binding in one persistent Unity component and offers static helpers
 * for achievements, the user data folder and the overlay. The first instance to run Awake
 * initializes Steam, records a readable Status, survives scene loads and becomes activeInstance,
 * while later instances remove their component. Start then caches the user data path and the stats
 * interface, Update drives the binding every frame, and Cleanup releases or shuts it down once.
 * Every static helper except DebugStatusDescription checks activeInstance first, so calls made
 * before initialization or after it failed return false or null, or do nothing.
 */
using UnityEngine;
using ManagedSteam;
using ManagedSteam.Exceptions;
using System;
using ManagedSteam.CallbackStructures;

public class SteamworksInterface : MonoBehaviour
{
    /// <summary>
    /// Holds the message from the last initialization attempt and stays null until some instance's
    /// Awake runs; DebugStatusDescription returns it.
    /// </summary>
    public static string Status
    {
        get;
        private set;
    }

    /// <summary>
    /// Set only on success and cleared by Cleanup; a null value is what lets a later Awake attempt
    /// initialization again.
    /// </summary>
    public static Steam SteamInterface
    {
        get;
        private set;
    }

    public static bool SteamworksDidInitialize
    {
        get;
        private set;
    }

    /// <summary>
    /// The instance that initialized Steam; the static helpers treat it as their readiness check,
    /// and OnDestroy compares against it so only this instance cleans up.
    /// </summary>
    static SteamworksInterface activeInstance;
    public bool LogEverything = true;
    IUser user;
    /// <summary>
    /// Stats interface cached by SetupAchievements; the private achievement methods log an error
    /// and return false while it is null.
    /// </summary>
    IStats _handle;

    void Log(string logString)
    {
    }

    void Awake()
    {
        Log("SteamworksInterface - Awake");
        // A non-null SteamInterface means another instance already owns Steam, so this one takes
        // the else branch and destroys its own component.
        if (SteamInterface == null)
        {
            bool failed = false;
            try
            {
                SteamInterface = Steam.Initialize();
            }
            catch (AlreadyLoadedException e)
            {
                Status = "The native dll is already loaded, this should not happen if ReleaseManagedResources is used and Steam.Initialize() is only called once.";
                Debug.LogWarning(Status + "\n" + e.Message);
                failed = true;
            }
            catch (SteamInitializeFailedException e)
            {
                Status = "Could not initialize the native Steamworks API. This is usually caused by a missing steam_appid.txt file or if the Steam client is not running.";
                Debug.LogWarning(Status + "\n" + e.Message);
                failed = true;
            }
            catch (SteamInterfaceInitializeFailedException e)
            {
                Status = "Could not initialize the wanted versions of the Steamworks API. Make sure that you have the correct Steamworks SDK version. See the documentation for more info.";
                Debug.LogWarning(Status + "\n" + e.Message);
                failed = true;
            }
            catch (DllNotFoundException e)
            {
                Status = "Could not load a dll file. Make sure that the steam_api.dll/libsteam_api.dylib file is placed at the correct location. See the documentation for more info.";
                Debug.LogWarning(Status + "\n" + e.Message);
                failed = true;
            }
            // After any of the four caught failures the component stays alive but activeInstance
            // is not set, so the static helpers behave as uninitialized; other exception types
            // propagate out of Awake.
            if (failed)
            {
                SteamInterface = null;
            }
            else
            {
                Status = "Steamworks initialized and ready to use.";
                SteamworksDidInitialize = true;
                // Keeps the owner alive across scene loads so a scene change does not trigger
                // OnDestroy and tear down the single Steam connection.
                DontDestroyOnLoad(this);
                activeInstance = this;
                SteamInterface.ExceptionThrown += ExceptionThrown;
                SteamInterface.Friends.GameOverlayActivated += OverlayToggle;
            }
        }
        else
            Destroy(this);
    }

    void Start()
    {
        // Start runs after Awake, so success or failure is already known, and both setup calls are
        // skipped on failure.
        if (SteamInterface != null)
        {
            SetupUserInfo();
            SetupAchievements();
        }
    }

    void OverlayToggle(GameOverlayActivated value)
    {
        if (value.Active)
            Debug.Log("Overlay shown");
        else
            Debug.Log("Overlay closed");
    }

    void ExceptionThrown(Exception e)
    {
        Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    void Update()
    {
        // Lets the binding do its per-frame work; skipped when initialization failed or after
        // Cleanup.
        if (SteamInterface != null)
            SteamInterface.Update();
    }

    //If ReleaseManagedResources is not used we just crash in the editor, so we use it always when in the editor and save memory in standalone :)
    void OnDestroy()
    {
        // Duplicates destroyed in Awake never became activeInstance, so destroying them leaves the
        // shared connection untouched.
        if (activeInstance == this)
        {
            activeInstance = null;
            Cleanup();
        }
    }

    void OnApplicationQuit()
    {
        // Unity calls this before OnDestroy on quit, and the null check in Cleanup turns the later
        // call from OnDestroy into a no-op.
        Cleanup();
    }

    void Cleanup()
    {
        if (SteamInterface != null)
        {
            if (Application.isEditor)
            {
                SteamInterface.ReleaseManagedResources();
            }
            else
            {
                SteamInterface.Shutdown();
            }
            // Clearing the reference makes repeated Cleanup calls harmless and stops Update from
            // calling into a released binding.
            SteamInterface = null;
        }
    }

    public string UserPath { get; private set; }

    void SetupUserInfo()
    {
        if (SteamInterface == null)
        {
            Debug.LogError("SteamInterface is null, can't setup user");
            return;
        }
        user = SteamInterface.User;
        // UserDataFolder returns this cached value, which stays null if Start skipped setup.
        UserPath = user.GetUserDataFolder().Path;
    }

    void SetupAchievements()
    {
        if (SteamInterface == null)
        {
            Debug.LogError("SteamInterface is null, can't setup achievements");
            return;
        }
        _handle = SteamInterface.Stats;
        // Subscribed once per successful initialization; the handler only logs the name, game ID
        // and progress reported for the stored achievement.
        _handle.UserAchievementStored += UserAchievementStoredCallbackHandler;
    }

    void UserAchievementStoredCallbackHandler(UserAchievementStored value)
    {
        Debug.Log("Received data for achievement: " + value.Name + " for GameID: " + value.GameID + "\nProgress: " + value.CurrentProgress + " / " + value.MaxProgress);
    }

    bool GetAchievement(string name)
    {
        if (_handle == null)
        {
            Debug.LogError("AchievementHandle is null!");
            return false;
        }
        bool achieved = false;
        _handle.GetAchievement(name, out achieved);
        return achieved;
    }

    bool SetAchievement(string name)
    {
        if (_handle == null)
        {
            Debug.LogError("AchievementHandle is null!");
            return false;
        }
        return _handle.SetAchievement(name);
    }

    bool ClearAchievement(string name)
    {
        if (_handle == null)
        {
            Debug.LogError("AchievementHandle is null!");
            return false;
        }
        return _handle.ClearAchievement(name);
    }

    /// <summary>
    /// Whether Steamworks was initialized successfully.
    /// </summary>
    public static bool SteamworksInitializedSuccessfully()
    {
        return SteamworksDidInitialize;
    }

    /// <returns><c>true</c>, if achievement was set, <c>false</c> otherwise.</returns>
    public static bool SetAchievementToUnlocked(string achievementId)
    {
        LPDebugOnScreenLog.AddLog("SetAchievementToUnlocked: " + achievementId);
        if (activeInstance == null)
        {
            Debug.LogWarning("Can't set achievement, Steamworks uninitialized!");
            return false;
        }
        // Failure, including a null handle, yields false and is always logged, while success is
        // logged only when LogEverything is set.
        bool confirmationTrueSuccess = activeInstance.SetAchievement(achievementId);
        if (!confirmationTrueSuccess)
        {
            Debug.Log("SetAchievementToUnlocked failed for " + achievementId);
        }
        else
        {
            if (activeInstance.LogEverything) Debug.Log("SetAchievementToUnlocked succeeded for " + achievementId);
        }
        // StoreStats is called whether or not the set succeeded.
        SteamInterface.Stats.StoreStats();
        return confirmationTrueSuccess;
    }

    public static bool AchievementHasBeenUnlocked(string achievementId)
    {
        if (activeInstance == null)
        {
            Debug.LogWarning("Can't check achievement, Steamworks uninitialized!");
            return false;
        }
        bool hasAchievement = activeInstance.GetAchievement(achievementId);
        SteamInterface.Stats.StoreStats();
        return hasAchievement;
    }

    public static bool ClearAchievementBackToLocked(string achievementId)
    {
        if (activeInstance == null)
        {
            Debug.LogWarning("Can't clear achievement, Steamworks uninitialized!");
            return false;
        }
        // Same pattern as SetAchievementToUnlocked: false on failure, logging gated the same way,
        // then StoreStats regardless of outcome.
        bool success = activeInstance.ClearAchievement(achievementId);
        if (!success)
        {
            Debug.Log("SetAchievementBackToLocked failed for " + achievementId);
        }
        else
        {
            if (activeInstance.LogEverything) Debug.Log("SetAchievementBackToLocked succeeded for " + achievementId);
        }
        SteamInterface.Stats.StoreStats();

        return success;
    }

    public static string UserDataFolder()
    {
        // Null both before initialization and when it failed.
        if (activeInstance == null) 
            return null;

        return activeInstance.UserPath;
    }

    public static void ShowSteamFriendsOverlayUI()
    {
        // The overlay helpers silently do nothing while Steam is not initialized.
        if (activeInstance == null) 
            return;

        SteamInterface.Friends.ActivateGameOverlay(OverlayDialog.Friends);
    }

    public static void ShowSteamOverlayUI(OverlayDialog overlayDialogType)
    {
        if (activeInstance == null) 
            return;

        // The caller's dialog type is passed straight through.
        SteamInterface.Friends.ActivateGameOverlay(overlayDialogType);
    }

    public static void ShowSteamOverlayWithWebpage(string websiteURL)
    {
        if (activeInstance == null) 
            return;

        // The URL is forwarded unchanged.
        SteamInterface.Friends.ActivateGameOverlayToWebPage(websiteURL);
    }

    public static string DebugStatusDescription()
    {
        return Status;
    }
}
