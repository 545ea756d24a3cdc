/*
 * Drives a robot arm that the player can deploy at a standing spot. Update reads the Arm button,
 * or the console Back button while the arm is out, and starts the DeployArm or StoreArm coroutine.
 * Those coroutines fade the screen and swap cameras, renderers and control between the player and
 * the arm target. While robotArmMode is true, Update moves the arm target's CharacterController
 * and keeps it inside a radius and height band around the player. The static flags let other
 * scripts see whether the arm is active, and Start resets them for each new instance.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class robotArmControl : MonoBehaviour {
	public float speed = 1.0f;
	/// <summary>
	/// Set true by DeployArm only after its fades and animation finish, and cleared by StoreArm
	/// only after its first fade; Update moves the arm only while this is true.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	static public bool robotArmMode = false;
	private GameObject player, footsteps, footstepsWalk, armTarget, arm, mcCamera, camera1, rotationObject, scroller, clawCamera, armRadiusGuide, fpsCamera, sideCamera, armAnimated;
	/// <summary>
	/// Must be non-null for Update to start a deploy; DeployArm moves the player to this transform
	/// and takes the player's rotation and the interaction icon from its parent.
	/// </summary>
	[System.NonSerialized]
	static public Transform armStandingSpot = null;
	private bool clawCamMode = false;
	private Vector3 startPos, moveDirection = Vector3.zero;
	private CharacterController controller;
	private bool soundOn = false;
	[HideInInspector]
	public bool tooClose = false;
	public AudioClip deploySound, stowSound;
	public GameObject panelUIForPC;
	public GameObject panelUIForXbox;
	/// <summary>
	/// Set true as soon as DeployArm starts and false as soon as StoreArm starts, so it changes
	/// before robotArmMode in both directions.
	/// </summary>
	[System.NonSerialized]
	private static bool armDeployed = false;

	public virtual void Start(){
		
		// Only one of the two input-hint panels is left active, chosen by the build target.
		if(LPCoreServices.IsTargetXboxOne())
		{
			panelUIForPC.SetActive(false);
			panelUIForXbox.SetActive(true);
		}
		else
		{
			panelUIForPC.SetActive(true);
			panelUIForXbox.SetActive(false);
		}
			
			
		Debug.Log("robotArmControl - Start");
		// These are static, so values from an earlier instance remain unless they are reset here.
		robotArmMode = false;
		armDeployed = false;
		armStandingSpot = null;

		player = GameObject.Find("/Player");
		footsteps = GameObject.Find("/Player/Footsteps");
		footstepsWalk = GameObject.Find("/Player/FootstepsWalk");
		armTarget = GameObject.Find("robotArmTarget");
		arm = GameObject.Find("Arm");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		
		fpsCamera = GameObject.Find("/Player/RobotArmMainCamera");
		clawCamera = GameObject.Find("Arm/pole3/pole3extension/Camera");
		sideCamera = GameObject.Find("sideCamera");
		// A higher depth makes the side camera draw over cameras with lower depth when it is
		// enabled.
		sideCamera.camera.depth = 2;
		armRadiusGuide = GameObject.Find("armRadiusGuide");
		armAnimated = GameObject.Find("/Player/Armature_001/master/spine_base/robotArmAnimated");
		armStandingSpot = null;
		// The arm target cannot be moved by its controller until DeployArm enables it.
		armTarget.GetComponent<CharacterController>().enabled = false;
		
		//test if we've already got the arm..
		if(inventory.hasArm) ShowArmModel();
	}

	/// <summary>
	/// Returns true for the whole deploy (armDeployed is set first) and during the opening of a
	/// store (robotArmMode is still true for its first half-second fade).
	/// </summary>
	public static bool ArmIsCurrentlyOrAboutToBeUsed()
	{
		bool isUsed = armDeployed;
		if(!isUsed)
		{
			isUsed = robotArmMode;
		}
		return isUsed;
	}

	/// <summary>
	/// Returns true only on a console target, with the arm deployed, when Back was pressed this
	/// frame.
	/// </summary>
	public static bool IsPressingButtonToStopInteractMode()
	{
		bool wantsToStop = LPCoreServices.IsTargetConsole();
		if(wantsToStop)
		{
			wantsToStop = armDeployed;
		}
		if(wantsToStop)
		{
			wantsToStop = LPConsoleServicesUtility.BackButtonWasPressed();
		}
		return wantsToStop;
	}

	public virtual void Update () {

		bool buttonPressed = LPInputManager.GetButtonDown("Arm");
		// On console, Back counts as an Arm press, so it can close the arm.
		if(IsPressingButtonToStopInteractMode() && !buttonPressed && armDeployed)
			buttonPressed = true;

		// canUseArm is false for the whole of DeployArm, so button presses are ignored until the
		// deploy has finished.
		if(buttonPressed && !pauseMenu.showMenu && inventory.hasArm && inventory.canUseArm && !inventory.disableArm){
			
			// close arm if open and active
			if(robotArmMode && armDeployed){
				// StoreArm clears armDeployed straight away, so later presses fail this branch and
				// cannot start a second store.
				StartCoroutine(StoreArm());
				
				// if arm collected, open
			}else if(inventory.hasArm && inventory.canUseArm && armStandingSpot != null &&  !armDeployed && !robotArmMode){
				StartCoroutine(DeployArm());

			}			
		}
		
		if(robotArmMode && controller!=null){
			fpsCamera.transform.LookAt(armTarget.transform.position);
			// Horizontal and Vertical drive x and y, and Extend drives z. The vector is then
			// turned into world space using this object's transform.
			moveDirection = new Vector3(LPInputManager.GetAxis("Horizontal"), LPInputManager.GetAxis("Vertical"), LPInputManager.GetAxis("Extend"));
			moveDirection = transform.TransformDirection(moveDirection);
			moveDirection *= speed;
			
			if(LPInputManager.GetAxis("Vertical")!=0 || LPInputManager.GetAxis("Horizontal")!=0 || LPInputManager.GetAxis("Extend") != 0 || LPInputManager.GetButtonDown("Interact")) soundOn = true; else soundOn = false;
			
			// The reach shrinks as the target rises: 5 units above the player gives 2.5 - 0.5 =
			// 2.0 units of reach.
			float maxDistance = 2.5f - (((controller.transform.position.y - player.transform.position.y)/10));

			// A target that is too far from the guide is moved 4% of the way back each frame, and
			// the movement sound is muted while this happens.
			if(Vector3.Distance(controller.transform.position, armRadiusGuide.transform.position) > maxDistance){
				controller.transform.position = Vector3.Slerp(controller.transform.position, armRadiusGuide.transform.position, 0.04f); 
				armTarget.audio.volume = 0;
			}

			// Above 7.5 units over the player, the target moves about 8% of one unit down each
			// frame. The next check does the same upward when the target is more than 0.5 below
			// the player.
			if(controller.transform.position.y > player.transform.position.y+7.5f){
				Vector3 dropTarget = new Vector3(controller.transform.position.x, controller.transform.position.y-1, controller.transform.position.z);
				controller.transform.position = Vector3.Slerp(controller.transform.position, dropTarget, 0.08f);
				armTarget.audio.volume = 0;
			}
			
			if(controller.transform.position.y < player.transform.position.y-0.5f){
				Vector3 liftTarget = new Vector3(controller.transform.position.x, controller.transform.position.y+1, controller.transform.position.z);
				controller.transform.position = Vector3.Slerp(controller.transform.position, liftTarget, 0.08f);
				armTarget.audio.volume = 0;
			}
			
			controller.Move(moveDirection * Time.deltaTime);
			// The guide is moved to the target's height, so the reach check above measures only
			// horizontal distance.
			Vector3 armHeightTarget = armRadiusGuide.transform.position;
			armHeightTarget.y = controller.transform.position.y;
			armRadiusGuide.transform.position = armHeightTarget;
			
			// The else belongs to the clawCamMode check, so each Zoom press switches between the
			// claw camera and the first-person plus side cameras.
			if(LPInputManager.GetButtonDown("Zoom")) if(clawCamMode){
				clawCamera.GetComponent<Camera>().enabled = false;
				fpsCamera.GetComponent<Camera>().enabled = true;
				sideCamera.GetComponent<Camera>().enabled = true;
				clawCamMode = false;
			}else{
				fpsCamera.GetComponent<Camera>().enabled = false;
				sideCamera.GetComponent<Camera>().enabled = false;
				clawCamera.GetComponent<Camera>().enabled = true;
				clawCamMode = true;			
			}
		}
		if(soundOn && !armTarget.audio.isPlaying) armTarget.audio.Play();

		// The volume rises at 3 per second up to 0.2; at 60 fps that is 0.05 per frame, so it
		// takes four frames.
		if(soundOn && armTarget.audio.volume < 0.2f) armTarget.audio.volume = Mathf.Clamp(armTarget.audio.volume+3*Time.deltaTime, 0, 0.2f);
		if((soundOn && armTarget.audio.volume > 0.2f) || (!soundOn && armTarget.audio.volume > 0))armTarget.audio.volume = Mathf.Clamp(armTarget.audio.volume-3*Time.deltaTime, 0, 0.2f);
		if(!soundOn) armTarget.audio.Stop();

	}
	
	/// <summary>
	/// Fades to black and moves the player to the standing spot. It then plays the extend animation
	/// and fades again before handing control to the arm target, about 3.8 seconds of waits in
	/// total.
	/// </summary>
	IEnumerator DeployArm(){
	
		armDeployed = true;
		
		inventory.canUseArm = false;
		
		GameObject[] walls;
		// Colliders on objects tagged tempWalls stay off while the arm is out and are turned back
		// on by StoreArm.
		walls = GameObject.FindGameObjectsWithTag("tempWalls");
		foreach (GameObject wall in walls){
			wall.collider.enabled = false;
		}
		
		interactionIconController iconController = armStandingSpot.transform.parent.gameObject.GetComponentInChildren<interactionIconController>();
		if(iconController != null)
			iconController.StopAndClearIcon();
		else
		{
			Debug.LogWarning("Encountered armStandingSpot without interactionIconController...", this);
			(GameObject.Find("robotArmIcon").GetComponent("ParticleSystem") as ParticleSystem).Stop();
			(GameObject.Find("robotArmIcon").GetComponent("ParticleSystem") as ParticleSystem).Clear();
		}
		
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds (.5f);
		
		player.GetComponent<LPThirdPersonController>().enabled = false;
		GameObject.Find("BootDust").particleEmitter.emit = false;
		player.animation.Play("Standing");

		player.transform.position = armStandingSpot.transform.position;
		player.transform.rotation = armStandingSpot.transform.parent.rotation;

		mcCamera.GetComponent<MCScroll>().enabled = false;
		mcCamera.GetComponent<MasterCamera>().enabled = false;
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, -5);

		mcCamera.transform.position = GameObject.Find("overTheShoulderCamAnchor").transform.position;
		mcCamera.transform.LookAt(player.transform.position);

		// Any existing /FadeInOut object is destroyed before the next fade begins; StoreArm does
		// the same.
		if(GameObject.Find("/FadeInOut")) Destroy (GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, .5f, 0);
		yield return new WaitForSeconds (.5f);
		
	 	armAnimated.animation["armExtend"].speed = .5f;
		armAnimated.animation["armExtend"].wrapMode = WrapMode.ClampForever;
	 	armAnimated.animation.Play("armExtend");
	 	AudioSource.PlayClipAtPoint(deploySound, camera1.transform.position, 0.5f);
	 		 	
	 	yield return new WaitForSeconds (2);
	 	
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds (.5f);

		// switch to FPS camera
		camera1.GetComponent<Camera>().enabled = false;
		fpsCamera.GetComponent<Camera>().enabled = true;

		// turn on the arm and hide prop arm, turn on the robot target for the character
		Renderer[] propRenderers = armAnimated.GetComponentsInChildren<Renderer>();
		foreach (Renderer propRenderer in propRenderers){
			propRenderer.enabled = false;
		}
		
		Renderer[] renderers = arm.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers){
			renderer.enabled = true;
		}
		Light[] lights = arm.GetComponentsInChildren<Light>();
		foreach (Light childLight in lights){
			childLight.intensity = 5.0f;
		}
		
		// The target's starting position is recorded so StoreArm can put it back.
		startPos = armTarget.transform.position;
		armTarget.GetComponent<CharacterController>().enabled = true;
		
		footsteps.audio.Stop();
		footstepsWalk.audio.Stop();
		player.GetComponent<LPThirdPersonController>().footstepsPlaying = "stopped";
		
		// Update's movement block needs this reference, and the reference stays set after storing,
		// so robotArmMode alone decides whether the arm moves.
		controller = armTarget.GetComponent<CharacterController>();
		
		yield return new WaitForSeconds (.3f);
	
		robotArmMode = true;
				
		if(GameObject.Find("/FadeInOut")) Destroy (GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, .5f, 0);
		yield return new WaitForSeconds (.5f);

		sideCamera.GetComponent<Camera>().enabled = true;

		// This opens the Arm button to the store branch again.
		inventory.canUseArm = true;
	}
	
	/// <summary>
	/// Reverses DeployArm: it restores the prop arm, the third-person camera and the player
	/// controller, and returns the arm target to where it started. It waits only for the first
	/// fade, and the final fade-in is started without waiting.
	/// </summary>
	IEnumerator StoreArm(){
		
		armDeployed = false;
		
		AudioSource.PlayClipAtPoint(stowSound, camera1.transform.position, 0.5f);

		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds (.5f);
	
		// hide robot arm
		Light[] lights = arm.GetComponentsInChildren<Light>();
		foreach (Light childLight in lights){
			childLight.intensity = 0;
		}
	
		// show prop arm
		Renderer[] propRenderers = armAnimated.GetComponentsInChildren<Renderer>();
		foreach (Renderer propRenderer in propRenderers){
			propRenderer.enabled = true;
		}
		
		armAnimated.animation.Play("armStowed");
		
		Renderer[] renderers = arm.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers){
			renderer.enabled = false;
		}
		
		camera1.GetComponent<Camera>().enabled = true;
		fpsCamera.GetComponent<Camera>().enabled = false;
		sideCamera.GetComponent<Camera>().enabled = false;
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
		mcCamera.GetComponent<MasterCamera>().enabled = true;
		// The orbit camera restarts facing straight ahead at distance 8 and keeps the current
		// pitch of the rotation object.
		mcCamera.GetComponent<MasterCamera>().hRotation = 0;
		mcCamera.GetComponent<MasterCamera>().vRotation = rotationObject.transform.eulerAngles.x;
		mcCamera.GetComponent<MasterCamera>().preferredDistance = 8;
		mcCamera.GetComponent<MCScroll>().enabled = true;
		player.GetComponent<LPThirdPersonController>().enabled = true;
		// The player starts idle with zero speed, so it does not keep moving from before the
		// deploy.
		player.GetComponent<LPThirdPersonController>().moveSpeed = 0;
		player.GetComponent<LPThirdPersonController>()._characterState = CharacterState.Idle;

		// If the claw camera was on when the arm was stored, it is turned off here, and camera1 is
		// enabled as above.
		if(clawCamMode){
			clawCamera.GetComponent<Camera>().enabled = false;
			camera1.GetComponent<Camera>().enabled = true;
			clawCamMode = false;
		}

		armTarget.transform.position = startPos;
		armTarget.GetComponent<CharacterController>().enabled = false;
		
		soundOn = false;
		
		// in case user was interacting and we wanted to close the arm
		robotArmMode = false;
		
		GameObject[] walls;
		walls = GameObject.FindGameObjectsWithTag("tempWalls");
		foreach (GameObject wall in walls){
			wall.collider.enabled = true;
		}

		if(GameObject.Find("/FadeInOut")) Destroy (GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, .5f, 0);
	}
	
	/// <summary>
	/// Shows the arm model on the player, used from Start when the inventory already has the arm.
	/// </summary>
	public virtual void ShowArmModel () {
		
		// show prop arm
		Renderer[] propRenderers = armAnimated.GetComponentsInChildren<Renderer>();
		foreach (Renderer propRenderer in propRenderers){
			propRenderer.enabled = true;
		}
	}
}
