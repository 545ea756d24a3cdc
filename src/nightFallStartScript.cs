/*
 * Runs the opening camera sequence of the level. Start turns off the player controller and, when
 * mainMenu.sceneStart is set, the MasterCamera and MCScroll scripts. The first Update calls
 * startEvent1 once, since it clears event1Enabled. While event1Active is set, Update keeps the
 * camera on the player and lowers it, then clears the depth-of-field blur and dims the vignette.
 * Once event1Timeout has passed, it slews the rig to the player, hands the camera back to its
 * normal scripts and ends the event.
 */
using UnityEngine;

[System.Serializable]
public class nightFallStartScript : MonoBehaviour {
	GameObject mcCamera;
	GameObject camera1;
	GameObject player;
	GameObject robotArm;
	GameObject waypoint;

	public Texture2D theTexture;
	
	GameObject pauseMenu;

	
	// set speeds
	public float slewSpeed = 3;
	public float event1Timeout = 20;
	
	// record movement walk/rotate speeds
	object origWalkSpeed;
	object origTrotSpeed;
	object origRunSpeed;
	object origRotateSpeed;
	object origWalkMaxAnimationSpeed;
	object origTrotMaxAnimationSpeed;
	object origRunMaxAnimationSpeed;
	object origJetState;
	
	int stage;
	float event1Time;
	bool event1Active;

	bool event1Enabled = true;
	bool startScene = true;
	
	public Transform lastStandSpawnPoint;
	
	public virtual void  Start (){
	
		LPSceneWillStartScript.StartScriptWillRun(this);
		
		Screen.lockCursor = false;
		
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		waypoint = GameObject.Find("/cameraWaypoint0");
		
		player.GetComponent<LPThirdPersonController>().enabled = false;
		
		if(mainMenu.sceneStart){
			mcCamera.GetComponent<MasterCamera>().enabled = false;
			mcCamera.GetComponent<MCScroll>().enabled = false;
		}
		
		
		// On a level start in chapter 10, the player is moved to lastStandSpawnPoint before the
		// sequence runs.
		if(mainMenu.levelStart == true && logTracker.curChap == 10) player.transform.position = lastStandSpawnPoint.position;
		
	}

	
	public virtual void  Update (){
		if(startScene == true && event1Enabled == true) startEvent1();
	
		if (event1Active == true) {

			
			// watch the player during level start
			if(Time.time < event1Time + event1Timeout) {

				mcCamera.transform.LookAt(player.transform.position);
				// Lowers the camera by 1 unit per second while it is above y = 505; it is never
				// raised.
				if(mcCamera.transform.position.y > 505  ) mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, mcCamera.transform.position.y - 1 * Time.deltaTime, mcCamera.transform.position.z);
			}
			
			// brighten the bw vigenetting
			
			if(Time.time > event1Time + event1Timeout * 0.40f) {
				// This block starts at 40% of the timeout, for example 8 seconds in with the
				// default of 20. Focal size and focal point grow each frame. Vignetting falls by 1
				// per second from 4.5 and stops once it is no longer above 1.25.
				camera1.GetComponent<DepthOfField34>().focalSize = camera1.GetComponent<DepthOfField34>().focalSize + 5 * Time.deltaTime;
				camera1.GetComponent<DepthOfField34>().focalPoint = camera1.GetComponent<DepthOfField34>().focalPoint + 2 * Time.deltaTime;
				if(camera1.GetComponent<Vignetting>().intensity > 1.25f ) camera1.GetComponent<Vignetting>().intensity = camera1.GetComponent<Vignetting>().intensity - 1 * Time.deltaTime;
			if(stage == 0) stage = stage + 1;
			}	
			
			if(Time.time > event1Time + event1Timeout){
				
			
			if( Vector3.Distance(mcCamera.transform.position, player.transform.position)  > 4) {
				// Each frame the rig moves deltaTime * slewSpeed of the remaining distance, about
				// 5% at 60 fps with slewSpeed 3. It never quite arrives, so the 4-unit check ends
				// the approach.
				mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed) ;
				Vector3 camAngleTarget = new Vector3(0,mcCamera.transform.localEulerAngles.y, 0);
				// Eases pitch and roll toward zero and keeps the current yaw.
				mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, camAngleTarget, Time.deltaTime * slewSpeed) ;
				}
						else {
				// Within 4 units, the rig snaps onto the player and level, and normal camera
				// control comes back.
				camera1.GetComponent<DepthOfField34>().enabled = false;
				mcCamera.transform.position = player.transform.position;
				mcCamera.transform.localEulerAngles = new Vector3(0,mcCamera.transform.localEulerAngles.y, 0);

				// enable mastercamera
				mcCamera.GetComponent<MasterCamera>().enabled = true;
				mcCamera.GetComponent<MCScroll>().enabled = true;
				
				player.GetComponent<LPThirdPersonController>().walkOnly = false;
				
				// fade to normal tinted vignette
				FadeInOrOut.FadeAndLoadLevel (true, new Color (1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0.0f);		
				
				showHidePDA.disablePDA = false;
				
				event1Active = false;
									}	
				}
		}
	}
	
	
	public virtual void startEvent1 (){
			
		event1Active = true;
		
		event1Time = Time.time;
		
		event1Enabled = false;
		
		Screen.lockCursor = true;
		
		inventory.enableHeadlamp = true;

		// enable the player
		player.GetComponent<LPThirdPersonController>().enabled = true;
		camera1.GetComponent<DepthOfField34>().enabled = true;
		camera1.GetComponent<Vignetting>().intensity = 4.5f;
		
		// When sceneStart is false the timeout becomes 0. The next Update then skips the watching
		// and dimming and goes straight to slewing, because this frame's time equals event1Time.
		if(mainMenu.sceneStart){
			mcCamera.transform.position = new Vector3(waypoint.transform.position.x,waypoint.transform.position.y,waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}
		
		else
		event1Timeout = 0;
				
		
		audio.Play();
		
		// Old fade objects are cleared before a new 1-second fade in from black.
		if(GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		
		Destroy(GameObject.Find("/BlackOut"));
			
		FadeInOrOut.FadeAndLoadLevel (true, Color.black, 1.0f, 0.0f);	

	}
}
