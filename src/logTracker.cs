using UnityEngine;

[System.Serializable]
public class logTracker : MonoBehaviour {
	
	[System.NonSerialized] public static int curChap;
	[System.NonSerialized] public static int itemNo;
	
	[System.NonSerialized] public static UnityScript.Lang.Array unlockedChaps = new UnityScript.Lang.Array();
	
	// all logs collected
	[System.NonSerialized] private static UnityScript.Lang.Array colLogs = new UnityScript.Lang.Array();
	[System.NonSerialized] private static UnityScript.Lang.Array colChap = new UnityScript.Lang.Array();
	[System.NonSerialized] private static UnityScript.Lang.Array colType = new UnityScript.Lang.Array();
	
	// hidden logs collected - ie not hitting check point yet
	[System.NonSerialized] private static UnityScript.Lang.Array hiddenColLogs = new UnityScript.Lang.Array();
	[System.NonSerialized] private static UnityScript.Lang.Array hiddenColChap = new UnityScript.Lang.Array();
	[System.NonSerialized] private static UnityScript.Lang.Array hiddenColType = new UnityScript.Lang.Array();
	
	// achievement data
	[System.NonSerialized] private static bool disableExpedition = false;
	[System.NonSerialized] public static bool noDeaths = true;
	// tracks the chapters when death occurred
	[System.NonSerialized] public static bool deathByFire = false; // chap 5
	[System.NonSerialized] public static bool deathByFall = false; // chap 4,8,10
	[System.NonSerialized] public static bool deathByRock = false; // chap 4
	[System.NonSerialized] public static bool deathByPike = false; // chap 16
	[System.NonSerialized] public static bool deathByZombie = false; // chap 17
	[System.NonSerialized] public static bool deathByFlower = false; // chap 18
	[System.NonSerialized] public static bool deathByBomb = false; // chap 18
	[System.NonSerialized] public static bool deathByOxygen = false; // chap 20
	
	[System.NonSerialized] public static float timePlayed = 0;
	[System.NonSerialized] private static bool isStartOfGamePlaythrough = false; // ie the player played chapters 1-20-end
	[System.NonSerialized] private static float timeElaspedSinceStartOfGame = 0;
	[System.NonSerialized] private static int deathsSinceStartOfGame = 0;
	
	[System.NonSerialized] private static logTracker logTrackerInstance;
	[System.NonSerialized] private static int lastTimeValueForSendPlayedAnotherMinute;
	
	/***************************************
	 * Unity Events
	 */
	
	public virtual void Awake()
	{
        // LoadSavedData calls instance methods through this reference, so an instance must have
        // woken before loading.
        if (logTrackerInstance == null)
        {
            logTrackerInstance = this;
        }
        else
        {
            Debug.LogError("logTracker.Awake() called a second time, possible duplicate logTrackerInstance instance!");
        }
	}
	
	/***************************************
	 * Custom Methods
	 */
	
	public static void LoadSavedData()
	{
		// load saved achievement vars
		logTrackerInstance.LoadUnlockedChapters(); //primarily used by the chapter select screen so users can revisit completed chapters
		logTrackerInstance.LoadSavedAchievementVars();
		LoadAllSavedLogs();
	}
	
	public static void SendGameProgressUpdate()
	{					
		// calculate game progress
		int possibleChapters = 20;
		int chaptersCompleted = 0;
		// determine how many chapters are completed
		// need to start at i==2 as chapter zero and one do not have checkpoints
		for(var i=2; i<unlockedChaps.length; i++){
			// Counts only slots holding boxed int 1. Indices 0 and 1 are skipped as they have no
			// checkpoint.
			if(object.Equals(unlockedChaps[i], 1)) chaptersCompleted++;
		}
			
		float sciCollected = TotalCollectedEntriesForLogType(LogEntryType.Science);
		float docCollected = TotalCollectedEntriesForLogType(LogEntryType.Document);
		
		float chapProg = chaptersCompleted; //chapters completed
		float chapPercentComplete = chapProg/(possibleChapters); //percentage of chapters completed
		// Once the game is completed, the chapter share is always full, whatever unlockedChaps
		// holds.
		if (userPrefs.haveCompletedGame) chapPercentComplete = 1; //special case when game is completed (ie status code 1), force 100%
		// Both divisors are one less than the hard-coded totals. With 21 science logs and 10
		// collected, this gives 10/20 = 0.5.
		var sciPercentComplete = sciCollected/(TotalNumberOfLogEntriesInGameForType(LogEntryType.Science) - 1); //percentage of science logs collected
		var docPercentComplete = docCollected/(TotalNumberOfLogEntriesInGameForType(LogEntryType.Document) - 1); //percentage of document logs collected
		
		// weight values
		var progressPercentage = (chapPercentComplete  * 0.8f) + (sciPercentComplete * 0.1f) + (docPercentComplete * 0.1f);
		// Clamps float rounding near the top so a full completion reports exactly 100.
		if(progressPercentage>=0.9999f)
			progressPercentage = 1;
		SendGameProgressUpdateEventWithPercentage0to100(progressPercentage * 100);
	}
	
