/*
 * Provides an Inspector context-menu action that only writes a fixed message to the console; Start
 * and Update are empty.
 */
using UnityEngine;
using System;

[Serializable]
public class LPTestingJSLogEntryBug : MonoBehaviour 
{

	public virtual void Start() {
	
	}
	

	public virtual void Update() {
	
	}
	

	[ContextMenu ("Print Current Log Reports")]
	protected virtual void PrintCurrentLogReports () {
		Debug.Log("Unimplented due to refactor to logTracker");
	}

}
