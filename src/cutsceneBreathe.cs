/*
 * Plays the scene where Aelita struggles to breathe and the player kneels to help, ending with the
 * player carrying her. OnTriggerEnter starts startCutscene, which freezes the player and disables
 * the master camera's controllers. On a timed schedule it then steps the shared stage value
 * through 0, 1, 2, 1 and 3. While event1Active is set, LateUpdate reads stage every frame and
 * places the camera rig at or between the cameraWaypoint transforms, always looking at
 * cameraWaypoint6. At the end Aelita is parented to the player's spine bone, the camera is
 * restored and this object's collider is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class cutsceneBreathe : MonoBehaviour {
	
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	private float origNearClip;
	private Vector3 origLocationPoint;
	private GameObject aelita;
	public Transform targetMusic;
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform cameraWaypoint7;
	public Transform playerWaypoint;
	public Transform aelitaWaypoint;
	private float slewSpeed = 1;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private float stage;
	private bool endingNow;
	private Transform lookTarget;
	public float minNeededNearClip = 1.0f;

	public virtual void  Start (){
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
	}

	/// <summary>
	/// LateUpdate runs after every Update in the frame, so the rig position set here is the last
	/// one applied before rendering. stage starts at the field default of 0, so the stage 0 move
	/// begins as soon as event1Active is set.
	/// </summary>
	public virtual void  LateUpdate (){
		if (event1Active){
			if (stage == 0){
				//when stage is 0, slew the mcCamera from the initial cameraWaypoint toward cameraWaypoint6
				cameraWaypoint.transform.position = Vector3.Slerp(cameraWaypoint.transform.position, cameraWaypoint6.transform.position, Time.deltaTime*0.2f);
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			if (stage == 1){
				//when stage is 1, place the mcCamera at cameraWaypoint2
				mcCamera.transform.position = cameraWaypoint2.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			if (stage == 2){
				//when stage is 2, place the mcCamera at cameraWaypoint3
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			if (stage == 3){
				//when stage is 3, slew the mcCamera from cameraWaypoint4 to cameraWaypoint5
				cameraWaypoint4.transform.position = Vector3.Slerp(cameraWaypoint4.transform.position, cameraWaypoint5.transform.position, Time.deltaTime*0.33f);
				mcCamera.transform.position = cameraWaypoint4.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
		}
	}
	
	public virtual void  OnTriggerEnter ( Collider  other  ){
		// Any entry by an object named Player starts the sequence; no flag gates it here, and it
		// stops firing only once the collider is destroyed at the end.
		if (other.gameObject.name == "Player"){
			StartCoroutine(startCutscene());
		}
	}
	
	public virtual IEnumerator  startCutscene (){
		pauseMenu.SetPlayerIsInCutscene(true, this);
		// Set through the AI type, so it changes static state shared by every AI, not only
		// Aelita's.
		AI.stopRotating = true;
		audio.Play();
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		// GlobalFog is turned off for the cutscene when the camera has it; a missing component
		// only logs a warning and the scene carries on.
		if (camera1.GetComponent<GlobalFog>()!=null) camera1.GetComponent<GlobalFog>().enabled = false;
		else Debug.LogWarning("Couldn't find GlobalFog on camera to disable (for bug #269)");
		event1Active = true;
		event1Enabled = false;
		event1Time = Time.time;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		// Aelita is snapped to aelitaWaypoint facing yaw 120 while the screen is black, so the
		// jump is hidden by the fade.
		aelita.transform.position = aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0,120,0);
		
	    origLocationPoint = locationAdjustment.transform.localPosition;
		var adjustedLocation = locationAdjustment.transform.localPosition;
		adjustedLocation.y = 0;
		locationAdjustment.transform.localPosition = adjustedLocation;
		
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = minNeededNearClip;
		
		// The rig starts at cameraWaypoint, the point from which stage 0 in LateUpdate begins
		// moving it.
		mcCamera.transform.position = cameraWaypoint.transform.position;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		var scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = 0;
		scroller.transform.localPosition = scrollerPosition;
		
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		yield return new WaitForSeconds(0.5f);
		// ClampForever holds the clip on its last frame once it ends, so Aelita keeps her final
		// pose instead of looping or snapping back. A speed of 1.5 plays it in two thirds of its
		// length.
		aelita.animation["AelitaCantBreathe"].wrapMode = WrapMode.ClampForever;
		aelita.animation["AelitaCantBreathe"].speed = 1.5f;
		aelita.animation.CrossFade("AelitaCantBreathe");
		yield return new WaitForSeconds(5.2f);
		player.animation["KneelAndHelpAelita"].wrapMode = WrapMode.ClampForever;
		player.animation["KneelAndHelpAelita"].speed = 1.5f;
		player.animation.Play("KneelAndHelpAelita");
		yield return new WaitForSeconds(0.5f);//5.7s in
		// The player is moved to playerWaypoint facing yaw 31 half a second after the kneel
		// starts, at the same moment the camera cuts to stage 1.
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0,31,0);
		stage = 1;
		yield return new WaitForSeconds(3);//8.7s
		stage = 2;
		// Narrowing the field of view from 60 to 30 makes the stage 2 cut a tighter view; it goes
		// back to 60 with the return to stage 1.
		camera1.camera.fieldOfView = 30;
		yield return new WaitForSeconds(2);//10.7s in
		stage = 1;
		camera1.camera.fieldOfView = 60;
		yield return new WaitForSeconds(2);//12.7s in
		stage = 3;
		yield return new WaitForSeconds(5);//17.7s in
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		
		camera1.camera.fieldOfView = 60;
		event1Active = false;
		// Aelita's collider is turned off before she is parented to the spine_base bone and
		// inventory.carryAelita is set. cutSceneTopOfInferno reverses these steps when she is put
		// down.
		aelita.GetComponent<Collider>().enabled = false;
		aelita.transform.position = player.transform.position;
		aelita.transform.parent = player.transform.Find("Armature_001/master/spine_base");
		// After one physics step, the offset and angles are set as local values, so they are
		// measured from the spine bone rather than from world space.
		yield return new WaitForFixedUpdate();
		aelita.transform.localPosition = new Vector3(0.7f,-0.16f,-0.04f);
		aelita.transform.localEulerAngles = new Vector3(0,180,270);
		aelita.animation.Play("AelitaInArms");
		inventory.carryAelita = true;
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0,199,0);
		camera1.camera.fieldOfView = 60;
		// The height offset and near clip plane come back from the values saved during setup,
		// while the scroller and master camera get fixed values as in the ring cutscene.
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		var restoredScrollerPosition = scroller.transform.localPosition;
		restoredScrollerPosition.z = -5;
		scroller.transform.localPosition = restoredScrollerPosition;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		// Removing this trigger's collider means OnTriggerEnter has nothing left to fire on, so
		// the scene plays only once.
		Destroy(GetComponent(typeof(Collider)));
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		// Any object named FadeInOut at the scene root is removed before the closing fades are
		// started.
		if (GameObject.Find("/FadeInOut")) DestroyObject(GameObject.Find("/FadeInOut"));
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		yield return new WaitForSeconds(1.5f);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0);
		pauseMenu.SetPlayerIsInCutscene(false, this);
		if (targetMusic) (targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
	}
	
	public virtual void  Main (){
	}

}
