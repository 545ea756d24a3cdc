/*
 * Routes the game's save and load calls either to an in-memory store or straight to ES2 files and
 * Unity PlayerPrefs, depending on ShouldSaveOnlyToMemory. In memory mode, Awake must run first to
 * create the store, and a Populate method seeds it from saved file bytes. Save calls then collect
 * writes, and CommitSave pulls the written files out and, on Xbox One, hands them to console
 * storage. A static flag makes the gameplay, PlayerPrefs and commit methods return early with
 * defaults or null.
 */
using System;
using UnityEngine;


/// <summary>
/// Unit passed into PopulateWithSavedData and returned by the memory store for CommitSave: one file
/// name paired with its raw ES2 bytes.
/// </summary>
public class LPDataFileSaveItem {
	public string fileName;
	public byte[] data;

	public LPDataFileSaveItem(string fileNameIn, byte[] dataIn) {
		fileName = fileNameIn;
		data = dataIn;
	}
}

public class LPDataSaveController {

	/// <summary>
	/// Created only by Awake or ClearMemorySavedData when memory-only; otherwise it stays null, so
	/// memory-mode calls depend on Awake having run first.
	/// </summary>
	static LPMemoryOnlyDataStore consoleDataStore = null;

	/// <summary>
	/// Set by SetupForNoUserSaving and cleared by the Populate methods; while set, CommitSave still
	/// flushes the store but sends nothing to console storage.
	/// </summary>
	static bool consoleSaveToConnectedStorageDisabled = false;

	/// <summary>
	/// Nothing here clears it once set, so saving stays off for the rest of the run.
	/// </summary>
	static bool savingDisabledEntirely;