	public static void SendGameProgressUpdateEventWithPercentage0to100(float gameProgressPercentage)
	{	
		// new gamestats
		LPStatTrackingManager.UpdateGameCompletionPercentage(gameProgressPercentage);
	}
	
	public static int TotalCollectedEntriesForLogType(LogEntryType logType)
	{
		var total = 0;
		var logTypeValue = showHidePDA.IntValueForLogEntryType(logType);
					
		var i = 0;
		for(i=0; i<colType.length; i++){
			// Hidden logs are counted too, so logs held back until a checkpoint still add to the
			// totals and progress.
			if(object.Equals(colType[i], logTypeValue)) total++;
		}
		
		for(i=0; i<hiddenColType.length; i++){
			if(object.Equals(hiddenColType[i], logTypeValue)) total++;
		}
		
		return total;
	}
	
	public static int TotalNumberOfLogEntriesInGameForType(LogEntryType logType)
	{
		// NOTE - hard coded values
		// The totals also include the common non-avail log entries!
		var totalLogsOfType = -1;
		
		if(logType == LogEntryType.Document)
			totalLogsOfType = 29;
		else if (logType == LogEntryType.MissionLog)
			totalLogsOfType = 26;
		else if (logType == LogEntryType.Science)
			totalLogsOfType = 21;
		else
		{
			Debug.LogWarning("Unknown logTypeValue " + logType);
			// An unknown type yields 0 rather than -1.
			totalLogsOfType = 0;
		}
		return totalLogsOfType;
	}

	public static int NumberOfLogEntriesRequiredForAchievement(string achievementId)
	{
		// NOTE - hard coded values
		var requiredCount = -1;
		
		if(achievementId == "rockHound")
			requiredCount = 10;
		else if (achievementId == "geologist")
			requiredCount = 15;
		else if (achievementId == "planetaryHistorian")
			requiredCount = 20;
		else
		{
			// Unknown ids return -1, so callers must not treat the result as a count without
			// checking it.
			Debug.LogWarning(string.Concat("NumberOfLogEntriesRequiredForAchievement called with unknown achievement id: ", achievementId));
			requiredCount = -1;
		}
		return requiredCount;
	}

