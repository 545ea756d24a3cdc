/*
 * Builds small HUD and player scenes from plain GameObjects, sends trigger messages straight to
 * the scripts, and drives them through EngineHost frame and second runs. The tests then assert on
 * label text and visibility, tween direction, hit points, achievements and pad vibration. Each
 * test runs a first frame before any trigger is sent. The constructor and Dispose reset the host
 * around every test and put back the static fields these tests change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneObjects;

// Alerts, chapter titles and subtitles shown on their labels, a fall death from the player
// controller reaching its achievement, and the camera shake and hard landing on the pad, run through
// the frame loop as the game runs them.
public class MessagesTests : IDisposable
{
    public MessagesTests()
    {
        EngineHost.Reset();
        // The label asserts compare English text, so the language is set before each test runs.
        Language.SwitchLanguage("EN");
        // Rumbles left in the force feedback manager's static list by an earlier test would
        // otherwise show up in the pad readings and in AnyMotorIsActive.
        Rumbles.StopAll();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        // These statics outlive EngineHost.Reset. msgLength goes back to 8, the length
        // LowOxygenAlertShowsThenHides relies on: its label is still up after 7.8 s and gone by
        // 8.1 s.
        alertMsg.showAlert = false; alertMsg.alertMessage = null; alertMsg.silentMsg = false; alertMsg.msgLength = 8;
        chapterMsg.showChapter = false; chapterMsg.chapterTitle = null;
        subtitlesMsg.showSubtitle = false; subtitlesMsg.subTitle = null;
        cameraShake.doShake = false; cameraShake.shakeDuration = 4f; cameraShake.customShake = 0f;
        logTracker.deathByFall = false; logTracker.timePlayed = 0;
        LPThirdPersonController.curSpeed = 0;
        Screen.lockCursor = false;
    }

    // A HUD label under its tween parent (named as in the scene), hidden until shown.
    static UILabel HudLabel(GameObject hud, string tweenName, out UIButtonTween tween)
    {
        // The label sits under the tween object, so a test can reach the tween through
        // label.transform.parent.
        tween = Child(hud, tweenName).AddComponent<UIButtonTween>();
        UILabel label = Child(tween.gameObject, "Label").AddComponent<UILabel>();
        // Starting inactive means the activeInHierarchy asserts show that the message script, not
        // the setup, turned the label on.
        label.gameObject.SetActive(false);
        return label;
    }

    static Collider PlayerCollider()
    {
        // Tagged like the scene's player and given a BoxCollider, so it can be passed as the
        // Collider argument of OnTriggerEnter.
        return new GameObject("Player") { tag = "Player" }.AddComponent<BoxCollider>();
    }

    static alertMsg AlertHud(out UILabel label, out GameObject blackBox)
    {
        var alert = new GameObject("alertMsg").AddComponent<alertMsg>();
        label = HudLabel(alert.gameObject, "Tween", out UIButtonTween tween);
        alert.alertLabel = label.gameObject;
        alert.tween = tween.gameObject;
        // The chained assignment wires the blackBox child into the alert and also returns it to
        // the caller.
        alert.blackBox = blackBox = Child(alert.gameObject, "blackBox");
        blackBox.SetActive(false);
        return alert;
    }

    [Fact]
    public void LowOxygenAlertShowsThenHides()
    {
        AlertHud(out UILabel label, out GameObject blackBox);
        Collider player = PlayerCollider();
        // A disabled component receives no frame updates from the loop, so the player holds
        // oxygenLevels without running it.
        player.gameObject.AddComponent<oxygenLevels>().enabled = false;
        var zone = new GameObject("lowOxZone").AddComponent<lowOxygen>();
        EngineHost.RunFrames(1);

        // OnTriggerEnter is called directly with the player's collider instead of waiting for
        // physics contact.
        zone.SendMessage("OnTriggerEnter", player);
        EngineHost.RunFrames(1);
        Assert.Equal("Oxygen is low. Find more oxygen.", label.text);
        Assert.True(label.gameObject.activeInHierarchy);
        Assert.True(blackBox.activeSelf);
        Assert.Equal(AnimationOrTween.Direction.Forward, label.transform.parent.GetComponent<UIButtonTween>().direction);

        // After 7.8 s the label is still inside the 8 s length. The further 0.3 s crosses it, so
        // the label hides between about 7.8 and 8.1 s after it showed.
        EngineHost.RunSeconds(7.8f);
        Assert.True(label.gameObject.activeInHierarchy);
        EngineHost.RunSeconds(0.3f);
        Assert.False(label.gameObject.activeInHierarchy);
        Assert.False(blackBox.activeSelf);
    }

    // A new alert while one shows keeps its own length: the first one's wait does not hide it.
    [Fact]
    public void ANewAlertKeepsItsOwnLength()
    {
        AlertHud(out UILabel label, out GameObject blackBox);
        alertMsg.alertMessage = Language.Get("jetpack_fuel", "alerts");
        alertMsg.showAlert = true;
        // Five seconds in, the first alert has about 3 s of its 8 s left.
        EngineHost.RunSeconds(5f);

        alertMsg.alertMessage = Language.Get("jetpack_depleted", "alerts");
        alertMsg.msgLength = 4;
        alertMsg.showAlert = true;
        EngineHost.RunFrames(1);
        Assert.Equal("The jetpack is out of fuel.", label.text);
        // If the first alert's wait still counted, it would hide the label about 3 s after the
        // switch, before this check. The new length of 4 hides it between 3.8 and 4.1 s instead.
        EngineHost.RunSeconds(3.8f);
        Assert.True(label.gameObject.activeInHierarchy);
        EngineHost.RunSeconds(0.3f);
        Assert.False(label.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ChapterTitleShowsThenHides()
    {
        var chapter = new GameObject("chapterMsg").AddComponent<chapterMsg>();
        UILabel label = HudLabel(chapter.gameObject, "TweenChapter", out UIButtonTween tween);
        chapter.chapterLabel = label.gameObject;
        chapter.tween = tween.gameObject;
        var popUp = new GameObject("chapterTrigger").AddComponent<chapterPopUp>();
        // With English selected, this chapterText appears on the label as "Chapter 2".
        popUp.chapterText = "chapter2";
        Collider player = PlayerCollider();
        EngineHost.RunFrames(1);

        popUp.SendMessage("OnTriggerEnter", player);
        EngineHost.RunFrames(1);
        Assert.Equal("Chapter 2", label.text);
        Assert.True(label.gameObject.activeInHierarchy);
        Assert.Equal(AnimationOrTween.Direction.Forward, tween.direction);

        EngineHost.RunSeconds(7.8f);
        Assert.True(label.gameObject.activeInHierarchy);
        EngineHost.RunSeconds(0.3f);
        Assert.False(label.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PlaySoundSubtitleShowsThenHides()
    {
        var subtitles = new GameObject("subtitlesMsg").AddComponent<subtitlesMsg>();
        UILabel label = HudLabel(subtitles.gameObject, "TweenSubtitles", out UIButtonTween tween);
        subtitles.subtitleLabel = label.gameObject;
        subtitles.tween = tween.gameObject;
        var radio = new GameObject("radioTrigger");
        radio.AddComponent<AudioSource>().clip = new AudioClip { name = "radioCall1" };
        radio.AddComponent<playSound>();
        Collider player = PlayerCollider();
        EngineHost.RunFrames(1);

        radio.SendMessage("OnTriggerEnter", player);
        // After three frames the audio is playing and the label shows. The showSubtitle assert
        // shows the flag is false again while the label stays up.
        EngineHost.RunFrames(3);
        Assert.True(radio.audio.isPlaying);
        Assert.Equal("Command here. Do you read me?", label.text);
        Assert.True(label.gameObject.activeInHierarchy);
        Assert.False(subtitlesMsg.showSubtitle);

        // The subtitle stays past 4.8 s and is gone by 5.1 s.
        EngineHost.RunSeconds(4.8f);
        Assert.True(label.gameObject.activeInHierarchy);
        EngineHost.RunSeconds(0.3f);
        Assert.False(label.gameObject.activeInHierarchy);
    }

    // The player with the objects and clips its controller looks up, standing at height above a ground
    // box whose top is at 0.
    static LPThirdPersonController PlayerAbove(float height)
    {
        // A 1 m tall box centred at y = -0.5 has its top face at y = 0, so the height argument is
        // the drop to the ground.
        var ground = new GameObject("ground").AddComponent<BoxCollider>();
        ground.size = new Vector3(100, 1, 100);
        ground.transform.position = new Vector3(0, -0.5f, 0);

        var player = new GameObject("Player") { tag = "Player" };
        // Components added to an inactive object are not woken until it is activated. The
        // controller therefore first runs once every child and clip below is in place.
        player.SetActive(false);
        player.transform.position = new Vector3(0, height, 0);
        player.AddComponent<CharacterController>();
        player.AddComponent<Animation>();
        player.AddComponent<AudioSource>();
        player.AddComponent<characterDamage>().enabled = false;
        foreach (string name in new[] { "Jet1", "Jet2", "basicVisor", "reflectiveVisor" }) Child(player, name).AddComponent<MeshRenderer>();
        Child(player, "JetLight").AddComponent<Light>();
        Child(player, "Footsteps").AddComponent<AudioSource>();
        Child(player, "FootstepsWalk").AddComponent<AudioSource>();
        Child(player, "BootDust").AddComponent<ParticleEmitter>();
        Child(player, "landingDust").AddComponent<ParticleEmitter>();
        var controller = player.AddComponent<LPThirdPersonController>();
        AnimationClip Clip(string name) => new AnimationClip { name = name };
        controller.idleAnimation = Clip("idle");
        controller.walkAnimation = Clip("walk");
        controller.runAnimation = Clip("run");
        controller.jumpPoseAnimation = Clip("jump");
        controller.landingAnimation = Clip("land");
        controller.landingHardAnimation = Clip("landHard");
        controller.pickUpObjectAnimation = Clip("pickUp");
        controller.holdingObjectAnimation = Clip("hold");
        controller.holdingAelitaAnimation = Clip("holdAelita");
        player.SetActive(true);
        return controller;
    }

    [Fact]
    public void FallDeathFromThePlayerUnlocksGravityKills()
    {
        new GameObject("coreServices").AddComponent<LPCoreServices>();
        LPThirdPersonController player = PlayerAbove(30);
        // At 1.5 s the player has not landed: hit points are still 100 and the achievement is
        // locked.
        EngineHost.RunSeconds(1.5f);
        Assert.False(SteamworksInterface.AchievementHasBeenUnlocked("gravityKills"));
        Assert.Equal(100f, player.GetComponent<characterDamage>().hitPoints);

        // By 2.5 s the player is grounded, and the landing has set hit points to 0, flagged
        // deathByFall and unlocked gravityKills.
        EngineHost.RunSeconds(1f);
        Assert.True(player.IsGrounded());
        Assert.Equal(0f, player.GetComponent<characterDamage>().hitPoints);
        Assert.True(logTracker.deathByFall);
        Assert.True(SteamworksInterface.AchievementHasBeenUnlocked("gravityKills"));
        EngineHost.RunSeconds(1f);
    }

    // The hard landing asks for a camera shake, felt at full strength at once, and for its own
    // landing rumble, which outlasts the shake; then the pad stops.
    [Fact]
    public void HardLandingShakesThePadThenStops()
    {
        new GameObject("coreServices").AddComponent<LPCoreServices>();
        var rig = new GameObject("MasterCameraRig");
        Child(rig, "MC.LocationAdjustment");
        rig.AddComponent<cameraShake>();
        LPThirdPersonController player = PlayerAbove(8);
        // With deathSpeed at 20, the 8 m drop gives a hard landing that the last assert shows
        // costs no hit points.
        player.deathSpeed = 20;

        var left = new List<float>();
        for (int frame = 0; frame < 60; frame++)
        {
            EngineHost.RunFrame();
            // Each frame samples the pad. The first two values must match and the third must stay
            // 0, and only the first is kept for the checks below.
            float[] pad = GamepadPlugin.LastVibration(100);
            Assert.Equal(pad[0], pad[1]);
            Assert.Equal(0f, pad[2]);
            left.Add(pad[0]);
        }

        // A first index above 0 shows there was no rumble before the landing. The first nonzero
        // value is full strength, 1, and eight frames later it has fallen into 0.3–0.4.
        int first = left.FindIndex(v => v > 0);
        Assert.True(first > 0);
        Assert.Equal(1f, left[first]);
        Assert.InRange(left[first + 8], 0.3f, 0.4f);
        // By frame 60 the pad reads 0 and no motor is still active.
        Assert.Equal(0f, left.Last());
        Assert.False(LPForceFeedbackManager.AnyMotorIsActive());
        Assert.Equal(100f, player.GetComponent<characterDamage>().hitPoints);
    }
}
