/*
 * Plays a scripted discovery shot the first time the player enters this trigger. startEvent1
 * starts this object's audio and the cutscene music, freezes the player at playerWaypoint, turns
 * off the rig's controllers and narrows the field of view, then stamps event1Time. LateUpdate
 * counts stages from that time and, 31 seconds in, starts endEvent1. endEvent1 restores control
 * and the saved field of view, then removes this component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneDiscoverSkeleton : UnityEngine.MonoBehaviour {
	//assigned objects
	private GameObject mcCamera;
	private GameObject camera2;
	private GameObject player;
	
	//waypoints
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform playerWaypoint;
	
	public GameObject logFile;
	public GameObject cutsceneMusic;
	
	//delay variables
	private float slewSpeed = 1.0f;
	
	//internal variables
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	
	private int stage;
	
	private Vector3 lookTarget;
	
	private bool endingNow;
	
	private float savedFieldOfView;
	
	public virtual void Start () {
		//assign gameobjects
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera2 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
	}

	public virtual void LateUpdate () {
		if (event1Active) {
			// Stages advance at 12, 22, 24, 25 and 27 seconds; because the checks run in order,
			// one late frame can step through several stages at once.
			if (Time.time > (event1Time+12) && stage == 0) {
				stage = 1;
			}
			
			if (Time.time > (event1Time+22) && stage == 1) {
				stage = 2;
			}
			
			if (Time.time > (event1Time+24) && stage == 2) {
				stage = 3;
			}
			
			if (Time.time > (event1Time+25) && stage == 3) {
				stage = 4;
			}
			
			if (Time.time > (event1Time+27) && stage == 4) {
				stage = 5;
			}
			
			// endEvent1 sets endingNow before its first yield, so the following frames do not
			// start a second ending coroutine.
			if (Time.time > (event1Time+31) && !endingNow) {
				//end "cutscene"
				StartCoroutine(endEvent1());
			}
		}
	}
	
	public virtual IEnumerator startEvent1 () {
		pauseMenu.SetPlayerIsInCutscene(true,this);
		
		this.audio.Play();
		cutsceneMusic.audio.Play();
		
		// Cleared before the first yield, so another trigger entry during the fade cannot start a
		// second copy.
		event1Enabled = false;
		
		player.GetComponent<LPThirdPersonController>().Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds(.5f);
		
		if (GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		event1Active = true;
		// The 31-second clock starts after the half-second fade-out.
		event1Time = Time.time;
		
		camera2.GetComponent<SunShafts>().enabled = true;
		camera2.GetComponent<BloomAndLensFlares>().bloomIntensity = 3.0f;
		
		mcCamera.GetComponent<MasterCamera>().enabled = false;
		mcCamera.GetComponent<MCScroll>().enabled = false;
		
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0,78,0);
		
		// The current field of view is saved so endEvent1 can put it back; 40 narrows the view for
		// the shot.
		savedFieldOfView = camera2.camera.fieldOfView;
		camera2.camera.fieldOfView = 40;
	}
	
	public virtual IEnumerator endEvent1 () {
		endingNow = true;
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds(.5f);
		if (GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		player.GetComponent<LPThirdPersonController>().Frozen = false;
		player.GetComponent<LPThirdPersonController>().moveDirection 
			= player.transform.TransformDirection (Vector3.forward);
		
		mcCamera.GetComponent<MasterCamera>().enabled = true;
		mcCamera.GetComponent<MCScroll>().enabled = true;
		camera2.camera.fieldOfView = savedFieldOfView;
		
		event1Active = false;
		pauseMenu.SetPlayerIsInCutscene(false,this);
		
		// Removing this component ends LateUpdate and OnTriggerEnter for good; the GameObject and
		// its collider stay.
		Destroy(this);
	}
	
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player" && event1Enabled) {
			StartCoroutine(startEvent1());
		}
	}
}
