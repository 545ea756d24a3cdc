/*
 * Plays a one-shot scripted cutscene when the player enters this object's trigger. OnTriggerEnter
 * starts startEvent1. That coroutine freezes the player, stages the characters and camera, records
 * event1Time and sets event1Active, then changes subtitles on fixed delays. While event1Active is
 * set, LateUpdate moves the camera through stages 0 to 5, each starting at a set number of seconds
 * after event1Time, and launches helper coroutines for controller vibration and a second dust
 * burst. At 31 seconds endEvent1 fades out, gives camera and movement control back, activates
 * follow-up objects, fades in and destroys this component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneSaveTheCrewMember : MonoBehaviour
{
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject player;
	private GameObject astronautTwo;
	private GameObject robotArm;
	private GameObject dustDevil;
	public GameObject lowOxygen;
	public GameObject exitMusic;
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform playerWaypoint;
	public Transform DustParticles;
	public Transform BigDustParticles;
	public Transform BigDustParticles2;
	public GameObject logFile;
	public AudioClip dragUnderSound;
	public GameObject cutsceneMusic;
	
	private float slewSpeed = 1.0f;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private float stage;
	public float lastShakeTime;
	private bool endingNow;
	private float camPosx;
	private float camPosy;
	private float camPosz;
	
	//array of subtitle segments
	private UnityScript.Lang.Array subtitleSegments = new UnityScript.Lang.Array();
	/// <summary>
	/// startEvent1 reads indices 0 to 6, so the localized subtitle text must yield at least seven
	/// segments.
	/// </summary>
	public string subtitleSegmentForIndex(int index) { return subtitleSegments[index] as string; }
	
	// Use this for initialization
	public void Start ()
	{
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		player = GameObject.Find("/Player");
		astronautTwo = GameObject.Find("/astronautTwo");
		robotArm = GameObject.Find("/Player/robotArm");
		dustDevil = GameObject.Find("/dustDevil");

		//get name of the voice-over line from which to get the subtitles
		// remove the "(Voice).Ogg" from the name to make it the correct name in the spreadsheet
		string soundFileName = audio.clip.ToString();
		// Drops the last 24 characters of the clip's string form to get the lookup key; a string
		// shorter than 24 characters makes String.Remove throw, so Start would stop before
		// subtitles are loaded.
		soundFileName = soundFileName.Remove(soundFileName.Length - 24);
		
		string tempString = Language.Get(soundFileName, "subtitles");
		// Splits on the two-character sequence backslash-n, not on a real newline, and keeps empty
		// segments so the indices stay aligned.
		subtitleSegments = tempString.Split(new string[] { "\\n" }, System.StringSplitOptions.None);
	}
	
	// Update is called once per frame
	public void LateUpdate ()
	{
		// Every stage is timed from event1Time. Each stage block runs before its transition check,
		// and the next block follows in the same frame. At 12 s, for example, stage 0 drifts, the
		// check sets stage 1, and stage 1 places the camera, all in one frame.
		if(event1Active)
		{
			Vector3 pos;
			//Slew the camera to the right
			if(stage==0)
			{
				pos = cameraWaypoint.transform.position;
				// Moves the waypoint Transform itself at 0.1 units per second, about 1.2 units
				// over the 12 s stage, and the change stays on that waypoint.
				pos.z = pos.z + 0.1f * Time.deltaTime;
				cameraWaypoint.transform.position = pos;
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint2);
			}
			if(Time.time > (event1Time + 12) && stage == 0)
			{
				mcCamera.transform.position = cameraWaypoint5.transform.position;
				camera1.camera.fieldOfView = 20.0f;
				stage = 1;
			}
			
			// Camera looks around
			if(stage==1)
			{
				mcCamera.transform.position = cameraWaypoint5.transform.position;
				pos = cameraWaypoint6.transform.position;
				// Each axis gets up to ±0.2 units per second of random drift that accumulates
				// frame to frame, so the look target wanders rather than shaking around a fixed
				// point.
				pos.x = pos.x + Random.Range(-0.2f, 0.2f) * Time.deltaTime;
				cameraWaypoint6.transform.position = pos;
				pos = cameraWaypoint6.transform.position;
				pos.y = pos.y + Random.Range(-0.2f, 0.2f) * Time.deltaTime;
				cameraWaypoint6.transform.position = pos;
				pos = cameraWaypoint6.transform.position;
				pos.z = pos.z + Random.Range(-0.2f, 0.2f) * Time.deltaTime;
				cameraWaypoint6.transform.position = pos;
				mcCamera.transform.LookAt(cameraWaypoint6.transform.position);
			}
			if(Time.time > (event1Time + 21.5f) && stage == 1)
			{
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				camera1.camera.fieldOfView = 60.0f;
				// ClampForever holds the last frame, so both characters stay in their final poses
				// after the clips end.
				astronautTwo.animation["lyingThenKilled"].wrapMode = WrapMode.ClampForever;
				astronautTwo.animation["lyingThenKilled"].speed = 0.9f;
				astronautTwo.animation.CrossFade("lyingThenKilled");
				player.animation["KneelReactToDanger"].wrapMode = WrapMode.ClampForever;
				player.animation["KneelReactToDanger"].speed = 0.85f;
				player.animation.CrossFade("KneelReactToDanger");
				AudioSource.PlayClipAtPoint(dragUnderSound, cameraWaypoint3.transform.position, 1.0f);
				// Runs alongside this stage; its first pulse starts about 1 s later, near 22.5 s
				// after event1Time.
				StartCoroutine_Auto(StartControllerVibrationSequence());
				stage = 2;
			}
			
			if(stage == 2)
			{
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint4);
			}
			if(Time.time > (event1Time + 24) && stage == 2)
			{
				DustParticles.particleEmitter.emit = true;
				// Stores the base position once, so later shake offsets stay within ±0.1 of a
				// fixed centre instead of drifting away.
				camPosx = cameraWaypoint4.transform.position.x;
				camPosy = cameraWaypoint4.transform.position.y;
				camPosz = cameraWaypoint4.transform.position.z;
				stage = 3;
			}
			//start shaking the camera
			if(stage==3)
			{
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				// Limits shaking to one new offset per 0.04 s. lastShakeTime starts at zero, so
				// the first check passes at once.
				if(Time.time > (lastShakeTime + 0.04f))
				{
					pos = cameraWaypoint4.transform.position;
					pos.x = camPosx+Random.Range(-0.1f,0.1f);
					cameraWaypoint4.transform.position = pos;
					pos = cameraWaypoint4.transform.position;
					pos.y = camPosy+Random.Range(-0.1f,0.1f);
					cameraWaypoint4.transform.position = pos;
					pos = cameraWaypoint4.transform.position;
					pos.z = camPosz+Random.Range(-0.1f,0.1f);
					cameraWaypoint4.transform.position = pos;
					lastShakeTime = Time.time;
				}
				mcCamera.transform.LookAt(cameraWaypoint4);
			}
			if(Time.time > (event1Time + 25) && stage == 3)
			{
				(camera1.GetComponent("SunShafts") as SunShafts).enabled = false;
				(camera1.GetComponent("BloomAndLensFlares") as BloomAndLensFlares).bloomIntensity = 0.5f;
				camera1.camera.fieldOfView = 30.0f;
				BigDustParticles.particleEmitter.emit = true;
				StartCoroutine_Auto(fastDust());
				pos = cameraWaypoint.transform.position;
				// A one-time offset of 0.3 back on z and 0.2 down on y; the waypoint keeps this
				// shifted position.
				pos.z = pos.z - 0.3f;
				cameraWaypoint.transform.position = pos;
				pos = cameraWaypoint.transform.position;
				pos.y = pos.y - 0.2f;
				cameraWaypoint.transform.position = pos;
				mcCamera.transform.position = cameraWaypoint.transform.position;
				// Captures cameraWaypoint2's centre for the stronger ±0.3 shake in stage 4, redone
				// at most every 0.03 s.
				camPosx = cameraWaypoint2.transform.position.x;
				camPosy = cameraWaypoint2.transform.position.y;
				camPosz = cameraWaypoint2.transform.position.z;
				stage = 4;
			}
			if(stage==4)
			{
				if(Time.time > (lastShakeTime + 0.03f))
				{
					pos = cameraWaypoint2.transform.position;
					pos.x = camPosx+Random.Range(-0.3f,0.3f);
					cameraWaypoint2.transform.position = pos;
					pos = cameraWaypoint2.transform.position;
					pos.y = camPosy+Random.Range(-0.3f,0.3f);
					cameraWaypoint2.transform.position = pos;
					pos = cameraWaypoint2.transform.position;
					pos.z = camPosz+Random.Range(-0.3f,0.3f);
					cameraWaypoint2.transform.position = pos;
					lastShakeTime = Time.time;
				}
				mcCamera.transform.LookAt(cameraWaypoint2);
			}
			if(Time.time > (event1Time + 27) && stage == 4)
			{
				camera1.camera.fieldOfView = 60.0f;
				// Waypoints 3 and 4 both move +1 on x and -1.5 on z, so their horizontal offset is
				// kept; only waypoint 3 also rises 2 units.
				pos = cameraWaypoint3.transform.position;
				pos.y = pos.y + 2;
				cameraWaypoint3.transform.position = pos;
				pos = cameraWaypoint3.transform.position;
				pos.z = pos.z - 1.5f;
				cameraWaypoint3.transform.position = pos;
				pos = cameraWaypoint4.transform.position;
				pos.z = pos.z - 1.5f;
				cameraWaypoint4.transform.position = pos;
				pos = cameraWaypoint3.transform.position;
				pos.x = pos.x + 1;
				cameraWaypoint3.transform.position = pos;
				pos = cameraWaypoint4.transform.position;
				pos.x = pos.x + 1;
				cameraWaypoint4.transform.position = pos;
				stage = 5;
			}
			if(stage == 5)
			{
				pos = cameraWaypoint3.transform.position;
				// Rises 0.7 units per second; from 27 s to 31 s that adds about 2.8 units.
				pos.y = pos.y + 0.7f * Time.deltaTime;
				cameraWaypoint3.transform.position = pos;
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint4);
			}
			
			// endingNow is set before endEvent1's first yield, so only one ending coroutine
			// starts. The check ignores the stage, so the ending comes at 31 s whatever the stage.
			if(Time.time > (event1Time + 31) && !endingNow)
			{
				StartCoroutine_Auto(endEvent1());
			}
		}
	}
	
	public IEnumerator StartControllerVibrationSequence ()
	{
		// Gives two heavy pulses with different arguments, starting 1 s and 3.5 s after launch.
		yield return new WaitForSeconds(1);
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Heavy, 0, 0.3f, 2.5f);
		yield return new WaitForSeconds(2.5f);
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Heavy, 0.8f, 0, 2.5f);
	}
	
	//a coroutine that runs at the beginning of the cutscene
	public IEnumerator startEvent1 ()
	{
		pauseMenu.SetPlayerIsInCutscene(true, this); // freeze the characters
		
		(dustDevil.GetComponent("dustDevilActions") as dustDevilActions).killDevil = true;
		// Stops OnTriggerEnter from starting the cutscene again while it runs.
		event1Enabled = false;
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0.0f);
		audio.Play();
		
		// display subtitles
		subtitlesMsg.subTitle = subtitleSegmentForIndex(0);
		subtitlesMsg.showSubtitle = true;
		
		// start cutscene music
		cutsceneMusic.audio.Play();
		
		// This wait equals the 0.5 s duration passed to the fade above, so the staging below
		// begins after that fade ends.
		yield return new WaitForSeconds(0.5f);
		
		player.GetComponent<LPThirdPersonController>().Frozen = true;
		
		player.animation.Play("Standing");
		
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0.0f);
		
		event1Active = true;	// start the cutscene
		// LateUpdate's thresholds count from here, about 0.5 s after the trigger.
		event1Time = Time.time;
		
		(camera1.GetComponent("SunShafts") as SunShafts).enabled = true;
		// Stage 4 later disables SunShafts and lowers bloom to 0.5.
		camera1.GetComponent<BloomAndLensFlares>().bloomIntensity = 1;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		// Zeroes the rotation point and sets the scroller's local z to -5, so the camera offset
		// under the rig is known before waypoints move the rig.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		var camZpos = -5;
		var pos = scroller.transform.localPosition;
		pos.z = camZpos;
		scroller.transform.localPosition = pos;
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0, 78, 0);
		player.animation["KneelAndHelp"].wrapMode = WrapMode.ClampForever;
		player.animation["KneelAndHelp"].speed = 1.15f;
		player.animation.Play("KneelAndHelp");
		astronautTwo.animation["lyingInPain"].wrapMode = WrapMode.ClampForever;
		astronautTwo.animation["lyingInPain"].speed = 1.15f;
		astronautTwo.animation.Play("lyingInPain");
		camera1.camera.fieldOfView = 40;
		
		// The waits add up from event1Time: segment 1 at 3 s, 2 at 5.5 s, 3 at 12 s, 4 at 17.5 s,
		// 5 at 21 s, 6 at 23.25 s, hidden at 25.75 s. Segment 0 was shown before the 0.5 s wait.
		yield return new WaitForSeconds(3);
		subtitlesMsg.subTitle = subtitleSegmentForIndex(1);
		subtitlesMsg.showSubtitle = true;
		
		yield return new WaitForSeconds(2.5f);
		subtitlesMsg.subTitle = subtitleSegmentForIndex(2);
		subtitlesMsg.showSubtitle = true;
		
		yield return new WaitForSeconds(6.5f);
		subtitlesMsg.subTitle = subtitleSegmentForIndex(3);
		subtitlesMsg.showSubtitle = true;
		
		yield return new WaitForSeconds(5.5f);
		subtitlesMsg.subTitle = subtitleSegmentForIndex(4);
		subtitlesMsg.showSubtitle = true;
		
		yield return new WaitForSeconds(3.5f);
		subtitlesMsg.subTitle = subtitleSegmentForIndex(5);
		subtitlesMsg.showSubtitle = true;
		
		yield return new WaitForSeconds(2.25f);
		subtitlesMsg.subTitle = subtitleSegmentForIndex(6);
		subtitlesMsg.showSubtitle = true;
		
		yield return new WaitForSeconds(2.5f);
		subtitlesMsg.showSubtitle = false;
	}
	
	// This function resets the camera and variables and destroys the event
	public IEnumerator endEvent1 ()
	{
		// Clearing event1Active stops LateUpdate from moving the camera any further.
		endingNow = true;
		event1Active = false;
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0.0f);
		
		yield return new WaitForSeconds(1);
		
		player.GetComponent<LPThirdPersonController>().Frozen = false;
		// Sets the stored movement direction to the player's world forward as movement is
		// unfrozen.
		player.GetComponent<LPThirdPersonController>().moveDirection = player.transform.TransformDirection(Vector3.forward);
		mcCamera.transform.position = player.transform.position;
		// Keeps only the yaw, so the restored camera rig has no pitch or roll.
		mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
		var camZpos = -5;
		var pos = scroller.transform.localPosition;
		pos.z = camZpos;
		scroller.transform.localPosition = pos;
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		// Resets MasterCamera's rotation and distance after re-enabling it, so it takes over from
		// the rig where the cutscene left it.
		mcCamera.GetComponent<MasterCamera>().hRotation = 0;
		mcCamera.GetComponent<MasterCamera>().vRotation = rotationObject.transform.eulerAngles.x;
		mcCamera.GetComponent<MasterCamera>().preferredDistance = 8.0f;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		// Activates the objects that follow the scene while the screen is still dark.
		LPUnityUtilities.SetGameObjectActiveRecursively(logFile, true);
		LPUnityUtilities.SetGameObjectActive(exitMusic, true);
		LPUnityUtilities.SetGameObjectActive(this.lowOxygen, true);
		
		yield return new WaitForSeconds(1.5f);
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0.0f);
		
		yield return new WaitForSeconds(2);
		
		pauseMenu.SetPlayerIsInCutscene(false, this); // unfreeze the player
		// Removes only this component; the GameObject and its trigger collider remain.
		Destroy(this);
	}
	
	//call the coroutine function to start the start event if the Player goes into the trigger
	public void OnTriggerEnter(Collider other)
	{
		// Matches the exact object name "Player"; after the first start, event1Enabled blocks any
		// further start.
		if(other.gameObject.name=="Player" && event1Enabled)
		{
			StartCoroutine_Auto(startEvent1());
		}
	}
	
	//a coroutine that makes the second wave of dust appear faster
	public IEnumerator fastDust ()
	{
		// Starts the second large dust emitter 0.3 s after stage 4 begins, about 25.3 s after
		// event1Time.
		yield return new WaitForSeconds(.3f);
		BigDustParticles2.particleEmitter.emit = true;
	}
}
