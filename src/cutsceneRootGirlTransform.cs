using UnityEngine;
using System.Collections;
[System.Serializable]
public class cutsceneRootGirlTransform : MonoBehaviour {

	GameObject player;
	GameObject mcCamera;
	GameObject camera1;
	GameObject rotationObject;
	GameObject scroller;
	GameObject locationAdjustment;
	GameObject rootGirl;
	GameObject dustParticles;
	public Transform targetMusic;
	public Transform cameraWaypoint;
	public Transform playerWaypoint;
	
	
	float slewSpeed = 1;
	float origNearClip;
	
	Vector3 origLocationPoint;
	
	float event1Time;
	bool event1Active;
	bool event1Enabled = true;
         	float stage;
	bool endingNow;
	Transform lookTarget;
	
	float camElevation = 1.5f;
	public float minNeededNearClip = 1.0f;
	
	
	
	
	
	
	public virtual void  Start (){
		player = GameObject.Find("/Player");	
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		rootGirl = GameObject.Find("/rootGirl");
		dustParticles = GameObject.Find("/rootGirl/DustParticles");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		
		rootGirl.gameObject.animation["RootGirlAssemble"].speed = 1.1f;
		rootGirl.gameObject.animation["RootGirlComeSlowly"].wrapMode = WrapMode.Loop;
		rootGirl.gameObject.animation["RootGirlStanding"].wrapMode = WrapMode.Loop;
	}
	public virtual void  LateUpdate (){
	
		if(event1Active == true) {
		
		// 0 = pan from cam1 to dimmed rootgirl
		if(stage == 0) {
			camera1.camera.fieldOfView -= 4*Time.deltaTime;
			mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x , rootGirl.transform.position.y + camElevation, rootGirl.transform.position.z));		
		}
		
