using UnityEngine;
using System.Collections;

[System.Serializable]
public class aelitaWarnsDiabolComing : MonoBehaviour {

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
public AudioClip diabolSound;

public Transform cameraWaypoint;
public Transform cameraWaypoint2;
public Transform cameraWaypoint3;
public Transform cameraWaypoint4;
public Transform cameraWaypoint5;
public Transform cameraWaypoint6;
public Transform playerWaypoint;
public Transform aelitaWaypoint;
public Transform aelitaWaypoint2;

private float slewSpeed = 1;
private float event1Time;
private bool event1Active;
private bool event1Enabled = true;

private float stage;
private bool endingNow;

private Transform lookTarget;

public Transform[] rootBlastPikes;
private GameObject[] newFootprintLights;
public float minNeededNearClip = 1f;

public virtual void  Start (){
	player = GameObject.Find("/Player");
	mcCamera = GameObject.Find("/MasterCameraRig");																			
	camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
	rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
	scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
	aelita = GameObject.Find("/Aelita");
	locationAdjustment = GameObject.Find("MC.LocationAdjustment");
	newFootprintLights = GameObject.FindGameObjectsWithTag("trackGroup1");
}

    /// <summary>
    /// Runs in LateUpdate so the cutscene camera overrides whatever the rig scripts did earlier in
    /// the frame. stage is a float and is compared exactly. This is safe because the coroutine only
    /// assigns literal values.
    /// </summary>
    public virtual void LateUpdate() {
		if ( event1Active){
				if ( stage == 0 ){
					camera1.camera.fieldOfView = camera1.camera.fieldOfView - (2*Time.deltaTime);
					mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
				}
				if ( stage == 1 ){
					// Just Enough to bob a bit
					cameraWaypoint4.transform.position = Vector3.Lerp(cameraWaypoint4.transform.position, cameraWaypoint5.transform.position, Time.deltaTime * 3);
					mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
				}
				// Pulls the look target back at 0.5 units per second along its own forward axis.
				if ( stage == 1.5 ){
					cameraWaypoint4.transform.Translate(Vector3.forward*Time.deltaTime*-0.5f);
					mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
				}
				
				if ( stage == 2 ){
					// MoveTowards moves the waypoint object itself, so the scene's waypoints are
					// left moved after the cutscene.
					cameraWaypoint2.transform.position = Vector3.MoveTowards(cameraWaypoint2.transform.position, cameraWaypoint.transform.position, Time.deltaTime * 2);
					mcCamera.transform.position = cameraWaypoint2.transform.position;
					cameraWaypoint4.transform.position = Vector3.Lerp(cameraWaypoint4.transform.position, cameraWaypoint3.transform.position, Time.deltaTime);
					mcCamera.transform.LookAt(cameraWaypoint4.transform.position);
						
				}
				if ( stage == 3 ){
					camera1.camera.fieldOfView = camera1.camera.fieldOfView - (7*Time.deltaTime);
					cameraWaypoint2.transform.position = Vector3.MoveTowards(cameraWaypoint2.transform.position, cameraWaypoint6.transform.position, Time.deltaTime * 8);
					mcCamera.transform.position = cameraWaypoint2.transform.position;
					mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
					
				}
	}
}


/// <summary>
/// The trigger is only removed at the end of the coroutine. Entering it again during the cutscene
/// is ignored because event1Enabled is already cleared.
/// </summary>
public virtual void OnTriggerEnter(Collider other){
	if ( other.gameObject.name == "Player" && event1Enabled){
		event1Enabled = false;
		StartCoroutine(aelitaWarning());
	}
}

/// <summary>
/// Timed cutscene script. Each wait lines up with a fade or sound length, so changing a fade time
/// means changing the wait that follows it.
/// </summary>
public virtual IEnumerator aelitaWarning(){
	pauseMenu.SetPlayerIsInCutscene(true, RealtimeUpdateMode.VeryConservative, this);
		// Get Ready for Transition
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		// Match the fade to before proceeding
		yield return new WaitForSeconds(0.5f);
			event1Active = true;
			event1Enabled = false;
			event1Time = Time.time;
			
				player.GetComponent<LPThirdPersonController>().Frozen = true;
				player.animation.Play("Standing");
				GameObject.Find("BootDust").particleEmitter.emit = false;
				inventory.headlampAllowed = false;
			
			// Move Characters to start spot				 
				aelita.transform.position = aelitaWaypoint.transform.position;
				aelita.transform.rotation = Quaternion.Euler(0,145,0);
				player.transform.position = playerWaypoint.transform.position;
				player.transform.rotation = Quaternion.Euler(0,105,0);
				
			// Jack up the camera adjustment limit to let the camera sit higher than its ever been before
				origLocationPoint = locationAdjustment.transform.localPosition;
				Vector3 adjustedLocation = locationAdjustment.transform.localPosition;
				adjustedLocation.y = 0;
				locationAdjustment.transform.localPosition = adjustedLocation;
			// Turn down the near clip plane to avoid a pop in
				origNearClip = camera1.camera.nearClipPlane;
				camera1.camera.nearClipPlane = minNeededNearClip;
			
			// Put camera in position:
				mcCamera.GetComponent<MasterCamera>().enabled = false;
				mcCamera.GetComponent<MCScroll>().enabled = false;
				mcCamera.transform.position = cameraWaypoint2.transform.position;
				// Zeroing the rotation pivot and scroller puts the camera exactly at the rig's
				// position for the waypoint shots.
				rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
				Vector3 scrollerPosition = scroller.transform.localPosition;
				scrollerPosition.z = 0;
				scroller.transform.localPosition = scrollerPosition;
				
		// Waits one frame so the new camera pose is in place before the fade in starts.
		yield return null;
			// If theres a previous scene left let's kill it.
			if (GameObject.Find("/FadeInOut")) Destroy (GameObject.Find("/FadeInOut"));
			// New scene
			FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		// Match the fade to before proceeding
		yield return new WaitForSeconds(1.5f);
			
			audio.Play();
		// Match the sound duration
		yield return new WaitForSeconds(0.3f);
			
			stage = 1;
		// Start Camera Slow Zoom
		yield return new WaitForSeconds(0.4f);
			
			stage= 1.5f;
		// Start Camera bobbing
		yield return new WaitForSeconds(0.4f);
			
		AudioSource.PlayClipAtPoint(diabolSound, transform.position);
		yield return new WaitForSeconds(0.5f);
			// Start Camera Shake
			stage = 2;
			cameraShake.shakeDuration = 8;
			cameraShake.doShake = true;
			// Send Chasing Root Blasts
			for(var i = 0; i<rootBlastPikes.Length; i++) rootBlastPikes[i].GetComponent<rootBlast>().activate = true;
		
		// Let Root Blasts Go
		yield return new WaitForSeconds(0.1f);
			
			// send aelita
			aelita.GetComponent<AI>().Run();
		
		yield return new WaitForSeconds(1.0f);
			// now slew away until triggered
			stage = 3;
	
		// Hold Camera Here For Dramatic Pause
		yield return new WaitForSeconds(3.5f);
			cameraShake.shakeDuration = 2;
			cameraShake.doShake = true;
			
		yield return new WaitForSeconds(1.5f);
			// End the Scene
			FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		// Match the fade to before proceeding
		yield return new WaitForSeconds(0.5f);
			
			// Every object tagged trackGroup1 must have a Light, or this throws partway through
			// the restore.
			for(var i = 0; i<newFootprintLights.Length; i++) newFootprintLights[i].light.intensity = 0.5f;
			
			event1Active = false;
			if (GameObject.Find("/FadeInOut")) Destroy (GameObject.Find("/FadeInOut"));
			
			// Return camera to it's auto-control start point
			mcCamera.transform.position = player.transform.position;
			// Yaw 330 and preferred distance 8 are the fixed third-person pose the player gets
			// back. Scroller -5 returns the camera behind the rig.
			mcCamera.transform.localEulerAngles = new Vector3(0,330,0);
			camera1.camera.fieldOfView = 60;
			locationAdjustment.transform.localPosition = origLocationPoint;
			camera1.camera.nearClipPlane = origNearClip;
			scrollerPosition = scroller.transform.localPosition;
			scrollerPosition.z = -5;
			scroller.transform.localPosition = scrollerPosition;
			
			// Enable Movements
			mcCamera.GetComponent<MasterCamera>().enabled = true;
			mcCamera.GetComponent<MasterCamera>().hRotation = 0;
			// vRotation is read from the pivot after it was zeroed, so the camera script resumes
			// at the same pitch with no jump.
			mcCamera.GetComponent<MasterCamera>().vRotation = rotationObject.transform.eulerAngles.x;
			mcCamera.GetComponent<MasterCamera>().preferredDistance = 8;
			mcCamera.GetComponent<MCScroll>().enabled = true;
			inventory.headlampAllowed = true;
			
			aelita.transform.position = aelitaWaypoint2.transform.position;
			
			// Turn on the good music
			FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
			if ( targetMusic ) (targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
		// Match the fade to before proceeding
		yield return new WaitForSeconds(1.6f);
			// Unfreeze Player
			player.GetComponent<LPThirdPersonController>().Frozen = false;
			// Gives the controller a forward direction so the player doesn't start from a stale
			// move vector.
			player.GetComponent<LPThirdPersonController>().moveDirection = player.transform.TransformDirection(Vector3.forward);
			// Level is loaded back to accept movement input
			FadeInOrOut.FadeAndLoadLevel(true, new Color(1,1,1,0.2f), .5f, 0);
			pauseMenu.SetPlayerIsInCutscene(false, this);

			// Removing the collider makes the cutscene play only once per scene load.
			Destroy(collider);
}
}
