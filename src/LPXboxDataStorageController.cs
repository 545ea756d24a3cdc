/*
 * Simulates console save storage. A load goes from PerformInitialLoadSavedData through
 * BeginPretendDataLoad to a coroutine that waits a quarter second, then returns a fixed set of
 * save files chosen by the main user's numeric id, or no files for any other id.
 * ReceivedFileSaveItems hands that set to the stored callback, clears the loading state and raises
 * DataLoadSuccessful through LPXboxServicesManager. The loading flag, callback and name list are
 * instance state set when a load starts and cleared by ResetLoadingVariables. The guards only log
 * errors, so overlapping calls still run, and saves are only logged.
 */
using System.Collections.Generic; //for List<>
using System.Text; //for UTF-8
using UnityEngine;

/// <summary>
/// This class makes it really easy to get and set saved data, string data only
/// </summary>
public class LPXboxDataStorageController {
    /// <summary>
    /// Static, so it is shared by every instance and counts constructions. The log helpers read it
    /// when they log, so after two instances exist, both print "CS(2)".
    /// </summary>
    private static int _instanceId = 0;
    private const string kMainContainerName = "MainSavedData";
    private LPXboxUsersController usersController;
    private ConnectedStorage connectedStorageObject;
    /// <summary>
    /// Set true when a load starts and false in ResetLoadingVariables. SaveDateFileItems and
    /// PerformInitialLoadSavedData only log an error when it is already true; they do not refuse
    /// the call.
    /// </summary>
    private bool isInLoadingState;
    /// <summary>
    /// Holds the receiver for the current load. ReceivedFileSaveItems invokes it without a null
    /// check, so it must be non-null by the time the coroutine finishes.
    /// </summary>
    private OnReceiveFileData onReceiveFileDataCallback;
    /// <summary>
    /// Only read, as a count checked before a load. A non-empty list just produces an error log.
    /// </summary>
    private List<LPDataFileSaveItem> pendingDataSaves = new List<LPDataFileSaveItem>();
    /// <summary>
    /// Replaced with a copy of the requested names on each load and set to null on reset. The
    /// canned load path never reads it.
    /// </summary>
    private List<string> fileNamesToLoad = new List<string>();

