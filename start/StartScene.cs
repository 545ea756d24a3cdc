// The scenes' objects that the scripts look up, built as the engine would load them from the scene file:
// only the objects the start-up scripts find by name or reach through their fields, with the scripts and
// NGUI components the code expects on them. Script fields keep the defaults their classes declare.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class StartScene
{
    const string Anchor = "masterController/mainMenuGUI/Camera/Anchor/";
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();

    public static void Build(string level)
    {
        made.Clear();
        if (level == "start") BuildStart();
        else if (level == "startOver") BuildStartOver();
        else BuildChapter();
    }

    /// <summary>The object at a path of names from a root, made with its parents if this build has not made it yet.</summary>
    static GameObject Add(string path, params Type[] components)
    {
        if (!made.TryGetValue(path, out GameObject go))
        {
            int slash = path.LastIndexOf('/');
            go = new GameObject(path.Substring(slash + 1));
            if (slash > 0) go.transform.parent = Add(path.Substring(0, slash)).transform;
            made[path] = go;
        }
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A menu button: gameButtons answers its click by its name; its label's text comes from the "menus" sheet.</summary>
    static GameObject Button(string path, params Type[] components)
    {
        GameObject button = Add(path, components);
        button.AddComponent<gameButtons>();
        button.AddComponent<UIButtonKeys>();
        Add(path + "/Label", typeof(UILabel));
        return button;
    }

    /// <summary>A click on the button shows the panel; the pointer on the padding around it hides it again.</summary>
    static UIPanel Panel(GameObject button, string path)
    {
        GameObject panel = Add(path, typeof(UIPanel));
        panel.transform.localScale = Vector3.zero;
        var show = button.AddComponent<UIButtonTween>();
        show.tweenTarget = panel;
        show.from = Vector3.zero;
        var hide = Add(Path(button) + "/hidePadding", typeof(UIButtonTween)).GetComponent<UIButtonTween>();
        hide.trigger = AnimationOrTween.Trigger.OnHoverTrue;
        hide.tweenTarget = panel;
        hide.to = Vector3.zero;
        return panel.GetComponent<UIPanel>();
    }

    static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    static void SetPrivate(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    static void BuildStart()
    {
        Add("LPCoreServices", typeof(LPCoreServices));
        Add("LPFogRenderSettings", typeof(LPFogRenderSettings));
        GameObject master = Add("masterController", typeof(mainMenu), typeof(pauseMenu), typeof(showHidePDA), typeof(logTracker));
        var menu = master.GetComponent<mainMenu>();
        var pause = master.GetComponent<pauseMenu>();

        menu.loadingCamera = Add("masterController/loadingCamera", typeof(Camera), typeof(Animation), typeof(AudioSource));
        menu.loadingCamera.camera.enabled = false;
        menu.mainMenuGUICamera = Add("masterController/mainMenuGUI/Camera", typeof(UICamera));

        menu.newGameBtn = Button(Anchor + "mainPanel/newGame");
        menu.resumeBtn = pause.resumeBtn = Button(Anchor + "mainPanel/resumeGame");
        menu.optionsBtn = Add(Anchor + "mainPanel/options", typeof(UIButtonKeys));
        Add(Anchor + "mainPanel/options/Label", typeof(UILabel));
        GameObject quit = Button(Anchor + "mainPanel/quit");
        menu.optionsBtn.GetComponent<UIButtonKeys>().selectOnDown = quit.GetComponent<UIButtonKeys>();
        quit.GetComponent<UIButtonKeys>().selectOnUp = menu.optionsBtn.GetComponent<UIButtonKeys>();
        menu.lastCheckpointBtn = pause.lastCheckpointBtn = Button(Anchor + "mainPanel/lastCheckpoint");
        foreach (string language in new[] { "EN", "FR", "ES", "DE", "RU", "IT" }) Button(Anchor + "mainPanel/" + language);
        Add(Anchor + "mainPanel/backgroundBlend", typeof(UISlicedSprite));

        // The chapter that starts a new game, and the demo's chapter, whose label shows only in the demo setup.
        menu.newGamePanel = Panel(menu.newGameBtn, Anchor + "newGamePanel");
        GameObject firstChapter = Button(Anchor + "newGamePanel/1"), demoChapter = Button(Anchor + "newGamePanel/8");
        demoChapter.GetComponentInChildren<UILabel>().enabled = false;
        menu.chapBtnKeys = new[] { firstChapter.GetComponent<UIButtonKeys>(), demoChapter.GetComponent<UIButtonKeys>() };
        menu.newGameBtn.GetComponent<UIButtonKeys>().selectOnClick = menu.chapBtnKeys[0];
        for (int i = 0; i < 8; i++) Add(Anchor + "resume/resumeMenu/chapter" + i, typeof(UISprite));

        menu.optionsPanel = Panel(menu.optionsBtn, Anchor + "optionsPanel");
        foreach (string option in new[] { "invertLook", "cameraAutoCenter", "highQuality", "brightenDark" })
            Button(Anchor + "optionsPanel/" + option, typeof(UICheckbox));

        // The loader's camera, the messages' labels and the tablet live on the kept masterController too.
        var alert = Add("masterController/alertMsg", typeof(alertMsg)).GetComponent<alertMsg>();
        alert.tween = Add("masterController/alertMsg/Tween", typeof(UIButtonTween));
        alert.alertLabel = Add("masterController/alertMsg/Tween/Label", typeof(UILabel));
        alert.blackBox = Add("masterController/alertMsg/Tween/blackBox", typeof(UISlicedSprite));
        alert.blackBox.SetActive(false);
        var chapter = Add("masterController/chapterMsg", typeof(chapterMsg)).GetComponent<chapterMsg>();
        chapter.tween = Add("masterController/chapterMsg/TweenChapter", typeof(UIButtonTween));
        chapter.chapterLabel = Add("masterController/chapterMsg/TweenChapter/Label", typeof(UILabel));
        var subtitles = Add("masterController/subtitlesMsg", typeof(subtitlesMsg)).GetComponent<subtitlesMsg>();
        subtitles.tween = Add("masterController/subtitlesMsg/TweenSubtitles", typeof(UIButtonTween));
        subtitles.subtitleLabel = Add("masterController/subtitlesMsg/TweenSubtitles/Label", typeof(UILabel));
        var saving = Add("masterController/savingMsg", typeof(savingMsg)).GetComponent<savingMsg>();
        saving.tween = Add("masterController/savingMsg/tween", typeof(UIButtonTween));
        saving.savingIcon = Add("masterController/savingMsg/savingIcon", typeof(UISprite));
        saving.savingIcon.SetActive(false);

        var pda = master.GetComponent<showHidePDA>();
        pda.pdaGuiCam = Add("masterController/pdaGUI/Camera");
        GameObject Window(string name)
        {
            string path = "masterController/pdaGUI/Camera/" + name;
            Add(path + "/SubPanel", typeof(UIPanel), typeof(UIDraggablePanel));
            Add(path + "/SubPanel/Table");
            return Add(path);
        }
        pda.docWindow = Window("docWindow");
        pda.logWindow = Window("logWindow");
        pda.sciWindow = Window("sciWindow");
        pda.pdaGuiCam.SetActive(false);

        // The tablet's entry prefab: an asset, so it is kept on loads and never active itself.
        GameObject prefab = Add("logEntryPrefab");
        prefab.SetActive(false);
        Object.DontDestroyOnLoad(prefab);
        var entry = prefab.AddComponent<PDALogEntryController>();
        entry.titleTextLabel = Add("logEntryPrefab/title", typeof(UILabel)).GetComponent<UILabel>();
        entry.logTextLabel = Add("logEntryPrefab/text", typeof(UILabel)).GetComponent<UILabel>();
        entry.expandButtonKeys = Add("logEntryPrefab/ExpandBtn", typeof(UIButtonKeys), typeof(UIButtonTween)).GetComponent<UIButtonKeys>();
        SetPrivate(pda, "logEntryPrefab", entry);
        SetPrivate(menu, "pdaController", pda);
    }

    static void BuildStartOver()
    {
        Add("LPFogRenderSettings", typeof(LPFogRenderSettings));
        Add("startOverStartScript", typeof(startOverStartScript));
    }

    /// <summary>
    /// The example builds no chapter scene, only the few objects of one that the pause menu and the respawn
    /// after a death look up: the player with its parts, the camera rig and the respawn point.
    /// </summary>
    static void BuildChapter()
    {
        const string Rig = "MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/";
        Add(Rig + "MC.Scroller/MC.Camera", typeof(Camera)).tag = "MainCamera";
        for (int i = 0; i < 4; i++) Add(Rig + "MC.Collider" + i);

        // The player's scripts wake once its parts are in place.
        GameObject player = Add("Player");
        player.SetActive(false);
        player.tag = "Player";
        Add("Player/Armature_001/master/spine_base/holdPoint");
        Add("Player/Armature_001/master/spine_base/robotArmAnimated");
        Add("Player/pickUpArea");
        Add("Player/Footsteps", typeof(AudioSource));
        Add("Player/FootstepsWalk", typeof(AudioSource));
        Add("Player/AstronautMesh", typeof(SkinnedMeshRenderer));
        Add("Player/basicVisor");
        Add("Player/reflectiveVisor", typeof(MeshRenderer), typeof(realTimeReflections));
        Add("Player/JetLight", typeof(Light));
        Add("Player/Jet1", typeof(ParticleRenderer));
        Add("Player/Jet2", typeof(ParticleRenderer));
        Add("Player/BootDust", typeof(ParticleEmitter));
        Add("Player/landingDust", typeof(ParticleEmitter));
        Add("Player", typeof(CharacterController), typeof(AudioSource), typeof(Animation), typeof(LPThirdPersonController), typeof(characterDamage));
        var controller = player.GetComponent<LPThirdPersonController>();
        foreach (string clip in new[] { "idle", "walk", "stagger", "run", "jumpPose", "landing", "landingHard", "pickUpObject", "holdingObject", "holdingAelita" })
            typeof(LPThirdPersonController).GetField(clip + "Animation").SetValue(controller, new AnimationClip { name = clip });
        controller.jumpSounds = new[] { new AudioClip { name = "jump" } };

        GameObject rig = Add("MasterCameraRig", typeof(MasterCamera), typeof(MCScroll));
        rig.GetComponent<MasterCamera>().player = player;
        rig.GetComponent<MCScroll>().targetMesh = Add("Player/AstronautMesh");
        player.SetActive(true);

        // The ground the player stands on, and the checkpoint it passed last, a little behind it.
        var ground = Add("ground", typeof(BoxCollider)).GetComponent<BoxCollider>();
        ground.size = new Vector3(1000f, 1f, 1000f);
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        var respawn = Add("respawnPoint", typeof(respawnPoint)).GetComponent<respawnPoint>();
        respawn.initialRespawn = respawn;
        respawn.transform.position = new Vector3(0f, 0f, -10f);
    }
}
