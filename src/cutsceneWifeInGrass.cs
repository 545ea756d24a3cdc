using UnityEngine;
using System.Collections;

/// <summary>
/// Story cutscene fired by the player entering this trigger. It runs once, because the collider is
/// destroyed at the end.
/// </summary>
[System.Serializable]
public class cutsceneWifeInGrass : MonoBehaviour {
	
	GameObject player;
	GameObject mcCamera;
	GameObject camera1;
	GameObject rotationObject;
	GameObject scroller;
	GameObject locationAdjustment;
	float origNearClip;
	private Vector3 origLocationPoint;
	
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform playerWaypoint;

	// Local event and speech handlers:
	float event1Time = 0.0f;
	bool event1Active = false;
	bool event1Enabled = true;
	
	// Miscellaneous:
	float stage = 0;
	public float minNeededNearClip = 1.0f;
	
	public virtual void  Start (){
		// Establish our game object variables:
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
	}

	public virtual void  LateUpdate (){		
		// LateUpdate runs after the frame's Update calls, so the camera placement set here is the
		// last word each frame.
		if(event1Active){		
			// Go from overhead to ground level:
			if(stage == 0){
				// Slerp towards the next position
				cameraWaypoint4.transform.position = Vector3.Slerp(cameraWaypoint4.transform.position, cameraWaypoint5.transform.position, Time.deltaTime * 0.35F);
				
				// Set the camera to that position.
				mcCamera.transform.position = cameraWaypoint4.transform.position;
				// Tell it to look at the player's position.
				mcCamera.transform.LookAt(	player.transform.position );
			}
		
			// Slowly pan down to the lovers'
			if(stage == 1){
				// The waypoint itself is moved a fraction of the remaining distance each frame,
				// which gives an easing curve. At 60 fps that is 0.25/60, about 0.4% per frame.
				// The waypoint keeps its moved position afterwards.
				cameraWaypoint.transform.position = Vector3.Slerp(cameraWaypoint.transform.position, cameraWaypoint2.transform.position, Time.deltaTime * 0.25F);
				mcCamera.transform.position = cameraWaypoint.transform.position;
				mcCamera.transform.LookAt(	cameraWaypoint3.transform.position );
			}		
		}
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		// Matches the exact object name, so a renamed player object will not start the cutscene.
		if( other.gameObject.name == "Player" ) StartCoroutine( startEvent1() );
	}	
	
	public virtual IEnumerator  startEvent1 (){		
		// Set the cutscene code to 'engaged':
		pauseMenu.SetPlayerIsInCutscene(true, this);
		
		// Screen fade:
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		// Wait out the 0.5 s fade so the player and camera jump while the screen is black.
		yield return new WaitForSeconds(0.5F);
		
		// Start our cinematic:
		event1Active = true;
		event1Enabled = false;
		event1Time = Time.time;
		
		// Stop the player movement:
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = true;
		player.animation.Play("Standing");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0, 190, 0);
		
		// Keep the original offset before zeroing its height, so it can be restored at the end.
		origLocationPoint = locationAdjustment.transform.localPosition;
		Vector3 adjustedLocation = locationAdjustment.transform.localPosition;
		adjustedLocation.y = 0;
		locationAdjustment.transform.localPosition = adjustedLocation;
		// Saved here and restored after the cutscene. The raised near clip is replaced then, not
		// kept.
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = minNeededNearClip;
		
		// Move the actual camera itself to the waypoint
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = false;
		((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = false;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		
		// Move the rotation object over to zero rotation
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Vector3 scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = 0;
		scroller.transform.localPosition = scrollerPosition;

		// Destroy the old screen fade:
		if(GameObject.Find("/FadeInOut")) Destroy( GameObject.Find("/FadeInOut") );

		// New screen fade:
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.0f, 0);
		audio.Play();

		yield return new WaitForSeconds ( 5 );
		
		// Screen fade:
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(0.5F);
		
		// Destroy the old screen fade:
		if(GameObject.Find("/FadeInOut")) Destroy( GameObject.Find("/FadeInOut") );

		// New screen fade:
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0);
		// Switch to the second shot while the screen is faded, so the cut is hidden.
		stage = 1;
		
		yield return new WaitForSeconds ( 6 );
	
		// New blanket fade:
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1.0f, 0);

		// Matches the 1.0 s fade-out, so the reset below happens on a black screen.
		yield return new WaitForSeconds ( 1 );
		event1Active = false;
		
		// Destroy the old screen fade:
		if(GameObject.Find("/FadeInOut")) Destroy( GameObject.Find("/FadeInOut") );
		
		// Reset all the things we just f'd around with:
		mcCamera.transform.position = player.transform.position;
		// The reset uses fixed values rather than saved ones, apart from the location offset and
		// the near clip.
		mcCamera.transform.localEulerAngles = new Vector3(0, 199, 0);
		camera1.camera.fieldOfView = 60;
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		Vector3 resetScrollerPosition = scroller.transform.localPosition;
		// Put back to a fixed -5, whatever the scroller's depth was before it was zeroed.
		resetScrollerPosition.z = -5;
		scroller.transform.localPosition = resetScrollerPosition;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = true;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).hRotation = 0;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).vRotation = rotationObject.transform.eulerAngles.x;
		((MasterCamera)mcCamera.GetComponent("MasterCamera")).preferredDistance = 8.0f;
		((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = true;
		// Removing the collider stops OnTriggerEnter from starting the coroutine again.
		Destroy(this.collider);
	
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
		
		// 0.1 s longer than the 1.5 s fade-in, so the player unfreezes only after the screen is
		// clear.
		yield return new WaitForSeconds (1.6f);
		
		// Unfreeze the player:
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = false;
		((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).moveDirection = player.transform.TransformDirection(Vector3.forward);
		
		// Screen fade:
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0);
		
		// Set the player as no longer being in a cutscene.
		pauseMenu.SetPlayerIsInCutscene(false, this);
	}
}
