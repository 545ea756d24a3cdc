/*
 * Serializable set of log entry categories: documents, mission logs and science.
 */
using UnityEngine;

[System.Serializable]
public enum LogEntryType { 
	Document,
	MissionLog,
	Science
}
