/*
 * Watches respawnPoint.currentRespawn and logs each change with frame, name and position, checking
 * in both FixedUpdate and Update; two context-menu actions let the value be set back to the last
 * seen one or cleared.
 */
using UnityEngine;
using System;

[Serializable]
public class LPTestingJSRespawnBug : MonoBehaviour 
{
	public respawnPoint prevCurrentRespawnPoint;

	
	bool isInFixed;
	

	
	public virtual void Start() {
		prevCurrentRespawnPoint = respawnPoint.currentRespawn;
	}
	
	
	public virtual void FixedUpdate() {
		isInFixed = true;
		CheckStateVarsAndPrint();
		isInFixed = false;
	}
	
	
	public virtual void Update() {
		CheckStateVarsAndPrint();
	}
	
	
	public virtual void CheckStateVarsAndPrint() {
		string extraString = string.Empty;
		if (isInFixed) extraString = "[f]";
		if (prevCurrentRespawnPoint != respawnPoint.currentRespawn) {
			// A null respawn logs as the name null at the origin instead of reading a missing
			// transform.
			Vector3 respawnPointPos = respawnPoint.currentRespawn == null ? Vector3.zero : respawnPoint.currentRespawn.transform.position;
			string respawnPointName = respawnPoint.currentRespawn == null ? "null" : respawnPoint.currentRespawn.gameObject.name;
			Debug.Log("frame: " + extraString + Time.frameCount + ", respawnPoint.currentRespawn changed to " + respawnPointName + " at " + respawnPointPos);
			prevCurrentRespawnPoint = respawnPoint.currentRespawn;
		}
	}

	[ContextMenu ("ForceCurrentRespawnPointToPrev")]
	public virtual void ForceCurrentRespawnPointToPrev () {
		respawnPoint.currentRespawn = prevCurrentRespawnPoint;
	}
	

	[ContextMenu ("Force currentRespawn to null")]
	public virtual void ForceCurrentRespawnToNull () {
		// The next check sees this change and logs it as null at the origin.
		respawnPoint.currentRespawn = null;
		Debug.Log("respawnPoint.currentRespawn has been nulled");
	}

}
