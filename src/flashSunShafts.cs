using UnityEngine;

/// <summary>
/// provides a cutscene that triggers when the player approaches some event.
/// </summary>

[System.Serializable]
public class flashSunShafts : MonoBehaviour
{
	private GameObject mcCamera;											// stores reference to the main camera rig
	private GameObject camera1;												// stores reference to the real camera object
	private GameObject rotationObject;										// stores reference to the anchor point for the camera
	private GameObject scroller;											// stores reference to mc.scroller object
	private GameObject glowLight1;											// stores refernce to the spotlight in the light shaft event
	private GameObject glowLight2;											// stores reference to the pointlight in the light shaft event
	private GameObject player;												// stores reference to the player
	private GameObject aelita;												// stores reference to the hybrid
	public Transform cameraWaypoint;										// stores Transform for the camera during the event
	public AutoWayPoint newWayPoint;										// sets where the hybird should wander
	private float slewSpeed = 1;											// sets the camera movement interpelation speed during the cutscene
	private float event1Timeout = 7;										// sets the length of the cutscene in seconds
	private float event1Time;												// stores the timeout value
	private bool event1Active;												// indicates whether the main routine should keep running
	private bool event1Enabled = true;										// indicates whether the trigger to play this event should work
	private int stage;														// indicates the stage of the event.
	private Vector3 lookTarget;												// holds a position for the camera to transition to face during the cutscene

	/// <summary>
	/// Find and load references to the objects required
	/// </summary>
	void Start()
	{
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		glowLight1 = GameObject.Find("/GlowLight1");
		glowLight2 = GameObject.Find("/GlowLight2");
		player = GameObject.Find("/Player");
		aelita = GameObject.Find("/Aelita");
		
	}

	/// <summary>
	/// Executes every frame to make the camera follow the player back during the cutscene as well as to fade the cutscene before ending
	/// </summary>
	void LateUpdate()
	{
		if (event1Active ==  true)
		{
			// Phase one, until the timeout or stage 2: the camera stays aimed at the hybrid.
			if (Time.time < event1Time + (event1Timeout) && stage != 2) // transition the camera to look towards the hybrid
			{
				mcCamera.transform.LookAt(aelita.transform.position);															// force camera to look towards hybrid
				// The blend factor grows with elapsed time: 3.5 s in at 60 fps gives 3.5/16/60,
				// about 0.36% per frame, so the drift toward the player speeds up slowly.
				mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, (Time.time - event1Time) / 16 * Time.deltaTime);	// force camera to move towards player
			}
			
			// After a third of the timeout (about 2.33 s at 7 s) the hybrid is sent walking; stage
			// 1 makes this run once.
			if (Time.time > event1Time + (event1Timeout / 3) && stage == 0)								// make the hybrid leave so we don't see it fall on its own
			{
				// Writes the static AI waypoint, which is shared with every other script that sets
				// it.
				AI.curWayPoint = newWayPoint.gameObject.GetComponent<AutoWayPoint>();		
				aelita.GetComponent<AI>().UnStop();
				((AI)aelita.GetComponent("AI")).Walk();
				stage = 1;
			}
			
			// After two thirds (about 4.67 s) the view target slides from the hybrid toward the
			// player; this keeps running through the fade below.
			if (Time.time > event1Time + (event1Timeout / 1.5f))	// having the cutcscene's camera transition from the hybrid to the player
			{
				if (stage == 1)
				{
					// Captures the hybrid's position once on entering stage 2, so the view eases
					// away from that spot, not from the moving hybrid.
					lookTarget = aelita.transform.position;
					stage = 2;
				}
					
				mcCamera.transform.LookAt(lookTarget);										// continue having camera face towards the position of the hybrid
				lookTarget = Vector3.Lerp(lookTarget, player.transform.position, Time.deltaTime * slewSpeed);				// begin interpolating the transform of the position of the hybrid to that of the player
				mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);//force camera to move to see player
			}

			if (Time.time > event1Time + (event1Timeout)) // cutscene is over, so fade the light glows and the shafts off, give the player back control, and put the camera back to normal
			{
				// All four values drop 1 per second while glowLight1 is above zero; from 0.3 that
				// takes about 0.3 s, so bloom falls only from 5 to about 4.7 before being set to
				// 1.5.
				if (glowLight1.GetComponent<Light>().intensity > 0) // gradully decrease the intensity of the light sources and the sunshaft to emulate fading ffects
				{
					camera1.GetComponent<SunShafts>().sunShaftIntensity -= Time.deltaTime;
					camera1.GetComponent<BloomAndLensFlares>().bloomIntensity -= Time.deltaTime;
					glowLight1.GetComponent<Light>().intensity -= Time.deltaTime;
					glowLight2.GetComponent<Light>().intensity -= Time.deltaTime; 
				}
				else // the light fades are ended. give control back to the player. reset the camera back to normal.
				{
					camera1.GetComponent<SunShafts>().sunShaftIntensity = 0;
					camera1.GetComponent<SunShafts>().enabled = false;
					camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 1.5f;
					glowLight1.GetComponent<Light>().intensity = 0;
					glowLight2.GetComponent<Light>().intensity = 0; 
					glowLight2.GetComponent<flickerLight>().lightActive = false;
					player.GetComponent<LPThirdPersonController>().Frozen = false;
					player.GetComponent<LPThirdPersonController>().moveDirection = player.transform.TransformDirection (Vector3.forward);
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);
					((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = true;
					((MasterCamera)mcCamera.GetComponent("MasterCamera")).hRotation = 0;
					((MasterCamera)mcCamera.GetComponent("MasterCamera")).vRotation = rotationObject.transform.eulerAngles.x;
					((MasterCamera)mcCamera.GetComponent("MasterCamera")).preferredDistance = 8f;
					((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = true;
					
					FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.5f, 0);
			
					event1Active = false;
					// Removes only this component, so LateUpdate stops; event1Enabled is already
					// false, so the trigger cannot restart it.
					Destroy(this);
				}
			}
		}

	}

	/// <summary>
	/// Setup the event
	/// </summary>
	public void startEvent1()
	{
		event1Active =  true;
		event1Time = Time.time;
		event1Enabled = false;
		// Turns on the shaft and glow effects that LateUpdate later fades out and switches off.
		camera1.GetComponent<SunShafts>().enabled = true;
		camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 5f;
		glowLight1.GetComponent<Light>().intensity = 0.3f;
		glowLight2.GetComponent<flickerLight>().lightActive = true;
		player.GetComponent<LPThirdPersonController>().Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = false;
		((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = false;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// Puts the scroller at -8; the end of the event sets it to -5.
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -8);
		audio.Play();
	}

	/// <summary>
	/// test for if the event was triggered by the player; that is, the player passed thru this event's/script's object
	/// </summary>
	/// <param name='other'>
	/// Other.
	/// </param>
	void OnTriggerEnter( Collider other )
	{
		if (other.gameObject.name == "Player" && event1Enabled == true)
		{
			startEvent1();
		}
	}

}
