using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneObjects;

// The crane's switch without power, and cutscenes that take control, show their subtitles
// and give control back, on a chapter scene as the start example builds it, with the objects each
// script looks up added as the chapter's scene file would hold them.
public class CutsceneTests : IDisposable
{
    const string CameraPath = "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera";
    GameObject player;
    UILabel subtitle;

    public CutsceneTests()
    {
        EngineHost.Reset();
        Language.SwitchLanguage("EN");
    }

    public void Dispose()
    {
        EngineHost.Reset();
        alertMsg.showAlert = false; alertMsg.alertMessage = null; alertMsg.silentMsg = false; alertMsg.msgLength = 8;
        inventory.hasArm = false;
        subtitlesMsg.showSubtitle = false; subtitlesMsg.subTitle = null;
        typeof(pauseMenu).GetField("playerIsInCutscene", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        realTimeReflections.realtimeUpdateMode = realTimeReflections.DefaultRealtimeUpdateMode();
        foreach (string list in new[] { "logItems", "priorLogItems" })
            ((IList)typeof(LPDebugOnScreenLog).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    // A HUD label under its tween parent, hidden until shown.
    static GameObject HudLabel(GameObject hud, out GameObject tween)
    {
        tween = Child(hud, "Tween");
        tween.AddComponent<UIButtonTween>();
        GameObject label = Child(tween, "Label");
        label.AddComponent<UILabel>();
        label.SetActive(false);
        return label;
    }

    /// <summary>A chapter: the player and the camera rig, with the subtitles' label on the HUD.</summary>
    void LoadChapter()
    {
        EngineHost.OnLoadLevel = StartScene.Build;
        EngineHost.LoadLevelNow("wasteland");
        player = GameObject.Find("/Player");
        var hud = new GameObject("subtitlesMsg").AddComponent<subtitlesMsg>();
        hud.subtitleLabel = HudLabel(hud.gameObject, out hud.tween);
        subtitle = hud.subtitleLabel.GetComponent<UILabel>();
    }

    static void Press(string button)
    {
        Input.SetButton(button, true);
        EngineHost.RunFrame();
        Input.SetButton(button, false);
        EngineHost.RunFrame();
    }

    /// <summary>Runs the frames and gives each subtitle as it comes up on the label.</summary>
    List<string> SubtitlesShownWithin(float seconds)
    {
        var shown = new List<string>();
        for (float end = Time.time + seconds; Time.time < end;)
        {
            EngineHost.RunFrame();
            if (subtitle.gameObject.activeSelf && (shown.Count == 0 || shown[shown.Count - 1] != subtitle.text)) shown.Add(subtitle.text);
        }
        return shown;
    }

    bool PlayerHasControl()
    {
        return !player.GetComponent<LPThirdPersonController>().Frozen && !pauseMenu.PlayerIsInCutscene()
            && GameObject.Find("/MasterCameraRig").GetComponent<MasterCamera>().enabled;
    }

    // Pressing the crane's switch says it has no power; the palette stays.
    [Fact]
    public void CraneSwitchWithoutPowerSaysSoAndThePaletteStays()
    {
        var alert = new GameObject("alertMsg").AddComponent<alertMsg>();
        alert.alertLabel = HudLabel(alert.gameObject, out alert.tween);
        alert.blackBox = Child(alert.gameObject, "blackBox");
        var palette = new GameObject("palette1");
        palette.transform.position = new Vector3(0f, 485f, 0f);
        var crane = new GameObject("craneSwitch");
        crane.AddComponent<AudioSource>();
        crane.AddComponent<craneControl>();
        EngineHost.RunFrame();

        crane.SendMessage("OnTriggerEnter", new GameObject("pickUpArea").AddComponent<BoxCollider>());
        Press("Interact");
        Assert.Equal("This switch has no power.", alert.alertLabel.GetComponent<UILabel>().text);
        Assert.True(alert.alertLabel.activeInHierarchy);
        EngineHost.RunSeconds(2);
        Assert.Equal(new Vector3(0f, 485f, 0f), palette.transform.position);
    }

    /// <summary>Each public Transform field of a cutscene (its waypoints) gets an object of the field's name.</summary>
    static void GiveEachTransformFieldAnObject(MonoBehaviour cutscene)
    {
        foreach (FieldInfo field in cutscene.GetType().GetFields())
            if (field.FieldType == typeof(Transform)) field.SetValue(cutscene, new GameObject(field.Name).transform);
    }

    /// <summary>The crew member's cutscene with its voice clip, the objects it looks up (the crew member, the
    /// dust devil it stops, the camera's effects) and its waypoints, dust, music and the objects it shows at the end.</summary>
    static cutsceneSaveTheCrewMember SaveTheCrewMemberScene()
    {
        GameObject camera = GameObject.Find(CameraPath);
        camera.AddComponent<SunShafts>();
        camera.AddComponent<BloomAndLensFlares>();
        new GameObject("astronautTwo").AddComponent<Animation>();
        var devil = new GameObject("dustDevil", typeof(AudioSource), typeof(BoxCollider)).AddComponent<dustDevilActions>();
        devil.deathCollider = Child(devil.gameObject, "deathCollider");
        devil.rootsParent = Child(devil.gameObject, "roots");
        devil.vortexParticles = devil.trailingParticles = devil.rockParticles = Child(devil.gameObject, "particles").AddComponent<ParticleSystem>().transform;

        var cutscene = new GameObject("cutsceneSaveTheCrewMember", typeof(AudioSource)).AddComponent<cutsceneSaveTheCrewMember>();
        cutscene.audio.clip = new AudioClip { name = "saveTheCrewMember1" };
        GiveEachTransformFieldAnObject(cutscene);
        foreach (Transform dust in new[] { cutscene.DustParticles, cutscene.BigDustParticles, cutscene.BigDustParticles2 }) dust.gameObject.AddComponent<ParticleEmitter>().emit = false;
        cutscene.cutsceneMusic = new GameObject("cutsceneMusic", typeof(AudioSource));
        cutscene.exitMusic = new GameObject("exitMusic");
        cutscene.lowOxygen = new GameObject("lowOxygenZone");
        cutscene.logFile = new GameObject("logFile");
        cutscene.logFile.SetActive(false);
        return cutscene;
    }

    // The cutscene's seven subtitles follow its voice clip and are
    // hidden before the end; then the player has control and the camera back.
    [Fact]
    public void SavingTheCrewMemberShowsItsSevenSubtitlesAndGivesControlBack()
    {
        LoadChapter();
        cutsceneSaveTheCrewMember cutscene = SaveTheCrewMemberScene();
        EngineHost.RunFrame();

        cutscene.SendMessage("OnTriggerEnter", player.collider);
        EngineHost.RunSeconds(1);
        Assert.False(PlayerHasControl());
        string[] parts = { "one", "two", "three", "four", "five", "six", "seven" };
        Assert.Equal(Array.ConvertAll(parts, n => "Subtitle " + n + " of the crew member scene."), SubtitlesShownWithin(30));
        Assert.False(subtitle.gameObject.activeSelf);
        Assert.False(PlayerHasControl());

        EngineHost.RunSeconds(6);
        Assert.True(PlayerHasControl());
        Assert.True(cutscene.logFile.activeSelf);
        Assert.False(cutscene);
    }

    // The arm's cutscene runs once though the player, moved onto its waypoint, enters the trigger again
    // during it: the player gets the arm, and the camera rig's height and near clip come back as they were.
    [Fact]
    public void RobotArmCutsceneRunsOnceAndPutsTheCameraBack()
    {
        LoadChapter();
        GameObject adjustment = GameObject.Find("MC.LocationAdjustment");
        adjustment.transform.localPosition = new Vector3(0f, 2f, 0f);
        Camera camera = GameObject.Find(CameraPath).camera;
        camera.nearClipPlane = 0.3f;
        var cutscene = new GameObject("cutsceneRobotArm", typeof(BoxCollider)).AddComponent<cutsceneRobotArm>();
        GiveEachTransformFieldAnObject(cutscene);
        cutscene.robotArmObject = new GameObject("robotArm");
        EngineHost.RunFrame();

        cutscene.SendMessage("OnTriggerEnter", player.collider);
        EngineHost.RunSeconds(1);
        cutscene.SendMessage("OnTriggerEnter", player.collider);
        EngineHost.RunSeconds(10);
        Assert.True(PlayerHasControl() && inventory.hasArm);
        Assert.Equal(new Vector3(0f, 2f, 0f), adjustment.transform.localPosition);
        Assert.Equal(0.3f, camera.nearClipPlane);
    }

    // A camera track with a voice clip and its subtitles freezes the player, shows
    // the clip's subtitles in turn ("ShapeShifter2" reads "shapeshifter1"'s) and gives control back.
    [Fact]
    public void CameraTrackShowsItsSubtitlesAndGivesControlBack()
    {
        LoadChapter();
        var scene = new GameObject("cutsceneShapeShifter");
        scene.AddComponent<BoxCollider>();
        scene.AddComponent<AudioSource>().clip = new AudioClip { name = "ShapeShifter2" };
        var track = scene.AddComponent<cutsceneGenericCameraTrack>();
        track.cameraWaypoint = new GameObject("cameraWaypoint").transform;
        track.cameraWaypoint.position = new Vector3(5f, 3f, 5f);
        track.lookTarget = new GameObject("lookTarget").transform;
        var subtitles = scene.AddComponent<cutsceneSubtitles>();
        subtitles.startDelay = 1.5f;
        subtitles.subtitleTimers = new[] { 2f, 2f, 2f };
        EngineHost.RunFrame();

        scene.SendMessage("OnTriggerEnter", player.collider);
        EngineHost.RunSeconds(1);
        Assert.False(PlayerHasControl());
        Assert.Equal(new Vector3(5f, 3f, 5f), GameObject.Find("/MasterCameraRig").transform.position);
        Assert.Equal(new[] { "Subtitle one of the shapeshifter scene.", "Subtitle two of the shapeshifter scene.",
            "Subtitle three of the shapeshifter scene." }, SubtitlesShownWithin(6));
        Assert.False(PlayerHasControl());

        EngineHost.RunSeconds(2.5f);
        Assert.True(PlayerHasControl());
        Assert.Equal(player.transform.position, GameObject.Find("/MasterCameraRig").transform.position);
        EngineHost.RunSeconds(3);
        Assert.False(subtitle.gameObject.activeSelf);
        Assert.False(scene.collider.enabled);
    }
}
