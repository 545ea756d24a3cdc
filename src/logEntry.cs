using System;
using UnityEngine;

/// <summary>
/// A log the player collects in a level. On pick-up it is recorded in logTracker for the current
/// chapter and, when it is new there, added to the PDA.
/// </summary>
[Serializable]
public class logEntry : MonoBehaviour
{
    /// <summary>
    /// The key of the log's text in the "documents" sheet.
    /// </summary>
    public string logBodyId;
    /// <summary>
    /// 0 Document, 1 MissionLog, 2 Science, as showHidePDA.IntValueForLogEntryType gives.
    /// </summary>
    public int    logType;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // AddNewLogData gives false for a log already collected, so the PDA never lists it
            // twice.
            if (logTracker.AddNewLogData(logBodyId, logTracker.curChap, logType))
            {
                showHidePDA.pdaInstance.AddNewLogEntry(showHidePDA.pdaInstance.LogEntryTypeForValue(logType), logBodyId);
            }
            Destroy(gameObject);
        }
    }
}
