/*
 * A static hub for Xbox One services. Awake sets the language and creates the user, data platform,
 * speech, process-lifetime and storage controllers. Start starts speech and process-lifetime
 * handling, and Update ticks users, the data platform and Xbox input on each frame. Start and
 * Update use the controllers without null checks, so Awake must run first. The controllers report
 * back through the *EventOccured methods, which pick a public delegate and pass it to
 * ExecuteCallback. While callbacks are held, ExecuteCallback queues them in arrival order, and
 * ResumeCallbacks replays them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LPXboxServicesManager
{
    /// <summary>
    /// This is null until Awake; LPAchievementsManager reaches it directly.
    /// </summary>
    public static LPXboxDataPlatformController dataPlatformController;
    public static LPXboxDataStorageController dataStorageController;
    public static LPXboxUsersController usersController;
    private static LPXboxGlobalSpeechController globalSpeechController;
    private static LPXboxPLMController plmController;

    /// <summary>
    /// Outside code assigns these handlers. If a handler is null when its event arrives, the event
    /// is logged and lost; it is not queued.
    /// </summary>
    public static OnXboxEventDelegate onXboxReceivedPauseEvent;
    public static OnXboxEventDelegate onXboxReceivedUnPauseEvent;
    public static OnXboxEventDelegate onXboxUserSignedIn;
    public static OnXboxEventDelegate onXboxUserDeclinedSignedIn;
    public static OnXboxEventDelegate onXboxUserNewSignInWillBeNeeded;
    public static OnXboxEventDelegate onXboxDataLoadSuccessful;
    public static OnXboxEventDelegate onXboxDataLoadErrorUnknown;
    public static OnXboxEventDelegate onXboxDataLoadErrorNoXboxLiveInfo;
    public static OnXboxEventDelegate onXboxDataLoadErrorOutOfLocalStorage;
    public static OnXboxEventDelegate onXboxControllerDisconnected;

    public static OnXboxEventDelegate onXboxUnableToLoadFromXboxLive;
    public static OnXboxEventDelegate onXboxUnableToSaveToXboxLive;



    /// <summary>
    /// SetupForNewUser clears this and SetupForOfflineMode sets it; IsInOfflineMode only reads it.
    /// </summary>
    private static bool isInOfflineMode = false;

    /// <summary>
    /// The list keeps delegates in arrival order. The same handler can appear more than once, and
    /// each entry runs on resume.
    /// </summary>
    private static List<OnXboxEventDelegate> heldCallbacks = new List<OnXboxEventDelegate>();
    private static bool isHoldingCallbacks = false;

    public enum ControllerEventType
    {
        ActiveControllerDisconnected,
    }


    public enum UserEventType
    {
        UserSignedIn,
        UserDeclinedSignIn,
        MainUserSignedOut,
    }

    public enum DataStorageEventType
    {
        DataLoadSuccessful,
        UserCanceled,
        NoXboxLiveInfo,
        OutOfLocalStorage,
        UnknownError,
    }

    public enum GlobalSpeechEventType
    {
        XboxPause,
        XboxPlay,
        XboxShowMenu,
    }

    public enum PLMEventType
    {
        Constrained,
        Unconstrained,
        Suspended,
        Resumed,
    }

    public enum NetworkEventType
    {
        UnableToSaveToXboxLive,
        UnableToLoadFromXboxLive,
    }


    public static void Awake()
    {
        LPDebugOnScreenLog.AddLog("Resolution is " + Screen.width + " x " + Screen.height, 5);
        LPDebugOnScreenLog.AddLog("Language is " + Application.systemLanguage, 5);

        SetupForLanguage(Application.systemLanguage);


        // The users controller is built first because the data platform and storage controllers
        // take it in their constructors.
        usersController = new LPXboxUsersController();
        dataPlatformController = new LPXboxDataPlatformController(usersController);
        globalSpeechController = new LPXboxGlobalSpeechController();
        plmController = new LPXboxPLMController();
        // SetupForNewUser and SetupForOfflineMode replace this field later, so other code must
        // read the field each time rather than keep the old object.
        dataStorageController = new LPXboxDataStorageController(usersController);

        LPXboxInputManager.Awake();   
    }

    public static void Start()
    {
        globalSpeechController.Start();
        plmController.Start();
    }

    public static void Update()
    {
        usersController.Update();
        dataPlatformController.Update();
        LPXboxInputManager.Update();
    }

    private static void SetupForLanguage(SystemLanguage systemLang)
    {
        // Only French, Spanish, German, Russian and Italian switch the language. Any other system
        // language makes no SwitchLanguage call.
        string languageString = null;

        if (systemLang == SystemLanguage.French)
        {
            languageString = "FR";
        }
        else if (systemLang == SystemLanguage.Spanish)
        {
            languageString = "ES";
        }
        else if (systemLang == SystemLanguage.German)
        {
            languageString = "DE";
        }
        else if (systemLang == SystemLanguage.Russian)
        {
            languageString = "RU";
        }
        else if (systemLang == SystemLanguage.Italian)
        {
            languageString = "IT";
        }

        if (languageString != null)
        {
            Language.SwitchLanguage(languageString);
        }
    }

    public static void SetupForNewUser()
    {
        isInOfflineMode = false;
        // Saved data held in memory is cleared before a fresh storage controller is built, so the
        // new user does not see the previous user's data.
        LPDataSaveController.ClearMemorySavedData();
        dataStorageController = new LPXboxDataStorageController(usersController);
    }

    public static void SetupForOfflineMode()
    {
        isInOfflineMode = true;
        // Offline mode sets saving up for no user, then rebuilds storage in the same way as
        // SetupForNewUser.
        LPDataSaveController.SetupForNoUserSaving();
        dataStorageController = new LPXboxDataStorageController(usersController);
    }

    public static bool IsInOfflineMode()
    {
        return isInOfflineMode;
    }

    public static void ShowHelpSnapMenu()
    {
		dataPlatformController.ShowHelpSnapMenu();
    }

    private static void ExecuteCallback(OnXboxEventDelegate callback, string eventTypeString)
    {
        // The null check comes before the hold check, so a missing handler is neither run nor
        // queued.
        if (callback == null)
        {
            LPDebugOnScreenLog.AddWarningLog("ExecuteCallback called with null OnXboxEventDelegate, for event type " + eventTypeString);
            return;
        }

        if (isHoldingCallbacks == false)
        {
            callback();
        }
        else
        {
            // The queue stores the delegate value from this moment. Reassigning the public field
            // later does not change what runs on resume.
            heldCallbacks.Add(callback);
        }
    }

    public static void HoldCallbacks()
    {
        if (isHoldingCallbacks == false)
        {
            LPDebugOnScreenLog.AddLog("Holding Callbacks");
            isHoldingCallbacks = true;
        }
        else
        {
            // Holds are not counted, so a single ResumeCallbacks ends any number of HoldCallbacks
            // calls.
            LPDebugOnScreenLog.AddErrorLog("HoldCallbacks() called when isHoldingCallbacks is already true");
        }
    }

    /// <summary>
    /// Stops holding, then runs the queued callbacks in the order they were queued, taking each
    /// off the queue. A callback that holds again leaves the rest queued for the next resume.
    /// </summary>
    public static void ResumeCallbacks()
    {
        if (isHoldingCallbacks == true)
        {
            LPDebugOnScreenLog.AddLog("Resuming Callbacks, Posting held callbacks: " + heldCallbacks.Count);

            isHoldingCallbacks = false;

            while (heldCallbacks.Count > 0 && isHoldingCallbacks == false)
            {
                OnXboxEventDelegate heldCallback = heldCallbacks[0];
                // The callback is taken off before it is called. One that throws is not replayed,
                // and those behind it stay in the list until a later hold and resume.
                heldCallbacks.RemoveAt(0);
                heldCallback();
            }
        }
        else
        {
            // A resume with no hold only logs; the queue is left as it is.
            LPDebugOnScreenLog.AddErrorLog("ResumeCallbacks() called when isHoldingCallbacks is already false");
        }
    }






    public static void GlobalSpeechEventOccured(GlobalSpeechEventType eventType)
    {
        // A speech pause and a menu request both raise the same pause handler.
        if (eventType == GlobalSpeechEventType.XboxPause || eventType == GlobalSpeechEventType.XboxShowMenu)
        {
            ExecuteCallback(onXboxReceivedPauseEvent, eventType.ToString());
        }
        else if (eventType == GlobalSpeechEventType.XboxPlay)
        {
            ExecuteCallback(onXboxReceivedUnPauseEvent, eventType.ToString());
        }
    }

    public static void UserEventOccured(UserEventType eventType)
    {
        if (eventType == UserEventType.UserSignedIn)
        {
            ExecuteCallback(onXboxUserSignedIn, eventType.ToString());
        }
        else if (eventType == UserEventType.UserDeclinedSignIn)
        {
            ExecuteCallback(onXboxUserDeclinedSignedIn, eventType.ToString());
        }
        else if (eventType == UserEventType.MainUserSignedOut)
        {
            ExecuteCallback(onXboxUserNewSignInWillBeNeeded, eventType.ToString());
        }
    }

    public static void DataStorageEventOccur(DataStorageEventType eventType)
    {
        LPDebugOnScreenLog.AddLog("DataStorageEventOccur: " + eventType);

        if (eventType == DataStorageEventType.DataLoadSuccessful)
        {
            ExecuteCallback(onXboxDataLoadSuccessful, eventType.ToString());
        }
        else if (eventType == DataStorageEventType.UserCanceled)
        {
            // A cancel from storage reuses the handler raised when the main user signs out, so
            // both lead to a new sign-in.
            ExecuteCallback(onXboxUserNewSignInWillBeNeeded, eventType.ToString());
        }
        else if (eventType == DataStorageEventType.NoXboxLiveInfo)
        {
            ExecuteCallback(onXboxDataLoadErrorNoXboxLiveInfo, eventType.ToString());
        }
        else if (eventType == DataStorageEventType.OutOfLocalStorage)
        {
            ExecuteCallback(onXboxDataLoadErrorOutOfLocalStorage, eventType.ToString());
        }
        else if (eventType == DataStorageEventType.UnknownError)
        {
            ExecuteCallback(onXboxDataLoadErrorUnknown, eventType.ToString());
        }
    }

    public static void PLMEventOccured(PLMEventType eventType)
    {
        // Only Constrained and Suspended raise pause. Unconstrained and Resumed raise nothing
        // here, so no unpause follows them.
        if (eventType == PLMEventType.Constrained || eventType == PLMEventType.Suspended)
        {
            ExecuteCallback(onXboxReceivedPauseEvent, eventType.ToString());
        }
    }

    public static void ControllerEventOccured(ControllerEventType eventType)
    {
        if (eventType == ControllerEventType.ActiveControllerDisconnected)
        {
            ExecuteCallback(onXboxControllerDisconnected, eventType.ToString());
        }
    }

    public static void NetworkEventOccured(NetworkEventType eventType)
    {
        // Network failures are logged as warnings before dispatch, even when their handler is
        // null.
        LPDebugOnScreenLog.AddWarningLog("NetworkEventOccured: " + eventType);

        if (eventType == NetworkEventType.UnableToSaveToXboxLive)
        {
            ExecuteCallback(onXboxUnableToSaveToXboxLive, eventType.ToString());
        }
        else if (eventType == NetworkEventType.UnableToLoadFromXboxLive)
        {
            ExecuteCallback(onXboxUnableToLoadFromXboxLive, eventType.ToString());
        }
    }
}
