using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The start scene the start example builds, run from the program's start: the title menu,
// a chapter's start, options, language, quit, the pause menu in a chapter and the return to the title.
public class StartSceneTests : IDisposable
{
    const string Anchor = "/masterController/mainMenuGUI/Camera/Anchor/";
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "start-scene-" + Guid.NewGuid().ToString("N"));

    public StartSceneTests()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dataPath;
        RestoreStatics();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        RestoreStatics();
        // logTracker's tables come back to a new game's by loading from the (now empty) save folder.
        new GameObject("logTracker").AddComponent<logTracker>();
        logTracker.LoadSavedData();
        EngineHost.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    /// <summary>
    /// The scripts' statics outlive EngineHost.Reset (those holding objects read as null once the objects
    /// are gone): put back the ones these jobs change, as a new run of the program has them.
    /// </summary>
    static void RestoreStatics()
    {
        mainMenu.showMainMenu = mainMenu.levelStart = mainMenu.sceneStart = true;
        pauseMenu.showMenu = false;
        logTracker.curChap = logTracker.itemNo = 0;
        characterDamage.isDead = false;
        inventory.canUseArm = inventory.headlampAllowed = true;
        inventory.disableArm = false;
        typeof(checkPoint).GetField("_checkPointUnlockTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
        typeof(mainMenu).GetField("demoChapterNumber", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        userPrefs.invertY = userPrefs.brightenDark = userPrefs.isBright = userPrefs.haveCompletedGame = userPrefs.prefsNeedToBeSaved = false;
        userPrefs.camAutoCenter = userPrefs.highQuality = userPrefs.enableVibration = true;
        userPrefs.langChoice = null;
        LPForceFeedbackManager.SetVibrationEnabled(true);
        Language.SwitchLanguage("EN");
        LPXboxServicesManager.usersController = null;
        AudioListener.volume = 1f;
        Screen.lockCursor = false;
    }

    /// <summary>The program's start: the "start" scene loads as the first scene, then a few frames run.</summary>
    static void StartProgram()
    {
        EngineHost.OnLoadLevel = StartScene.Build;
        EngineHost.LoadLevelNow("start");
        EngineHost.RunFrames(3);
    }

    /// <summary>Quits, then starts the program again on the same saved data.</summary>
    static void QuitAndRestart()
    {
        Press("mainPanel/quit");
        Assert.True(EngineHost.QuitRequested);
        EngineHost.Reset();
        RestoreStatics();
        StartProgram();
    }

    static GameObject Menu(string path) { return GameObject.Find(Anchor + path); }
    static void Press(string path) { UICamera.Press(Menu(path)); EngineHost.RunFrame(); }
    static string Label(string path) { return GameObject.Find(Anchor + path + "/Label").GetComponent<UILabel>().text; }
    static bool Checked(string option) { return Menu("optionsPanel/" + option).GetComponent<UICheckbox>().isChecked; }

    static void StartDemoChapter()
    {
        Press("mainPanel/newGame");
        Press("newGamePanel/8");
        EngineHost.RunSeconds(6);
    }

    static void Escape()
    {
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.RunFrame();
        Input.SetKey(KeyCode.Escape, false);
        EngineHost.RunFrames(2);
    }

    // The saved logs load; the demo setup keeps Continue hidden though a chapter is saved; New Game is selected.
    [Fact]
    public void TitleMenuComesUpWithNewGameSelected()
    {
        LPDataSaveController.SaveGameplayData(3, "lpSave.txt?tag=curChap");
        LPDataSaveController.SaveGameplayDataStrings(new[] { "missionlog2_1" }, "lpSave.txt?tag=colLogs");
        LPDataSaveController.SaveGameplayDataInts(new[] { 2 }, "lpSave.txt?tag=colChap");
        LPDataSaveController.SaveGameplayDataInts(new[] { 1 }, "lpSave.txt?tag=colType");
        StartProgram();

        Assert.Equal(1, logTracker.TotalCollectedEntriesForLogType(LogEntryType.MissionLog));
        Assert.Null(Menu("mainPanel/resumeGame"));
        Assert.Same(Menu("mainPanel/newGame"), UICamera.selectedObject);
        Assert.Equal("New Game", Label("mainPanel/newGame"));
    }

    // The demo offers chapter 8; its start shows the loader, loads "wasteland" and fills the tablet.
    [Fact]
    public void DemoChapterLoadsItsSceneWithTheTabletFilled()
    {
        StartProgram();
        logTracker.AddNewLogData("missionlog2_1", 2, 1);
        Press("mainPanel/newGame");
        Assert.Equal(Vector3.one, Menu("newGamePanel").transform.localScale);
        Assert.True(Menu("newGamePanel/8/Label").GetComponent<UILabel>().enabled);
        Assert.False(Menu("newGamePanel/1/Label").GetComponent<UILabel>().enabled);

        Press("newGamePanel/8");
        EngineHost.RunSeconds(1.1f);
        Assert.True(mainMenu.LC.camera.enabled);
        Assert.Null(GameObject.Find("mainMenuGUI/Camera"));
        EngineHost.RunSeconds(5);
        Assert.Equal("wasteland", Application.loadedLevelName);
        Assert.False(mainMenu.LC.camera.enabled);
        Assert.Equal(8, logTracker.curChap);
        Assert.Contains("logTracker - Player Start MidGame Chapter", EngineHost.LogLines);
        Assert.Equal("missionlog2_1", showHidePDA.pdaInstance.LastPDALogForType(LogEntryType.MissionLog).LogBodyId());
        Assert.Equal(1, showHidePDA.pdaInstance.logTable.childCount);
    }

    // Each checkbox sets its preference (brighten dark at once); Quit saves them and the next start shows them.
    [Fact]
    public void OptionsAreSavedAtQuitAndShownAtTheNextStart()
    {
        StartProgram();
        Assert.True(Checked("cameraAutoCenter"));
        Press("mainPanel/options");
        Press("optionsPanel/invertLook");
        Press("optionsPanel/cameraAutoCenter");
        Press("optionsPanel/highQuality");
        Press("optionsPanel/brightenDark");
        Assert.True(userPrefs.invertY);
        Assert.False(userPrefs.camAutoCenter);
        Assert.False(userPrefs.highQuality);
        Assert.True(userPrefs.isBright);
        Assert.False(LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=invertY"));

        QuitAndRestart();
        Assert.True(Checked("invertLook") && userPrefs.invertY);
        Assert.False(Checked("cameraAutoCenter") || userPrefs.camAutoCenter);
        Assert.False(Checked("highQuality") || userPrefs.highQuality);
        Assert.True(Checked("brightenDark") && userPrefs.brightenDark);
    }

    [Fact]
    public void FlagSwitchesTheLanguageAndTheChoiceIsKept()
    {
        StartProgram();
        Press("mainPanel/FR");
        Assert.Equal("Nouvelle partie", Label("mainPanel/newGame"));
        Assert.Equal("Inverser la vue", Label("optionsPanel/invertLook"));

        QuitAndRestart();
        Assert.Equal("FR", userPrefs.langChoice);
        Assert.Equal("Nouvelle partie", Label("mainPanel/newGame"));
    }

    [Fact]
    public void QuitSavesTheGameDataAndEndsTheProgram()
    {
        StartProgram();
        logTracker.noDeaths = false;
        Press("mainPanel/quit");
        Assert.True(EngineHost.QuitRequested);
        Assert.True(LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=camAutoCenter"));
        Assert.True(LPDataSaveController.GameplayDataExists("lpSave.txt?tag=colLogs"));
        Assert.False(LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=noDeaths"));
    }

    // Escape pauses and resumes; "lastCheckpoint" sends the player back to the respawn point, not counted as a death.
    [Fact]
    public void PauseMenuPausesAndLastCheckpointRespawnsThePlayer()
    {
        StartProgram();
        StartDemoChapter();
        GameObject player = GameObject.Find("/Player");
        var control = player.GetComponent<LPThirdPersonController>();

        Escape();
        Assert.True(pauseMenu.showMenu);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(control.enabled);
        Assert.NotNull(Menu("mainPanel/lastCheckpoint"));
        Escape();
        Assert.False(pauseMenu.showMenu);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(control.enabled);
        Assert.Null(Menu("mainPanel/newGame"));

        Escape();
        Press("mainPanel/lastCheckpoint");
        EngineHost.RunSeconds(1.5f);
        Assert.Equal(respawnPoint.currentRespawn.transform.position, player.transform.position);
        Assert.True(control.enabled);
        Assert.False(characterDamage.isDead);
        Assert.True(logTracker.noDeaths);
    }

    [Fact]
    public void StartOverShowsTheTitleMenuAgain()
    {
        StartProgram();
        StartDemoChapter();
        Application.LoadLevel("startOver");
        EngineHost.RunFrames(3);
        Assert.True(mainMenu.showMainMenu);
        Assert.Same(Menu("mainPanel/newGame"), UICamera.selectedObject);
        Assert.Equal(Vector3.zero, Menu("newGamePanel").transform.localScale);
        Assert.Null(Menu("mainPanel/lastCheckpoint"));
        Assert.Null(GameObject.Find("/Player"));
    }

    // The demo setup holds at the return to the title with a chapter saved: Continue hidden, only chapter 8 offered.
    [Fact]
    public void StartOverKeepsTheDemoSetupWithAChapterSaved()
    {
        StartProgram();
        StartDemoChapter();
        LPDataSaveController.SaveGameplayData(8, "lpSave.txt?tag=curChap");
        Application.LoadLevel("startOver");
        EngineHost.RunFrames(3);
        Assert.True(mainMenu.showMainMenu);
        Assert.Null(Menu("mainPanel/resumeGame"));
        Press("mainPanel/newGame");
        Assert.True(Menu("newGamePanel/8/Label").GetComponent<UILabel>().enabled);
        Assert.False(Menu("newGamePanel/1/Label").GetComponent<UILabel>().enabled);
    }
}
