/*
 * Runs gameplay pieces through the engine host's frame loop: the language sheets and their
 * fallbacks, the saving indicator's timing, the companion's waypoint order, collecting a mission
 * log once, and a time-based achievement. Each test starts on a reset host with English selected,
 * and Dispose selects English again before resetting. Objects are built in code with the child
 * names and fields the components use, private fields are filled by reflection, and trigger events
 * are sent as messages with the player's collider instead of through physics.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneObjects;

// The localisation sheets, the saving indicator, the companion's waypoints, collecting a log
// and the timed achievement, run through the frame loop as the game runs them.
public class GameplayTests : IDisposable
{
    public GameplayTests()
    {
        EngineHost.Reset();
        Language.SwitchLanguage("EN");
    }

    public void Dispose()
    {
        Language.SwitchLanguage("EN");
        EngineHost.Reset();
    }

    // The language button relabels the menu; a key the sheets lack reads "empty", and the
    // callers' own default stands in for it.
    [Fact]
    public void LanguageButtonSwitchesTheMenuTexts()
    {
        var master = new GameObject("masterController");
        UILabel label = Child(Child(master, "newGame"), "Label").AddComponent<UILabel>();
        gameButtons french = Child(master, "FR").AddComponent<gameButtons>();
        EngineHost.RunFrames(2);
        Assert.Equal("New Game", label.text);

        // The flag is saved before the click and restored in finally, with langChoice cleared, so
        // a failed assertion leaves neither the menu state nor a language choice to later tests.
        bool menuShown = mainMenu.showMainMenu;
        mainMenu.showMainMenu = true;
        try
        {
            french.OnClick();
            Assert.Equal("Nouvelle partie", label.text);
            Assert.Equal("Oxygen is low. Find more oxygen.", Language.Get("objective_lowox", "alerts"));
            Assert.Equal("Activer la vibration", LPUnityUtilities.LocalizedString("Enable Vibration", "enableVibration", "menus"));
            // Here Get returns the raw "empty" for noSuchKey, while the LocalizedString lookup
            // gives back its default argument "Continue".
            Assert.Equal("empty", Language.Get("noSuchKey", "menus"));
            Assert.Equal("Continue", LPUnityUtilities.LocalizedString("Continue", "Continue", "xboxmenus"));

            Language.SwitchLanguage("DE");
            Assert.Equal("New Game", Language.Get("newGame", "menus"));
        }
        finally
        {
            mainMenu.showMainMenu = menuShown;
            userPrefs.langChoice = null;
        }
    }

    [Fact]
    public void SavingIconShowsForItsWaitThenHides()
    {
        var hud = new GameObject("savingMsg");
        var saving = hud.AddComponent<savingMsg>();
        saving.savingIcon = Child(hud, "savingIcon");
        saving.savingIcon.SetActive(false);
        var tween = Child(hud, "tween").AddComponent<UIButtonTween>();
        saving.tween = tween.gameObject;

        // The static flag is the request; one frame shows the icon, runs the tween forward and
        // clears the flag, so each request is handled once.
        savingMsg.showSaving = true;
        EngineHost.RunFrames(1);
        Assert.True(saving.savingIcon.activeSelf);
        Assert.Equal(AnimationOrTween.Direction.Forward, tween.direction);
        Assert.False(savingMsg.showSaving);

        // 4.8 s keeps the icon and 0.3 s more (5.1 in all) hides it, placing the hide between
        // those two times.
        EngineHost.RunSeconds(4.8f);
        Assert.True(saving.savingIcon.activeSelf);
        EngineHost.RunSeconds(0.3f);
        Assert.False(saving.savingIcon.activeSelf);
    }

    static AutoWayPoint WayPoint(string name, Vector3 position)
    {
        var point = new GameObject(name).AddComponent<AutoWayPoint>();
        point.transform.position = position;
        return point;
    }

    // The nearest waypoint first, then its nearest unvisited neighbour, then the nearest
    // unvisited waypoint left.
    [Fact]
    public void CompanionWalksTheWaypoints()
    {
        // From the origin, where Aelita starts, near is 10 away, next about 22.4 and last 30; from
        // the player at z -5 they are 15, 25 and 25, so near is chosen either way.
        new GameObject("Player") { tag = "Player" }.transform.position = new Vector3(0, 0, -5);
        AutoWayPoint near = WayPoint("near", new Vector3(0, 0, 10));
        AutoWayPoint next = WayPoint("next", new Vector3(20, 0, 10));
        AutoWayPoint last = WayPoint("last", new Vector3(0, 0, -30));
        // last is added before next, yet next is chosen: it is 20 from near against 40 for last.
        near.connected.Add(last);
        near.connected.Add(next);

        var aelita = new GameObject("Aelita");
        aelita.AddComponent<CharacterController>();
        aelita.AddComponent<Animation>();
        AI ai = aelita.AddComponent<AI>();
        EngineHost.RunFrames(1);
        Assert.Same(near, AI.curWayPoint);

        // Five seconds reach near, fifteen more reach next, after which last is the only unvisited
        // waypoint.
        ai.UnStop();
        ai.Walk();
        EngineHost.RunSeconds(5);
        Assert.True(near.visited);
        Assert.Same(next, AI.curWayPoint);
        Assert.False(next.visited);

        EngineHost.RunSeconds(15);
        Assert.True(next.visited);
        Assert.Same(last, AI.curWayPoint);
    }

    [Fact]
    public void PlayerCollectsALogOnce()
    {
        var master = new GameObject("masterController");
        var pda = master.AddComponent<showHidePDA>();
        // Each PDA window gets a SubPanel/Table child chain; the final check counts the children
        // of pda.logTable.
        GameObject Window(string name)
        {
            GameObject window = Child(master, name);
            Child(Child(window, "SubPanel"), "Table");
            return window;
        }
        pda.docWindow = Window("docWindow");
        pda.logWindow = Window("logWindow");
        pda.sciWindow = Window("sciWindow");
        var prefab = new GameObject("logEntryPrefab").AddComponent<PDALogEntryController>();
        prefab.titleTextLabel = Child(prefab.gameObject, "title").AddComponent<UILabel>();
        prefab.logTextLabel = Child(prefab.gameObject, "text").AddComponent<UILabel>();
        prefab.expandButtonKeys = Child(prefab.gameObject, "ExpandBtn").AddComponent<UIButtonKeys>();
        // logEntryPrefab is private and is set by reflection before the first frame runs.
        typeof(showHidePDA).GetField("logEntryPrefab", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pda, prefab);

        var player = new GameObject("Player") { tag = "Player" };
        Collider playerCollider = player.AddComponent<BoxCollider>();
        logEntry Log()
        {
            var log = new GameObject("missionLog").AddComponent<logEntry>();
            log.logBodyId = "missionlog2_1";
            log.logType = showHidePDA.IntValueForLogEntryType(LogEntryType.MissionLog);
            return log;
        }
        // Both logs carry the same body id, so the second is a duplicate of the first.
        logEntry first = Log(), again = Log();
        logTracker.curChap = 2;
        EngineHost.RunFrames(1);
        // The count taken after one frame is the baseline, so the check is +1 whatever was
        // collected before.
        int collected = logTracker.TotalCollectedEntriesForLogType(LogEntryType.MissionLog);

        first.SendMessage("OnTriggerEnter", playerCollider);
        EngineHost.RunFrames(1);
        // A destroyed Unity object compares false, so this asserts the log was removed on pickup.
        Assert.False(first);
        Assert.Equal(collected + 1, logTracker.TotalCollectedEntriesForLogType(LogEntryType.MissionLog));
        PDALogEntryController entry = pda.LastPDALogForType(LogEntryType.MissionLog);
        Assert.Equal("missionlog2_1", entry.LogBodyId());
        Assert.Equal("Mission Log 2.1", entry.titleTextLabel.text);

        // The duplicate is removed too, but the count stays at baseline + 1 and the table keeps
        // one entry.
        again.SendMessage("OnTriggerEnter", playerCollider);
        EngineHost.RunFrames(1);
        Assert.False(again);
        Assert.Equal(collected + 1, logTracker.TotalCollectedEntriesForLogType(LogEntryType.MissionLog));
        Assert.Equal(1, pda.logTable.childCount);
    }

    // The debug shortcut sets the timer to five seconds short of the goal.
    [Fact]
    public void TimeInTownUnlocksColonist()
    {
        new GameObject("coreServices").AddComponent<LPCoreServices>();
        var inTown = new GameObject("PlayerInTown").AddComponent<giveTimeBasedAchievement>();
        inTown.achievementId = "colonist";
        inTown.goalTime = 600;
        // One second of play is far short of the 600-second goal.
        EngineHost.RunSeconds(1);
        Assert.False(SteamworksInterface.AchievementHasBeenUnlocked("colonist"));

        new GameObject("testing").AddComponent<LPGameLogicGeneralTesting>().BeAColonistQuicker();
        // From five seconds short, 4.5 s is not enough and 5.5 s in all is, bracketing the unlock.
        EngineHost.RunSeconds(4.5f);
        Assert.False(SteamworksInterface.AchievementHasBeenUnlocked("colonist"));
        EngineHost.RunSeconds(1);
        Assert.True(SteamworksInterface.AchievementHasBeenUnlocked("colonist"));
    }
}
