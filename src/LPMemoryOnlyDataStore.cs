using UnityEngine;
using System.Collections.Generic;


internal class LPMemoryOnlyDataStore {

	const string kPlayerPrefsFileName = "PlayerPrefsSub";

	enum DataStoreState {
		None,
		Saving,
		Loading
	}

	DataStoreState currentState;

	Dictionary<string, LPES2SavedByteWriter> dataSavers = new Dictionary<string, LPES2SavedByteWriter>();
	Dictionary<string, LPES2SavedByteReader> dataLoaders = new Dictionary<string, LPES2SavedByteReader>();

	public LPMemoryOnlyDataStore() {
	}

	public void PrintCurrentData() {
		if (currentState == DataStoreState.Loading) {
			// Prints C# source that rebuilds the current files from base64, so captured console
			// data can be pasted back in for testing.
			string buildString = "List<LPDataFileSaveItem> newDataFileItems = new List<LPDataFileSaveItem>();\n";
			foreach (string fileName in dataLoaders.Keys) {
				byte[] bytes = dataLoaders[fileName].ByteData();
				string base64 = System.Convert.ToBase64String(bytes);
				buildString += "newDataFileItems.Add(new LPDataFileSaveItem(\"" + fileName + "\", System.Convert.FromBase64String(\"" + base64 + "\")));\n";
			}
			Debug.Log(buildString);
		} else {
			Debug.LogWarning("Can't, not in loading mode, in mode " + currentState);
		}
	}

	public void DebugPrintState(string contextString = null) {
		string saverString = "Data Savers: [" + dataSavers.Count + "] {";
		foreach (string fileName in dataSavers.Keys) {
			saverString += " " + fileName + "/" + dataSavers[fileName].ByteData().Length + " ";
		}
		saverString += "}";

		string loaderString = "Data Loaders: [" + dataLoaders.Count + "] {";
		foreach (string fileName in dataLoaders.Keys) {
			loaderString += " " + fileName + "/" + dataLoaders[fileName].ByteData().Length + " ";
		}
		loaderString += "}";

		if (contextString != null) {
			contextString = "<" + contextString + "> ";
		} else {
			contextString = string.Empty;
		}
		Debug.Log(contextString + "State: " + currentState + " | " + saverString + " | " + loaderString);
	}


	// We're populating with data where there is no data yet
	public void LoadEmpty() {
		if (currentState == DataStoreState.None) {
			currentState = DataStoreState.Loading;
		} else {
			Debug.LogWarning("LoadEmpty called when in state " + currentState);
		}
	}

	public void LoadInStartingData(LPDataFileSaveItem[] dataFiles) {

		// An empty array counts as no save at all, so the state moves to Loading with no readers.
		if (dataFiles.Length == 0) {
			LoadEmpty();
			return;
		}

		if (currentState == DataStoreState.None) {

			foreach (LPDataFileSaveItem saveItem in dataFiles) {

				// A duplicate file name keeps the last item's data and shows an on-screen error.
				if (!dataLoaders.ContainsKey(saveItem.fileName)) {
					dataLoaders.Add(saveItem.fileName, new LPES2SavedByteReader(saveItem.data));
				} else {
					LPDebugOnScreenLog.AddErrorLog("Something went wrong with data loading, fileName already exists! Filename: " + saveItem.fileName, 20f);
					dataLoaders[saveItem.fileName] = new LPES2SavedByteReader(saveItem.data);
				}
			}
			currentState = DataStoreState.Loading;
		} else {
			// Calling this after data is already loaded changes nothing.
			Debug.LogWarning("LoadEmpty called when in state " + currentState);
		}
	}

	public LPDataFileSaveItem[] GetDataFilesForSavingAndSwitchToLoadReady() {

		if (currentState != DataStoreState.Saving) {
			LPDebug.LogError("GetDataFilesForSavingAndSwitchToLoadReady called when not in saving mode");
		}

		// for every data loader, if there is no data saver in the same file, then copy it IN (so that everything is part of the saver grid)
		foreach (string fileName in dataLoaders.Keys) {
			if (!dataSavers.ContainsKey(fileName)) {
				LPES2SavedByteWriter newSaver = new LPES2SavedByteWriter();
				newSaver.CopyInDataFromReader(dataLoaders[fileName]);
				dataSavers.Add(fileName, newSaver);
			}
		}


		// have both read and write data loaders for each file
		// every tag in the reader data file's tag list should exist in the saver data file
		foreach (string fileName in dataLoaders.Keys) {
			LPES2SavedByteReader loader = dataLoaders[fileName];
			LPES2SavedByteWriter saver = dataSavers[fileName];
			
			foreach (string tag in loader.Tags) {
				// A loaded tag missing from the writer means a file was written in part; its old
				// values are lost from this save.
				if (!saver.ContainsTag(tag)) {
					LPDebug.LogError("!!! Writer for file " + fileName + " is missing tag " + tag + ", data for tag won't be saved!");
				}
			}
		}

		List<LPDataFileSaveItem> saveFiles = new List<LPDataFileSaveItem>();
		// build the list of save items
		foreach (string fileName in dataSavers.Keys) {
			byte[] newData = dataSavers[fileName].ByteData();
			saveFiles.Add(new LPDataFileSaveItem(fileName, newData));
			// Readers are rebuilt from the new bytes so loads after the save see what was just
			// written.
			dataLoaders[fileName] = new LPES2SavedByteReader(newData);
		}

		// Writers are meant to open and close in one frame; Close logs an error if not.
		foreach (LPES2SavedByteWriter writer in dataSavers.Values) {
			writer.Close();
		}
		
		dataSavers.Clear();
		currentState = DataStoreState.Loading;

		// return that list of byte arrays, or an empty list (if save is called but no data files exist)
		DebugPrintState("Just switched To Loading Mode");
		return saveFiles.ToArray();
	}

