using UnityEngine;
using System.Collections;

/// <summary>
/// Opening cutscene: holds the camera at a waypoint looking at the player, then slews it onto the
/// player and hands control back.
/// </summary>
public class craterStartScript : MonoBehaviour {
	
	GameObject mcCamera;
	GameObject camera1;
	GameObject player;
	public Light priSunDusk;
	public Light secSunDusk;
	GameObject waypoint;
	
	//player controller orig variables
	object origWalkSpeed;
	object origTrotSpeed;
	object origRunSpeed;
	object origRotateSpeed;
	object origWalkMaxAnimationSpeed;
	object origTrotMaxAnimationSpeed;
	object origRunMaxAnimationSpeed;
	object origJetState;
	
	//event 1
	private int stage;
	public float slewSpeed = 3.0f;
	public float event1Timeout = 3.0f;
	float event1Time;
	bool event1Active;
	bool event1Enabled = true;
	bool startScene;
	
	//fade in
	public Texture2D theTexture;
	
	//Alternate spawn points. Used if loading into chapter directly
	public Transform ancientsSpawnPoint;
	public Transform abyssSpawnPoint;
	
	//Dealing with theredge cases in scene start
	private float fadeInDelay;
	
	/// <summary>
	/// Player control is always disabled here; camera control only on a new game, since startEvent1
	/// re-enables the controller on its first frame.
	/// </summary>
	public void Start () {
		
		LPSceneWillStartScript.StartScriptWillRun(this);
		
		Screen.lockCursor = false;
		//Disable player and camera controls
		mcCamera = GameObject.Find("/MasterCameraRig");
		
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		waypoint = GameObject.Find("/cameraWaypoint0");
		
		player.GetComponent<LPThirdPersonController>().enabled = false;
		
		//Disable camera controls if new game. ents wakeup will a different aspect if loaded into level.
		if(mainMenu.sceneStart == true)
		{
			mcCamera.GetComponent<MasterCamera>().enabled = false;
			mcCamera.GetComponent<MCScroll>().enabled = false;
		}
		
		if(mainMenu.levelStart == true && logTracker.curChap == 17)
		{
			// A nonzero delay also suppresses the white fade at the end of the slew, because that
			// fade only runs when fadeInDelay is 0.
			fadeInDelay = 0.5f; //this is for some edge cases with first bridge that are believe are caused by Unitys scene hotloading
			GameObject preBridgeWaypoints = GameObject.Find("waypointGroupPreB1");
			if(preBridgeWaypoints!=null)
				Destroy(preBridgeWaypoints);
			else Debug.LogWarning("Unable to find waypointGroupPreB1, Aelita may glitch when getting on first bridge.");
			player.transform.position = ancientsSpawnPoint.position;
		}
		
		//Abyss camera effects before intro is finished taking over.
		if(mainMenu.levelStart == true && logTracker.curChap == 19)
		{
			priSunDusk.light.enabled = false;
			secSunDusk.light.enabled = false;
			player.transform.position = abyssSpawnPoint.position;
		}
		
		mainMenu.HideLoader();
		
	}
	
	public void Update () {
		// event1Enabled is cleared inside startEvent1 before its first yield, so the coroutine
		// starts only once.
		if(!event1Active && event1Enabled) StartCoroutine(startEvent1()); 
		
		if(event1Active){
		
		// For event1Timeout seconds the camera tracks the player and sinks 1 unit per second while
		// above a height of 505.
		if(Time.time < event1Time + event1Timeout)
		{
			if(mcCamera == null || player == null)
				return;
				
			mcCamera.transform.LookAt(player.transform.position);
			
			//Looks at the player and lowers the camera until it reaches its target height
			if(mcCamera.transform.position.y > 505)
			{
				Vector3 camPos = mcCamera.transform.position;
				camPos.y = mcCamera.transform.position.y - (1 * Time.deltaTime);
				mcCamera.transform.position = camPos;
			}
			
		}
			
			
		
		//Effects
		//for quick hack the vignetting and focping distances are based off of time.
		if(Time.time > (event1Time + (event1Timeout*0.4f)) ){ 
			if(camera1 == null)
				return;
			camera1.GetComponent<DepthOfField34>().focalSize = camera1.GetComponent<DepthOfField34>().focalSize + (5 * Time.deltaTime);
			camera1.GetComponent<DepthOfField34>().focalPoint = camera1.GetComponent<DepthOfField34>().focalPoint + (2 * Time.deltaTime);
			if(camera1.GetComponent<Vignetting>().intensity > 1.25f)
				camera1.GetComponent<Vignetting>().intensity = camera1.GetComponent<Vignetting>().intensity - (1 * Time.deltaTime);
			if(stage==0)
				stage++;
		}
		
		//after the completing the EV timeout, focus the camera and set camera position
		if(Time.time > (event1Time + event1Timeout) )
		{
			// Lerp covers only a fraction of the remaining gap each frame, so the 4 unit threshold
			// ends the slew instead of waiting for exact arrival.
			if(Vector3.Distance(mcCamera.transform.position, player.transform.position) >4)
			{ 
				//Slews camera to player focus distance. Turns camera at the same time. 
				mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position,player.transform.position,Time.deltaTime*slewSpeed); 
				Vector3 endCamRot = new Vector3(0,mcCamera.transform.localEulerAngles.y,0); 
				mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles,endCamRot,Time.deltaTime*slewSpeed); 
			}
			else
			{
				//Goes thruough if the camera has completed slew
				camera1.GetComponent<DepthOfField34>().enabled = false; //the DOF filter is slow
				mcCamera.transform.position = player.transform.position;
				mcCamera.transform.localEulerAngles = new Vector3(0,mcCamera.transform.localEulerAngles.y,0);
				
				mcCamera.GetComponent<MasterCamera>().enabled = true;
				mcCamera.GetComponent<MCScroll>().enabled = true;
				player.GetComponent<LPThirdPersonController>().walkOnly = false;
				
				if(fadeInDelay == 0)
					FadeInOrOut.FadeAndLoadLevel (true,new Color(1,1,1,0.2F), 0.5f, 0);
				
				showHidePDA.disablePDA = false;
				// With event1Enabled already false, clearing event1Active leaves Update doing
				// nothing from here on.
				event1Active = false;  //shuts down the script
			}
		}
		
		}
	}
	
	/// <summary>
	/// Sets up the cutscene and fades in. Everything before the yield runs in the same frame Update
	/// started it.
	/// </summary>
	public IEnumerator startEvent1(){
		event1Active = true;
		event1Time = Time.time;
		event1Enabled = false;
		Screen.lockCursor = true; 
		
		//incase player is missing
		if(player.GetComponent<LPThirdPersonController>() != null)
			player.GetComponent<LPThirdPersonController>().enabled = true;
		camera1.GetComponent<DepthOfField34>().enabled = true;
		camera1.GetComponent<Vignetting>().intensity = 4.5f; 
		
		// move camera to waypoint 1, and look at player for event
		if(mainMenu.sceneStart==true)
		{
			mcCamera.transform.position = new Vector3(waypoint.transform.position.x,waypoint.transform.position.y,waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}
		else
			event1Timeout = 0;
		
		if(fadeInDelay > 0)
		{
			// Holds a black screen for fadeInDelay before fading in.
			FadeInOrOut.PrimeToBlack();
			yield return new WaitForSeconds(fadeInDelay);
		}
		
		if(GameObject.Find("/FadeInOut"))
			Destroy(GameObject.Find("/FadeInOut")); 
		
		Destroy(GameObject.Find("/BlackOut"));
		
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1.0f,0);
	}
}
