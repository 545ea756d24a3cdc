/*
 * A trigger-driven cutscene. When the object named "Player" enters the trigger, startEvent1 fades
 * the screen, freezes the player, turns off the camera rig's own controllers, poses the player and
 * the second astronaut, and records event1Time. LateUpdate then moves a stage counter from 0 to 5
 * at 12, 22, 24, 25 and 27 seconds after event1Time. Each stage places the rig at one waypoint and
 * aims it at another, with random jitter during the shakes. From 31 seconds endEvent1 fades again,
 * hands control back to the player and the camera, activates the log file, music and low-oxygen
 * objects, and destroys this component.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class cutsceneSkeleton : MonoBehaviour
{
	//Game objects
	
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject player;
	private GameObject astronautTwo;
	private GameObject robotArm;
	private GameObject dustDevil;
	
	public GameObject lowOxygen;
	
	//these are for turning on the meteorite music
	public GameObject exitMusic;
	
	//waypoints for the cutscene
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform playerWaypoint;
	
	//Objects
	public Transform DustParticles;
	public Transform BigDustParticles;
	public Transform BigDustParticles2;
	
	public GameObject logFile;
	
	//Audio
	
	public AudioClip dragUnderSound;
	public GameObject cutsceneMusic;
	
	//variables used in the cutscene
	
	private float slewSpeed = 1;
	/// <summary>
	/// Time.time when the cutscene proper began; every stage threshold in LateUpdate is an offset
	/// from this value.
	/// </summary>
	private float event1Time;
	/// <summary>
	/// Gates all of LateUpdate; it is set in startEvent1 after the first fade and cleared in
	/// endEvent1.
	/// </summary>
	private bool event1Active;
	private bool event1Enabled = true;
	/// <summary>
	/// Cutscene state from 0 to 5; each value is entered once, by the timed blocks in LateUpdate.
	/// </summary>
	private int stage;
	private Vector3 lookTarget;
	/// <summary>
	/// Set when endEvent1 begins, so the 31-second check in LateUpdate starts the ending only once.
	/// </summary>
	private bool endingNow;
	
	/// <summary>
	/// Centre saved before a shake, so the jitter is drawn around a fixed point instead of
	/// accumulating.
	/// </summary>
	private float camPosx;
	private float camPosy;
	private float camPosz;
	
	/// <summary>
	/// Time of the last jitter step, used to throttle the stage 3 and stage 4 shakes to fixed
	/// intervals.
	/// </summary>
	public float lastShakeTime;
	
		//Gets references when scene starts
		public void  Start (){
		// References are looked up by absolute hierarchy path; GameObject.Find returns null if a
		// path no longer matches, and the later calls on that object then throw.
		mcCamera = GameObject.Find("/MasterCameraRig");
		
		//getting scene game objects
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		player = GameObject.Find("/Player");
		astronautTwo = GameObject.Find("/astronautTwo");
		robotArm = GameObject.Find("/Player/robotArm");
		dustDevil = GameObject.Find("/dustDevil");
	}
	
	//Handles the cutscene	
	public void  LateUpdate (){
		
	if (event1Active) {
		
		//initial pull back
		if (stage == 0) {
			// The waypoint itself drifts 0.1 units per second along z, so over the 12 seconds of
			// stage 0 the camera pulls back about 1.2 units.
			cameraWaypoint.transform.position += new Vector3(0, 0, .1f * Time.deltaTime);
			mcCamera.transform.position = cameraWaypoint.transform.position;
			mcCamera.transform.LookAt(cameraWaypoint2);
		}
		
		//time to move to the next waypoint for shaking camera
		if (Time.time > event1Time+12 && stage == 0) {
			mcCamera.transform.position = cameraWaypoint5.transform.position;
			camera1.camera.fieldOfView = 20;
			// The stage blocks run in order within one frame, so the stage 1 block below also runs
			// in the same frame as this switch.
			stage = 1;
		}
		
		//shaking camera
		if (stage == 1) {
			mcCamera.transform.position = cameraWaypoint5.transform.position;
			// Unlike the later shakes, this is a random walk with no saved centre: each frame adds
			// up to ±0.2×deltaTime per axis, so the look target can drift.
			cameraWaypoint6.transform.position += new Vector3(UnityEngine.Random.Range(-.2f,.2f) * Time.deltaTime, 0, 0);
			cameraWaypoint6.transform.position += new Vector3(0, UnityEngine.Random.Range(-.2f,.2f) * Time.deltaTime, 0);
			cameraWaypoint6.transform.position += new Vector3(0, 0, UnityEngine.Random.Range(-.2f,.2f) * Time.deltaTime);
			mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
		}
		
		//start showing the astronaut
		if (Time.time > event1Time+22 && stage == 1) {
			mcCamera.transform.position = cameraWaypoint3.transform.position; 
			camera1.camera.fieldOfView = 60;
			
			// ClampForever holds the last frame when the clip ends, so both characters stay in
			// their final poses.
			astronautTwo.animation["lyingThenKilled"].wrapMode = WrapMode.ClampForever;
			astronautTwo.animation["lyingThenKilled"].speed = 1.25f;
			astronautTwo.animation.CrossFade("lyingThenKilled");

			player.animation["KneelReactToDanger"].wrapMode = WrapMode.ClampForever;
			player.animation["KneelReactToDanger"].speed = 1.25f;
			player.animation.CrossFade("KneelReactToDanger");

			AudioSource.PlayClipAtPoint(dragUnderSound,cameraWaypoint3.transform.position,1);
			stage = 2;
		}
		
		//camera pivot on astronaut
		if (stage == 2) {	
			mcCamera.transform.position = cameraWaypoint3.transform.position;	
			mcCamera.transform.LookAt(cameraWaypoint4);
		}
		
		//dust kicks up
		if (Time.time > event1Time+24 && stage == 2) {	
			// camPos is captured at the moment the stage changes, so stage 3 jitters around where
			// waypoint 4 sat at 24 seconds.
			DustParticles.particleEmitter.emit = true;
			
			camPosx = cameraWaypoint4.transform.position.x; 
			camPosy = cameraWaypoint4.transform.position.y; 
			camPosz = cameraWaypoint4.transform.position.z; 
						
			stage = 3;
		}

		//camera shake on position with dust		
		if (stage == 3) {
			mcCamera.transform.position = cameraWaypoint3.transform.position;
					
			// A new offset is picked at most every 0.04 s, about 25 times a second, each axis
			// within ±0.1 of the saved centre.
			if (Time.time > lastShakeTime + .04f) {
				
				// Each assignment rebuilds the vector and changes one axis, so the three lines
				// together set x, y and z.
				cameraWaypoint4.transform.position = new Vector3(camPosx + UnityEngine.Random.Range(-.1f,.1f), cameraWaypoint4.transform.position.y, cameraWaypoint4.transform.position.z);
				cameraWaypoint4.transform.position = new Vector3(cameraWaypoint4.transform.position.x, camPosy + UnityEngine.Random.Range(-.1f,.1f), cameraWaypoint4.transform.position.z);
				cameraWaypoint4.transform.position = new Vector3(cameraWaypoint4.transform.position.x, cameraWaypoint4.transform.position.y, camPosz + UnityEngine.Random.Range(-.1f,.1f));		
					
				lastShakeTime = Time.time;
			}
			
			mcCamera.transform.LookAt(cameraWaypoint4);
		}
		
				//second round of dust on spaceman
		if (Time.time > event1Time+25 && stage == 3) {	
			
			//changing camera effects
			camera1.GetComponent<SunShafts>().enabled = false;
			camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 1.5f;
			camera1.camera.depthTextureMode = DepthTextureMode.Depth;
			camera1.camera.fieldOfView = 30f;			

			// The first big dust burst starts now, and fastDust adds the second one 0.6 s later.
			BigDustParticles.particleEmitter.emit = true;
			StartCoroutine(fastDust());
			
			// A one-time move of (0, -0.2, -0.3); stage 4 never sets the rig position again, so
			// the camera stays here while it shakes.
			cameraWaypoint.transform.position += new Vector3(0, 0, -.3f);
			cameraWaypoint.transform.position += new Vector3(0, -.2f, 0);
			mcCamera.transform.position = cameraWaypoint.transform.position;

			camPosx = cameraWaypoint2.transform.position.x;
			camPosy = cameraWaypoint2.transform.position.y;
			camPosz = cameraWaypoint2.transform.position.z;
					
			stage = 4;
		}			
		
		
		//camera shake on position with second bunch of dust		
		if (stage == 4) {
			// A stronger and faster shake than stage 3: a step every 0.03 s, ±0.3 per axis around
			// waypoint 2's saved position.
			if (Time.time > lastShakeTime + .03f) {
				
				cameraWaypoint2.transform.position = new Vector3(camPosx + UnityEngine.Random.Range(-.3f,.3f), cameraWaypoint2.transform.position.y, cameraWaypoint2.transform.position.z);
				cameraWaypoint2.transform.position = new Vector3(cameraWaypoint2.transform.position.x, camPosy + UnityEngine.Random.Range(-.3f,.3f), cameraWaypoint2.transform.position.z);
				cameraWaypoint2.transform.position = new Vector3(cameraWaypoint2.transform.position.x, cameraWaypoint2.transform.position.y, camPosz + UnityEngine.Random.Range(-.3f,.3f));		
					
				lastShakeTime = Time.time;
			}
			
			mcCamera.transform.LookAt(cameraWaypoint2);
		}

		
		//start ending
		if (Time.time > event1Time+27 && stage == 4) {

			camera1.camera.fieldOfView = 60;
			
			// One-time offsets: waypoint 3 moves by (1, 2, -1.5) and waypoint 4 by (1, 0, -1.5),
			// so the camera starts 2 units higher relative to its target.
			cameraWaypoint3.transform.position += new Vector3(0, 2, 0);
			cameraWaypoint3.transform.position += new Vector3(0, 0, -1.5f);
			cameraWaypoint4.transform.position += new Vector3(0, 0, -1.5f);
			
			
			cameraWaypoint3.transform.position += new Vector3(1, 0, 0);
			cameraWaypoint4.transform.position += new Vector3(1, 0, 0);					
			
			stage = 5;
		}
		
				//camera pan up		
		if (stage == 5) {
			
			// It climbs 0.7 units per second; from 27 to 31 seconds that is about 2.8 units, and
			// it continues during endEvent1's half-second fade while event1Active is still true.
			cameraWaypoint3.transform.position += new Vector3(0, .7f * Time.deltaTime, 0);
			mcCamera.transform.position = cameraWaypoint3.transform.position;
			mcCamera.transform.LookAt(cameraWaypoint4);
		}
		
		
		//start the ending - unfreeze camera controls
		if (Time.time > event1Time+31 && !endingNow)
			StartCoroutine(endEvent1());
		
		}	
	}

	//initial cutscene function
	public IEnumerator  startEvent1 (){
		
		// Marks the cutscene as running with pauseMenu; endEvent1 makes the matching call with
		// false.
		pauseMenu.SetPlayerIsInCutscene(true, this);
		((dustDevilActions)dustDevil.GetComponent("dustDevilActions")).killDevil = true;
		audio.Play();
		cutsceneMusic.audio.Play();
		
		// Cleared before the first yield, so entering the trigger again during the fade cannot
		// start a second run.
		event1Enabled = false;
		player.GetComponent<LPThirdPersonController>().Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		// Setup waits out the 0.5 s fade so the repositioning below happens while the screen is
		// covered.
		yield return new WaitForSeconds(.5f);
		
		// Removes the "/FadeInOut" object left by the previous fade before the next fade call.
		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);

		
		// Set only after the wait, so the stage times count from here rather than from the
		// trigger.
		event1Active = true;
		event1Time = Time.time;
		
		//setting effects and disabling camera controls during cut scene
		camera1.GetComponent<SunShafts>().enabled = true;
		camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 3;
		
		// Both are disabled so they don't overwrite the rig transform that LateUpdate sets each
		// frame.
		mcCamera.GetComponent<MasterCamera>().enabled = false;
		mcCamera.GetComponent<MCScroll>().enabled = false;
		
		mcCamera.transform.position = cameraWaypoint.transform.position;
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// The scroller is put at local z -5; endEvent1 applies the same value when control
		// returns.
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);
		
		//placing player
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0,78,0);
		
		player.animation["KneelAndHelp"].wrapMode = WrapMode.ClampForever;
		player.animation["KneelAndHelp"].speed = 1.25f;
		player.animation.Play("KneelAndHelp");

		astronautTwo.animation["lyingInPain"].wrapMode = WrapMode.ClampForever;
		astronautTwo.animation["lyingInPain"].speed = 1.25f;
		astronautTwo.animation.Play("lyingInPain");
		
		// Field of view for stage 0; later stages set 20, 60, 30 and then 60 again.
		camera1.camera.fieldOfView = 40;
	}
	
	//end cut scene function
	public IEnumerator  endEvent1 (){

		// StartCoroutine runs this body up to its first yield at once, so the flag is already true
		// on LateUpdate's next frame.
		endingNow = true;
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds(.5f);
		
		if (GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		player.GetComponent<LPThirdPersonController>().Frozen = false;
		
		// Points the controller's movement along the player's facing so motion resumes forward.
		player.GetComponent<LPThirdPersonController>().moveDirection = player.transform.TransformDirection(Vector3.forward);		
		mcCamera.transform.position = player.transform.position;
		// Keeps only the yaw, dropping any pitch or roll left by the LookAt calls.
		mcCamera.transform.localEulerAngles = new Vector3(0,mcCamera.transform.localEulerAngles.y,0);
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);

		//setting up masterCamera to regain control
		mcCamera.GetComponent<MasterCamera>().enabled = true;
		mcCamera.GetComponent<MasterCamera>().hRotation = 0;
		// Takes the current pitch of the rotation point so the camera doesn't jump when
		// MasterCamera resumes.
		mcCamera.GetComponent<MasterCamera>().vRotation = rotationObject.transform.eulerAngles.x;
		mcCamera.GetComponent<MasterCamera>().preferredDistance = 8;
		
		mcCamera.GetComponent<MCScroll>().enabled = true;
		
		//activate log file on player
		LPUnityUtilities.SetGameObjectActiveRecursively(logFile, true);
		
		//activate extended music
		LPUnityUtilities.SetGameObjectActive(exitMusic, true);
		
		//activate low oxygen
		LPUnityUtilities.SetGameObjectActive(lowOxygen, true);
				
		event1Active = false;


		pauseMenu.SetPlayerIsInCutscene(false, this);
		
		// Destroys only this component, so the cutscene cannot run again.
		Destroy(this);
		
	}

	//functions to handle player collision
	public void  OnTriggerEnter ( Collider  other ){
		// Matches only an object named exactly "Player", and only until startEvent1 clears
		// event1Enabled.
		if (other.gameObject.name == "Player" && event1Enabled)
		StartCoroutine(startEvent1());
	
	}
	
		//function starts the second dust burst after a short delay
	public IEnumerator  fastDust (){
		// Delays the second big dust burst 0.6 s behind the first one started in stage 4.
		yield return new WaitForSeconds(0.6f);
		BigDustParticles2.particleEmitter.emit = true;
	}
}