	private string FileNameForQueryString(string queryString) {
		// Everything before the first "?" is the file name, for example "Progress?tag=Level" gives
		// "Progress".
		if (queryString.Contains("?")) {
			int nameIndex = queryString.IndexOf("?");
			return queryString.Substring(0, nameIndex);
		} else {
			LPDebug.LogError("queryString doesn't contain a ?, string is " + queryString);
			return "UnknownFile";
		}
	}

	private string TagForQueryString(string queryString) {
		if (queryString.Contains("?tag=")) {
			// Everything after "?tag=" is the tag, for example "Progress?tag=Level" gives "Level".
			int nameIndex = queryString.IndexOf("?tag=") + "?tag=".Length;
			return queryString.Substring(nameIndex, queryString.Length - nameIndex);
		} else {
			LPDebug.LogError("queryString doesn't contain a ?, string is " + queryString);
			return "UnknownTag";
		}
	}

	private bool MemoryWriterForFileNameExists(string fileName) {
		return dataSavers.ContainsKey(fileName);
	}

	private LPES2SavedByteWriter MemoryWriterForQuery(string queryString) {
		string fileName = FileNameForQueryString(queryString);
		return MemoryWriterForFileName(fileName);
	}

	private LPES2SavedByteWriter MemoryWriterForFileName(string fileName) {
		// Any write switches the store into Saving until the next commit.
		if (currentState != DataStoreState.Saving) {
			Debug.Log("MemDataStore Switching to Saving Mode");
			currentState = DataStoreState.Saving;
		}
		if (!dataSavers.ContainsKey(fileName)) {
			dataSavers[fileName] = new LPES2SavedByteWriter();
		}
		return dataSavers[fileName];
	}

	private LPES2SavedByteReader MemoryReaderForQuery(string queryString) {
		string fileName = FileNameForQueryString(queryString);
		return MemoryReaderForFileName(fileName);
	}

	private LPES2SavedByteReader MemoryReaderForFileName(string fileName) {
		if (currentState == DataStoreState.Saving) {
			LPDebug.LogError("Load request occured during save!");
		}
		// Reading a file that was never loaded makes an empty reader, so the load logs a missing
		// tag and returns the default or null.
		if (!dataLoaders.ContainsKey(fileName)) {
			dataLoaders[fileName] = new LPES2SavedByteReader();
			LPDebug.LogWarning("Creating empty reader for file " + fileName);
		}
		return dataLoaders[fileName];
	}


	/// MAIN SAVING/LOADING METHODS

	public void SaveGameplayData<T>(T param, string queryString) {
		LPES2SavedByteWriter writer = MemoryWriterForQuery(queryString);
		writer.Save<T>(TagForQueryString(queryString), param);
	}

	public void SaveGameplayDataInts(int[] param, string queryString) {
		LPES2SavedByteWriter writer = MemoryWriterForQuery(queryString);
		writer.SaveInts(TagForQueryString(queryString), param);
	}

	public void SaveGameplayDataStrings(string[] param, string queryString) {
		LPES2SavedByteWriter writer = MemoryWriterForQuery(queryString);
		writer.SaveStrings(TagForQueryString(queryString), param);
	}

	public bool GameplayDataExists(string queryString) {
		// no matter whether this has been saved or loaded in, we always check the saver data since this is what we'll build our save file out of
		string fileName = FileNameForQueryString(queryString);
		// Once a file has a writer, the check goes against the tags written in this session and
		// not the older loaded data.
		if (MemoryWriterForFileNameExists(fileName)) {
			// can't exist check during save, these are probably used to see if you should load ...
			LPDebug.LogError("Exists check occured during save!");
			return MemoryWriterForFileName(fileName).ContainsTag(TagForQueryString(queryString));
		} else {
			return MemoryReaderForFileName(fileName).ContainsTag(TagForQueryString(queryString));
		}
	}

