/*
 * Runs a one-time cutscene when the player enters this trigger, or at Start when testOnStart is
 * set. The screen fades to black, player control and the MasterCamera and MCScroll components are
 * switched off, and the rig is then driven by hand. The aelitaWarning coroutine owns the timeline
 * and puts the camera and controller back afterward. It also sets event1Active and event1Time,
 * which LateUpdate reads each frame to move the camera. The camera first creeps toward the player,
 * then after six seconds cuts to a second, zoomed view, and the coroutine later hands control back
 * with a reset third-person camera.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class aelitaWarnsDoNotFollow : UnityEngine.MonoBehaviour {
	//assigned objects
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject aelita;
	
	//waypoints
	public Transform targetMusic;
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform playerWaypoint;
	
	//delay variables
	private float slewSpeed = 1.0f;
	
	//internal variables
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	
	private int stage;
	
	private bool endingNow;
	
	public bool testOnStart = false;
	
	/// <summary>
	/// Looks up the player, the camera rig and its nested children by absolute hierarchy path;
	/// these references must exist before aelitaWarning or LateUpdate run.
	/// </summary>
	public virtual void Start () {
		//assign gameobjects
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		
		if (testOnStart) {
			StartCoroutine(aelitaWarning());
		}
	}

	public virtual void LateUpdate () {
		if (event1Active) {
			if (stage == 0) {
				// Moves the waypoint transform itself toward the player at one unit per second
				// (maxDistanceDelta is deltaTime), so its scene position is changed for good; the
				// rig is then placed on it and aimed at the player.
				cameraWaypoint.transform.position = Vector3.MoveTowards(cameraWaypoint.transform.position,
					player.transform.position,
					Time.deltaTime);
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(player.transform.position);
			}
			
			// Six seconds after the timeline starts, the camera cuts once to cameraWaypoint2 aimed
			// at cameraWaypoint3; setting stage to 1 keeps this from repeating and stops the creep
			// above.
			if (Time.time > (event1Time+6) && stage == 0) {
				mcCamera.transform.position = cameraWaypoint2.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
				
				camera1.camera.fieldOfView = 70; //zoom
				
				stage = 1;
			}
			
			// At twenty seconds LateUpdate stops working; by then the coroutine has already
			// re-enabled MasterCamera at about twelve seconds, and stage 1 does nothing else here.
			if (Time.time > (event1Time+20) && stage == 1) {
				event1Active = false;
			}
		}
	}
	
	
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player") {
			StartCoroutine(aelitaWarning());
		}
	}
	
	public virtual IEnumerator aelitaWarning () {
		pauseMenu.SetPlayerIsInCutscene(true,this);
		// Removing the trigger collider keeps OnTriggerEnter from starting the sequence a second
		// time.
		Destroy(this.collider);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds(.5f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		if (GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		
		//reset camera positions
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// With the rig rotation zeroed, the scroller is put at z = -5 so the shot starts from the
		// same framing wherever the player had turned the camera.
		Vector3 scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = -5;
		scroller.transform.localPosition = scrollerPosition;
		
		camera1.camera.fieldOfView = 50;
		
		// In test mode the player is left where they stand instead of being moved to
		// playerWaypoint.
		if (!testOnStart) {
			player.transform.position = playerWaypoint.transform.position;
		}
		
		player.transform.rotation = Quaternion.Euler(0,338,0);
		
		event1Active = true;
		event1Enabled = false;
		
		// event1Time is taken after the half-second blackout, so LateUpdate's 6 and 20 second
		// marks and the waits below count from one moment: Aelita speaks at about 7 s, music
		// starts at 9 s and the fade-out begins at 11.5 s.
		event1Time = Time.time;
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		yield return new WaitForSeconds(7);
		
		// The AI coroutine is started on this behaviour, so it is tied to this object rather than
		// to Aelita's.
		StartCoroutine((aelita.GetComponent("AI") as AI).TellPlayerDontFollow(5.0f,"Run"));
		
		yield return new WaitForSeconds(2);
		
		if (targetMusic) {
			(targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
		}
		
		yield return new WaitForSeconds(2.5f);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds(.5f);
		
		if (GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0,0,0);
		
		camera1.camera.fieldOfView = 60; //unzoom
		
		scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = -5;
		scroller.transform.localPosition = scrollerPosition;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		yield return new WaitForSeconds(2);
		
		pauseMenu.SetPlayerIsInCutscene(false,this);
		
		// A half-second fade in from white at 20% alpha, after cutscene mode has been released.
		FadeInOrOut.FadeAndLoadLevel(true,new Color(1,1,1,.2f),.5f,0);
		yield return new WaitForSeconds(8);
		
		// Plays this object's own AudioSource eight seconds after control returns.
		audio.Play();
	}
}
