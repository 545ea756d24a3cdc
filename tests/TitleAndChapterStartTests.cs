using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Issue 10, items 1 and 2: the title menu's demo setup after a return through "startOver", and the
// landing site's start script handing over control after a new game's intro.
public class TitleAndChapterStartTests : IDisposable
{
    const string Anchor = "/masterController/mainMenuGUI/Camera/Anchor/";
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "title-start-" + Guid.NewGuid().ToString("N"));

    public TitleAndChapterStartTests()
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

    /// <summary>The statics these jobs change, as a new run of the program has them.</summary>
    static void RestoreStatics()
    {
        mainMenu.showMainMenu = mainMenu.levelStart = mainMenu.sceneStart = true;
        pauseMenu.showMenu = false;
        logTracker.curChap = logTracker.itemNo = 0;
        characterDamage.isDead = false;
        inventory.hasArm = false;
        inventory.canUseArm = inventory.headlampAllowed = true;
        inventory.disableArm = false;
        showHidePDA.disablePDA = true;
        typeof(mainMenu).GetField("demoChapterNumber", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        LPForceFeedbackManager.SetVibrationEnabled(true);
        Language.SwitchLanguage("EN");
        Screen.lockCursor = false;
    }

    static GameObject Menu(string path) { return GameObject.Find(Anchor + path); }
    static void Press(string path) { UICamera.Press(Menu(path)); EngineHost.RunFrame(); }

    // Job: with a chapter saved, the return to the title through "startOver" keeps the demo setup:
    // Continue hidden, only chapter 8 offered.
    [Fact]
    public void StartOverKeepsTheDemoSetupWithAChapterSaved()
    {
        EngineHost.OnLoadLevel = StartScene.Build;
        EngineHost.LoadLevelNow("start");
        EngineHost.RunFrames(3);
        Press("mainPanel/newGame");
        Press("newGamePanel/8");
        EngineHost.RunSeconds(6);
        LPDataSaveController.SaveGameplayData(8, "lpSave.txt?tag=curChap");

        Application.LoadLevel("startOver");
        EngineHost.RunFrames(3);
        Assert.True(mainMenu.showMainMenu);
        Assert.Null(Menu("mainPanel/resumeGame"));
        Press("mainPanel/newGame");
        Assert.True(Menu("newGamePanel/8/Label").GetComponent<UILabel>().enabled);
        Assert.False(Menu("newGamePanel/1/Label").GetComponent<UILabel>().enabled);
    }

    // Job: chapter 1 on a new game: after its intro the landing site's start script gives the player
    // control, then brings the camera down onto the player and turns the camera scripts back on.
    [Fact]
    public void LandingSiteIntroHandsThePlayerControl()
    {
        logTracker.curChap = 1;
        EngineHost.OnLoadLevel = name =>
        {
            new GameObject("LPFogRenderSettings").AddComponent<LPFogRenderSettings>();
            StartScene.Build(name);
            GameObject camera = GameObject.Find("MC.Camera");
            camera.AddComponent<DepthOfField34>();
            camera.AddComponent<Vignetting>();
            new GameObject("cameraWaypoint0").transform.position = new Vector3(0f, 30f, -20f);
            new GameObject("SunPrimaryDay").AddComponent<Light>();
            new GameObject("SunSecondaryDay").AddComponent<Light>();
            new GameObject("landingSiteStartScript").AddComponent<landingSiteStartScript>();
        };
        EngineHost.LoadLevelNow("landingSite");
        var control = GameObject.Find("/Player").GetComponent<LPThirdPersonController>();
        GameObject rig = GameObject.Find("/MasterCameraRig");

        EngineHost.RunFrames(2);
        Assert.False(control.enabled);
        Assert.False(rig.GetComponent<MasterCamera>().enabled);
        EngineHost.RunSeconds(1);
        Assert.True(control.enabled);
        Assert.NotNull(GameObject.Find("/Fade Screen"));
        EngineHost.RunSeconds(10);
        Assert.True(rig.GetComponent<MasterCamera>().enabled);
        Assert.True(rig.GetComponent<MCScroll>().enabled);
        Assert.Equal(control.transform.position, rig.transform.position);
    }
}
