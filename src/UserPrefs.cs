/*
 * Keeps the player's option settings in static fields shared across the game. It restores them
 * from LPDataSaveController entries keyed "lpPrefs.txt?tag=<name>", mirrors them into the
 * options-panel checkboxes, and writes them back, finishing each save with CommitSave.
 * CheckAndLoadSavedData is the one loader behind both LoadSavedData and ResetSavedDataToDefaults.
 * The brightness helpers shift scene light intensities by a platform-dependent step and use
 * isBright so a boost is applied or removed only once per change.
 */
using UnityEngine;

[System.Serializable]
public class userPrefs : MonoBehaviour
{
	static public bool invertY;
    static public bool camAutoCenter = true;
    static public bool highQuality = true;
    static public bool enableVibration = true;
    /// <summary>
    /// Stays null when no language was stored, and SaveAllPreferences then writes no language
    /// entry.
    /// </summary>
    static public string langChoice;
    static public bool brightenDark;
    static public bool haveCompletedGame;
    /// <summary>
    /// True while the light boost from UpdateBrightnessSettings is in effect; it starts false.
    /// </summary>
    static public bool isBright;
    /// <summary>
    /// Dirty flag read by SaveAllPreferences when a save is not forced; a completed save and a
    /// skipped frame both clear it.
    /// </summary>
    static public bool prefsNeedToBeSaved;

    /// <summary>
    /// When this equals Time.frameCount, SaveAllPreferences writes nothing for that frame, even
    /// when forced; the default -1 never matches because the frame count is not negative.
    /// </summary>
    static public int disablePreferenceSavingOnFrameCount = -1;


    // Add a function to allow defaults to be reset
    public static void ResetSavedDataToDefaults()
    {
        // Runs the loader with stored values ignored, so every field and checkbox gets its default
        // and langChoice becomes null; nothing is written until a later save.
        CheckAndLoadSavedData(true);
    }

    public static void LoadSavedData()
    {
        CheckAndLoadSavedData(false);
    }


    /// <summary>
    /// Finds the checkbox by absolute scene path, so it works only while the main menu hierarchy
    /// exists; a missing object only logs a warning, and the preference value is still kept.
    /// </summary>
    private static void SetCheckboxAtGameObjectPathToBoolean(string gameObjPath, bool boolVal)
    {
        GameObject checkboxObject;
        checkboxObject = GameObject.Find(gameObjPath);

        if(checkboxObject != null)
        {
            UICheckbox checkbox = checkboxObject.GetComponent("UICheckbox") as UICheckbox;
            checkbox.isChecked = boolVal;
        }
        else
        {
            Debug.LogWarning("Couldn't reset checkbox, was not found, for path: " + gameObjPath);
        }

    }

