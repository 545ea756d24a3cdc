/*
 * Drives LPCoreServices and the save, memory-store, achievement and force-feedback managers
 * through EngineHost frames, as the game runs them. The constructor resets the engine host, points
 * persistent data at a new temp folder and stops any rumble; Dispose resets the host again and
 * deletes that folder. StartCoreServices adds the services component and runs one frame before a
 * test calls the static managers. LoadSavedGameOfUser signs in a pretend user and then runs half a
 * second of frames, which is the time the saved-data load has to hand its files to the callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The core services: saving on desktop, the console memory store, Steam achievements and
// force feedback, driven through LPCoreServices and the frame loop as the game runs them.
public class CoreServicesTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, and the "N" Guid (32 hex digits, no dashes) gives
    /// each test its own folder, so saved files never carry over between tests.
    /// </summary>
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "core-services-" + Guid.NewGuid().ToString("N"));

    public CoreServicesTests()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dataPath;
        // Rumble state is static, so any rumble left by an earlier test is stopped before this one
        // starts.
        Rumbles.StopAll();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        // The folder may never have been made if the test saved nothing, hence the check. The
        // delete is recursive because saves can leave files inside it.
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    static void StartCoreServices()
    {
        new GameObject("coreServices").AddComponent<LPCoreServices>();
        EngineHost.RunFrames(1);
    }

    // The saved games LPXboxDataStorageController hands out for a signed-in pretend user.
    static LPDataFileSaveItem[] LoadSavedGameOfUser(int userId)
    {
        // A new users controller replaces the static one on every call, so only the user signed in
        // here is signed in. The second argument is "0000" followed by the id; for 102 it is
        // "0000102".
        LPXboxServicesManager.usersController = new LPXboxUsersController();
        LPXboxServicesManager.usersController.SignInWithPretendUserInfo(new LPUserInfo(userId, "0000" + userId, "Tester"));
        LPDataFileSaveItem[] files = null;
        new LPXboxDataStorageController(LPXboxServicesManager.usersController).PerformInitialLoadSavedData(items => files = items, "lpSave.txt", "lpPrefs.txt");
        // files stays null if the load has not called back within these frames, and null is then
        // returned.
        EngineHost.RunSeconds(0.5f);
        return files;
    }

    [Fact]
    public void CoreServicesStartAndADuplicateOnlyLogsAnError()
    {
        var core = new GameObject("coreServices").AddComponent<LPCoreServices>();
        // The Steamworks component is already attached right after AddComponent, before any frame
        // has run.
        Assert.NotNull(core.GetComponent<SteamworksInterface>());
        GamepadPlugin.SetGamepadVibration(XboxOneInput.GetControllerId(1), 1f, 1f, 1f, 1f);
        EngineHost.RunFrames(2);
        Assert.Same(core, LPCoreServices.SharedInstance());
        Assert.True(SteamworksInterface.SteamworksInitializedSuccessfully());
        // A vibration set straight on the pad before the frames reads back as four zeros after two
        // frames with core services running.
        Assert.Equal(new float[4], GamepadPlugin.LastVibration(XboxOneInput.GetControllerId(1)));

        // A second LPCoreServices leaves the shared instance unchanged, gets no Steamworks
        // component and only logs an error line.
        var second = new GameObject("second").AddComponent<LPCoreServices>();
        EngineHost.RunFrames(1);
        Assert.Same(core, LPCoreServices.SharedInstance());
        Assert.Null(second.GetComponent<SteamworksInterface>());
        Assert.Contains(EngineHost.LogLines, line => line.StartsWith("Error: Duplicate instance of LPCoreServices"));
    }

    [Fact]
    public void DesktopSaveKeepsValuesAndArrays()
    {
        StartCoreServices();
        // Keys take the form "file?tag=name"; values, int arrays and string arrays are all saved
        // under such keys.
        LPDataSaveController.SaveGameplayData(7, "lpSave.txt?tag=curChap");
        LPDataSaveController.SaveGameplayDataInts(new[] { 0, 1, 1 }, "lpSave.txt?tag=unlockedChaps");
        LPDataSaveController.SaveGameplayDataStrings(new[] { "sulfur", "ancients" }, "lpSave.txt?tag=colLogs");

        Assert.Equal(7, LPDataSaveController.LoadGameplayData<int>("lpSave.txt?tag=curChap"));
        Assert.Equal(new[] { 0, 1, 1 }, LPDataSaveController.LoadGameplayDataArrayInts("lpSave.txt?tag=unlockedChaps"));
        Assert.Equal(new[] { "sulfur", "ancients" }, LPDataSaveController.LoadGameplayDataArrayStrings("lpSave.txt?tag=colLogs"));
        Assert.True(LPDataSaveController.GameplayDataExists("lpSave.txt?tag=curChap"));
        // A tag that was never saved does not exist, and a tag in lpPrefs.txt does not exist
        // either, since only lpSave.txt was written.
        Assert.False(LPDataSaveController.GameplayDataExists("lpSave.txt?tag=playerPosition"));
        Assert.False(LPDataSaveController.GameplayDataExists("lpPrefs.txt?tag=invertY"));
    }

    [Fact]
    public void MemoryStoreLoadsEachSavedGame()
    {
        StartCoreServices();
        // Each user id maps to the chapter its saved game is expected to hold. A new store is
        // built for every user, so no values carry over between them.
        var chapters = new Dictionary<int, int> { { 101, 7 }, { 102, 2 }, { 234, 2 }, { 987, 17 }, { 696, 15 } };
        foreach (var user in chapters)
        {
            var store = new LPMemoryOnlyDataStore();
            store.LoadInStartingData(LoadSavedGameOfUser(user.Key));
            Assert.Equal(user.Value, store.LoadGameplayData<int>("lpSave.txt?tag=curChap"));
            Assert.Equal(21, store.LoadGameplayDataArrayInts("lpSave.txt?tag=unlockedChaps").Length);
            Assert.True(store.LoadGameplayData<bool>("lpSave.txt?tag=noDeaths"));
        }

        var chapterOne = new LPMemoryOnlyDataStore();
        chapterOne.LoadInStartingData(LoadSavedGameOfUser(102));
        Assert.Equal(new[] { "ancients", "missionlog1_2", "chalcanthite", "sulfur", "rhodochrosite" }, chapterOne.LoadGameplayDataArrayStrings("lpSave.txt?tag=colLogs"));
        Vector3 position = chapterOne.LoadGameplayData<Vector3>("lpSave.txt?tag=playerPosition");
        // The last argument is the decimal precision, so the check holds to two places.
        Assert.Equal(976.68f, position.x, 2);
        Assert.Equal(1500.70f, position.z, 2);
        Assert.Equal(357.656f, chapterOne.LoadGameplayData<float>("lpSave.txt?tag=timePlayed"), 3);
        Assert.Equal("", chapterOne.LoadGameplayData<string>("lpSave.txt?tag=adjustEnvironment"));
        Assert.False(chapterOne.GameplayDataExists("lpPrefs.txt?tag=invertY"));
    }

    // A commit carries over whole every loaded file that was not written, and a tag written twice
    // keeps the second value.
    [Fact]
    public void MemoryStoreCommitKeepsUnwrittenFilesAndLastValue()
    {
        StartCoreServices();
        var store = new LPMemoryOnlyDataStore();
        store.LoadInStartingData(LoadSavedGameOfUser(987));
        // invertY is written twice; only the second value, true, should come back after the round
        // trip.
        store.SaveGameplayData(false, "lpPrefs.txt?tag=invertY");
        store.SaveGameplayData(true, "lpPrefs.txt?tag=invertY");
        // The files returned here are loaded into a new store, which checks that the saved data
        // reads back.
        LPDataFileSaveItem[] saved = store.GetDataFilesForSavingAndSwitchToLoadReady();

        var reloaded = new LPMemoryOnlyDataStore();
        reloaded.LoadInStartingData(saved);
        Assert.True(reloaded.LoadGameplayData<bool>("lpPrefs.txt?tag=invertY"));
        Assert.Equal(17, reloaded.LoadGameplayData<int>("lpSave.txt?tag=curChap"));
        Assert.Equal(new[] { "ancients" }, reloaded.LoadGameplayDataArrayStrings("lpSave.txt?tag=colLogs"));
    }

    [Fact]
    public void FallDeathUnlocksGravityKillsOnce()
    {
        StartCoreServices();
        int stored = 0;
        // Only stores of gravityKills are counted, so stored shows how many times that one
        // achievement was stored.
        SteamworksInterface.SteamInterface.Stats.UserAchievementStored += a => { if (a.Name == "gravityKills") stored++; };
        Assert.False(SteamworksInterface.AchievementHasBeenUnlocked("gravityKills"));

        LPAchievementsManager.PlayerDeathOccured(LPDeathType.FALL);
        EngineHost.RunFrames(1);
        // A second fall death, with a frame after each, must not store the achievement again;
        // stored stays at 1.
        LPAchievementsManager.PlayerDeathOccured(LPDeathType.FALL);
        EngineHost.RunFrames(1);

        Assert.True(SteamworksInterface.AchievementHasBeenUnlocked("gravityKills"));
        Assert.Equal(1, stored);
    }

    // The gameplay fire death is the achievement check's gas death; other deaths unlock nothing.
    [Fact]
    public void FireDeathUnlocksBurnedAndRockDeathNothing()
    {
        StartCoreServices();
        LPAchievementsManager.PlayerDeathOccured(LPDeathType.ROCK);
        // The checks come without running a frame, so an unlock shows at once and a ROCK death
        // unlocks neither achievement.
        Assert.False(SteamworksInterface.AchievementHasBeenUnlocked("gravityKills"));
        Assert.False(SteamworksInterface.AchievementHasBeenUnlocked("burned"));

        LPAchievementsManager.PlayerDeathOccured(LPDeathType.FIRE);
        Assert.True(SteamworksInterface.AchievementHasBeenUnlocked("burned"));
    }

    [Fact]
    public void ForceFeedbackRisesOnThePadAndEnds()
    {
        StartCoreServices();
        LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.BothMainMotors, 0.2f, 0.8f, 0.5f);
        var left = new List<float>();
        for (int frame = 0; frame < 20; frame++)
        {
            EngineHost.RunFrame();
            float[] pad = GamepadPlugin.LastVibration(100);
            // BothMainMotors keeps the first two values equal and the third at 0, and pads 100 and
            // 800 read the same values.
            Assert.Equal(pad[0], pad[1]);
            Assert.Equal(0f, pad[2]);
            Assert.Equal(pad, GamepadPlugin.LastVibration(800));
            left.Add(pad[0]);
        }

        // Over the first 14 frames the strength rises with each frame and reaches 0.7 to 0.8. By
        // the 20th frame it is 0 and no motor is active.
        for (int frame = 1; frame < 14; frame++) Assert.True(left[frame] > left[frame - 1]);
        Assert.InRange(left[13], 0.7f, 0.8f);
        Assert.Equal(0f, left[19]);
        Assert.False(LPForceFeedbackManager.AnyMotorIsActive());
    }

    // The vibration option turned off while the pad rumbles stops the pad, not leaving it at its last strength.
    [Fact]
    public void TurningVibrationOffStopsTheRumblingPad()
    {
        StartCoreServices();
        LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.BothMainMotors, 0.8f, 0.8f, 2f);
        EngineHost.RunFrame();
        Assert.True(GamepadPlugin.LastVibration(100)[0] > 0.7f);
        userPrefs.enableVibration = false;
        try
        {
            // Marking the prefs dirty lets the manager pick up the changed option on the next
            // frame.
            userPrefs.MarkSavingPrefsDirty();
            EngineHost.RunFrame();
            Assert.Equal(new float[4], GamepadPlugin.LastVibration(100));
            Assert.False(LPForceFeedbackManager.AnyMotorIsActive());
        }
        finally
        {
            // userPrefs and the manager's flag are static, so both are put back even if an assert
            // fails; otherwise later tests would run with vibration off.
            userPrefs.enableVibration = true;
            LPForceFeedbackManager.SetVibrationEnabled(true);
        }
    }

    // A gameplay name (the bomb's) drives the motors it stands for: all, with the triggers at half.
    [Fact]
    public void GameplayForceFeedbackNameDrivesItsMotors()
    {
        StartCoreServices();
        LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.kLPFFT_ExplosionNearby, 1.0f, 0.0f, 0.5f);
        EngineHost.RunFrame();

        float[] pad = GamepadPlugin.LastVibration(100);
        // The first two values are equal and above 0.9, and the last two are each half of the
        // first, to five decimal places.
        Assert.True(pad[0] > 0.9f);
        Assert.Equal(pad[0], pad[1]);
        Assert.Equal(pad[0] / 2, pad[2], 5);
        Assert.Equal(pad[0] / 2, pad[3], 5);
        EngineHost.RunSeconds(1f);
    }
}
