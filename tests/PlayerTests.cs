using System;
using System.IO;
using UnityEngine;
using Xunit;

// Chapters' start scripts, the player's jump, jetpack and fall, and the walking pace, run
// through the frame loop on a chapter scene as the start example builds it, with the objects each
// job's scripts look up added as the chapter's scene file would hold them.
public class PlayerTests : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
    readonly float fogDensity = RenderSettings.fogDensity;
    LPThirdPersonController control;

    public PlayerTests()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dataPath;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        mainMenu.levelStart = mainMenu.sceneStart = true;
        characterDamage.isDead = logTracker.deathByFall = false;
        inventory.canUseArm = inventory.headlampAllowed = true;
        showHidePDA.disablePDA = true;
        Screen.lockCursor = false;
        logTracker.curChap = 0;
        RenderSettings.fogDensity = fogDensity;
    }

    /// <summary>Loads a chapter: its fog settings, the player and the camera rig.</summary>
    void LoadChapter(string level, Action addSceneObjects = null)
    {
        EngineHost.OnLoadLevel = name =>
        {
            new GameObject("LPFogRenderSettings").AddComponent<LPFogRenderSettings>();
            StartScene.Build(name);
            addSceneObjects?.Invoke();
        };
        EngineHost.LoadLevelNow(level);
        control = GameObject.Find("/Player").GetComponent<LPThirdPersonController>();
    }

    static GameObject Crystal(Vector3 position)
    {
        var crystal = new GameObject("crystal2");
        crystal.AddComponent<MeshRenderer>();
        crystal.transform.position = position;
        return crystal;
    }

    // The deadForest start script places the player at the portal's spawn point (chapter 12 from the
    // menu), gives control and hands the camera back after its sweep; its fog faders fade a far crystal.
    [Fact]
    public void DeadForestStartPlacesThePlayerAndGivesControl()
    {
        logTracker.curChap = 12;
        RenderSettings.fogDensity = 0.01f;
        GameObject near = null, far = null;
        LoadChapter("deadForest", () =>
        {
            new GameObject("cameraWaypoint0").transform.position = new Vector3(0f, 600f, 0f);
            GameObject camera = GameObject.Find("MC.Camera");
            camera.AddComponent<DepthOfField34>();
            camera.AddComponent<Vignetting>();
            var spawn = new GameObject("portalSpawnPoint");
            spawn.transform.position = new Vector3(40f, 0f, 25f);
            new GameObject("deadForestStartScript").AddComponent<deadForestStartScript>().thePortalSpawnPoint = spawn.transform;
            near = Crystal(new Vector3(0f, 595f, 5f));
            far = Crystal(new Vector3(0f, 0f, 400f));
        });

        EngineHost.RunFrames(2);
        Assert.Equal(new Vector3(40f, 0f, 25f), control.transform.position);
        Assert.True(control.enabled);
        Assert.False(GameObject.Find("/MasterCameraRig").GetComponent<MasterCamera>().enabled);
        EngineHost.RunFrames(4);
        Assert.Equal(1f, near.renderer.material.color.a);
        Assert.True(far.renderer.material.color.a < 0.01f);

        EngineHost.RunSeconds(25);
        Assert.True(GameObject.Find("/MasterCameraRig").GetComponent<MasterCamera>().enabled);
        Assert.Equal(control.transform.position, GameObject.Find("/MasterCameraRig").transform.position);
    }

    // Chapter 1 on a new game: after its intro the landing site's start script gives the player
    // control, then brings the camera down onto the player and turns the camera scripts back on.
    [Fact]
    public void LandingSiteIntroHandsThePlayerControl()
    {
        logTracker.curChap = 1;
        LoadChapter("landingSite", () =>
        {
            GameObject camera = GameObject.Find("MC.Camera");
            camera.AddComponent<DepthOfField34>();
            camera.AddComponent<Vignetting>();
            new GameObject("cameraWaypoint0").transform.position = new Vector3(0f, 30f, -20f);
            new GameObject("SunPrimaryDay").AddComponent<Light>();
            new GameObject("SunSecondaryDay").AddComponent<Light>();
            new GameObject("landingSiteStartScript").AddComponent<landingSiteStartScript>();
        });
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

    float HighestPointOfAJump(int boosts)
    {
        float top = control.transform.position.y;
        for (int press = 0; press <= boosts; press++)
        {
            Input.SetButton("Jump", true);
            EngineHost.RunFrame();
            Input.SetButton("Jump", false);
            for (int i = 0; i < 9; i++) { EngineHost.RunFrame(); top = Math.Max(top, control.transform.position.y); }
        }
        EngineHost.RunSeconds(3);
        Assert.False(control.IsJumping());
        Assert.Equal(0f, control.transform.position.y);
        return top;
    }

    // On flat ground a jump reaches the jump height and lands; the jetpack the trigger gives climbs higher.
    [Fact]
    public void JumpLandsAndTheJetpackClimbsHigher()
    {
        LoadChapter("landingSite");
        EngineHost.RunFrames(3);
        Assert.Equal(1.5f, HighestPointOfAJump(0), 0.2f);
        float withoutJetpack = HighestPointOfAJump(4);

        new GameObject("jetPackFuel").AddComponent<giveJetPack>();
        EngineHost.RunFrame();
        GameObject.Find("jetPackFuel").SendMessage("OnTriggerEnter", control.collider);
        Assert.True(control.canJet);
        Assert.True(HighestPointOfAJump(4) > withoutJetpack + 2f);
    }

    // Walking off a high ledge kills the player on landing below, not on the ledge.
    [Fact]
    public void WalkingOffAHighLedgeKillsOnLanding()
    {
        LoadChapter("landingSite", () =>
        {
            var ledge = new GameObject("ledge").AddComponent<BoxCollider>();
            ledge.size = new Vector3(4f, 1f, 4f);
            ledge.transform.position = new Vector3(0f, 9.5f, 0f);
            GameObject.Find("/Player").transform.position = new Vector3(0f, 10f, 0f);
        });
        EngineHost.RunFrames(3);
        Input.SetAxis("Vertical", 1f);
        while (!characterDamage.isDead && Time.time < 5f) EngineHost.RunFrame();
        Assert.True(characterDamage.isDead);
        Assert.True(logTracker.deathByFall);
        Assert.Equal(0f, control.transform.position.y);
        Assert.True(control.transform.position.z > 2f);
    }

    // A stick pushed part way walks below walkSpeed; a full push runs.
    [Fact]
    public void StickPushedPartWayWalksAndAFullPushRuns()
    {
        LoadChapter("landingSite");
        EngineHost.RunFrames(3);
        Input.SetAxis("Vertical", 0.4f);
        EngineHost.RunSeconds(2);
        Assert.Equal(CharacterState.Walking, control._characterState);
        Assert.InRange(control.moveSpeed, 0.5f, control.walkSpeed);

        Input.SetAxis("Vertical", 1f);
        EngineHost.RunSeconds(1);
        Assert.Equal(CharacterState.Running, control._characterState);
        Assert.True(control.moveSpeed > control.trotSpeed);
    }
}