    /// <summary>
    /// Each preference follows one pattern: use the stored value when not resetting and its key
    /// exists, otherwise the default, then show it in its checkbox. For example, with
    /// resetToDefaults false and no camAutoCenter entry, camAutoCenter becomes true.
    /// </summary>
    private static void CheckAndLoadSavedData(bool resetToDefaults)
    {
        if (!resetToDefaults && LPDataSaveController.GameplayDataExists ("lpPrefs.txt?tag=invertY"))
			invertY = LPDataSaveController.LoadGameplayData <bool> ("lpPrefs.txt?tag=invertY");
		else
			invertY = false;

        SetCheckboxAtGameObjectPathToBoolean("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/invertLook", invertY);

        if (!resetToDefaults && LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=camAutoCenter"))
            camAutoCenter = LPDataSaveController.LoadGameplayData<bool>("lpPrefs.txt?tag=camAutoCenter");
        else
            camAutoCenter = true;

        SetCheckboxAtGameObjectPathToBoolean("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/cameraAutoCenter", camAutoCenter);

        // Add in support for Xbox One+ options
        if (!LPCoreServices.IsTargetXboxOne())
        {
            // Outside Xbox One, vibration is forced off and never read from storage; only the
            // quality setting is loaded and shown.
            enableVibration = false;

            if (!resetToDefaults && LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=highQuality"))
                highQuality = LPDataSaveController.LoadGameplayData<bool>("lpPrefs.txt?tag=highQuality");
            else
                highQuality = true;

            SetCheckboxAtGameObjectPathToBoolean("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/highQuality", highQuality);
        }
        else
        {
            // On Xbox One, quality is forced on and only the vibration setting is loaded and
            // shown.
            highQuality = true;

            if (!resetToDefaults && LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=enableVibration"))
                enableVibration = LPDataSaveController.LoadGameplayData<bool>("lpPrefs.txt?tag=enableVibration");
            else
                enableVibration = true;

            SetCheckboxAtGameObjectPathToBoolean("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/enableVibration", enableVibration);
        }

        if (!resetToDefaults && LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=brightenDark"))
            brightenDark = LPDataSaveController.LoadGameplayData<bool>("lpPrefs.txt?tag=brightenDark");
        else
            brightenDark = false;

        SetCheckboxAtGameObjectPathToBoolean("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/brightenDark", brightenDark);

        if (!resetToDefaults && LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=haveCompletedGame"))
            haveCompletedGame = LPDataSaveController.LoadGameplayData<bool>("lpPrefs.txt?tag=haveCompletedGame");
        else
            haveCompletedGame = false;

        // Pushes the loaded vibration choice to the feedback manager so it takes effect without a
        // save.
        UpdateFeedbackVibrationManager();

        // Special case, language won't have an "empty string" default value
        if (!resetToDefaults && LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=langChoice"))
        {
            langChoice = LPDataSaveController.LoadGameplayData<string>("lpPrefs.txt?tag=langChoice");
            // The game language changes only when a choice was stored, so a reset leaves the
            // current language active.
            Language.SwitchLanguage(langChoice);
        }
        else
        {
            // Just clear to null, so save won't ever miss setting langChoice:
            langChoice = null;
        }
    }

    private static void UpdateFeedbackVibrationManager()
    {
        LPForceFeedbackManager.SetVibrationEnabled(enableVibration);
    }

    /// <summary>
    /// Saves at once through a forced save, then re-applies vibration so a changed value takes
    /// effect immediately.
    /// </summary>
    public static void MarkSavingPrefsDirty()
    {
        prefsNeedToBeSaved = true;

        // By default, if the code ever marks the playerprefs as dirty, just
        // go ahead and save the preferences in this case
        SaveAllPreferences(true /*forceSave*/);

        // make sure changes take effect
        UpdateFeedbackVibrationManager();
    }

    // Add a generic function to save all playerprefs
    public static void SaveAllPreferences(bool forceSave)
    {
        // This check comes before forceSave, so on the disabled frame even forced saves are
        // dropped and a pending dirty flag is discarded rather than kept for later.
        if (disablePreferenceSavingOnFrameCount == Time.frameCount)
        {
            LPDebugOnScreenLog.AddLog("*** Save all preferences will not save, disabled for frame " + disablePreferenceSavingOnFrameCount);
            prefsNeedToBeSaved = false;
            return;
        }

        // Note: minimizing the number of saves to reduce I/O
        // bottleneck, so only saving on certain events
        if (forceSave || prefsNeedToBeSaved)
        {
            // All six booleans are written on every platform, including the one this platform
            // never loads.
            LPDataSaveController.SaveGameplayData<bool>(invertY, "lpPrefs.txt?tag=invertY");
            LPDataSaveController.SaveGameplayData<bool>(camAutoCenter, "lpPrefs.txt?tag=camAutoCenter");
            LPDataSaveController.SaveGameplayData<bool>(highQuality, "lpPrefs.txt?tag=highQuality");
			LPDataSaveController.SaveGameplayData<bool> (enableVibration, "lpPrefs.txt?tag=enableVibration");
			LPDataSaveController.SaveGameplayData<bool> (brightenDark, "lpPrefs.txt?tag=brightenDark");
			LPDataSaveController.SaveGameplayData<bool> (haveCompletedGame, "lpPrefs.txt?tag=haveCompletedGame");

            // Special case, langPref won't have an "empty" default
            if (langChoice != null)
                LPDataSaveController.SaveGameplayData<string>(langChoice, "lpPrefs.txt?tag=langChoice");

            LPDebugOnScreenLog.AddLog("*** Saving userPrefs, frameCount:" + Time.frameCount, 3);

            // Commit this new data save
            LPDataSaveController.CommitSave();

            prefsNeedToBeSaved = false;
        }
    }

    public static void MarkGameAsCompleted()
    {
        haveCompletedGame = true;
        SaveAllPreferences(true);
    }

    /// <summary>
    /// Step added to or taken from each sun intensity: 0.1 off console, 0.2 on console.
    /// </summary>
    public static float BrightenDarkAreasAmount()
    {
        // Note: consoles render dark areas much darker; so brighten
        // proportionally more

        if (!LPCoreServices.IsTargetConsole())
        {
            return 0.1f;
        }
        else
        {
            return 0.2f;
        }
    }

    /// <summary>
    /// Acts only when brightenDark and isBright disagree, so repeated calls with the same setting
    /// change nothing. For example, on a console a primary sun at 1.0 goes to 1.2 when turned on
    /// and back to 1.0 when turned off, provided nothing else changed it in between. Lights missing
    /// from the scene are skipped.
    /// </summary>
    public static void UpdateBrightnessSettings()
    {
        Light sunPrimaryDay = null;
        Light sunSecondaryDay = null;
        Light moonSecondaryNight = null;

        if (GameObject.Find("/SunPrimaryDay"))
            sunPrimaryDay = GameObject.Find("/SunPrimaryDay").light;
        if (GameObject.Find("/SunSecondaryDay"))
            sunSecondaryDay = GameObject.Find("/SunSecondaryDay").light;
        if (GameObject.Find("/MoonSecondaryNight"))
            moonSecondaryNight = GameObject.Find("/MoonSecondaryNight").light;


        if (brightenDark && !isBright)
        {
            if (sunPrimaryDay != null)
            {
                sunPrimaryDay.light.intensity = sunPrimaryDay.light.intensity + BrightenDarkAreasAmount();
            }
            if (sunSecondaryDay != null)
            {
                sunSecondaryDay.light.intensity = sunSecondaryDay.light.intensity + BrightenDarkAreasAmount();
            }

            if (moonSecondaryNight != null)
            {
                // The moon is set to a fixed value rather than offset, so its earlier intensity is
                // not restored; turning off sets 0.8.
                moonSecondaryNight.light.intensity = 2.8f;
            }

            isBright = true;
        }
        else if (!brightenDark && isBright)
        {
            if (sunPrimaryDay != null)
            {
                sunPrimaryDay.light.intensity = sunPrimaryDay.light.intensity - BrightenDarkAreasAmount();
            }
            if (sunSecondaryDay != null)
            {
                sunSecondaryDay.light.intensity = sunSecondaryDay.light.intensity - BrightenDarkAreasAmount();
            }

            if (moonSecondaryNight != null)
            {
                moonSecondaryNight.light.intensity = 0.8f;
            }

            isBright = false;
        }
    }
}
