/*
 * Drives the debug-tool gate and the ending sequence through the engine host's frame loop. Each
 * test runs on a freshly reset host whose persistent data path is a private temporary folder.
 * Dispose resets the host again, deletes that folder and puts back every static the tests can
 * change, from log and timing fields reached by reflection to vibration and the render settings.
 * The helpers hold or tap keys between frames and read the on-screen log's private item list, so
 * assertions see the lines the log keeps rather than what it draws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneObjects;

// The debug tools with the debug-mode gate in force, and the end credits from the ending
// trigger back to the title.
public class DebugAndEndingTests : IDisposable
{
    /// <summary>
    /// A new GUID in "N" form gives every test instance its own folder, so saves written by one
    /// test are never read by another; Dispose deletes it recursively.
    /// </summary>
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "debug-ending-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Field initializers run before the constructor body, so these capture the render settings as
    /// they were before EngineHost.Reset, and Dispose writes exactly those values back.
    /// </summary>
    readonly Color fogColor = RenderSettings.fogColor, ambientLight = RenderSettings.ambientLight;
    readonly float fogDensity = RenderSettings.fogDensity;

    public DebugAndEndingTests()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dataPath;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        // A renamed private field makes GetField return null and the SetValue call throw, so the
        // test fails in Dispose.
        SetStatic(typeof(LPDebugOnScreenLog), "shouldPrintToConsole", false);
        SetStatic(typeof(mainMenu), "demoChapterNumber", 0);
        SetStatic(typeof(logTracker), "timeElaspedSinceStartOfGame", 0f);
        SetStatic(typeof(logTracker), "lastTimeValueForSendPlayedAnotherMinute", 0);
        logTracker.timePlayed = 0;
        userPrefs.haveCompletedGame = false;
        userPrefs.enableVibration = true;
        // The preference flag and the force-feedback manager are reset separately, so both end
        // with vibration on.
        LPForceFeedbackManager.SetVibrationEnabled(true);
        RenderSettings.fogColor = fogColor;
        RenderSettings.fogDensity = fogDensity;
        RenderSettings.ambientLight = ambientLight;
    }

    static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    static void HoldKeys(bool down, params string[] keys)
    {
        foreach (string key in keys) Input.SetKey(key, down);
    }

    /// <summary>
    /// One frame with the key down and one with it up, so code that looks for a press and code that
    /// looks for a release each get a frame.
    /// </summary>
    static void Tap(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineHost.RunFrame();
        Input.SetKey(key, false);
        EngineHost.RunFrame();
    }

    static List<string> OnScreenLines()
    {
        // The cast expects logItems to be a List of LPDebugOnScreenLogItem; only each item's
        // logString is kept.
        var items = (List<LPDebugOnScreenLogItem>)typeof(LPDebugOnScreenLog).GetField("logItems", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return items.Select(item => item.logString).ToList();
    }

    // Holding c+h+p does not turn debug mode on, and neither c+h+y nor the debug button while
    // paused opens the debug menu; its labels and its log stay hidden. A log of its own shows a line
    // for the time given, then drops it.
    [Fact]
    public void DebugKeysAreRefusedAndTheOnScreenLogExpiresItsLine()
    {
        EngineHost.LoadLevelNow("landingSite");
        // The object stays inactive while its components are added and wired, so Unity defers
        // their Awake until SetActive(true), when every reference is already set.
        var testing = new GameObject("LPTesting");
        testing.SetActive(false);
        var logic = testing.AddComponent<LPTestingGeneralLogic>();
        logic.debugScreenLabel = Child(testing, "debugText").AddComponent<GUIText>();
        logic.upLeftDebugScreenLabel = Child(testing, "upLeftText").AddComponent<GUIText>();
        logic.fpsDebugLabel = Child(testing, "fpsText").AddComponent<GUIText>();
        logic.onScreenDebugLogger = Child(testing, "onScreenLog").AddComponent<LPDebugOnScreenLog>();
        var menu = testing.AddComponent<LPTestingMainMenuDebugMenu>();
        menu.mainDebugMenu = Child(testing, "debugMenu");
        menu.mainDebugMenu.SetActive(false);
        menu.debugButtonTemplate = Child(menu.mainDebugMenu, "template").AddComponent<UIButtonKeys>();
        Child(menu.debugButtonTemplate.gameObject, "Label").AddComponent<UILabel>();
        menu.mainMenuFirstResponder = Child(testing, "firstResponder").AddComponent<UIButtonKeys>();
        testing.SetActive(true);

        // Three seconds of holding leaves the gate time to act; the labels and logger still being
        // inactive shows the debug screen never came up.
        HoldKeys(true, "c", "h", "p");
        EngineHost.RunSeconds(3);
        Assert.False(LPTestingGeneralLogic.DebugModeIsEnabled());
        Assert.False(logic.debugScreenLabel.gameObject.activeSelf);
        Assert.False(logic.onScreenDebugLogger.gameObject.activeSelf);
        // Releasing only p leaves c and h held, so the tap of Y makes the c+h+y chord.
        Input.SetKey("p", false);
        Tap(KeyCode.Y);
        Assert.False(menu.mainDebugMenu.activeSelf);
        HoldKeys(false, "c", "h");
        // Time scale 0 is the paused state; it goes back to 1 before the log is tested.
        Time.timeScale = 0f;
        Tap(KeyCode.BackQuote);
        Assert.False(menu.mainDebugMenu.activeSelf);

        Time.timeScale = 1f;
        // A separate log object, not the one under LPTesting, is present when the line is added.
        new GameObject("consoleLog").AddComponent<LPDebugOnScreenLog>();
        LPDebugOnScreenLog.AddLog("Expiring line", 2f);
        // With 2 seconds given, 1.9 s leaves the line present and 0.2 s more (2.1 in all) has it
        // gone, bracketing the expiry within 0.1 s either side.
        EngineHost.RunSeconds(1.9f);
        Assert.Contains("Expiring line", OnScreenLines());
        EngineHost.RunSeconds(0.2f);
        Assert.DoesNotContain("Expiring line", OnScreenLines());
    }

    // The player reaching the ending trigger of the last chapter marks the game completed and
    // unlocks "survivalist"; the credits roll, and after the final scene "startOver" brings the title back,
    // with the demo setup still hiding Continue though a checkpoint saved the chapter.
    [Fact]
    public void EndingTriggerCompletesTheGameAndGoesToStartOver()
    {
        // Path prefix of the title menu's buttons, used at the end to find newGame and resumeGame.
        const string MainPanel = "/masterController/mainMenuGUI/Camera/Anchor/mainPanel/";
        endCredits ending = null;
        // Every load builds the scene; only greenland also gets the fog, two suns and the ending
        // trigger, whose endCredits component the closure keeps in ending.
        EngineHost.OnLoadLevel = name =>
        {
            StartScene.Build(name);
            if (name != "greenland") return;
            new GameObject("LPFogRenderSettings").AddComponent<LPFogRenderSettings>();
            new GameObject("SunPrimaryDay").AddComponent<Light>();
            new GameObject("SunSecondaryDay").AddComponent<Light>();
            var trigger = new GameObject("endCredits");
            trigger.AddComponent<BoxCollider>().isTrigger = true;
            trigger.AddComponent<AudioSource>();
            ending = trigger.AddComponent<endCredits>();
            ending.creditsLabel = Child(trigger, "creditsLabel");
            ending.creditsLabel.AddComponent<UILabel>();
            ending.blackBox = Child(trigger, "blackBox");
            ending.satDish = new GameObject("satDish");
            ending.satDish.AddComponent<AudioSource>();
            ending.cameraWaypoint = new GameObject("cameraWaypoint").transform;
            ending.cameraWaypoint2 = new GameObject("cameraWaypoint2").transform;
        };
        EngineHost.LoadLevelNow("start");
        EngineHost.RunFrames(3);
        // The save is made on the start level before greenland loads, so the title reached at the
        // end has a saved chapter and must still lack resumeGame.
        LPDataSaveController.SaveGameplayData(20, "lpSave.txt?tag=curChap");
        Application.LoadLevel("greenland");
        EngineHost.RunFrames(3);

        // The trigger is fired by message with the player's collider, not by physics contact.
        ending.SendMessage("OnTriggerEnter", GameObject.Find("/Player").collider);
        EngineHost.RunFrame();
        Assert.True(userPrefs.haveCompletedGame);
        Assert.True(SteamworksInterface.AchievementHasBeenUnlocked("survivalist"));
        // After 20 seconds the credits label shows; 130 more (150 in all) carry the sequence to
        // startOver.
        EngineHost.RunSeconds(20);
        Assert.True(ending.creditsLabel.activeSelf);
        Assert.Equal("Credits of the game.", ending.creditsLabel.GetComponent<UILabel>().text);

        EngineHost.RunSeconds(130);
        Assert.Equal("startOver", Application.loadedLevelName);
        Assert.True(mainMenu.showMainMenu);
        Assert.Same(GameObject.Find(MainPanel + "newGame"), UICamera.selectedObject);
        Assert.Null(GameObject.Find(MainPanel + "resumeGame"));
    }
}
