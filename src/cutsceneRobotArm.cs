/*
 * Gives the player the robot arm in a five-second cutscene the first time they enter this trigger.
 * GiveArm fades out, freezes the player at playerWaypoint, lowers the rig's location adjustment to
 * y = 0, swaps in a near clip plane and takes the camera from MasterCamera and MCScroll. While
 * event1Active is set, LateUpdate glides cameraWaypoint toward cameraWaypoint2 and aims the rig at
 * cameraWaypoint3. Afterward GiveArm puts back the saved offset and near clip and rebuilds the
 * third-person camera. It then destroys the scene's arm object and this trigger, shows the arm
 * renderers under the player, and sets inventory.hasArm with an alert.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cutsceneRobotArm : UnityEngine.MonoBehaviour {
	//assigned objects
	private GameObject player;
	
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	
	/// <summary>
	/// Saved at the start of GiveArm and written back at its end.
	/// </summary>
	private float origNearClip;
	private Vector3 origLocationPoint;
	
	//waypoints
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform playerWaypoint;
	
	public GameObject robotArmObject;
	private GameObject armAnimated;
	private Renderer[] propRenderers;
	
	//internal variables
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	
	/// <summary>
	/// stage stays 0 in this class, so the glide runs whenever event1Active is true.
	/// </summary>
	private float stage;
	
	/// <summary>
	/// Near clip plane used during the shot; the camera's own value is saved before it and restored
	/// after.
	/// </summary>
	public float minNeededNearClip = 1.0f;
	
	public virtual void Start () {
		//assign gameobjects
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		// Found by name alone, unlike the absolute paths above.
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		armAnimated = GameObject.Find("/Player/Armature_001/master/spine_base/robotArmAnimated");
		// Renderers under the player's arm model are collected once here and switched on when the
		// arm is given.
		propRenderers = armAnimated.GetComponentsInChildren<Renderer>();
	}

	public virtual void LateUpdate () {
		if (event1Active) {
			//stage01: set up camera movement
			if (stage == 0) {
				// Each frame covers 0.35 times deltaTime of the remaining gap, so the approach
				// slows and depends on frame time: at 60 fps over the five-second shot about 83%
				// of the distance is covered (0.99417^300 is about 0.17 left). Slerp treats the
				// positions as vectors from the world origin, so the path arcs.
				cameraWaypoint.transform.position = Vector3.Slerp(cameraWaypoint.transform.position,
					cameraWaypoint2.transform.position,
					Time.deltaTime*0.35f);
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
			}
		}
	}
	
	
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player" && event1Enabled) {
			// Set here, before the coroutine starts, so a second trigger entry during the opening
			// fade does nothing.
			event1Enabled = false;
			StartCoroutine(GiveArm());
		}
	}
	
	public virtual IEnumerator GiveArm () {
		pauseMenu.SetPlayerIsInCutscene(true,this);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds(.5f);
		
		// The glide begins only once the screen is black, so the rig's jump to cameraWaypoint is
		// hidden.
		event1Active = true;
		event1Enabled = false;
		
		event1Time = Time.time;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0,270,0);
		
		//change location adjustment
		origLocationPoint = locationAdjustment.transform.localPosition;
		// Only the local y is dropped to 0; x and z are kept, and origLocationPoint is restored
		// after the shot.
		locationAdjustment.transform.localPosition = (new Vector3(locationAdjustment.transform.localPosition.x,0,locationAdjustment.transform.localPosition.z));
		
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = minNeededNearClip;
		
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		
		//reset camera positions
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Vector3 scrollerPosition = scroller.transform.localPosition;
		// Scroller z is 0 during the shot and set back to -5 afterward.
		scrollerPosition.z = 0;
		scroller.transform.localPosition = scrollerPosition;
		
		if (GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		// Length of the shot, counted from the start of the fade-in.
		yield return new WaitForSeconds(5);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, .5f, 0);
		yield return new WaitForSeconds(.5f);
		// The glide stops while the screen is black, before the rig is moved back to the player.
		event1Active = false;
		if (GameObject.Find("/FadeInOut")) Destroy(GameObject.Find("/FadeInOut"));
		
		mcCamera.transform.position = player.transform.position;
		// The rig is reset at the player's position to a fixed yaw of 199 degrees.
		mcCamera.transform.localEulerAngles = new Vector3(0,199,0);
		
		camera1.camera.fieldOfView = 60; //unzoom
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		
		scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = -5;
		scroller.transform.localPosition = scrollerPosition;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		Destroy(robotArmObject);
		// The collider is removed only at the end; entering the trigger again during the
		// five-second shot is ignored because event1Enabled is already false.
		Destroy(this.collider);
		
		// Shows the arm on the player during the same blackout in which the scene's arm object is
		// destroyed.
		for (int i=0; i<propRenderers.Length; i++) {
			propRenderers[i].enabled = true;
		}
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		// The player stays frozen until the 1.5-second fade-in has finished.
		yield return new WaitForSeconds(1.6f);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		
		FadeInOrOut.FadeAndLoadLevel(true,new Color(1,1,1,.2f),.5f,0);
		
		// The arm flag and the localized alert are set after control returns; cutscene mode is
		// released last.
		inventory.hasArm = true;
		alertMsg.alertMessage = Language.Get("robotarm_acquired","alerts");
		alertMsg.showAlert = true;
		
		pauseMenu.SetPlayerIsInCutscene(false,this);
	}
}
