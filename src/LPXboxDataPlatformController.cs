/*
 * Handles game events (rich presence, progress, deaths, activities, completions and collection
 * totals) by checking offline mode first and then, for most events, writing only a tagged line to
 * the on-screen log. Rich presence is the one event that makes an outside call. It gets the main
 * user's integer id from the users controller, passes the key to TextSystemsManager.SetPresence
 * and logs the boolean result. The users controller and a session Guid are set once at
 * construction, and the test methods read them. The snap-menu and query methods log without
 * checking offline mode.
 */
using UnityEngine;

public class LPXboxDataPlatformController
{
    private const string kXboxSCID = "88ae0100-d1d6-4359-bf3d-e01c69048d16";
    private const uint kTitleIdIntValue = 0x69048D16;
    private const string kTitleIdString = "69048D16";
    private const string kSandboxId = "STTW.0";

    private LPXboxUsersController usersController;
    /// <summary>
    /// Created once per controller instance, so every message from the same instance prints the
    /// same value.
    /// </summary>
    private System.Guid sessionGuid;

    public LPXboxDataPlatformController(LPXboxUsersController usersControllerIn)
    {
        sessionGuid = System.Guid.NewGuid();

        usersController = usersControllerIn;
    }

    /// <summary>
    /// Each Send method calls this first and returns while offline, before any logging or outside
    /// call happens.
    /// </summary>
    private bool ShouldWithholdSendingEvents()
    {
        return LPXboxServicesManager.IsInOfflineMode();
    }

    public void Update()
    {

    }

    /// <summary>
    /// The "[DP]: " prefix marks these entries in the shared on-screen log, and each entry stays
    /// visible for timeAlive, 10 seconds by default.
    /// </summary>
    void Log(string logString, float timeAlive = 10.0f)
    {
        LPDebugOnScreenLog.AddLog("[DP]: " + logString, timeAlive);
    }

    public void SendRichPresenceStringUpdate(string richPresenceStringKey)
    {
        if (ShouldWithholdSendingEvents()) return;

        // Uses the integer form of the main user's id, while SendAchievementsTest uses the string
        // form.
        int mainUserId = usersController.MainUserIntId();
        bool okay = TextSystemsManager.SetPresence(mainUserId, richPresenceStringKey);
        Log("SetPresence: " + richPresenceStringKey + ", creation successful: " + okay);
    }

    void OnPresenceWasSet(bool wasSetOkay, int resultCode)
    {
        Log("OnSetPresence, resultCode: " + resultCode + ", set successful: " + wasSetOkay);
    }

    public void SendGameProgressUpdate(float gameProgress)
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending game progress update: " + gameProgress);
    }

    public void SendDeathOccuredBy(LPDeathType deathType)
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Death Type: " + deathType);
    }

    public void SendActivityJetpacking()
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Jetpacking Activity");
    }

    public void SendActivitySolvedRobotArmPuzzle()
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Solved Robot Arm Puzzle");
    }

    public void SendActivityExplorer()
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Explorer");
    }

    public void SendActivityLongJetpackJump()
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Long Jetpack Jump");
    }

    public void SendActivityPlayedAnotherMinute()
    {
        if (ShouldWithholdSendingEvents()) return;

        // Given a 2-second lifetime instead of the 10-second default.
        Log("Sending Played Another Minute", 2.0f);
    }

    public void SendMainCompletionSurvivalist()
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Survivalist");
    }

    public void SendMainCompletionColonist()
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Colonist");
    }

    public void SendMainCompletionRocketeer()
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Rocketeer");
    }

    public void SendCollectedTotalNumberOfMinerals(int numberOfMinerals)
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Minerals: " + numberOfMinerals);
    }

    public void SendCollectedTotalNumberOfDocumentLogs(int numberOfDocLogs)
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Documents: " + numberOfDocLogs);
    }

    public void SendCollectedTotalNumberOfMissionLogs(int numberOfMissionLogs)
    {
        if (ShouldWithholdSendingEvents()) return;

        Log("Sending Mission Logs: " + numberOfMissionLogs);
    }

    /// <summary>
    /// There is no offline check here, so this method and the ones after it log even in offline
    /// mode.
    /// </summary>
    public void ShowAchievementsSnapMenu()
    {
        Log("Showing Achievements Snap View");
    }

    public void ShowHelpSnapMenu()
    {
        Log("Showing Help Snap View");
    }

    public void PrintAchievementsStateStates()
    {
        Log("Doing achievements query");
    }

    public void SendAchievementsTest()
    {
        // Logs before any offline check, so this line appears even when the SendDeathOccuredBy
        // call below returns early and skips its own log.
        string userId = usersController.MainUserId();
        Log("Sending Player Deaths (" + userId + ", " + sessionGuid + ")");
        SendDeathOccuredBy(LPDeathType.ByFall);
    }

    public void ReadStatisticsTest()
    {
        Log("Doing Read AchievementsTest", 3.0f);
    }
}
