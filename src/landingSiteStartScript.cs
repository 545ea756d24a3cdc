/*
 * Runs an opening camera sequence and then hands control to the player. Start turns off the player
 * controller, and on a fresh game start also the MasterCamera and MCScroll scripts. It then calls
 * startEvent1, either directly or through IntroCutscene after half a second. startEvent1 stamps
 * event1Time and places the camera, and Update uses that time to sink the camera, ease the depth
 * of field and vignetting, then slew in and give control back to the camera scripts. Update also
 * applies per-stage intro effects, chosen by stage, while introSceneActive is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class landingSiteStartScript : MonoBehaviour {

private GameObject mcCamera;
private GameObject camera1;
private GameObject player;
private GameObject robotArm;
private GameObject waypoint;
public float slewSpeed = 3;
public float event1Timeout = 20;
/// <summary>
/// Time.time at which startEvent1 ran; every phase of the opening slew in Update is measured from
/// it.
/// </summary>
private float event1Time;
private bool event1Active;
private bool event1Enabled = true;
// Intro Scene Effects
 private bool startScene;
	private object origWalkSpeed;
	private object origTrotSpeed;
	private object origRunSpeed;
	private object origRotateSpeed;
	private object origWalkMaxAnimationSpeed;
	private object origTrotMaxAnimationSpeed;
	private object origRunMaxAnimationSpeed;
	private object origJetState;
	/// <summary>
	/// Selects which intro effect Update applies while introSceneActive is set; only 0, 1, 3 and 4
	/// have branches, so any other value applies nothing.
	/// </summary>
	private int stage;
 public Texture2D theTexture;
    public bool invertMouse = true;
	public bool skipIntro;
	public Transform hillsSpawnPoint;
	public Material blueSky;
	public Material starSky;
	public Material orangeSky;
	public GameObject planetEarth;
	public GameObject planetExo;
	public Transform planetEarthWaypoint1;
	public Transform planetExoWaypoint1;
	public Transform planetExoWaypoint2;
	public Transform earthClouds;
	public Transform exoClouds;
	public Transform spaceParticles;
	private bool introSceneActive;
	public GameObject laceTween;
	public GameObject stage2Tween;
	public GameObject davidTween;
	public GameObject lifelessPlanetTween;
	public GameObject warningLight;
	public GameObject redSleepLight;
	private Light priSun;
	private Light secSun;

public virtual void  Start (){
	LPSceneWillStartScript.StartScriptWillRun(this);
	Screen.lockCursor = false; 
	mcCamera = GameObject.Find("/MasterCameraRig");
	camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
	player = GameObject.Find("/Player");
	robotArm = GameObject.Find("/Player/robotArm");
	waypoint = GameObject.Find("/cameraWaypoint0");
	priSun = GameObject.Find("/SunPrimaryDay").light;
	secSun = GameObject.Find("/SunSecondaryDay").light;
	// Turn off Player's Movements
	player.GetComponent<LPThirdPersonController>().enabled = false;
	
	// If starting the game
	if ( mainMenu.sceneStart ) {
		// Turn off Master Camera Script
		mcCamera.GetComponent<MasterCamera>().enabled = false;
		// Turn off Master Camera's Scroll Script
		mcCamera.GetComponent<MCScroll>().enabled = false;
	}
	// If Loading a New Scene, Spawn player at designated spawn point
	if (mainMenu.levelStart && logTracker.curChap == 2) player.transform.position = hillsSpawnPoint.position;
	
	// The player starts this scene without the arm each time Start runs.
	inventory.hasArm = false;
	// Override default settings
	event1Timeout = 4;
	// Together with the timeout reset just above, this overrides the inspector values of both
	// public fields, so the slew lasts 4 seconds and closes at rate 3.
	slewSpeed = 3;
	Screen.lockCursor = true; 
	// Intro scene for within this scene
	if ( mainMenu.sceneStart && skipIntro==false )	StartCoroutine(IntroCutscene());
	else startEvent1();
}

/// <summary>
/// Two independent sequences run here each frame, the event1 camera slew and the staged intro
/// effects, and both can apply in the same frame.
/// </summary>
public virtual void  Update (){
	// Scene 1: Break the sequence when outside of script
	if ( event1Active){
		// Always Look at Player
			if ( Time.time < event1Time + event1Timeout ){
				// For the first event1Timeout seconds the camera keeps facing the player while
				// sinking 1 unit per second, so with a timeout of 4 it drops about 4 units.
				mcCamera.transform.LookAt(player.transform.position);
				Vector3 slewPosition = mcCamera.transform.position;
				slewPosition.y = slewPosition.y - 1*Time.deltaTime;
				mcCamera.transform.position = slewPosition;
				
			}
		// Enable DoF during Mid-Second Slew
		 	if ( Time.time > event1Time + (event1Timeout*.4f) ){
		 		// From 40% of the timeout onward (1.6 s when it is 4) focal size grows 5 per
		 		// second and focal point 2 per second; this keeps running during the closing slew
		 		// because the condition stays true.
		 		camera1.GetComponent<DepthOfField34>().focalSize = camera1.GetComponent<DepthOfField34>().focalSize + (5*Time.deltaTime); 
				camera1.GetComponent<DepthOfField34>().focalPoint = camera1.GetComponent<DepthOfField34>().focalPoint + (2*Time.deltaTime); 
	
				// Vignetting
				if (camera1.GetComponent<Vignetting>().intensity > 1.25f ) camera1.GetComponent<Vignetting>().intensity = camera1.GetComponent<Vignetting>().intensity - (1*Time.deltaTime);	
			}
		// Break the sequence and return control to player
		if ( Time.time > event1Time + event1Timeout ){
			// After the timeout the camera closes in until it is within 4 units of the player.
			// Lerp with Time.deltaTime * slewSpeed covers a fraction of the remaining gap each
			// frame, e.g. 3 × 0.0167 ≈ 5% at 60 fps, so the camera slows as it nears.
			if ( Vector3.Distance(mcCamera.transform.position, player.transform.position) > 4){
				// Finish Slew
				mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
				// Keeps only the yaw, so the lerp below brings pitch and roll toward zero while
				// the heading stays.
				Vector3 eulerAngleVector = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
				mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, eulerAngleVector, Time.deltaTime * slewSpeed);
			}
			else{
				//Turn Off Camera Patch Effects
				camera1.GetComponent<DepthOfField34>().enabled = false;	
				camera1.GetComponent<Vignetting>().intensity = 1f;
				
				// Once within 4 units the camera snaps onto the player and is levelled, the
				// effects are reset and the camera scripts take over; clearing event1Active ends
				// this branch.
				mcCamera.transform.position = player.transform.position;
				mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
				
				// Enable Movements
				mcCamera.GetComponent<MasterCamera>().enabled = true;
				mcCamera.GetComponent<MCScroll>().enabled = true;
				player.GetComponent<LPThirdPersonController>().walkOnly = false;
				// Slew is now Finished
				FadeInOrOut.FadeAndLoadLevel(true, new Color(1,1,1,0.2f), .5f, 0);
				event1Active = false;
			}
		}
	}
	// Was a Scene Started here?
	if ( introSceneActive){
		// Each stage jitters the camera by a random offset scaled by Time.deltaTime, ±0.2 in
		// stages 0 and 4, ±0.1 in stage 1 and ±0.05 in stage 3; stage 0 turns the shared fog off
		// and stage 4 turns it back on.
		if ( stage == 0 ){
			LPFogRenderSettings.SharedInstance().fog = false;
			Vector3 shakePosition = mcCamera.transform.position;
			shakePosition.z = shakePosition.z + Random.Range(-0.2f, 0.2f)*Time.deltaTime;
    		shakePosition.y = shakePosition.y + Random.Range(-0.2f, 0.2f)*Time.deltaTime;
			mcCamera.transform.position = shakePosition;
		}
		if ( stage == 1 ){
			planetEarth.transform.Translate(Vector3.down*Time.deltaTime * 2);	
			Vector3 shakePosition = mcCamera.transform.position;
			shakePosition.z = shakePosition.z + Random.Range(-0.1f, 0.1f)*Time.deltaTime;
    		shakePosition.y = shakePosition.y + Random.Range(-0.1f, 0.1f)*Time.deltaTime;
			mcCamera.transform.position = shakePosition;
		}
		// Planets are over, move to Exoplanet!
		if ( stage == 3 ){
			// Covers 3 × deltaTime of the remaining distance each frame, so the planet eases in
			// and slows near its waypoint.
			planetExo.transform.position = Vector3.Lerp(planetExo.transform.position, planetExoWaypoint2.position, Time.deltaTime * 3);
			
			Vector3 shakePosition = mcCamera.transform.position;
			shakePosition.z = shakePosition.z + Random.Range(-0.05f, 0.05f)*Time.deltaTime;
    		shakePosition.y = shakePosition.y + Random.Range(-0.05f, 0.05f)*Time.deltaTime;
			mcCamera.transform.position = shakePosition;
		}
		// Closer to sunset on exo planet
		if ( stage == 4 ){
			LPFogRenderSettings.SharedInstance().fog = true;
			
			Vector3 shakePosition = mcCamera.transform.position;
			shakePosition.z = shakePosition.z + Random.Range(-0.2f, 0.2f)*Time.deltaTime;
    		shakePosition.y = shakePosition.y + Random.Range(-0.2f, 0.2f)*Time.deltaTime;
			mcCamera.transform.position = shakePosition;
		}
	}
}


/// <summary>
/// The vignette set to 4.5 here is eased down by Update, at 1 per second from 40% of the timeout
/// until it reaches 1.25.
/// </summary>
public virtual void startEvent1(){
	event1Active = true;
	event1Time = Time.time;
	event1Enabled = false;
	player.GetComponent<LPThirdPersonController>().enabled = true;
	camera1.GetComponent<DepthOfField34>().enabled = true;
	camera1.GetComponent<Vignetting>().intensity = 4.5f;
	if ( mainMenu.sceneStart ){
		// On a fresh game start the camera begins at cameraWaypoint0 facing the player. Otherwise
		// the timeout of 0 makes Update skip the sinking phase and go straight to closing on the
		// player.
		mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
		mcCamera.transform.LookAt(player.transform.position);
	}else event1Timeout = 0;
	
	// If theres a previous scene left let's kill it.
	if (GameObject.Find("/FadeInOut")) Destroy (GameObject.Find("/FadeInOut"));
	// New scene
	FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
	
	showHidePDA.disablePDA = false;
}



/// <summary>
/// IntroCutscene starts this half a second into the intro, so force feedback begins about 39.75 s
/// after the intro starts.
/// </summary>
public virtual IEnumerator BeginForceFeedbackTimer(){
		yield return new WaitForSeconds(39.25f);
			LPForceFeedbackManager.BeginForceFeedback(0,1, 0, 2);
}

public virtual IEnumerator IntroCutscene(){

// Waits half a second, starts the force feedback timer and hands off to startEvent1; the timer
// coroutine keeps running after this one ends.
yield return new WaitForSeconds(0.5f);
StartCoroutine(BeginForceFeedbackTimer());
startEvent1();
yield break;
}
}