    /// <summary>
    /// Stores the users controller it is given. Each construction bumps the shared instance
    /// counter, which changes the prefix of every instance's logs.
    /// </summary>
    public LPXboxDataStorageController(LPXboxUsersController usersControllerIn) {
        _instanceId++;
        usersController = usersControllerIn;
        if (usersController != null) {
        }
        if (connectedStorageObject == null) {
            connectedStorageObject = null; //for some reason, if I set to null right away, it doesnt show an editor warning
        }
        if (fileNamesToLoad != null) {
        }
    }
    /// <summary>
    /// The three log helpers prefix messages with the shared counter so on-screen entries can be
    /// told apart from other sources.
    /// </summary>
    private void Log(string logString) {
        LPDebugOnScreenLog.AddLog("[CS(" + _instanceId + ")]: " + logString);
    }
    private void LogWarning(string logString) {
        LPDebugOnScreenLog.AddWarningLog("[CS(" + _instanceId + ")]: " + logString);
    }
    /// <summary>
    /// Errors pass an extra 20f argument to the on-screen log, unlike plain logs and warnings.
    /// </summary>
    private void LogError(string logString) {
        LPDebugOnScreenLog.AddErrorLog("[CS(" + _instanceId + ")]: " + logString, 20f);
    }
    /// <summary>
    /// Encodes with UTF-8 and no byte-order mark. A null string throws ArgumentNullException.
    /// </summary>
    private byte[] BytesForString(string stringIn) {
        return System.Text.Encoding.UTF8.GetBytes(stringIn);
    }
    /// <summary>
    /// Inverse of BytesForString. Invalid UTF-8 sequences decode as the replacement character
    /// instead of throwing.
    /// </summary>
    private string StringForBytes(byte[] bytesIn) {
        return System.Text.Encoding.UTF8.GetString(bytesIn);
    }
    /// <summary>
    /// Forwards every item to SendDataFileToBeSaved even during a load. The loading check only adds
    /// an error log.
    /// </summary>
    public void SaveDateFileItems(LPDataFileSaveItem[] dataFilesToSave) {
        if(isInLoadingState) {
            LogError("! SaveStringData occured while in loading State !");
        }
        SendDataFileToBeSaved(dataFilesToSave);
    }
    //This call does not guarentee that is given fileNames are valid, they just need to not be empty strings
    //This is because there's no quick way to check if a creator puts a string into a blob storage and blob storages have an unknown max size (not entirely sure)
    public void PerformInitialLoadSavedData(params string[] namesOfFilesToLoad) {
        // Uses LPDataSaveController.PopulateWithSavedData as the receiver, so loaded files go
        // straight into the game's save controller.
        PerformInitialLoadSavedData(LPDataSaveController.PopulateWithSavedData, namesOfFilesToLoad);
    }
    /// <summary>
    /// Each of the three checks logs an error but lets the load continue. Starting a second load
    /// while one is running overwrites the callback, so only the latest receiver gets the data, and
    /// the earlier coroutine also delivers to it.
    /// </summary>
    public void PerformInitialLoadSavedData(OnReceiveFileData receivedDataCallback, params string[] namesOfFilesToLoad) {
        if(isInLoadingState) {
            LogError("! LoadSavedStringData occured while already in loading State !");
        }
		if(pendingDataSaves.Count > 0) {
            LogError("! LoadSavedStringData occured while saves are pending !");
		}
        if(connectedStorageObject != null) {
            LogError("! LoadSavedStringData occured when connectedStorageObject wasn't null !");
        }
        onReceiveFileDataCallback = receivedDataCallback;
        // Copies the params array into a new list. Calling with no names gives an empty list,
        // while passing an explicit null array throws ArgumentNullException here.
        fileNamesToLoad = new List<string>(namesOfFilesToLoad);
        // Must be set before the coroutine starts so calls made during the delay hit the guards.
        isInLoadingState = true;
        BeginPretendDataLoad();
    }
    /// <summary>
    /// Runs the coroutine on the shared LPCoreServices instance, because this class is not a
    /// MonoBehaviour and cannot start coroutines itself.
    /// </summary>
    public void BeginPretendDataLoad() {
        LPCoreServices.SharedInstance().StartCoroutine(DelayedPretendDataLoad());
    }
    /// <summary>
    /// Delivers exactly one result per run, one of the fixed file sets or an empty list, through
    /// ReceivedFileSaveItems.
    /// </summary>
    private System.Collections.IEnumerator DelayedPretendDataLoad() {
        // Waits 0.25 seconds of scaled game time, so the callback always arrives on a later frame
        // than the load request.
        yield return new WaitForSeconds(0.25f);
        // Reads the id from the static LPXboxServicesManager.usersController, not from the
        // controller passed to the constructor. The id alone selects which branch runs, whatever
        // names were requested.
        int mainUserIdNum = LPXboxServicesManager.usersController.MainUserInfo().id;
        //new game save
        if (mainUserIdNum == 101) {
            // Each matching branch builds the same two-item list, "lpSave.txt" then "lpPrefs.txt",
            // with bytes decoded from an embedded Base64 literal.
            List<LPDataFileSaveItem> newDataFileItems = new List<LPDataFileSaveItem>();
            // FromBase64String returns the raw bytes as stored. They are passed on unparsed, and a
            // malformed literal would throw FormatException inside the coroutine.
            newDataFileItems.Add(new LPDataFileSaveItem("lpSave.txt", System.Convert.FromBase64String("fgdjdXJDaGFwBgAAAAIHAAAAe34ZdW5sb2NrZWRDaGFwcyMjQXJyX0xlbmd0aAYAAAACFQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDowBgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6MgYAAAACAAAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDozBgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjQGAAAAAgAAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6NQYAAAACAAAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo2BgAAAAIBAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjcGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6OAYAAAACAAAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo5BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEwBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjExBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEyBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEzBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE0BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE1BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE2BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE3BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE4BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE5BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjIwBgAAAAIAAAAAe34TY29sTG9ncyMjQXJyX0xlbmd0aAYAAAACAAAAAHt+E2NvbENoYXAjI0Fycl9MZW5ndGgGAAAAAgAAAAB7fhNjb2xUeXBlIyNBcnJfTGVuZ3RoBgAAAAIAAAAAe34Ibm9EZWF0aHMDAAAACQF7fgtkZWF0aEJ5RmlyZQMAAAAJAHt+C2RlYXRoQnlGYWxsAwAAAAkAe34LZGVhdGhCeVJvY2sDAAAACQB7fgtkZWF0aEJ5UGlrZQMAAAAJAHt+DWRlYXRoQnlab21iaWUDAAAACQB7fg1kZWF0aEJ5Rmxvd2VyAwAAAAkAe34LZGVhdGhCeUJvbWIDAAAACQB7fg1kZWF0aEJ5T3h5Z2VuAwAAAAkAe34KdGltZVBsYXllZAYAAAAGDiw0Q3t+GGlzU3RhcnRPZkdhbWVQbGF5dGhyb3VnaAMAAAAJAHt+G3RpbWVFbGFzcGVkU2luY2VTdGFydE9mR2FtZQYAAAAGDiw0Q3t+FmRlYXRoc1NpbmNlU3RhcnRPZkdhbWUGAAAAAgAAAAB7fg5wbGF5ZXJQb3NpdGlvbg4AAAALn8JBRBXL/kOIbL5Ee34OYWVsaXRhUG9zaXRpb24OAAAAC7W+XUQg1vdDDzm2RHt+C2RvQWRqdXN0RW52AwAAAAkAew==")));
            newDataFileItems.Add(new LPDataFileSaveItem("lpPrefs.txt", System.Convert.FromBase64String("")));
            ReceivedFileSaveItems(newDataFileItems);
		}
        //chapter 1 savegame
        else if (mainUserIdNum == 102) {
            // Same shape as the first branch, with a different "lpSave.txt" payload.
            List<LPDataFileSaveItem> newDataFileItems = new List<LPDataFileSaveItem>();
            newDataFileItems.Add(new LPDataFileSaveItem("lpSave.txt", System.Convert.FromBase64String("fgdjdXJDaGFwBgAAAAICAAAAe34ZdW5sb2NrZWRDaGFwcyMjQXJyX0xlbmd0aAYAAAACFQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDowBgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6MgYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDozBgAAAAIBAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjQGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6NQYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo2BgAAAAIBAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjcGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6OAYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo5BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEwBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjExBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEyBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEzBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE0BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE1BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE2BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE3BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE4BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE5BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjIwBgAAAAIBAAAAe34TY29sTG9ncyMjQXJyX0xlbmd0aAYAAAACBQAAAHt+FGNvbExvZ3MjI0Fycl9JbmRleDowCwAAAAEIYW5jaWVudHN7fhRjb2xMb2dzIyNBcnJfSW5kZXg6MRAAAAABDW1pc3Npb25sb2cxXzJ7fhRjb2xMb2dzIyNBcnJfSW5kZXg6Mg8AAAABDGNoYWxjYW50aGl0ZXt+FGNvbExvZ3MjI0Fycl9JbmRleDozCQAAAAEGc3VsZnVye34UY29sTG9ncyMjQXJyX0luZGV4OjQQAAAAAQ1yaG9kb2Nocm9zaXRle34TY29sQ2hhcCMjQXJyX0xlbmd0aAYAAAACBQAAAHt+FGNvbENoYXAjI0Fycl9JbmRleDowBgAAAAIRAAAAe34UY29sQ2hhcCMjQXJyX0luZGV4OjEGAAAAAgIAAAB7fhRjb2xDaGFwIyNBcnJfSW5kZXg6MgYAAAACAgAAAHt+FGNvbENoYXAjI0Fycl9JbmRleDozBgAAAAICAAAAe34UY29sQ2hhcCMjQXJyX0luZGV4OjQGAAAAAgIAAAB7fhNjb2xUeXBlIyNBcnJfTGVuZ3RoBgAAAAIFAAAAe34UY29sVHlwZSMjQXJyX0luZGV4OjAGAAAAAgAAAAB7fhRjb2xUeXBlIyNBcnJfSW5kZXg6MQYAAAACAQAAAHt+FGNvbFR5cGUjI0Fycl9JbmRleDoyBgAAAAICAAAAe34UY29sVHlwZSMjQXJyX0luZGV4OjMGAAAAAgIAAAB7fhRjb2xUeXBlIyNBcnJfSW5kZXg6NAYAAAACAgAAAHt+GWhpZGRlbkNvbExvZ3MjI0Fycl9MZW5ndGgGAAAAAgAAAAB7fhloaWRkZW5Db2xDaGFwIyNBcnJfTGVuZ3RoBgAAAAIAAAAAe34ZaGlkZGVuQ29sVHlwZSMjQXJyX0xlbmd0aAYAAAACAAAAAHt+CG5vRGVhdGhzAwAAAAkBe34LZGVhdGhCeUZpcmUDAAAACQB7fgtkZWF0aEJ5RmFsbAMAAAAJAHt+C2RlYXRoQnlSb2NrAwAAAAkAe34LZGVhdGhCeVBpa2UDAAAACQB7fg1kZWF0aEJ5Wm9tYmllAwAAAAkAe34NZGVhdGhCeUZsb3dlcgMAAAAJAHt+C2RlYXRoQnlCb21iAwAAAAkAe34NZGVhdGhCeU94eWdlbgMAAAAJAHt+CnRpbWVQbGF5ZWQGAAAABgbUskN7fhhpc1N0YXJ0T2ZHYW1lUGxheXRocm91Z2gDAAAACQB7fht0aW1lRWxhc3BlZFNpbmNlU3RhcnRPZkdhbWUGAAAABgbUskN7fhZkZWF0aHNTaW5jZVN0YXJ0T2ZHYW1lBgAAAAIAAAAAe34OcGxheWVyUG9zaXRpb24OAAAAC40rdETjwI5DTZa7RHt+DmFlbGl0YVBvc2l0aW9uDgAAAAsAAAAAAAAAAAAAAAB7fhFhZGp1c3RFbnZpcm9ubWVudAMAAAABAHt+C2RvQWRqdXN0RW52AwAAAAkAew==")));
            newDataFileItems.Add(new LPDataFileSaveItem("lpPrefs.txt", System.Convert.FromBase64String("")));
            ReceivedFileSaveItems(newDataFileItems);
		}
        //chapter 3 savegame
        else if (mainUserIdNum == 234) {
            List<LPDataFileSaveItem> newDataFileItems = new List<LPDataFileSaveItem>();
            newDataFileItems.Add(new LPDataFileSaveItem("lpSave.txt", System.Convert.FromBase64String("fgdjdXJDaGFwBgAAAAICAAAAe34ZdW5sb2NrZWRDaGFwcyMjQXJyX0xlbmd0aAYAAAACFQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDowBgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6MgYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDozBgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjQGAAAAAgAAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6NQYAAAACAAAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo2BgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjcGAAAAAgAAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6OAYAAAACAAAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo5BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEwBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjExBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEyBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEzBgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE0BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE1BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE2BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE3BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE4BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE5BgAAAAIAAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjIwBgAAAAIAAAAAe34TY29sTG9ncyMjQXJyX0xlbmd0aAYAAAACAgAAAHt+FGNvbExvZ3MjI0Fycl9JbmRleDowEAAAAAENbWlzc2lvbmxvZzFfMnt+FGNvbExvZ3MjI0Fycl9JbmRleDoxEAAAAAENbWlzc2lvbmxvZzJfMXt+E2NvbENoYXAjI0Fycl9MZW5ndGgGAAAAAgIAAAB7fhRjb2xDaGFwIyNBcnJfSW5kZXg6MAYAAAACAgAAAHt+FGNvbENoYXAjI0Fycl9JbmRleDoxBgAAAAICAAAAe34TY29sVHlwZSMjQXJyX0xlbmd0aAYAAAACAgAAAHt+FGNvbFR5cGUjI0Fycl9JbmRleDowBgAAAAIBAAAAe34UY29sVHlwZSMjQXJyX0luZGV4OjEGAAAAAgEAAAB7fghub0RlYXRocwMAAAAJAXt+C2RlYXRoQnlGaXJlAwAAAAkAe34LZGVhdGhCeUZhbGwDAAAACQB7fgtkZWF0aEJ5Um9jawMAAAAJAHt+C2RlYXRoQnlQaWtlAwAAAAkAe34NZGVhdGhCeVpvbWJpZQMAAAAJAHt+DWRlYXRoQnlGbG93ZXIDAAAACQB7fgtkZWF0aEJ5Qm9tYgMAAAAJAHt+DWRlYXRoQnlPeHlnZW4DAAAACQB7fgp0aW1lUGxheWVkBgAAAAaR4cZBe34YaXNTdGFydE9mR2FtZVBsYXl0aHJvdWdoAwAAAAkAe34bdGltZUVsYXNwZWRTaW5jZVN0YXJ0T2ZHYW1lBgAAAAaR4cZBe34WZGVhdGhzU2luY2VTdGFydE9mR2FtZQYAAAACAAAAAHt+DnBsYXllclBvc2l0aW9uDgAAAAsgenREXDiOQ2x3u0R7fg5hZWxpdGFQb3NpdGlvbg4AAAALAAAAAAAAAAAAAAAAe34RYWRqdXN0RW52aXJvbm1lbnQDAAAAAQB7fgtkb0FkanVzdEVudgMAAAAJAHs=")));
            newDataFileItems.Add(new LPDataFileSaveItem("lpPrefs.txt", System.Convert.FromBase64String("")));
            ReceivedFileSaveItems(newDataFileItems);
		}
        //done chapter 4
        else if (mainUserIdNum == 987) {
            // Same shape as the earlier branches, with its own "lpSave.txt" payload.
            List<LPDataFileSaveItem> newDataFileItems = new List<LPDataFileSaveItem>();
            newDataFileItems.Add(new LPDataFileSaveItem("lpSave.txt", System.Convert.FromBase64String("fgdjdXJDaGFwBgAAAAIRAAAAe34ZdW5sb2NrZWRDaGFwcyMjQXJyX0xlbmd0aAYAAAACFQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDowBgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6MgYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDozBgAAAAIBAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjQGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6NQYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo2BgAAAAIBAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjcGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6OAYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo5BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEwBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjExBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEyBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEzBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE0BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE1BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE2BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE3BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE4BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE5BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjIwBgAAAAIBAAAAe34TY29sTG9ncyMjQXJyX0xlbmd0aAYAAAACAQAAAHt+FGNvbExvZ3MjI0Fycl9JbmRleDowCwAAAAEIYW5jaWVudHN7fhNjb2xDaGFwIyNBcnJfTGVuZ3RoBgAAAAIBAAAAe34UY29sQ2hhcCMjQXJyX0luZGV4OjAGAAAAAhEAAAB7fhNjb2xUeXBlIyNBcnJfTGVuZ3RoBgAAAAIBAAAAe34UY29sVHlwZSMjQXJyX0luZGV4OjAGAAAAAgAAAAB7fhloaWRkZW5Db2xMb2dzIyNBcnJfTGVuZ3RoBgAAAAIAAAAAe34ZaGlkZGVuQ29sQ2hhcCMjQXJyX0xlbmd0aAYAAAACAAAAAHt+GWhpZGRlbkNvbFR5cGUjI0Fycl9MZW5ndGgGAAAAAgAAAAB7fghub0RlYXRocwMAAAAJAXt+C2RlYXRoQnlGaXJlAwAAAAkAe34LZGVhdGhCeUZhbGwDAAAACQB7fgtkZWF0aEJ5Um9jawMAAAAJAHt+C2RlYXRoQnlQaWtlAwAAAAkAe34NZGVhdGhCeVpvbWJpZQMAAAAJAHt+DWRlYXRoQnlGbG93ZXIDAAAACQB7fgtkZWF0aEJ5Qm9tYgMAAAAJAHt+DWRlYXRoQnlPeHlnZW4DAAAACQB7fgp0aW1lUGxheWVkBgAAAAbvVWdDe34YaXNTdGFydE9mR2FtZVBsYXl0aHJvdWdoAwAAAAkAe34bdGltZUVsYXNwZWRTaW5jZVN0YXJ0T2ZHYW1lBgAAAAbvVWdDe34WZGVhdGhzU2luY2VTdGFydE9mR2FtZQYAAAACAAAAAHt+DnBsYXllclBvc2l0aW9uDgAAAAsz+KxEQmrMQ2GDv0N7fg5hZWxpdGFQb3NpdGlvbg4AAAALPk+tRIYtzENZJbtDe34RYWRqdXN0RW52aXJvbm1lbnQDAAAAAQB7fgtkb0FkanVzdEVudgMAAAAJAHs=")));
            newDataFileItems.Add(new LPDataFileSaveItem("lpPrefs.txt", System.Convert.FromBase64String("")));
            ReceivedFileSaveItems(newDataFileItems);
		}
        //load with diary and underground
        else if (mainUserIdNum == 696) {
            // Last canned set. Any id not matched above falls through to the empty result below.
            List<LPDataFileSaveItem> newDataFileItems = new List<LPDataFileSaveItem>();
            newDataFileItems.Add(new LPDataFileSaveItem("lpSave.txt", System.Convert.FromBase64String("fgdjdXJDaGFwBgAAAAIPAAAAe34ZdW5sb2NrZWRDaGFwcyMjQXJyX0xlbmd0aAYAAAACFQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDowBgAAAAIAAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6MgYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDozBgAAAAIBAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjQGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6NQYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo2BgAAAAIBAAAAe34adW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjcGAAAAAgEAAAB7fhp1bmxvY2tlZENoYXBzIyNBcnJfSW5kZXg6OAYAAAACAQAAAHt+GnVubG9ja2VkQ2hhcHMjI0Fycl9JbmRleDo5BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEwBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjExBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEyBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjEzBgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE0BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE1BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE2BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE3BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE4BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjE5BgAAAAIBAAAAe34bdW5sb2NrZWRDaGFwcyMjQXJyX0luZGV4OjIwBgAAAAIBAAAAe34TY29sTG9ncyMjQXJyX0xlbmd0aAYAAAACBQAAAHt+FGNvbExvZ3MjI0Fycl9JbmRleDowCwAAAAEIYW5jaWVudHN7fhRjb2xMb2dzIyNBcnJfSW5kZXg6MRAAAAABDW1pc3Npb25sb2cxXzJ7fhRjb2xMb2dzIyNBcnJfSW5kZXg6Mg8AAAABDGNoYWxjYW50aGl0ZXt+FGNvbExvZ3MjI0Fycl9JbmRleDozCQAAAAEGc3VsZnVye34UY29sTG9ncyMjQXJyX0luZGV4OjQQAAAAAQ1yaG9kb2Nocm9zaXRle34TY29sQ2hhcCMjQXJyX0xlbmd0aAYAAAACBQAAAHt+FGNvbENoYXAjI0Fycl9JbmRleDowBgAAAAIRAAAAe34UY29sQ2hhcCMjQXJyX0luZGV4OjEGAAAAAgIAAAB7fhRjb2xDaGFwIyNBcnJfSW5kZXg6MgYAAAACAgAAAHt+FGNvbENoYXAjI0Fycl9JbmRleDozBgAAAAICAAAAe34UY29sQ2hhcCMjQXJyX0luZGV4OjQGAAAAAgIAAAB7fhNjb2xUeXBlIyNBcnJfTGVuZ3RoBgAAAAIFAAAAe34UY29sVHlwZSMjQXJyX0luZGV4OjAGAAAAAgAAAAB7fhRjb2xUeXBlIyNBcnJfSW5kZXg6MQYAAAACAQAAAHt+FGNvbFR5cGUjI0Fycl9JbmRleDoyBgAAAAICAAAAe34UY29sVHlwZSMjQXJyX0luZGV4OjMGAAAAAgIAAAB7fhRjb2xUeXBlIyNBcnJfSW5kZXg6NAYAAAACAgAAAHt+GWhpZGRlbkNvbExvZ3MjI0Fycl9MZW5ndGgGAAAAAgAAAAB7fhloaWRkZW5Db2xDaGFwIyNBcnJfTGVuZ3RoBgAAAAIAAAAAe34ZaGlkZGVuQ29sVHlwZSMjQXJyX0xlbmd0aAYAAAACAAAAAHt+CG5vRGVhdGhzAwAAAAkBe34LZGVhdGhCeUZpcmUDAAAACQB7fgtkZWF0aEJ5RmFsbAMAAAAJAHt+C2RlYXRoQnlSb2NrAwAAAAkAe34LZGVhdGhCeVBpa2UDAAAACQB7fg1kZWF0aEJ5Wm9tYmllAwAAAAkAe34NZGVhdGhCeUZsb3dlcgMAAAAJAHt+C2RlYXRoQnlCb21iAwAAAAkAe34NZGVhdGhCeU94eWdlbgMAAAAJAHt+CnRpbWVQbGF5ZWQGAAAABji8zkN7fhhpc1N0YXJ0T2ZHYW1lUGxheXRocm91Z2gDAAAACQB7fht0aW1lRWxhc3BlZFNpbmNlU3RhcnRPZkdhbWUGAAAABji8zkN7fhZkZWF0aHNTaW5jZVN0YXJ0T2ZHYW1lBgAAAAIAAAAAe34OcGxheWVyUG9zaXRpb24OAAAACw6lxETRkLND1P0pRHt+DmFlbGl0YVBvc2l0aW9uDgAAAAulcI1DALEhQ0bCx0R7fhFhZGp1c3RFbnZpcm9ubWVudAMAAAABAHt+C2RvQWRqdXN0RW52AwAAAAkAew==")));
            newDataFileItems.Add(new LPDataFileSaveItem("lpPrefs.txt", System.Convert.FromBase64String("")));
            ReceivedFileSaveItems(newDataFileItems);
        }
        else {
            // Treats an unknown user as having no saved data. This is a successful load with zero
            // files, not an error.
            Log("Pretending got BlobNotFound, assuming no data's been saved yet...");
            // An empty list becomes a zero-length array for the callback, and DataLoadSuccessful
            // is still raised.
            ReceivedFileSaveItems(new List<LPDataFileSaveItem>());
        }
    }
    /// <summary>
    /// Lets callers simulate any storage outcome. State is cleared first, so a handler reacting to
    /// the event can start a new load without tripping the loading-state guard.
    /// </summary>
    public void PretendEventOccured(LPXboxServicesManager.DataStorageEventType eventType) {
        ResetLoadingVariables();
        LPXboxServicesManager.DataStorageEventOccur(eventType);
    }
    private void CreateConnectedStorageObject() {
    }
    /// <summary>
    /// Completes a load in a fixed order: deliver the data, clear the state, then announce success.
    /// </summary>
    private void ReceivedFileSaveItems(List<LPDataFileSaveItem> fileSaveItems) {
        // Must run before ResetLoadingVariables, because that sets the callback to null. A null
        // callback at this point throws NullReferenceException.
        onReceiveFileDataCallback(fileSaveItems.ToArray());
        ResetLoadingVariables();
        // Raised after the reset, so listeners see isInLoadingState false and may start another
        // load or save at once.
        LPXboxServicesManager.DataStorageEventOccur(LPXboxServicesManager.DataStorageEventType.DataLoadSuccessful);
    }
    /// <summary>
    /// Clears the per-load state. The callback and the name list become null, and the next
    /// PerformInitialLoadSavedData assigns them again.
    /// </summary>
    private void ResetLoadingVariables() {
        isInLoadingState = false;
        onReceiveFileDataCallback = null;
        fileNamesToLoad = null;
    }
    /// <summary>
    /// Only writes one Unity console message. The items are neither stored nor added to
    /// pendingDataSaves, so a later load does not return them.
    /// </summary>
    private void SendDataFileToBeSaved(LPDataFileSaveItem[] dataFilesToSave) {
        UnityEngine.Debug.Log("[CS]: Pretending to save files in Editor...");
    }
    //this is to test on an xbox (no on screen logs to show on screen, so we must use on screen log window instead
    private void TestLog(string logString) {
        LPDebugOnScreenLog.AddLog(logString, Color.cyan, 25f);
	}
    public void TestInitialLoadStorage() {
        // Requests "quote1" and "quote2", but the canned loader ignores names, so what arrives
        // depends only on the main user's id.
        PerformInitialLoadSavedData(DidLoadTestData, new string[]{ "quote1", "quote2" });
    }
    /// <summary>
    /// Logs the count, then each file's name and its bytes decoded as UTF-8. An item with null data
    /// would throw in StringForBytes.
    /// </summary>
    private void DidLoadTestData(LPDataFileSaveItem[] fileSaveItems) {
        TestLog("DidLoadTestData, loaded item count: " + fileSaveItems.Length);
        foreach(LPDataFileSaveItem fileItem in fileSaveItems) {
            TestLog("DidLoadTestData, loaded item with fileName: " + fileItem.fileName + " string: " + StringForBytes(fileItem.data));
        }
    }
    /// <summary>
    /// Builds one timestamp suffix and appends it to both quotes, so the two files always carry the
    /// same time.
    /// </summary>
    public void TestSaveOfData() {
        //only put in letters and numbers, or operations + and - might not get parsed properly...
        string timeStr = " | " + System.DateTime.Now.ToString();
        timeStr = timeStr.Replace("/", "-"); //dosn't like slashes
        timeStr = timeStr.Replace(":", "."); //dosn't like colons
        // Goes through SaveDateFileItems, so it logs an error if a load is in progress. The
        // encoded bytes are then only logged, not kept.
        SaveDateFileItems(new LPDataFileSaveItem[] { 
            new LPDataFileSaveItem("quote1", BytesForString("All your bases are belong to us." + timeStr)),
            new LPDataFileSaveItem("quote2", BytesForString("Thanks for all the fish!" + timeStr)),
        });
    }
}