	public static void Awake() {
		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore = new LPMemoryOnlyDataStore();
		}
	}


	public static void Start () {

		
	}

	/// <summary>
	/// Skips both the disabled flag and memory-only routing, writing directly through ES2.
	/// </summary>
	public static void DoSaveThing<T>(string tag, T data) {
		ES2.Save<T>(data, tag);
	}


	public static void PrintCurrentDataInMemory() {
		if (consoleDataStore != null) {
			consoleDataStore.DebugPrintState();
			consoleDataStore.PrintCurrentData();
		} else {
			Debug.LogWarning("Can't, consoleDataStore is null");
		}
	}

	public static void DoDebugTestCode4FromJalmeraEmail() {

	}

	/// <summary>
	/// In-memory ES2 round trip: writes 123 under "Value", deletes it, writes 456, then reads the
	/// writer's bytes back through a reader and logs what it gets.
	/// </summary>
	public static void DoDebugTestCode3() {

		byte[] bytes = null;
		using (ES2Writer writerDudeWriting = new ES2Writer(new ES2Settings())) {
			writerDudeWriting.Write<int>(123, "Value");
			writerDudeWriting.Delete("Value");
			writerDudeWriting.Write<int>(456, "Value");
			bytes = writerDudeWriting.stream.ReadAllBytes();
			Debug.Log("bytes length is " + bytes.Length);
		}
		using (ES2Reader readerDudeLoading = new ES2Reader(bytes, new ES2Settings())) {
			int value = readerDudeLoading.Read<int>("Value");
			Debug.Log(value);
		}
	}

	public static void DoDebugTestCode2() {

	}

	public static void DoDebugTestCode() {

	}

	/// <summary>
	/// Memory-only mode rests solely on the console check, so every routing branch below switches
	/// together.
	/// </summary>
	public static bool ShouldSaveOnlyToMemory() {
		return LPCoreServices.IsTargetConsole();
	}


	public static void SetupForSavingEntirelyDisabled() {

		savingDisabledEntirely = true;
		LPDebug.LogWarning("Saving Disabled Entirely, intended only for demo mode");
	}

	/// <summary>
	/// Same store change as PopulateWithEmptyData (None to Loading, with a warning from any other
	/// state), but it also stops CommitSave from handing data to console storage.
	/// </summary>
	public static void SetupForNoUserSaving() {
		if (ShouldSaveOnlyToMemory()) {
			// switches us to "loading" mode, which means our memory has been populated
			// but we should never try to use that data to actually build up a save file
			// ... I know, this is kind of confusing, the "save" state just means "switch into saving mode on the next save request" 
			consoleDataStore.LoadEmpty();
			consoleSaveToConnectedStorageDisabled = true;
		} else {
			LPDebug.LogError("LPDataSaveController.SetupForNoUserSaving not supported for non console (or at least, !ShouldSaveOnlyToMemory)");
		}
	}


	/// <summary>
	/// A new store drops both loaded and pending written files and starts back in None state, so a
	/// Populate call can seed it again.
	/// </summary>
	public static void ClearMemorySavedData() {
		if (ShouldSaveOnlyToMemory()) {
			// recreate it with a fresh slate ...
			consoleDataStore = new LPMemoryOnlyDataStore();
		} else {
			LPDebug.LogError("LPDataSaveController.ClearMemorySavedData not supported for non console (or at least, !ShouldSaveOnlyToMemory)");
		}
	}


	public static void PopulateWithEmptyData() {
		if (ShouldSaveOnlyToMemory()) {
			// switches us to "loading" mode, which means our memory has been populated
			// but we should never try to use that data to actually build up a save file
			// ... I know, this is kind of confusing, the "save" state just means "switch into saving mode on the next save request" 
			consoleDataStore.LoadEmpty();
			consoleSaveToConnectedStorageDisabled = false;
		} else {
			LPDebug.LogError("LPDataSaveController.PopulateWithEmptyData not supported for non console (or at least, !ShouldSaveOnlyToMemory)");
		}
	}

	/// <summary>
	/// Seeds only from the store's None state; an empty array falls back to LoadEmpty, and a
	/// repeated fileName logs an on-screen error, with the later bytes replacing the earlier.
	/// </summary>
	public static void PopulateWithSavedData(LPDataFileSaveItem[] dataSavedItems) {
		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore.LoadInStartingData(dataSavedItems);
			consoleSaveToConnectedStorageDisabled = false;
		} else {
			LPDebug.LogError("LPDataSaveController.PopulateWithSavedData not supported for non console (or at least, !ShouldSaveOnlyToMemory)");
		}
	}


	/// <summary>
	/// In memory mode, files that were loaded but not rewritten are merged into writers. Every
	/// writer is then serialised, the readers are replaced with the new bytes, and the store
	/// returns to Loading. This happens even when console saving is disabled or the target is not
	/// Xbox One, so memory stays current while nothing leaves it. Off console, nothing happens
	/// here.
	/// </summary>
	public static void CommitSave() {

		if (savingDisabledEntirely) {
			LPDebugOnScreenLog.AddWarningLog("Saving Disabled Entirely, intended for demo mode.");
			return;
		}

		if (ShouldSaveOnlyToMemory()) {
			// this works off of "need to save" instead of "need to load" - opposite direction of the "two lists of files" that's a part of LPInGameState
			LPDataFileSaveItem[] itemsToSave = consoleDataStore.GetDataFilesForSavingAndSwitchToLoadReady();

			// THIS HAS TO WORK - if "ready to save" then it shouldn't be null here if this is functioning correctly ...
			if (LPCoreServices.IsTargetXboxOne()) {
				if (!consoleSaveToConnectedStorageDisabled) {
					LPXboxServicesManager.dataStorageController.SaveDateFileItems(itemsToSave);
				} else {
					LPDebugOnScreenLog.AddWarningLog("Console saving disabled", 3f);
				}
			} else {
				Debug.LogWarning("LPDataSaveController --- Is console but not Xbox One? Saved data not set to go anywhere.");
			}
		}

	}

	/// <summary>
	/// In memory mode the query is split at the first "?" for the file and after "?tag=" for the
	/// tag, so "Player.txt?tag=Health" writes tag "Health" into the writer for "Player.txt"; the
	/// first write switches the store to Saving.
	/// </summary>
	public static void SaveGameplayData<T>(T param, string queryString) {

		if (savingDisabledEntirely) {
			return;
		}

		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore.SaveGameplayData<T>(param, queryString);
		} else {
			ES2.Save<T>(param, queryString);
		}
	}


	/// <summary>
	/// In memory, {7, 9} under "Levels" becomes "Levels##Arr_Length" = 2, "Levels##Arr_Index:0" = 7
	/// and "Levels##Arr_Index:1" = 9, and the reader lists it under "Levels".
	/// </summary>
	public static void SaveGameplayDataInts(int[] param, string queryString) {

		if (savingDisabledEntirely) {
			return;
		}

		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore.SaveGameplayDataInts(param, queryString);
		} else {
			ES2.Save<int>(param, queryString);
		}
	}

	public static void SaveGameplayDataStrings(string[] param, string queryString) {

		if (savingDisabledEntirely) {
			return;
		}

		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore.SaveGameplayDataStrings(param, queryString);
		} else {
			ES2.Save<string>(param, queryString);
		}
	}

	/// <summary>
	/// In memory mode, if a writer for the file exists, it logs an error and checks the writer's
	/// tags; otherwise it checks the reader's tags, where array entries count under their base tag.
	/// </summary>
	public static bool GameplayDataExists(string queryString) {

		if (savingDisabledEntirely) {
			return false;
		}

		if (ShouldSaveOnlyToMemory()) {
			return consoleDataStore.GameplayDataExists(queryString);
		} else {
			return ES2.Exists(queryString);
		}
	}

	/// <summary>
	/// In memory mode a missing tag logs an error and yields default(T), the same as when saving is
	/// disabled.
	/// </summary>
	public static T LoadGameplayData<T>(string queryString) {

		if (savingDisabledEntirely) {
			return default(T);
		}

		if (ShouldSaveOnlyToMemory()) {
			return consoleDataStore.LoadGameplayData<T>(queryString);
		} else {
			return ES2.Load<T>(queryString);
		}	
	}

	/// <summary>
	/// The memory path reads the tag as one T[] value rather than the per-element layout, so it
	/// pairs with SaveGameplayData&lt;T[]&gt; and not with SaveGameplayDataInts or
	/// SaveGameplayDataStrings.
	/// </summary>
	public static T[] LoadGameplayDataArray<T>(string queryString) {

		if (savingDisabledEntirely) {
			return null;
		}

		if (ShouldSaveOnlyToMemory()) {
			return consoleDataStore.LoadGameplayDataArray<T>(queryString);
		} else {
			return ES2.LoadArray<T>(queryString);
		}	
	}

	/// <summary>
	/// Pairs with SaveGameplayDataInts: reads the length entry, then that many element entries.
	/// </summary>
	public static int[] LoadGameplayDataArrayInts(string queryString) {

		if (savingDisabledEntirely) {
			return null;
		}

		if (ShouldSaveOnlyToMemory()) {
			return consoleDataStore.LoadGameplayDataArrayInts(queryString);
		} else {
			return ES2.LoadArray<int>(queryString);
		}	
	}

	public static string[] LoadGameplayDataArrayStrings(string queryString) {

		if (savingDisabledEntirely) {
			return null;
		}

		if (ShouldSaveOnlyToMemory()) {
			return consoleDataStore.LoadGameplayDataArrayStrings(queryString);
		} else {
			return ES2.LoadArray<string>(queryString);
		}	
	}



	/// <summary>
	/// The memory store's PlayerPrefs getters return the default given, and its setters only log a
	/// warning, so preferences are not kept in memory mode.
	/// </summary>
	public static string PlayerPrefsGetString(string stringKey, string defaultString) {

		if (savingDisabledEntirely) {
			return defaultString;
		}

		if (ShouldSaveOnlyToMemory()) {
			if (consoleDataStore == null) {
				Debug.LogWarning("consoleDataStore is null! Very bad if starting from start scene");
				return defaultString;
			}
			return consoleDataStore.PlayerPrefsGetString(stringKey, defaultString);
		} else {
			return PlayerPrefs.GetString(stringKey, defaultString);
		}	
	}


	public static void PlayerPrefsSetString(string stringKey, string stringValue) {
		if (savingDisabledEntirely) {
			return;
		}

		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore.PlayerPrefsSetString(stringKey, stringValue);
		} else {
			PlayerPrefs.SetString(stringKey, stringValue);
		}
	}

	public static float PlayerPrefsGetFloat(string stringKey, float defaultValue) {
		if (savingDisabledEntirely) {
			return defaultValue;
		}

		if (ShouldSaveOnlyToMemory()) {
			return consoleDataStore.PlayerPrefsGetFloat(stringKey, defaultValue);
		} else {
			return PlayerPrefs.GetFloat(stringKey, defaultValue);
		}	
	}


	public static void PlayerPrefsSetFloat(string stringKey, float floatValue) {
		if (savingDisabledEntirely) {
			return;
		}

		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore.PlayerPrefsSetFloat(stringKey, floatValue);
		} else {
			PlayerPrefs.SetFloat(stringKey, floatValue);
		}
	}

	public static void PlayerPrefsDeleteKey(string keyToDelete) {

		if (savingDisabledEntirely) {
			return;
		}

		if (ShouldSaveOnlyToMemory()) {
			consoleDataStore.PlayerPrefsDeleteKey(keyToDelete);
		} else {
			PlayerPrefs.DeleteKey(keyToDelete);
		}
	}
}
