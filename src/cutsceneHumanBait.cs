using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a cutscene when the player walks near the hybrid
/// </summary>
[System.Serializable]
public class cutsceneHumanBait : MonoBehaviour
{
	private GameObject player;								// stores reference to player object
	private GameObject mcCamera;							// stores reference to main camera rig
	private GameObject camera1;								// stores reference to camera object
	private GameObject rotationObject;						// stores reference to camera anchor object
	private GameObject scroller;							// stores reference to the mc.scroller object
	private GameObject locationAdjustment;					// stores reference to the mc.locationAdjustment object
	private float origNearClip;								// stores original near clipping plane value of camera to restore after the event
	private Vector3 origLocationPoint;						// stores the original localposition point value of the mc.locationAdjustment object to restore after the event
	private GameObject aelita;								// stores reference to the hybrid
	public AudioClip targetMusic;							// holds a clip of music used in the cutscene
	public Transform cameraWaypoint;						// holds Location waypoint for camera
	public Transform cameraWaypoint2;						// holds Location waypoint for camera
	public Transform cameraWaypoint3;						// holds Location waypoint for camera
	public Transform cameraWaypoint4;						// holds Location waypoint for camera
	public Transform cameraWaypoint5;						// holds Location waypoint for camera
	public Transform cameraWaypoint6;						// holds Location waypoint for camera
	public Transform cameraWaypoint7;						// holds Location waypoint for camera
	public Transform playerWaypoint;						// holds Location waypoint for player
	public Transform newWayPoint;							// sets where the hybrid should wander
	public Transform AelitaLocationOverlook;				// sets the place/anchor where the hybrid should reside when wandering is turned off.
	public bool goAtStart; 									// if checked, puts the hybrid at 'AelitaLocationOverlook' at start
	private float slewSpeed = 1;							// determines the speed of camera movemnent in the cutscene
	private float event1Time;								// holds the timeout value
	private bool event1Active;								// determines whether the main cutscene routine should keep running
	private bool event1Enabled = true;						// If false, cutscene will not play
	private float stage; 									// indicates the stage the cutscene is in
	private bool endingNow;									// indicates the cinematic Fade In or Fade Out is happening
	private Transform lookTarget;							// hold the Transform of the hybrid
	public float minNeededNearClip = 1f;					// holds a value of min distance camera clipping plane tolerates without clipping the player

	/// <summary>
	/// Obtain references to the objects required
	/// </summary>
	void Start()
	{
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");

		// Sets a static field on AI, so this trigger's waypoint replaces any other trigger's for
		// every AI that reads it; newWayPoint must be assigned or Start throws.
		AI.curWayPoint = newWayPoint.gameObject.GetComponent("AutoWayPoint") as AutoWayPoint;
		
		if (goAtStart)
		{
			((AI)aelita.GetComponent("AI")).Stand();
			aelita.transform.position = AelitaLocationOverlook.transform.position;
			aelita.transform.rotation = Quaternion.Euler(0, 284, 0);
		}
	}

	/// <summary>
	/// Executes every frame to manipulate the cutscene camera
	/// </summary>
	void LateUpdate()
	{
		// Runs in LateUpdate so the camera placement here is applied after other Update scripts
		// have moved things this frame.
		if (event1Active == true)
		{
			if (stage == 0)
			{
				// Moves the cameraWaypoint object itself toward cameraWaypoint2, so the waypoint
				// does not return to its start position after the cutscene.
				cameraWaypoint.transform.position = Vector3.Slerp(cameraWaypoint.transform.position, cameraWaypoint2.transform.position, Time.deltaTime * 0.7f);
				// Blends by deltaTime * 0.7, a fraction of the remaining distance each frame: at
				// 60 fps about 1.2% per frame, so the camera eases in and never quite arrives.
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
			}

			if (stage == 1)
			{
				// Zooms in by narrowing the field of view about 5 degrees per second; over the 1.5
				// s of stage 1 that is about 7.5 degrees, and stage 2 resets it to 60.
				camera1.camera.fieldOfView -= 5 * Time.deltaTime;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
			}

			if (stage == 2)
			{
				mcCamera.transform.LookAt(cameraWaypoint7.transform.position);					
			}
		}
	}

	/// <summary>
	/// When the player object passes thru it, fire off this event
	/// </summary>
	/// <param name='other'>
	/// Other.
	/// </param>
	void OnTriggerEnter( Collider other )
	{
		// Matches by object name; event1Enabled is cleared at the start of the coroutine, so
		// re-entering during the cutscene does not start a second one.
		if (other.gameObject.name == "Player" && event1Enabled == true)
		{
			StartCoroutine(startCutscene());
		}
	}

