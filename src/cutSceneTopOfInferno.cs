/*
 * Runs a short cutscene that puts Aelita down from being carried and sends her off on her own. It
 * starts when the Player enters this trigger, or as soon as the object starts when goOnLoad is
 * set. Under a black fade it frees and optionally moves, redirects and turns her, then fades back
 * in and takes away the jetpack. The waits add up to about 3 seconds (0.5 + 1.0 + 1.5).
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class cutSceneTopOfInferno : MonoBehaviour {
	
	private GameObject aelita;
	private GameObject player;
	public bool relocateAelita;
	public Transform destination;
	public bool startWalking = true;
	public bool startRunning;
	public Transform newWayPoint;
	public bool rotateAelita;
	public float rotationDirection;
	public bool goOnLoad;
	[HideInInspector]
	public bool event1Enabled = true;
	
	public virtual void  Start (){
		aelita = GameObject.Find("/Aelita");
		player = GameObject.Find("/Player");
		
		if (goOnLoad) StartCoroutine(takeAction());
	}
	
	public virtual void  Update (){
	}
	
	/// <summary>
	/// Only an object named exactly Player fires it, and clearing event1Enabled ignores later
	/// entries until reactivate sets it again.
	/// </summary>
	public virtual void  OnTriggerEnter ( Collider  other  ){
		if (other.gameObject.name == "Player" && event1Enabled){
			StartCoroutine(takeAction());
			event1Enabled = false;
		}
	}
	
	public virtual IEnumerator  takeAction (){
		pauseMenu.SetPlayerIsInCutscene(true, this);
		
		//wait to block out player input while aelita destination is being played
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		
		// Undoes the carried state: her collider comes back, she is detached from her parent, and
		// inventory no longer counts her as carried.
		aelita.GetComponent<Collider>().enabled = true;
		aelita.transform.parent = null;
		inventory.carryAelita = false;
		if (relocateAelita) aelita.transform.position = destination.transform.position;
		// curWayPoint is reached through the AI type, so it is shared static state, not a field of
		// Aelita's own AI component.
		if (newWayPoint) AI.curWayPoint = newWayPoint.gameObject.GetComponent<AutoWayPoint>();
		if (startWalking) {
			aelita.GetComponent<AI>().UnStop();
			aelita.GetComponent<AI>().Walk();
		}
		
		// If both startWalking and startRunning are set, Run is called after Walk, so it is the
		// last call her AI receives.
		if (startRunning) {
			aelita.GetComponent<AI>().UnStop();
			aelita.GetComponent<AI>().Run();
		}
		
		if (rotateAelita) aelita.transform.eulerAngles = new Vector3(0, rotationDirection,0);
		aelita.GetComponent<AI>().spawnTrackLights = true;
		yield return new WaitForSeconds(1.0f);
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		yield return new WaitForSeconds(1.5f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).canJet = false;
		alertMsg.alertMessage = Language.Get("jetpack_depleted", "alerts");
		alertMsg.showAlert = true;
		pauseMenu.SetPlayerIsInCutscene(false, this);
	}
	
	public virtual void  reactivate (){
		event1Enabled = true;
	}
	
	public virtual void  Main (){
	}

}
