/*
 * Debug actions that nudge static tuning values, seed test data, fire achievement and progress
 * events, and teleport the player, each reporting through the on-screen log or the console. Most
 * public methods are thin wrappers over static members of other classes such as MasterCamera,
 * logTracker and LPAchievementsManager. The scene queries form one chain: a scan of all
 * GameObjects for a named script feeds a filter by log entry type, which in turn feeds the
 * counting and teleport actions.
 */
using UnityEngine;
using System;
using System.Collections;
using Array = UnityScript.Lang.Array;

[Serializable]
public class LPGameLogicGeneralTesting : MonoBehaviour 
{

	/// <summary>
	/// Each call shifts the value by exactly 5 and no bound is applied here, so three decreases
	/// from 10 give -5.
	/// </summary>
	public virtual void IncreaseJoystickXSensitivityFrameRate() {
		MasterCamera.xJoystickSensitivityFrameRate += 5;
		LPDebugOnScreenLog.AddLog("x joystickSensitivityFrameRate: " + MasterCamera.xJoystickSensitivityFrameRate);
	}
	
	
	
	public virtual void DecreaseJoystickXSensitivityFrameRate() {
		MasterCamera.xJoystickSensitivityFrameRate -= 5;
		LPDebugOnScreenLog.AddLog("x joystickSensitivityFrameRate: " + MasterCamera.xJoystickSensitivityFrameRate);
	}
	


	public virtual void IncreaseJoystickYSensitivityFrameRate() {
		MasterCamera.yJoystickSensitivityFrameRate += 5;
		LPDebugOnScreenLog.AddLog("y joystickSensitivityFrameRate: " + MasterCamera.yJoystickSensitivityFrameRate);
	}
	
	
	
	public virtual void DecreaseJoystickYSensitivityFrameRate() {
		MasterCamera.yJoystickSensitivityFrameRate -= 5;
		LPDebugOnScreenLog.AddLog("y joystickSensitivityFrameRate: " + MasterCamera.yJoystickSensitivityFrameRate);
	}
	
	
	
	/// <summary>
	/// Flips the shared flag in place, so two calls leave it as it was.
	/// </summary>
	public virtual void SwitchXboxVSync() {
		LPEffectsAndPerformanceController.vSyncShouldBeEnabledOnXbox = !LPEffectsAndPerformanceController.vSyncShouldBeEnabledOnXbox;
		LPDebugOnScreenLog.AddLog("Xbox vSync enabled: " + LPEffectsAndPerformanceController.vSyncShouldBeEnabledOnXbox);
	}



	/// <summary>
	/// Adds 35 entries per call (5 Document, 10 MissionLog and 20 Science), all using the same key.
	/// </summary>
	public virtual void AddRandomDataToPDA() {
		var pdaController = GameObject.Find("/masterController").GetComponent<showHidePDA>();
		for (var i = 0; i < 5; i++) 
			pdaController.AddNewLogEntry (LogEntryType.Document, "missionlog2_1");
		for (var i = 0; i < 10; i++) 
			pdaController.AddNewLogEntry (LogEntryType.MissionLog, "missionlog2_1");
		for (var i = 0; i < 20; i++) 
			pdaController.AddNewLogEntry (LogEntryType.Science, "missionlog2_1");
	}



	/// <summary>
	/// Runs as a coroutine because the sequence waits between reports; it stops early if this
	/// GameObject is deactivated or destroyed.
	/// </summary>
	public virtual void SendDieAllTheWays() {
		StartCoroutine(_co_SendDieAllTheWays());
	}

