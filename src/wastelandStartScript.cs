/*
 * Runs the scene's opening camera move and hands control to the player. Start finds the rig,
 * camera and player and disables the player controller, plus the rig's camera scripts on a scene
 * start; chapter 8 also sets the sun and may move the player. The first Update calls startEvent1,
 * then Update lowers and aims the rig, ramps camera effects and finally slews the rig onto the
 * player.
 */
using UnityEngine;

[System.Serializable]
public class wastelandStartScript : MonoBehaviour
{
	GameObject mcCamera;
	GameObject camera1;	
	GameObject player;

	GameObject waypoint;

	// Major variables
	public float slewSpeed = 3f;

	object origWalkSpeed;
	object origTrotSpeed;
	object origRunSpeed;
	object origRotateSpeed;
	object origWalkMaxAnimationSpeed;
	object origTrotMaxAnimationSpeed;
	object origRunMaxAnimationSpeed;
	object origJetState;

	// General Change Variables
	int stage;
	
	// Event 1 (Ambient)
	public float event1Timeout = 5;
	float event1Time;
	bool event1Active;
	bool event1Enabled = true;
	
	bool startScene = false;

	public Texture2D theTexture;

	public Transform badlandsSpawnPoint;

	public Light priSun;
	public bool moveSunAtStart;
		
	// Use this for initialization
	public virtual void  Start (){
		LPSceneWillStartScript.StartScriptWillRun(this);
		Screen.lockCursor = false;
		
		mcCamera = GameObject.Find ("/MasterCameraRig");
		camera1 = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find ("/Player");

		waypoint = GameObject.Find("/cameraWaypoint0");

		player.GetComponent<LPThirdPersonController>().enabled = false;

		// Kept off so Update can move the rig directly; re-enabled at handoff.
		if(mainMenu.sceneStart)
		{
			mcCamera.GetComponent<MasterCamera> ().enabled = false;
			mcCamera.GetComponent<MCScroll> ().enabled = false;
		}
		
		if(mainMenu.levelStart && logTracker.curChap==8)
			player.transform.position = badlandsSpawnPoint.position;
		
		if(logTracker.curChap==8)
			priSun.transform.rotation = Quaternion.Euler (6.8f, 0.13f, 0);
		
		mainMenu.HideLoader();
			
	}

	// Update is called once per frame
	public virtual void  Update (){
		// Event1 Control
		if (event1Active == false && event1Enabled == true)
			startEvent1 ();

		// startEvent1 clears event1Enabled, so it runs once, on the first frame.
		if (event1Active == true) {
			// Move Camera Up
			if (Time.time < (event1Time + event1Timeout)) {
				mcCamera.transform.LookAt (player.transform.position);
							// Only if camera above 505
							if(mcCamera.transform.position.y > 505) {
								// Sinks one unit per second until at or below 505.
								float yVal = mcCamera.transform.position.y - (1 * Time.deltaTime);
								Vector3 tempPos = mcCamera.transform.position;
								tempPos.y = yVal;
								mcCamera.transform.position = tempPos;
							}
			}

			// Dark Cloud Fade & Change
			if (Time.time > (event1Time + (event1Timeout * 0.4f))) {
				// From 40% of the timeout (2 s at the default 5), focus values grow without a cap
				// and vignetting eases toward 1.25.
				camera1.GetComponent<DepthOfField34>().focalSize = camera1.GetComponent<DepthOfField34>().focalSize + (5 * Time.deltaTime);
				camera1.GetComponent<DepthOfField34>().focalPoint = camera1.GetComponent<DepthOfField34>().focalPoint + (2 * Time.deltaTime);

				if (camera1.GetComponent<Vignetting>().intensity > 1.25f)
					camera1.GetComponent<Vignetting>().intensity = camera1.GetComponent<Vignetting>().intensity - (1.0f * Time.deltaTime);

				if(stage == 0){
					stage++;
				}

			}
			
			// Do Mover
			if(Time.time > (event1Time + event1Timeout))
			{
				// Lerp closes a share of the gap each frame, e.g. 3 × 0.02 s = 6% at 50 fps, until
				// the rig is within 4 units.
				if(Vector3.Distance(mcCamera.transform.position, player.transform.position) > 4.00f)
				{
					mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
					
					Vector3 newRot = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles,newRot, Time.deltaTime * slewSpeed);
					
				} else {				

					// Handoff: snap and level the rig, restore its camera scripts, allow full
					// movement, start a translucent white fade, enable the PDA and reset
					// vignetting; clearing event1Active ends the sequence.
					camera1.GetComponent<DepthOfField34> ().enabled = false;
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					mcCamera.GetComponent<MasterCamera> ().enabled = true;
					mcCamera.GetComponent<MCScroll> ().enabled = true;
					
					// Raise Black Fade Out
					player.GetComponent<LPThirdPersonController>().walkOnly = false;
						
					FadeInOrOut.FadeAndLoadLevel (true, new Color (1, 1, 1, 0.2f), 0.5f, 0);
					showHidePDA.disablePDA=false;		
					
					camera1.GetComponent<Vignetting>().intensity = 1.0f;
					
					event1Active = false;
				}
			}
		}
	}

	public virtual  void startEvent1 (){
		event1Active = true;
		event1Time = Time.time;
		event1Enabled = false;

		// Cursor
		Screen.lockCursor = true;

		player.GetComponent<LPThirdPersonController>().enabled = true;
		camera1.GetComponent<DepthOfField34>().enabled = true;
		// Starts high; Update eases it down after 40% of the timeout.
		camera1.GetComponent<Vignetting>().intensity = 8;
		
		// Without a scene start, event1Timeout becomes 0, so Update skips the descent and starts
		// slewing on the next frame.
		if(mainMenu.sceneStart)
		{
		// Start Camera Position
		mcCamera.transform.position = new Vector3 (waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
		mcCamera.transform.LookAt (player.transform.position);
		
		} else {
			event1Timeout=0;
		}

		// Clears any /FadeInOut and /BlackOut objects before a fade-in from black.
		if (GameObject.Find("/FadeInOut"))
						Destroy (GameObject.Find("/FadeInOut"));
		Destroy (GameObject.Find ("/BlackOut"));
		FadeInOrOut.FadeAndLoadLevel (true, Color.black, 1, 0);
	}
}
