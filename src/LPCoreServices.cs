/*
 * A single MonoBehaviour drives the static managers through Unity's Awake, Start and Update, and
 * it decides the target platform. The first instance to wake becomes the shared instance. It then
 * initialises achievements and data saving and, on Xbox One, Xbox services at 30 frames per
 * second. Later instances only log an error in Awake. Level-loading events hold Xbox callbacks
 * while a level loads. They release them a quarter second after loading ends, through a coroutine
 * run on the shared instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LPCoreServices : MonoBehaviour
{
    private static LPCoreServices _sharedInstance = null;

    public static LPCoreServices SharedInstance()
    {
        return _sharedInstance;
    }

    private void Awake()
    {
        if (_sharedInstance == null)
        {
            _sharedInstance = this;

            LPAchievementsManager.Awake(this);
            LPDataSaveController.Awake();

            if (LPCoreServices.IsTargetXboxOne())
            {
                LPXboxServicesManager.Awake();
                Application.targetFrameRate = 30;
            }    
        }
        else
        {
            Debug.LogError("Duplicate instance of LPCoreServices!!! Are there multiple scripts of this in the scene?", this.gameObject);
        }
    }

    private void Start()
    {
        LPForceFeedbackManager.Start();
        LPDataSaveController.Start();

        if (LPCoreServices.IsTargetXboxOne())
        {
            LPXboxServicesManager.Start();
        }
    }

    private void Update()
    {
        LPForceFeedbackManager.Update();
        LPStatTrackingManager.Update();

        if (LPCoreServices.IsTargetXboxOne())
        {
            LPXboxServicesManager.Update();
        }
    }

    public static bool IsTargetXboxOne()
    {
        // This returns a fixed false, so IsTargetConsole is false and IsTargetDesktop is true.
        // Every branch in these files that depends on IsTargetXboxOne is skipped as written.
        return false;
    }

    public static bool IsTargetConsole()
    {
        return IsTargetXboxOne();
    }

    public static bool IsTargetDesktop()
    {
        return !IsTargetConsole();
    }

    // ---------------------------------------------------------------------------------------
    // Events

    public static void WillBeginLoadingLevel()
    {
        if (LPCoreServices.IsTargetXboxOne())
        {
            LPXboxServicesManager.HoldCallbacks();
        }
    }


    public static void DidFinishLoadingLevel()
    {
        if (LPCoreServices.IsTargetXboxOne())
        {
            // The coroutine needs an LPCoreServices to have woken; if _sharedInstance is still
            // null, this call throws.
            _sharedInstance.StartCoroutine(DelayedNotifyDidFinishLoadingLevel());
        }
    }


    static IEnumerator DelayedNotifyDidFinishLoadingLevel()
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the held callbacks stay
        // queued until time runs again.
        yield return new WaitForSeconds(0.25f);
        LPXboxServicesManager.ResumeCallbacks();
    }
}
