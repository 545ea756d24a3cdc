/*
 * Runs the opening camera move of a level: on the first frame it takes over the camera rig and
 * shows a blurred, vignetted view that sinks while looking at the player. It then slews the rig
 * onto the player and hands control back. Start finds the rig, camera and player by path and
 * disables the player's controller. Update calls startEvent1 once and then drives the timed phases
 * from event1Time. When mainMenu.sceneStart is not set, the timeout is zeroed so the camera goes
 * straight to the slew.
 */
using UnityEngine;

[System.Serializable]
public class cliffsStartScript : MonoBehaviour {

	GameObject mcCamera;
	GameObject camera1;
	GameObject player;
	
	GameObject waypoint;
	
	object origWalkSpeed;
	object origTrotSpeed;
	object origRunSpeed;
	object origRotateSpeed;
	
	object origWalkMaxAnimationSpeed;
	object origTrotMaxAnimationSpeed;
	object origRunMaxAnimationSpeed;
	
	object origJetState;
	
	int stage = 0;
	
	public float slewSpeed = 3;
	
	/// <summary>
	/// Seconds of the look-down phase. The blur ramp starts at 40% of it and the slew after it, so
	/// with 3 these begin at 1.2 s and 3 s.
	/// </summary>
	public float event1Timeout = 3;
	
	private float event1Time;
	
	private bool event1Active;
	
	/// <summary>
	/// Cleared by startEvent1, so the intro runs once per load.
	/// </summary>
	private bool event1Enabled = true;
	
	private bool startScene = false;
	
	public Texture2D theTexture;
	
	public Transform hotspringsSpawnPoint;
	public Transform infernoSpawnPoint;

	public virtual void Start (){
		LPSceneWillStartScript.StartScriptWillRun(this);
		
		Screen.lockCursor = false;
		
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		
		waypoint = GameObject.Find("/cameraWaypoint0");
		
		
		
		player.GetComponent<LPThirdPersonController>().enabled = false;
		
		if(mainMenu.sceneStart == true){
			mcCamera.GetComponent<MasterCamera>().enabled = false;
			mcCamera.GetComponent<MCScroll>().enabled = false;
		}
		
		// this controls player pos for hotsprings skip button. . 
		if(mainMenu.levelStart == true && logTracker.curChap == 14){
			player.transform.position = hotspringsSpawnPoint.position;
		}
		// this controls player pos for inferno skip button. . 
		if(mainMenu.levelStart == true && logTracker.curChap == 15){
			player.transform.position = infernoSpawnPoint.position;
		}
		
	}

	public virtual void Update (){
		if(event1Active == false && event1Enabled == true){
			startEvent1();
		}
		
		if(event1Active == true){
			
			if(Time.time < event1Time + event1Timeout){
				mcCamera.transform.LookAt(player.transform.position);
			
				// Lowers the rig by one unit per second, stopping once its height is no more than
				// 505.
				if(mcCamera.transform.position.y > 505){
					float newHeight = mcCamera.transform.position.y - 1 * Time.deltaTime;
					Vector3 loweredPosition = mcCamera.transform.position;
					loweredPosition.y = newHeight;
		
					mcCamera.transform.position = loweredPosition;
				}
			}
			
			// shrink DOF and slew to player view. . .
			if(Time.time > event1Time + event1Timeout * 0.4f){
				camera1.GetComponent<DepthOfField34>().focalSize += 5 * Time.deltaTime;
				
				camera1.GetComponent<DepthOfField34>().focalPoint += 2 * Time.deltaTime;
	
				if(camera1.GetComponent<Vignetting>().intensity > 1.25f){
					camera1.GetComponent<Vignetting>().intensity -= 1 * Time.deltaTime;
				}
				
				if(stage == 0){
					stage += 1;
				}
			}
			
			
			if(Time.time > event1Time + event1Timeout){
				
				
				if(Vector3.Distance(mcCamera.transform.position, player.transform.position) > 4){
					
					// Each frame closes the fraction deltaTime * slewSpeed of the remaining gap.
					// At 60 fps with slewSpeed 3 that is 5%, so the rig eases in and never quite
					// arrives, which is why the 4-unit snap below is needed.
					mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
					var pitch = 0;
					
					
					var currentAngles = mcCamera.transform.localEulerAngles;
					
					var levelAngles = new Vector3(pitch, currentAngles.y, 0);
					
					// Lerps pitch and roll toward zero while keeping yaw, leveling the view as it
					// moves.
					mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, levelAngles, Time.deltaTime * slewSpeed);
				}
				else{
					// Within 4 units, this snaps onto the player, re-enables the camera scripts
					// and player features, and ends the event so Update does nothing more.
					camera1.GetComponent<DepthOfField34>().enabled = false;
					
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
					
					mcCamera.GetComponent<MasterCamera>().enabled = true;
					mcCamera.GetComponent<MCScroll>().enabled = true;

					
					player.GetComponent<LPThirdPersonController>().walkOnly = false;
					
					// this is so the "true" fade out happens for the next level. . .
					FadeInOrOut.FadeAndLoadLevel(true, new Color (1, 1, 1, 0.2f), 0.5f, 0);
					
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
		
		player.GetComponent<LPThirdPersonController>().enabled = true;
		
		camera1.GetComponent<DepthOfField34>().enabled = true;
		camera1.GetComponent<Vignetting>().intensity = 4.5f;
		
		if(mainMenu.sceneStart == true){
			mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}
		else{
			// A zero timeout makes the next Update go straight to the slew phase.
			event1Timeout = 0;
		}
		
		if(GameObject.Find("/FadeInOut")){
			Destroy(GameObject.Find("/FadeInOut"));}
			
		Destroy(GameObject.Find("/BlackOut"));
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
	}
	public virtual void Main (){}
}