		// 1 = flyaway sequence at max zoom on rootgirl 
		if(stage == 1) {
			// At 90 degrees per second this widens the view by about 13.5 degrees during the 0.15
			// second stage.
			camera1.camera.fieldOfView += 90*Time.deltaTime;
			mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x , rootGirl.transform.position.y + camElevation, rootGirl.transform.position.z));
		}
		
		// 2 = brightens as fly out is still zooming on  rootgirl	
		if(stage == 2) {
			camera1.camera.fieldOfView += 1*Time.deltaTime;
			mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x , rootGirl.transform.position.y + camElevation, rootGirl.transform.position.z));
		}	
			
		// 3 = camera pans down rootgirl
		if(stage == 3) {
			// Lowers the look point 4.5 units per second; across the 0.2 second stage that is
			// about 0.9 units below the starting 1.5.
			camElevation -= 4.5f*Time.deltaTime;
			mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x , rootGirl.transform.position.y + camElevation, rootGirl.transform.position.z));			
		}
		
		// 4 = playercam zooms slightly towards player after rootgirl leaves	
		if(stage == 4) {
			camera1.camera.fieldOfView += 2*Time.deltaTime;
			mcCamera.transform.LookAt(new Vector3(rootGirl.transform.position.x , rootGirl.transform.position.y + camElevation, rootGirl.transform.position.z));
		}		
	}
	
	}
	public virtual void  OnTriggerEnter ( Collider other  )  {
		if (other.gameObject.name == "Player" && event1Enabled == true) StartCoroutine(rootGirlTransform());	
	}
	
	public virtual IEnumerator  rootGirlTransform (){
		
	pauseMenu.SetPlayerIsInCutscene(  true,  RealtimeUpdateMode.VeryConservative, this);
		
	FadeInOrOut.FadeAndLoadLevel (false, Color.black, 0.5f, 0.0f);	
		
	// wait for a moment while fadeinout is happening
	yield return  new WaitForSeconds(0.5f);

	// Set only after the half-second fade, so LateUpdate starts steering the camera once the
	// screen is already black.
	event1Active = true;	
	// Cleared here, so a second trigger entry before the collider is destroyed cannot start the
	// sequence again.
	event1Enabled = false;
	event1Time = Time.time;
	
	
	// disable controls
	(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
	player.animation.Play("Standing");
	GameObject.Find("BootDust").particleEmitter.emit = false;
	
	inventory.headlampAllowed = false;

	// save old camera cliping; switch clipping to prevent offscreen objects from appearing in background while panning
	origLocationPoint = locationAdjustment.transform.localPosition;
	// Y is zeroed to keep the rig level with the waypoint; the saved local position is restored
	// when the scene ends.
	locationAdjustment.transform.localPosition = new Vector3 (locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);
	origNearClip = camera1.camera.nearClipPlane;
	// The original near clip is saved first so it can be put back afterwards.
	camera1.camera.nearClipPlane = minNeededNearClip;

	// disable mastercameracontrols, set up new camera scene; rotation needs to be frozen to prevent mouselooking (player has disabled ctrls but not this)
	(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
	(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
   mcCamera.transform.position = cameraWaypoint.transform.position;
      // Zeroing the rotation point and scroller depth makes the rig sit exactly on the waypoint
      // while its controllers are off.
      rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
	scroller.transform.localPosition = new Vector3 (scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0);
	
	
	// ensure the rootgirl is ready before starting
	rootGirl.gameObject.animation.CrossFade("RootGirlStanding");
	// Waits one frame so the standing crossfade has started before the fade-in shows her.
	yield return null;
	
	
	
	
	
	// begin the audio and panning processes
	FadeInOrOut.FadeAndLoadLevel (true, Color.black, 1.5f, 0.0f);	
	
	// wait for a moment before the rootgirl flies
	yield return  new WaitForSeconds(2.0f);
	
	audio.Play();
	
	// wait for just a moment to appear to be listening
	yield return  new WaitForSeconds(1.85f);
	
	
	
	// do the fly away maneuver //stage 1/////ZOOM IN
	rootGirl.gameObject.animation.Play("RootGirlAssemble");
	
	// wait until after she flies away
	yield return  new WaitForSeconds(0.8f);
	
	stage = 1;
	
	// wait until about when the actual animation is still zooming, but before dissappearance of sprite
	yield return  new WaitForSeconds(0.15f);
	
	stage = 2;
	
	// wait until almost nearing the end of the slower animation
	yield return  new WaitForSeconds(4.85f);
	
	// swoop down
	dustParticles.particleEmitter.emit = true;
	stage = 3;
	
	yield return  new WaitForSeconds(0.2f);
	
	// reveal player in foreground
	stage = 4;

	// wait some time while camera transition is stabilized
	yield return  new WaitForSeconds(3.0f);
	
	// fade to black, transition control back to player
	FadeInOrOut.FadeAndLoadLevel (false, Color.black, 0.5f, 0.0f);	
	// Waits out the fade to black so the camera reset below happens off-screen.
	yield return  new WaitForSeconds(0.5f);
	event1Active = false;
	
	
	
	// end the cutscene
	if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));

	
	
	// restore camera objects
	mcCamera.transform.position = player.transform.position;
	// Fixed player-facing yaw; hRotation and vRotation are then seeded to match, so MasterCamera
	// does not snap when it is re-enabled.
	mcCamera.transform.localEulerAngles = new Vector3 (0.0f, 330, 0.0f);
	camera1.camera.fieldOfView = 60;
	locationAdjustment.transform.localPosition = origLocationPoint;
	camera1.camera.nearClipPlane = origNearClip;
	// The scroller goes back to -5 because it was zeroed during the scene.
	scroller.transform.localPosition = new Vector3 (scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);
	
   // give back the camera control to the player
	
	
	(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
	(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
	(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
	(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8.0f;
	(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
	
	inventory.headlampAllowed = true;

	
	// One frame lets the re-enabled camera scripts settle before the fade-in.
	yield return null;
	
	
	FadeInOrOut.FadeAndLoadLevel (true, Color.black, 1.5f, 0.0f);	
	// Slightly longer than the 1.5 second fade, so the player only moves once the view is clear.
	yield return  new WaitForSeconds(1.6f);
	

	(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
	
	(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
	
	// fade to normal tinted vignette
	FadeInOrOut.FadeAndLoadLevel (true, new Color (1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0.0f);	
	
	// This call passes two arguments, while the call at the start passes three.
	pauseMenu.SetPlayerIsInCutscene(  false,  this);
	
		// no reason to keep this object around
	Destroy(collider);
}
	
}
