/*
 * Plays a fixed camera shot of the floating ring being activated, then hands control back to the
 * player. Update polls the public ringActivated flag and starts StartCutscene. That coroutine
 * freezes the player and takes the master camera rig away from its usual controllers. It aims the
 * rig from this object's position toward cameraWaypoint8 and runs the ring-piece coroutine of
 * floatingRingSolveArea. Afterwards it restores the rig, clip plane and controllers and unfreezes
 * the player. The waits add up to about 8.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class cutsceneActivateRing : MonoBehaviour {
	
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	private float origNearClip;
	private Vector3 origLocationPoint;
	public Transform targetMusic;
	public Transform cameraWaypoint8;
	public Transform floatingRingSolveArea;
	private float slewSpeed = 1;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private float stage;
	private bool endingNow;
	private Transform lookTarget;
	[HideInInspector]
	public bool ringActivated;
	public float minNeededNearClip = 1.0f;
	
	public virtual void  Start (){
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
	}
	
	public virtual void  Update (){
		// The cutscene waits until robotArmMode is false, so a ring activated while that mode is
		// on plays only once the mode ends. Clearing the flag before starting keeps the next frame
		// from launching a second copy of the coroutine.
		if (ringActivated && !robotArmControl.robotArmMode){
			ringActivated = false;
			StartCoroutine(StartCutscene());
		}
	}
	
	public virtual IEnumerator  StartCutscene (){
		pauseMenu.SetPlayerIsInCutscene(true, this);
		yield return new WaitForSeconds(1.0f);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		
		event1Active = true;
		event1Enabled = false;
		event1Time = Time.time;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
	    // The original local position is saved so the end of the sequence can restore it after the
	    // height is zeroed for the shot.
	    origLocationPoint = locationAdjustment.transform.localPosition;
		var adjustedLocation = locationAdjustment.transform.localPosition;
		adjustedLocation.y = 0;
		locationAdjustment.transform.localPosition = adjustedLocation;
		
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = minNeededNearClip;
		
		mcCamera.transform.position = this.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint8.transform.position);
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		var scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = 0;
		scroller.transform.localPosition = scrollerPosition;
		
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		// The 1.5 second fade-in is only waited on for 0.5 seconds, so the sound and the ring
		// pieces start while the picture is still brightening.
		yield return new WaitForSeconds(0.5f);
		audio.Play();
		// StartCoroutine is called on this component, so the ring-piece routine runs on this
		// object's behaviour rather than on floatingRingSolveArea's.
		StartCoroutine((floatingRingSolveArea.GetComponent("floatingRingAreaInferno") as floatingRingAreaInferno).ActivateRingPieces());
		// The shot lasts 5 seconds from the start of the fade-in (0.5 + 4.5) before the screen
		// goes black again for the restore.
		yield return new WaitForSeconds(4.5f);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		
		camera1.camera.fieldOfView = 60;
		event1Active = false;
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0,199,0);
		camera1.camera.fieldOfView = 60;
		var restoredScrollerPosition = scroller.transform.localPosition;
		// The scroller goes back to a fixed z of -5 rather than a saved value. The master camera
		// is given hRotation 0 and a preferred distance of 8 instead of the values it had before
		// the shot.
		restoredScrollerPosition.z = -5;
		scroller.transform.localPosition = restoredScrollerPosition;
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		yield return new WaitForSeconds(1.5f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0);
		pauseMenu.SetPlayerIsInCutscene(false, this);
		// The music hand-off is optional; with no targetMusic assigned the cutscene simply ends.
		if (targetMusic) (targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
	}
	
	public virtual void  Main (){
	}


}