	/// <summary>
	/// Reports nine death types 0.5 seconds apart, eight waits in all, so the last report arrives
	/// about 4 seconds after the first.
	/// </summary>
	IEnumerator _co_SendDieAllTheWays() {
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.hitByBullet);			yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.Other);				yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.coldBlueLava);			yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.hotRedLava);			yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.fellOff);				yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.crushed);				yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.obliterated);			yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.noOxygen);				yield return new WaitForSeconds(0.5f);
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.miasma);
	}

	
	public virtual void BeAColonistQuicker() {
		var obj = GameObject.Find("PlayerInTown");
		if (obj == null) { LPDebugOnScreenLog.AddLog("No colonistTracker (russianTown.PlayerInTown) game object found"); return; }
		var scriptComp = obj.GetComponent<giveTimeBasedAchievement>();
		if (scriptComp == null) { LPDebugOnScreenLog.AddLog("No giveTimeBasedAchievement found on PlayerInTown gameObject"); return; }
		// Sets the tracker's current time to five below its goal, for example 595 when goalTime is
		// 600.
		scriptComp.OverrideCurrentTimeValue(scriptComp.goalTime - 5);
		LPDebugOnScreenLog.AddLog("Colonist should trigger in 5 seconds", 4);
	}



	/// <summary>
	/// The value is on a 0 to 100 scale, so 1f means one percent, not a fraction.
	/// </summary>
	public virtual void SendProgress1dot0() {
		logTracker.SendGameProgressUpdateEventWithPercentage0to100(1f);
	}
	
	public virtual void SendProgress10dot0() {
		logTracker.SendGameProgressUpdateEventWithPercentage0to100(10f);
	}


	public virtual void UnlockAllChapters() {
		logTracker.ForciblyUnlockAllChapters();
	}



	public virtual void MovePlayerToClosestScienceLog() {
		MovePlayerToClosestLogEntryWithType(LogEntryType.Science);
	}



	public virtual void MovePlayerToClosestDocumentLog() {
		MovePlayerToClosestLogEntryWithType(LogEntryType.Document);
	}
	
	/// <summary>
	/// Finds the nearest entry of the given type by a linear scan and places the player 7 units
	/// above it; both early returns log why nothing moved.
	/// </summary>
	private static void MovePlayerToClosestLogEntryWithType(LogEntryType logType) {
		var playerObjShared = characterDamage.PlayerSharedGameObject();
		var objs = AllLogEntryGameObjectsWithType(logType);
		if (playerObjShared == null) { LPDebugOnScreenLog.AddLog("Can't, playerGameObj null"); return; }
		if (objs.length == 0) { LPDebugOnScreenLog.AddLog("Can't, no more game objects found for entry type: " + logType); return; }
		GameObject nearestGameObj = null;
		var nearestDistance = 9999999f;
		foreach (var obj in objs) {
			var objGameObj = obj as GameObject;
			// The first object seeds nearestDistance, replacing the large starting value before
			// any comparison.
			if (nearestGameObj == null) { nearestGameObj = objGameObj; nearestDistance = Vector3.Distance(playerObjShared.transform.position, objGameObj.transform.position); }
			else {
				var dist = Vector3.Distance(playerObjShared.transform.position, objGameObj.transform.position);
				// Only a strictly shorter distance wins, so ties keep the earlier object:
				// distances 12, 5, 5 select the second.
				if (!(dist >= nearestDistance)) {
					nearestDistance = dist;
					nearestGameObj = objGameObj;
				}
			}
		}
        playerObjShared.transform.position = nearestGameObj.transform.position + new Vector3(0, 7, 0);
	}


	public virtual void PrintNumberOfScienceLogs() {
		Debug.Log("Number of Science Logs: " + NumberOfLogEntriesInSceneForType(LogEntryType.Science));
	}
	
	public virtual void PrintNumberOfDocumentLogs() {
        Debug.Log("Number of Document Logs: " + NumberOfLogEntriesInSceneForType(LogEntryType.Document));
	}
	
	/// <summary>
	/// Rescans the whole scene on every call, so the count reflects the objects present at that
	/// moment.
	/// </summary>
	public static int NumberOfLogEntriesInSceneForType(LogEntryType logType) {
		return AllLogEntryGameObjectsWithType(logType).length;
	}



	public virtual void PrintAllLogEntries() {
		logTracker.PrintAllLogEntries();
	}


	public virtual void PrintPlaythroughStats() {
		logTracker.PrintPlaythroughStats();
	}


	/// <summary>
	/// Compares each component's stored integer logType with the integer showHidePDA maps the enum
	/// to, keeping the matching GameObjects.
	/// </summary>
	private static Array AllLogEntryGameObjectsWithType(LogEntryType logType) {
		var objs = AllGameObjectsObjectsWithScriptName("logEntry");
		var allLogEntryGameObjs = new Array();
		foreach (var obj in objs) {
			var gameObj = obj as GameObject;
			var logEntryComp = gameObj.GetComponent("logEntry") as logEntry;
			if (logEntryComp.logType == showHidePDA.IntValueForLogEntryType(logType)) {
				allLogEntryGameObjs.Add(obj);
			}
		}
		return allLogEntryGameObjs;
	}

	
	/// <summary>
	/// FindObjectsOfType returns only active objects, so inactive log entries are never counted or
	/// targeted; the component is looked up by its type name string.
	/// </summary>
	private static Array AllGameObjectsObjectsWithScriptName(string scriptName) {
		var allGameObjs = (Array)UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		var filteredObjs = new Array();
		foreach (var gameObj in allGameObjs) {
			var gameObject = gameObj as GameObject;
			if (gameObject.GetType() == typeof(GameObject)) {
				var scriptAttacthedToObject = gameObject.GetComponent(scriptName);
				if (scriptAttacthedToObject != null) {
					filteredObjs.Add(gameObject);
				}
			}
		}
		return filteredObjs;	
	}

}
