/*
 * Tracks one signed-in user for the Xbox path with simulated sign-in. Methods set or clear
 * signedInUserInfo and report each change to LPXboxServicesManager.UserEventOccured, which then
 * runs or holds the matching handler. ShowSignInDialog signs no one in; it only starts a coroutine
 * that logs a prompt. Sign-in is left to SignInWithDefaultPretendUser, SignInWithPretendUserInfo
 * or SignInPretendWithNoUser. The queries return "-101" or -1 when no user is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LPXboxUsersController
{
    // ---------------------------------------------------------------------
    // Members

    LPUserInfo signedInUserInfo;


    // ---------------------------------------------------------------------
    // Public

    public LPXboxUsersController()
    {        
    }

    public void ShowSignInDialog()
    {
        // The coroutine runs on LPCoreServices' shared instance, which must exist first.
        LPCoreServices.SharedInstance().StartCoroutine(DelayedPretendSignIn());
    }

    public void SignInWithDefaultPretendUser()
    {
        SignInWithPretendUserInfo(new LPUserInfo(696, "00002", "Inferno Tester"));
    }

    public void SignInWithPretendUserInfo(LPUserInfo userInfoIn)
    {
        // An existing user is replaced without a sign-out event, and UserSignedIn is raised each
        // time.
        signedInUserInfo = userInfoIn;
        LPXboxServicesManager.UserEventOccured(LPXboxServicesManager.UserEventType.UserSignedIn);
    }

    public void SignInPretendWithNoUser()
    {
        // No user is set and the event reports a declined sign-in, so the sign-in handler does not
        // run.
        signedInUserInfo = null;
        LPXboxServicesManager.UserEventOccured(LPXboxServicesManager.UserEventType.UserDeclinedSignIn);
    }

    IEnumerator DelayedPretendSignIn()
    {
        Log("Need to select user, go to LP XB1 Tests > Users and sign in", 3f, Color.cyan);

        // The coroutine ends after this wait and changes no state.
        yield return new WaitForSeconds(0.25f);

    }

    public LPUserInfo MainUserInfo()
    {
        return signedInUserInfo;
    }


    public string MainUserId()
    {
        if (signedInUserInfo != null)
        {
            return signedInUserInfo.UID;
        }

        // With no user, this returns "-101" rather than null.
        return "-101";
    }

    public int MainUserIntId()
    {
        if (signedInUserInfo != null)
        {
            return signedInUserInfo.id;
        }

        return -1;
    }

    public bool MainUserIsSignedIn()
    {
        return signedInUserInfo != null;
    }

    public void Update()
    {
        UpdateSignOutDeferralCheck();
    }


    // ---------------------------------------------------------------------
    // Private

    private void Log(string logString, float duration = -1)
    {
        // A duration of zero or less, including the default of -1, leaves the display time to
        // AddLog's own default.
        if (duration > 0)
        {
            LPDebugOnScreenLog.AddLog("[Users]: " + logString, duration);
        }
        else
        {
            LPDebugOnScreenLog.AddLog("[Users]: " + logString);
        }
    }

    private void Log(string logString, float duration, Color color)
    {
        LPDebugOnScreenLog.AddLog("[Users]: " + logString, color, duration);
    }

    public void PretendMainUserSignedOut()
    {
        if (signedInUserInfo != null)
        {
            // Signing out is simulated as a removal (wasAdded false) of the current user's id.
            this.OnUsersChanged(signedInUserInfo.id, false);
        }
        else
        {
            LPDebug.LogWarning("Can't, signedInMainUserId is null");
        }
    }

    private void OnUsersChanged(int id, bool wasAdded)
    {
        Log("> Users List Changed [" + id.ToString() + "] [" + (wasAdded ? "Added" : "Removed") + "]\n");
        // Any change to the user list clears the main user and raises MainUserSignedOut, whatever
        // the id or wasAdded. If no user is set, only the log line is written.
        if (signedInUserInfo != null)
        {
            signedInUserInfo = null;
            LPXboxServicesManager.UserEventOccured(LPXboxServicesManager.UserEventType.MainUserSignedOut);
        }
    }

    private void OnUserSignIn(int id)
    {
        Log("> User Signed In: [" + id.ToString() + "]\n");
    }

    private void OnUserSignOut(int id)
    {
        Log("> User Signed Out: [" + id.ToString() + "]\n");
    }

    private void OnUserDisplayInfoChange(int id)
    {
        Log("> User Display Info Changed: [" + id.ToString() + "]\n");
    }

    private void UpdateSignOutDeferralCheck()
    {

    }
}