	public T LoadGameplayData<T>(string queryString) {
		LPES2SavedByteReader reader = MemoryReaderForQuery(queryString);
		return reader.Load<T>(TagForQueryString(queryString));
	}

	public T[] LoadGameplayDataArray<T>(string queryString) {
		LPES2SavedByteReader reader = MemoryReaderForQuery(queryString);
		return reader.Load<T[]>(TagForQueryString(queryString));
	}

	public int[] LoadGameplayDataArrayInts(string queryString) {
		LPES2SavedByteReader reader = MemoryReaderForQuery(queryString);
		return reader.LoadInts(TagForQueryString(queryString));
	}

	public string[] LoadGameplayDataArrayStrings(string queryString) {
		LPES2SavedByteReader reader = MemoryReaderForQuery(queryString);
		return reader.LoadStrings(TagForQueryString(queryString));
	}


	/// <summary>
	/// Console preferences are not kept: gets return the caller's default and sets only log.
	/// </summary>
	public string PlayerPrefsGetString(string stringKey, string defaultString) {
		// I think each console needs to initiate their own defaults...this (memory only) PlayerPrefs doesn't really make sense in terms of overall console
		return defaultString;
	}

	public void PlayerPrefsSetString(string stringKey, string stringValue) {
		LPDebug.LogWarning("Set Player Prefs String not implemented, used with key: " + stringKey + " value: " + stringValue);
	}

	public float PlayerPrefsGetFloat(string stringKey, float defaultValue) {
		// I think each console needs to initiate their own defaults...this (memory only) PlayerPrefs doesn't really make sense in terms of overall console
		return defaultValue;
	}

	public void PlayerPrefsSetFloat(string stringKey, float floatValue) {
		LPDebug.LogWarning("Set Player Prefs Float not implemented, used with key: " + stringKey + " value: " + floatValue);
		}

	public void PlayerPrefsDeleteKey(string keyToDelete) {
	}
}



internal abstract class LPES2SavedByteHandler {
	/// <summary>
	/// Tags with this prefix are reserved for the array length and element entries.
	/// </summary>
	protected const string kArrayBaseKey = "##Arr_";
	protected const string kArrayLengthKey = "##Arr_Length";
	protected const string kArrayIndexKey = "##Arr_Index:";
}

internal class LPES2SavedByteWriter : LPES2SavedByteHandler {

	List<string> addedTags = new List<string>();
	ES2Writer writer;

	int creationFrame;

	public LPES2SavedByteWriter() {
		writer = new ES2Writer(new ES2Settings());
		creationFrame = Time.frameCount;
	}

	public List<string> Tags {
		get {
			return addedTags;
		}
	}

	public void CopyInDataFromReader(LPES2SavedByteReader reader) {
		writer.WriteRaw(reader.ByteData());
		addedTags.AddRange(reader.Tags);
	}

	private void AddTagIfNeeded(string tag) {
		// A repeated tag is deleted from the writer so the new write counts; it is still listed
		// only once.
		if (addedTags.Contains(tag)) {
			LPDebug.LogError("Writer already contains tag, won't be saved! Tag is: " + tag);
			// apparently if we don't do this, the data isn't guaranteed to be saved ...
			writer.Delete(tag);
			DeleteArrayEntries(tag);

		} else {
			if (tag.Contains(kArrayBaseKey)) {
				LPDebug.LogError("You can't add tags that contain the string ##Arr_, it is a reserved key! Found in tag: " + tag);
			}
			addedTags.Add(tag);
		}
	}

	// Removes the length and element entries already written for an array tag.
	private void DeleteArrayEntries(string tag) {
		ES2Reader existing = new ES2Reader(ByteData(), new ES2Settings());
		foreach (string existingTag in existing.GetTags()) {
			if (existingTag.StartsWith(tag + kArrayBaseKey, System.StringComparison.Ordinal)) {
				writer.Delete(existingTag);
			}
		}
		existing.Dispose();
	}

	public void SaveInts(string tag, int[] data) {
		AddTagIfNeeded(tag);
		// ugh, length tag can't just be raw "tag" since it's used for many entries in the data file, all expecting to have 
		// their own containers with length inside
		writer.Write<int>(data.Length, tag + kArrayLengthKey);
		for (int ii = 0; ii < data.Length; ii++) {
			int value = data[ii];
			writer.Write<int>(value, tag + kArrayIndexKey + ii);
		}		
	}

	public void SaveStrings(string tag, string[] data) {
		AddTagIfNeeded(tag);
		writer.Write<int>(data.Length, tag + kArrayLengthKey);
		for (int ii = 0; ii < data.Length; ii++) {
			string value = data[ii];
			writer.Write<string>(value, tag + kArrayIndexKey + ii);
		}		
	}