	public virtual void LoadUnlockedChapters() {
		// Defaults for 21 slots (0 to 20) with only the tutorial unlocked. A saved array replaces
		// them entirely.
		unlockedChaps[0] = 0;
		unlockedChaps[1] = 1; // the tutorial chapter
		for(var i=2; i<21; i++){
			unlockedChaps[i] = 0;
		}
		
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=unlockedChaps")) {
			unlockedChaps = (UnityScript.Lang.Array)LPDataSaveController.LoadGameplayDataArrayInts("lpSave.txt?tag=unlockedChaps");
		}
	}
	
	public static void MarkChapterAsUnlocked(int checkpointChapter) {
		// No bounds check; the index is used as given.
		unlockedChaps[checkpointChapter] = 1;
	}

	public static void SaveUnlockedChapters() {
		// The saved form is a plain int array, so every slot must hold an int.
		var saveArr = unlockedChaps.ToBuiltin(typeof(int)) as int[];
		LPDataSaveController.SaveGameplayDataInts(saveArr, "lpSave.txt?tag=unlockedChaps");
	}
	
	public static void UpdateTimeTracking() {
		// increment the timePlayed var
		if (timePlayed <= 36000) { // 10 hours max per play;
			timePlayed = timePlayed + Time.deltaTime;
		}
		
		if (!disableExpedition && timePlayed >= 36000) { // 10 hours max per play;
			// unlock expedition leader acheivement when playeer has played 10 or more hours
			// we disable this check after we notice the timePlayed is >= 36000
			LPAchievementsManager.SetAchievementToUnlocked("expeditionLeader");
			// This flag is not saved or loaded, so after a restart the achievement call is made
			// once more when the threshold is met.
			disableExpedition = true;
		}

		// send playedAnotherMinute events
		timeElaspedSinceStartOfGame = timeElaspedSinceStartOfGame + Time.deltaTime;
		int timelaspedInt = (int)timeElaspedSinceStartOfGame;
		if (timelaspedInt > lastTimeValueForSendPlayedAnotherMinute) {
			// The event fires only on a frame whose whole-second count is an exact multiple of 60
			// and above the last one sent. A 60-second mark is sent at most once.
			if (timelaspedInt % 60 == 0) {
				lastTimeValueForSendPlayedAnotherMinute = timelaspedInt;
				LPAchievementsManager.SendPlayedAnotherMinute();
			}
		}
	}
	
	public static void PlayerWillStartNewGameFromIntro() {
		Debug.Log("logTracker - Player Start NewGame From Intro");
		isStartOfGamePlaythrough = true;
		timeElaspedSinceStartOfGame = 0;
		// Resets the per-playthrough timer and death count used by the intro-start achievement
		// checks.
		deathsSinceStartOfGame = 0;
	}
	
	public static void PlayerWillStartMidGameChapter() {
		Debug.Log("logTracker - Player Start MidGame Chapter");
		isStartOfGamePlaythrough = false;
	}
	
	public static void PlayerDidDie() {
		Debug.Log("logTracker - PlayerDidDie");
		noDeaths = false;
		// noDeaths stays false from here on. The per-playthrough count resets only when a new game
		// starts from the intro.
		deathsSinceStartOfGame++; // also track how many time the player has died since the start of the game
	}
	
	public static void PlayerCompletedGame() {
		bool noDeathsByValue = true; // variable forces true bool value, comparison gives warning in UnityScript
		Debug.Log("logTracker - PlayerCompletedGame, isStartOfGamePlaythrough: " + isStartOfGamePlaythrough + ", timeElaspedSinceStartOfGame: " + timeElaspedSinceStartOfGame + ", deathsSinceStartOfGame: " + deathsSinceStartOfGame);
		if (LPCoreServices.IsTargetDesktop()) {
			// Compares against a local true instead of the literal.
			if (noDeaths == noDeathsByValue) {
				LPAchievementsManager.SetAchievementToUnlocked("survivalist");
			}
			// The desktop check uses lifetime timePlayed across all runs. The check below uses
			// only the time since a new game from the intro.
			if (timePlayed < 14400) {// 14,400 seconds = 4 hours
				LPAchievementsManager.SetAchievementToUnlocked("rocketeer");
			}
		}
		// This path runs on every platform, but only for a playthrough started from the intro.
		// Starting a chapter mid-game clears the flag.
		if (isStartOfGamePlaythrough) { // both rocketeer and survivalist achievements can be unlocked on handheld platforms if isStartOfGamePlaythrough is true
			if (timeElaspedSinceStartOfGame <= 14400) {// 14,400 seconds = 4 hours
				LPAchievementsManager.SetAchievementToUnlocked("rocketeer");
			}
			if (deathsSinceStartOfGame == 0) {
				LPAchievementsManager.SetAchievementToUnlocked("survivalist");
			}
		}
		
		// set game has been completed once
		userPrefs.MarkGameAsCompleted();

		// send current game progress update to UAC
		SendGameProgressUpdate();
	}
	
	public static void SaveAchievementVars(bool andCommitSave) {
		LPDataSaveController.SaveGameplayData(noDeaths, "lpSave.txt?tag=noDeaths");
		LPDataSaveController.SaveGameplayData(deathByFire, "lpSave.txt?tag=deathByFire");
		LPDataSaveController.SaveGameplayData(deathByFall, "lpSave.txt?tag=deathByFall");
		LPDataSaveController.SaveGameplayData(deathByRock, "lpSave.txt?tag=deathByRock");
		LPDataSaveController.SaveGameplayData(deathByPike, "lpSave.txt?tag=deathByPike");
		LPDataSaveController.SaveGameplayData(deathByZombie, "lpSave.txt?tag=deathByZombie");
		LPDataSaveController.SaveGameplayData(deathByFlower, "lpSave.txt?tag=deathByFlower");
		LPDataSaveController.SaveGameplayData(deathByBomb, "lpSave.txt?tag=deathByBomb");
		LPDataSaveController.SaveGameplayData(deathByOxygen, "lpSave.txt?tag=deathByOxygen");
		LPDataSaveController.SaveGameplayData(timePlayed, "lpSave.txt?tag=timePlayed");
		LPDataSaveController.SaveGameplayData(isStartOfGamePlaythrough, "lpSave.txt?tag=isStartOfGamePlaythrough");
		LPDataSaveController.SaveGameplayData(timeElaspedSinceStartOfGame, "lpSave.txt?tag=timeElaspedSinceStartOfGame");
		LPDataSaveController.SaveGameplayData(deathsSinceStartOfGame, "lpSave.txt?tag=deathsSinceStartOfGame");
		// Pass false to batch several saves and commit once.
		if (andCommitSave) {
			LPDataSaveController.CommitSave();
		}
	}
	
	public virtual void LoadSavedAchievementVars() {
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=noDeaths")) {
			noDeaths = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=noDeaths");
		} else {
			noDeaths = true;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByFire")) {
			deathByFire = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByFire");
		} else {
			deathByFire = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByFall")) {
			deathByFall = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByFall");
		} else {
			deathByFall = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByRock")) {
			deathByRock = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByRock");
		} else {
			deathByRock = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByPike")) {
			deathByPike = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByPike");
		} else {
			deathByPike = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByZombie")) {
			deathByZombie = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByZombie");
		} else {
			deathByZombie = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByFlower")) {
			deathByFlower = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByFlower");
		} else {
			deathByFlower = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByBomb")) {
			deathByBomb = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByBomb");
		} else {
			deathByBomb = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathByOxygen")) {
			deathByOxygen = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=deathByOxygen");
		} else {
			deathByOxygen = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=timePlayed")) {
			timePlayed = LPDataSaveController.LoadGameplayData<float>("lpSave.txt?tag=timePlayed");
		} else {
			timePlayed = 0;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=isStartOfGamePlaythrough")) {
			isStartOfGamePlaythrough = LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=isStartOfGamePlaythrough");
		} else {
			isStartOfGamePlaythrough = false;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=timeElaspedSinceStartOfGame")) {
			timeElaspedSinceStartOfGame = LPDataSaveController.LoadGameplayData<float>("lpSave.txt?tag=timeElaspedSinceStartOfGame");
		} else {
			timeElaspedSinceStartOfGame = 0;
		}
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=deathsSinceStartOfGame")) {
			deathsSinceStartOfGame = LPDataSaveController.LoadGameplayData<int>("lpSave.txt?tag=deathsSinceStartOfGame");
		} else {
			deathsSinceStartOfGame = 0;
		}
	}

	public static void LoadAllLogEntriesIntoPDAUpToChapter(showHidePDA pdaController, int chapterNumber, bool includeLogsForChapter) {
		var chapNumWithOffset = chapterNumber;
		// The loop bound is exclusive, so adding one makes chapterNumber itself included.
		if (includeLogsForChapter)
			chapNumWithOffset++; // the off by one in off as the colChap var uses zero as the offset assumingly to the tutorial chapter as it exists in the Assets/6a_chapter/ folder, and chapNumWithOffset == 1 below translates the Assets/6a_chapter/ folder as chapter 1 to the player

		// Chapter 0 is never loaded into the PDA. Only logs in the main arrays are added, and
		// hidden ones are left out.
		for (var chapIndex=1; chapIndex<chapNumWithOffset; chapIndex++) { // start at chapIndex==1 as this is the tutorial chapter, ie Assets/6a_chapter/6_01_Escape/ scripts
			for (var arrOffsetIndex=0; arrOffsetIndex<colLogs.length; arrOffsetIndex++) {
				if (object.Equals(colChap[arrOffsetIndex], chapIndex)) {
					var logType = pdaController.LogEntryTypeForValue(colType[arrOffsetIndex]);
					pdaController.AddNewLogEntry(logType, colLogs[arrOffsetIndex].ToString());
				}
			}
		}
	}
	
	private static void LoadAllSavedLogs()
	{
        LPDebug.Log("Loading all previous logs");
		// The hidden and chapter/type arrays are only read when a colLogs save exists. Without
		// one, all six arrays start empty even if other tags were saved.
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=colLogs")) {
			colLogs = (UnityScript.Lang.Array)LPDataSaveController.LoadGameplayDataArrayStrings("lpSave.txt?tag=colLogs");
			if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=colChap")) {
				colChap = (UnityScript.Lang.Array)LPDataSaveController.LoadGameplayDataArrayInts("lpSave.txt?tag=colChap");
			}
			if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=colType")) {
				colType = (UnityScript.Lang.Array)LPDataSaveController.LoadGameplayDataArrayInts("lpSave.txt?tag=colType");
			}
			if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=hiddenColLogs")) { 
				hiddenColLogs = (UnityScript.Lang.Array)LPDataSaveController.LoadGameplayDataArrayStrings("lpSave.txt?tag=hiddenColLogs");
			}
			if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=hiddenColChap")) {
				hiddenColChap = (UnityScript.Lang.Array)LPDataSaveController.LoadGameplayDataArrayInts("lpSave.txt?tag=hiddenColChap");
			}
			if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=hiddenColType")) {
				hiddenColType = (UnityScript.Lang.Array)LPDataSaveController.LoadGameplayDataArrayInts("lpSave.txt?tag=hiddenColType");
			}
			// fix colLogs vs colChap vs colType length issues if they exist
			if (colLogs.length != colChap.length || colLogs.length != colType.length || colChap.length != colType.length) {
				Debug.LogWarning("Detected misaligned logTracker arrays, " + colLogs.length + ", " + colChap.length + ", " + colType.length);
				
				// Trim every array to the shortest length so index i refers to the same log in all
				// three. For example, lengths 12, 12, 11 become 11, 11, 11, dropping the trailing
				// entries.
				int smallestArrInt = Mathf.Min( Mathf.Min (colLogs.length, colChap.length), colType.length);
				while (colLogs.length > smallestArrInt) colLogs.RemoveAt(colLogs.length-1);
				while (colChap.length > smallestArrInt) colChap.RemoveAt(colChap.length-1);
				while (colType.length > smallestArrInt) colType.RemoveAt(colType.length-1);
				
				Debug.LogWarning("Misaligned logTracker arrays resolved, " + colLogs.length + ", " + colChap.length + ", " + colType.length);
			}
		}
		else {
			// init arrays
			colLogs = new UnityScript.Lang.Array();
			colChap = new UnityScript.Lang.Array();
			colType = new UnityScript.Lang.Array();
			hiddenColLogs = new UnityScript.Lang.Array();
			hiddenColChap = new UnityScript.Lang.Array();
			hiddenColType = new UnityScript.Lang.Array();
		}
		
	}
	
	
	public static void SaveAllCollectedLogs(bool andCommitSave) {
		var colLogsStringArr = colLogs.ToBuiltin(typeof(string)) as string[];
		LPDataSaveController.SaveGameplayDataStrings(colLogsStringArr, "lpSave.txt?tag=colLogs");

		var colChapIntArr = colChap.ToBuiltin(typeof(int)) as int[];
		LPDataSaveController.SaveGameplayDataInts(colChapIntArr, "lpSave.txt?tag=colChap");
		
		var colTypeIntArr = colType.ToBuiltin(typeof(int)) as int[];
		LPDataSaveController.SaveGameplayDataInts(colTypeIntArr, "lpSave.txt?tag=colType");

		
		
		var hiddenColLogsStringArr = hiddenColLogs.ToBuiltin(typeof(string)) as string[];
		LPDataSaveController.SaveGameplayDataStrings(hiddenColLogsStringArr, "lpSave.txt?tag=hiddenColLogs");
		
		var hiddenColChapIntArr = hiddenColChap.ToBuiltin(typeof(int)) as int[];
		LPDataSaveController.SaveGameplayDataInts(hiddenColChapIntArr, "lpSave.txt?tag=hiddenColChap");
		
		var hiddenColTypeIntArr = hiddenColType.ToBuiltin(typeof(int)) as int[];
		LPDataSaveController.SaveGameplayDataInts(hiddenColTypeIntArr, "lpSave.txt?tag=hiddenColType");
		
		// Pass false to commit together with other saved data.
		if (andCommitSave) {
			LPDataSaveController.CommitSave();
		}
	}
	
	private static bool MainLogArraysContainLog(string logKey) {
		var returnBool = false;
		for (var i=0; i<colLogs.length; i++) {
			var searchOffsetLog = colLogs[i];
			if (searchOffsetLog.Equals(logKey)) {
				returnBool = true;
				break;
			}
		}
		return returnBool;
	}
	
	private static void RemoveLogFromHiddenLogs(string logBodyId) {
		for (var i=0; i<hiddenColLogs.length; i++) {
			var hiddenLog = hiddenColLogs[i] as string;
			if (hiddenLog.Equals(logBodyId)) {
				// Remove the same index from all three hidden arrays to keep log, chapter and type
				// rows lined up.
				hiddenColLogs.RemoveAt(i);
				hiddenColChap.RemoveAt(i);
				hiddenColType.RemoveAt(i);
				break;
			}
		}
	}
	
	// returns true if new log data in main logTracker arrays - false if the logBodyId is already in main logTracker arrays
	public static bool AddNewLogData(string logBodyId, int logChapter, int logType) {
		// make sure to first remove the log entry from the hiddenCol arrays as these are arrays holding the logs collected such that when the player returns
		// to a point before the checkpoint or the player respawns, the logs are in a hiddenCol state and not reported as collected to the PDA
		RemoveLogFromHiddenLogs(logBodyId);
		
		// push to main arrays if not present already
		if (!MainLogArraysContainLog(logBodyId)) {
			// Adds one row across the three parallel arrays. A duplicate logBodyId never gets
			// here.
			colLogs.push(logBodyId);
			colChap.push(logChapter);
			colType.push(logType);
			return true; // log added
		}
		else {
			return false; // log added already exists
		}
	}
	
	public static void HideAllCollectedLogsForChapter(int chapterNum){
		// move all logs stored in the hiddenCol held logTracker arrays to their rightful place (the colLogs, colChap, colType arrays) if not present already
		// typically this occurs because the player hit a checkpoint before dying
		
		// move all logs over that case below, but still have main arrays contain the unreachable logs
		for (var i=0; i<hiddenColLogs.length; i++) {
			var offsetLogBodyId = hiddenColLogs[i] as string;
			// Skip logs already in the main arrays so a restored log is never listed twice.
			if (!MainLogArraysContainLog(offsetLogBodyId)) {
				// The three main arrays are parallel and must stay the same length, so every push
				// or remove touches all three at one index.
				colLogs.push(hiddenColLogs[i]);
				colChap.push(hiddenColChap[i]);
				colType.push(hiddenColType[i]);
				Debug.Log("#######+++#   Restroing log [" + hiddenColLogs[i] + ", " + hiddenColChap[i] + ", " + hiddenColType[i] + "]");
			}
		}
		
		// clear all hiddenCol arrays
		hiddenColLogs.clear();
		hiddenColChap.clear();
		hiddenColType.clear();
		
		
		// move all logs for chapter to the hiddenCol arrays
		for (var i=0; i<colLogs.length; i++) {
			if (object.Equals(colChap[i], chapterNum) && i < colLogs.length) {
				Debug.Log("#######---#   Hiding log [" + colLogs[i] + ", " + colChap[i] + ", " + colType[i] + "]");
				hiddenColLogs.push(colLogs[i]);
				hiddenColChap.push(colChap[i]);
				hiddenColType.push(colType[i]);
				colLogs.RemoveAt(i);
				colChap.RemoveAt(i);
				colType.RemoveAt(i);
				// Step back after removing so the element that shifted into slot i is tested too.
				// Without it, two neighbouring logs of the same chapter would leave the second one
				// behind.
				i--;
			}
		}
	}
	
	public static void PrintAllLogEntries() {
		string outString = string.Empty;
        int i = 0;
		outString = outString + "Main Logs: \n";
		for (i=0; i<colLogs.length; i++) {
			outString = outString + "    [" + colLogs[i] + ", " + colChap[i] + ", " + colType[i] + "]\n";
		}
		
		outString = outString + "Hidden Logs: \n";
		for (i=0; i<hiddenColLogs.length; i++) {
			outString = outString + "    [" + hiddenColLogs[i] + ", " + hiddenColChap[i] + ", " + hiddenColType[i] + "]\n";
		}
        LPDebugOnScreenLog.AddLog("Totals, Mission: " + TotalCollectedEntriesForLogType(LogEntryType.MissionLog) + " Doc: " + TotalCollectedEntriesForLogType(LogEntryType.Document) + " Sci: " + TotalCollectedEntriesForLogType(LogEntryType.Science));
		LPDebugOnScreenLog.AddLog(outString, 3);
        Debug.Log(outString);
	}
	
	public static void PrintPlaythroughStats() {
        LPDebugOnScreenLog.AddLog("Is Playthrough From Start: " + isStartOfGamePlaythrough + " time elasped: " + timeElaspedSinceStartOfGame + " deaths: " + deathsSinceStartOfGame);
	}
	
	public static void ForciblyUnlockAllChapters()
	{
		// Starts at 1, so slot 0 keeps its value.
		for(var i=1; i<unlockedChaps.length; i++){
			unlockedChaps[i] =  1;
		}
		Debug.LogWarning("All Chapters Forcibly Unlocked");
	}

}