	/// <summary>
	/// Main execution routine. Plays out the animatation routine until ended
	/// </summary>
	/// <returns></returns>
	IEnumerator startCutscene()
	{
		// Must be undone at the end with SetPlayerIsInCutscene(false); if the coroutine stops
		// early, the pause menu stays blocked.
		pauseMenu.SetPlayerIsInCutscene(true, this);	// block player pause menu
		event1Enabled = false;
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);							// fade out
		// Camera and player are moved only after the screen is fully black, so the jump is hidden.
		yield return new WaitForSeconds(0.5f);												// wait for the fade out to finish
		
		event1Active = true;
		// event1Time is recorded but the stages below are driven by the coroutine waits, not by
		// this timer.
		event1Time = Time.time;																// start timeout counter												
		
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = true;	// freeze player
		player.animation.Play("Standing");														// stop running animations
		GameObject.Find("BootDust").particleEmitter.emit = false;								// turn off boot dust particles
		player.transform.position = playerWaypoint.transform.position;							// reposition player
		player.transform.rotation = Quaternion.Euler(0, 199, 0);								// make player look that way
		
		origLocationPoint = locationAdjustment.transform.localPosition;							// record initial local position point value of mc.locationAdjustment object to restore at end of event
		// Sets the rig height offset to zero; origLocationPoint is saved and restored at the end.
		locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);	// adjust camera height
		
		origNearClip = camera1.camera.nearClipPlane;											// record initial value of the camera's near clipping plane to restore at end
		// The camera sits close to the player here, so the near plane is raised to
		// minNeededNearClip to avoid clipping into the player model.
		camera1.camera.nearClipPlane = minNeededNearClip;										// adjust clipping plane to accomodate close proximity of camera to player

		((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = false;					// disable MasterCamera script to take control of camera transform
		((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = false;							// disable MCScroll script to control camera position
		// The camera scripts are disabled first; otherwise they would override this position on
		// their next update.
		mcCamera.transform.position = cameraWaypoint.transform.position;						// relocate camera
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);				// aim camera
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0);	// set mc.scroller in its original position
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);								// FadeIN
		if (targetMusic != null)																// if cutscene has music, play it
		{
			AudioSource.PlayClipAtPoint(targetMusic, this.transform.position);
		}

		// ClampForever holds the last frame, so the hybrid stays reaching out until another
		// animation plays.
		aelita.animation["AelitaReachingOut"].wrapMode = WrapMode.ClampForever;	// put the hybird into a reaching out animation
		aelita.animation["AelitaReachingOut"].speed = 0.85f;
		aelita.animation.Play("AelitaReachingOut");
						
		// Timeline: 5 s stage 0, 1.5 s stage 1, 3 s stage 2, then a 0.5 s fade out before control
		// returns.
		yield return new WaitForSeconds(5);
		stage = 1;
		mcCamera.transform.position = cameraWaypoint4.transform.position;
		audio.Play();
			
		yield return new WaitForSeconds(1.5f);
		stage = 2;
		
		camera1.camera.fieldOfView = 60;
		mcCamera.transform.position = cameraWaypoint6.transform.position;
		yield return new WaitForSeconds(3);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		((AI)aelita.GetComponent("AI")).Run();
		
		event1Active = false;

		// Find is called twice; if nothing named /FadeInOut exists, nothing is destroyed.
		if (GameObject.Find("/FadeInOut"))														// destroy cutscene graphics at end, if they exist in the scene
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}

		// One unit above the player, facing the same 199 degree yaw the player was turned to, so
		// the camera resumes behind the player.
		mcCamera.transform.position = player.transform.position + new Vector3(0, 1, 0);		// relocate and reconfigure the camera to end the cutscene
		mcCamera.transform.localEulerAngles = new Vector3(0, 199, 0);
		camera1.camera.fieldOfView = 60;
		camera1.camera.nearClipPlane = origNearClip;
		locationAdjustment.transform.localPosition = origLocationPoint;
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = true;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).hRotation = 0;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).vRotation = rotationObject.transform.eulerAngles.x;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).preferredDistance = 8f;
		((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = true;		
		
		// Removing the collider stops OnTriggerEnter for good; event1Enabled already blocks
		// re-entry in the meantime.
		Destroy(this.collider);																	// don't want anyone triggering this again

		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);								// FadeIn
		// Slightly longer than the 1.5 s fade-in, so the player is unfrozen only after the screen
		// is visible.
		yield return new WaitForSeconds(1.6f);
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = false;	// unfreeze player
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).moveDirection = player.transform.TransformDirection(Vector3.forward);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.5f, 0);					// flash the screen when the cutscene ends
		pauseMenu.SetPlayerIsInCutscene(false, this);	// allow pause menu
		yield return new WaitForSeconds(5);	// wait a few seconds
		((AI)aelita.GetComponent("AI")).Stand();	// move the hybrid back
		aelita.transform.position = AelitaLocationOverlook.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0, 284, 0);
	}

}