	public void Save<T>(string tag, T data) {
		AddTagIfNeeded(tag);
		writer.Write<T>(data, tag);
	}

	public bool ContainsTag(string tag) {
		return addedTags.Contains(tag);
	}

	/// <summary>
	/// Returns everything written so far, including raw bytes copied from a reader.
	/// </summary>
	public byte[] ByteData() {
		return writer.stream.ReadAllBytes();
	}

	public void Close() {
		// * Disposing the writer closes the underlying stream as well

		if (Time.frameCount != creationFrame) {
			LPDebug.LogError("Creation and Closing did not occur during same frame, " + creationFrame + " to " + Time.frameCount);
		}
		writer.Dispose();
		writer = null;
	}

}

internal class LPES2SavedByteReader : LPES2SavedByteHandler {

	ES2Reader reader;
	List<string> loadedTags;

	byte[] originalByteData;

	// A "new" data save, not loaded from file - therefore 0 bytes :P

	public LPES2SavedByteReader() {
		originalByteData = new byte[0];
		reader = new ES2Reader(originalByteData, new ES2Settings());
	}

	// A previously saved data loaded from file
	public LPES2SavedByteReader(byte[] bytesIn) {
		originalByteData = bytesIn;
		reader = new ES2Reader(bytesIn, new ES2Settings());
	}

	// This is all really confusing, but means:
	// if we're calling reader.Tags, we typically are just wanting to know what the tags are EXCLUDING array length tags
	// that were implemented to get around this ES2 limitation -  that there is no way to read/load an array of unknown size
	// (due to no way to store size, and also no way to test if a key exists or not - reader.Exists doesn't take a tag as a param, only a file name)
	//
	// * this is not just some weird feature, it's called in almost every simple method here, I think.
	public List<string> Tags {
		// Built once and cached; the reader's bytes never change, so the list stays valid.
		get {
			if (loadedTags == null) {
				List<string> tagList = new List<string>(reader.GetTags());
				List<string> filteredList = new List<string>();
				foreach (string tag in tagList) {
					// A length entry stands for the whole array, so only its base tag is listed;
					// element entries are dropped.
					if (tag.Contains(LPES2SavedByteHandler.kArrayLengthKey)) {
						// Mesh_Count_Length becomes Mesh_Count
						string baseTag = tag.Remove(tag.IndexOf(LPES2SavedByteHandler.kArrayLengthKey));
						filteredList.Add(baseTag);
					} else if (!tag.Contains(LPES2SavedByteHandler.kArrayBaseKey)) {						
						filteredList.Add(tag);
					}
				}
				loadedTags = filteredList;
			}
			return loadedTags;
		}
	}

	// I ended up with both kind of messy duplicated data here, a byte array as well as a reader, just to make life easier
	public byte[] ByteData() {
		return originalByteData;
	}

	public T Load<T>(string tag) {
		if (!ContainsTag(tag)) {
			LPDebug.LogError("Doesn't contain tag " + tag + ", Contains tags: " + loadedTags.Count + " " + loadedTags);
			return default(T);
		}
		return reader.Read<T>(tag);
	}

	public int[] LoadInts(string tag) {
		if (!ContainsTag(tag)) {
			LPDebug.LogError("Doesn't contain tag " + tag + ", Contains tags: " + loadedTags.Count + " " + loadedTags);
			return null;
		}
		// Reads in the same order and key format that SaveInts/SaveStrings write.
		int len = reader.Read<int>(tag + kArrayLengthKey);
		// * LOAD (easy to mess up when converting load to save)
		int[] retArr = new int[len];
		for (int ii = 0; ii < len; ii++) {
			retArr[ii] = reader.Read<int>(tag + kArrayIndexKey + ii);
		}
		return retArr;
	}

	public string[] LoadStrings(string tag) {
		if (!ContainsTag(tag)) {
			LPDebug.LogError("Doesn't contain tag " + tag + ", Contains tags: " + loadedTags.Count + " " + loadedTags);
			return null;
		}
		int len = reader.Read<int>(tag + kArrayLengthKey);
		// * LOAD (easy to mess up when converting load to save)
		string[] retArr = new string[len];
		for (int ii = 0; ii < len; ii++) {
			retArr[ii] = reader.Read<string>(tag + kArrayIndexKey + ii);

		}
		return retArr;
	}

	public bool ContainsTag(string tag) {
		// i know, duh, verbose, but I want it clear that we're using the Tags property above - and NOT the actual
		// ES2 reader tag list in this method, which would reveal the hacky workaround we use to improve on ES2
		// because it lacks certain features that are kind of crucial to our needs ;)
		return Tags.Contains(tag);
	}

	public void Close() {
		reader.Dispose();
		reader = null;
	}

}
