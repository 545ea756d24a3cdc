/*
 * Runs a scripted cutscene that ends by loading the "greenland" level. Start looks up the player,
 * Aelita and camera-rig objects by name and hides the vines. ActivateBridge is started either
 * after 5 seconds when goOnLoad is set, or when a moveable ring segment reaches its lateral
 * waypoint. The coroutine makes timed camera cuts behind fades and sets `stage` to 1–4. LateUpdate
 * reads `stage` every frame to run the motion that lasts through each stage: panning, walking,
 * widening the field of view and growing the light.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class cutsceneLifeAndDeath : MonoBehaviour
{
	public Boolean ringEnabled = true;
	public int enableRing  = 0;
	private GameObject player ;
	private GameObject mcCamera ;	
	private GameObject camera1 ;
	private GameObject rotationObject ;
	private GameObject scroller ;
	private GameObject locationAdjustment ;
	
	private Single origNearClip ;
	private Vector3 origLocationPoint ;
	private GameObject aelita ;	
	private GameObject aelitaMerged ;	
	public GameObject dustParticles ;
	public GameObject dustParticlesMirror ;
	public Transform freakyRingParticles ;
	public Transform freakyRingParticlesMirror ;
	public GameObject fallingDust ;
		
	public GameObject powerBridge ;
	public GameObject powerBridgeParticles ;
	public AudioClip powerUpAudio ;
	
	public GameObject diabol ;
	public GameObject vines1 ;
	public GameObject vines2 ;
	public GameObject vines3 ;
	public GameObject vines4 ;
	public GameObject livingLight ;
	
	public Transform targetMusic ;
	
	public Transform cameraWaypoint ;
	public Transform cameraWaypoint2 ;
	public Transform cameraWaypoint3 ;
	public Transform cameraWaypoint4 ;
	public Transform cameraWaypoint5 ;
	public Transform cameraWaypoint6 ;
	public Transform cameraWaypoint7 ;
	
	public Transform playerWaypoint ;
	public Transform aelitaWaypoint ;
	
	public GameObject aelitaLight ;
	
	private bool ringEnergyActivated  = false;
	
	private int codeGoal  = 23;
	
	[HideInInspector]
	public int codeNumber  = 0;
	[HideInInspector]
	public int buttonValue  = 0;
	[HideInInspector]
	public bool buttonPressed  = false;
	
	private Transform greenLight ;
	private Transform redLight ;
	[HideInInspector]
	public bool fadeInGreen  = false;
	[HideInInspector]
	public bool fadeOutGreen  = false;
	[HideInInspector]
	public bool fadeInRed  = false;
	[HideInInspector]
	public bool fadeOutRed  = false;
		
	[HideInInspector]
	public bool ringActivated  = false;
	
	private Transform glowingRing ;
	private Boolean rotateRing  = false;
	public Transform ringFloatWaypoint ;	
	public Transform ringLateralWaypoint ;	
	public Boolean isMoveableRingSegment  = false;
	private Boolean floatUp  = false;
	
	public Transform floatingRingMirror ;	
	
	public void  Start (){
		codeNumber = 0;
		ringActivated = false;
		
		greenLight = transform.Find("greenLight");
		redLight = transform.Find("redLight");
		
		// Paths starting with "/" match only root objects. The coroutine uses these results
		// without null checks, so every named object must exist in the scene.
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");	
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita  = GameObject.Find("/Aelita");
		aelitaMerged  = GameObject.Find("/aelitaMerged");
		// With no leading slash, this matches an object of that name at any depth in the
		// hierarchy.
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");	
		// The vines stay hidden until stage 3 of ActivateBridge reactivates them just before their
		// tangling animations play.
		LPUnityUtilities.SetGameObjectActiveRecursively(vines1, false);
		LPUnityUtilities.SetGameObjectActiveRecursively(vines2, false);
		LPUnityUtilities.SetGameObjectActiveRecursively(vines3, false);
		LPUnityUtilities.SetGameObjectActiveRecursively(vines4, false);
		
		if(goOnLoad)
			StartCoroutine( ActivateBridge(5.0f) );
	}
	
	public Boolean goOnLoad  = false;
	
	public Single minNeededNearClip  = 1;
	/// <summary>
	/// Stays 0 until ActivateBridge assigns the whole values 1 to 4, so the exact comparisons in
	/// LateUpdate are reliable.
	/// </summary>
	private Single stage ;
	
	public void  LateUpdate (){
		if(stage == 1){
		
			// Slerp with t = deltaTime*0.45 moves waypoint2 a fraction of the remaining gap each
			// frame. At 60 fps t is about 0.0075, so it eases toward waypoint3 without quite
			// reaching it, and the camera pans as it follows.
			cameraWaypoint2.transform.position = Vector3.Slerp( cameraWaypoint2.transform.position, cameraWaypoint3.transform.position, Time.deltaTime * 0.45f );
			mcCamera.transform.LookAt( cameraWaypoint2.transform.position );
		}
		
		if(stage == 2){
			mcCamera.transform.LookAt( cameraWaypoint5.transform.position );
			
			// SimpleMove takes a speed in units per second and applies gravity itself, so Aelita
			// walks forward at 0.625 units/s for as long as stage 2 lasts.
			CharacterController controller = (CharacterController)aelita.GetComponent(typeof(CharacterController));
			
			var forward = aelita.transform.TransformDirection(Vector3.forward);
			
			controller.SimpleMove(forward * ( 0.625f ) );
		}
		
		if(stage == 3){
			// Widens by 2 degrees per second, starting from the 40 degrees set for stage 2.
			camera1.camera.fieldOfView += Time.deltaTime * 2;
		}
		
		// Stage 4 lasts until the level loads, about 14 + 5 = 19 seconds. Over that time the field
		// of view grows from 11 to about 30 degrees, and the light range grows by about 19.
		if(stage == 4){
			livingLight.light.range += Time.deltaTime * 1;
			camera1.camera.fieldOfView += Time.deltaTime * 1;
		}
		
		if( isMoveableRingSegment ){
			
			// Clearing the flag after starting the coroutine keeps the cutscene from being started
			// again on the next frame while the segment is still in range.
			if( Vector3.Distance( transform.position, ringLateralWaypoint.transform.position ) < 0.5f ){			
				StartCoroutine( ActivateBridge(0) );
				isMoveableRingSegment = false;
			}
		}
	}
	
	
	/// <summary>
	/// A delayOffset of 0 skips the first wait. Cutscene mode is set before that wait, so it is
	/// already active during the delay.
	/// </summary>
	public IEnumerator ActivateBridge(Single delayOffset){
		
		pauseMenu.SetPlayerIsInCutscene(true, RealtimeUpdateMode.VeryConservative, this );
		
		if(delayOffset != 0)
			yield return new WaitForSeconds(delayOffset);
		
		// Removing the rigidbodies and stopping the blocks' audio leaves the puzzle blocks still
		// and silent; both blocks must be assigned.
		Destroy (ringPuzzleBlock.gameObject.rigidbody);
		Destroy (ringPuzzleBlock2.gameObject.rigidbody);
		
		ringPuzzleBlock.gameObject.audio.Stop();
		ringPuzzleBlock2.gameObject.audio.Stop();
		
		AudioSource.PlayClipAtPoint(powerUpAudio, transform.position);
		
		transform.particleSystem.Play();
		
		// A brief white flash at 0.2 alpha, paired with a 1.5-second camera shake.
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1,1,1,0.2f), 0.2f, 0f);
		
		cameraShake.shakeDuration = 1.5f;
		cameraShake.doShake = true;
		
		
		(targetMusic.GetComponent("playMusic") as playMusic).loopTime = 1;
		(targetMusic.GetComponent("playMusic") as playMusic).fadeOutTime = 2;
		
		yield return new WaitForSeconds(2);
		
		// Each fade to black is followed by a wait at least as long as the fade, so the
		// repositioning that follows happens off screen.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1f, 0f);
		
		yield return new WaitForSeconds(1);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0,24,0);
		
		aelita.transform.rotation = Quaternion.Euler(0,0,0);
		
		(aelita.GetComponent("AI") as AI).enabled = false;
		aelita.animation.CrossFade("Standing");
		
		//Freeze MC
		origLocationPoint = locationAdjustment.transform.localPosition;
		// Keeps x and z but zeroes y. Both this position and the near clip are stored in fields
		// before being overridden.
		locationAdjustment.transform.localPosition = new Vector3(locationAdjustment.transform.localPosition.x, 0, locationAdjustment.transform.localPosition.z);
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = minNeededNearClip;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		// With MasterCamera and MCScroll disabled, zeroing the inner rotation and the scroller
		// depth lets the view be set just by moving and aiming mcCamera.
		rotationObject.transform.localRotation = Quaternion.Euler( Vector3.zero );
		scroller.transform.localPosition = new Vector3(scroller.transform.localPosition.x, scroller.transform.localPosition.y, 0);
		
		mcCamera.transform.position = cameraWaypoint.transform.position;		
		mcCamera.transform.LookAt( cameraWaypoint2.transform.position );
		camera1.camera.fieldOfView = 45;		
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2f, 0f);
		
		yield return new WaitForSeconds(3.0f);
		
		(powerBridgeParticles.GetComponent("ParticleSystem") as ParticleSystem).Play();
		powerBridge.collider.enabled = true;
		diabol.animation.Stop();		
		
		// Waits one frame between stopping and replaying diabol's animation. PingPong makes the
		// reach play back and forth.
		yield return null;
		
		diabol.animation["diabolReaching"].wrapMode = WrapMode.PingPong;
		diabol.animation.Play("diabolReaching");			
		
		// From here LateUpdate pans the camera by sliding waypoint2 toward waypoint3.
		stage = 1;
		
		yield return new WaitForSeconds(1.5f);
		audio.Play();
		
		yield return new WaitForSeconds(7);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 2f, 0f);
		yield return new WaitForSeconds(2);
		
		mcCamera.transform.position = cameraWaypoint4.transform.position;		
		mcCamera.transform.LookAt( cameraWaypoint5.transform.position );
		camera1.camera.fieldOfView = 40;		
		
		aelita.transform.position = aelitaWaypoint.transform.position;
		
		aelita.animation["WalkCycle1"].speed = 1;
		aelita.animation.Play("WalkCycle1");
		diabol.animation.Stop();	
		
		yield return null;
		
		diabol.animation["diabolReaching"].wrapMode = WrapMode.PingPong;
		diabol.animation.Play("diabolReaching");			
		
		// LateUpdate now aims at waypoint5 and walks Aelita forward until stage 3 is set.
		stage = 2;
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2f, 0f);
		yield return new WaitForSeconds(5.5f);
					
		aelita.animation["AelitaAbsorbed"].speed = 1;
		// ClampForever holds the absorbed pose on its last frame instead of looping.
		aelita.animation["AelitaAbsorbed"].wrapMode = WrapMode.ClampForever;
		aelita.animation.CrossFade("AelitaAbsorbed");
		
		yield return new WaitForSeconds(3f);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.75f, 0f);
		yield return new WaitForSeconds(0.75f);
		
		// Places the camera 2.25 above and 1.25 along world -z from Aelita, looking at the point
		// 2.25 above her. For example, with Aelita at (10,0,5), the camera sits at (10,2.25,3.75)
		// and looks at (10,2.25,5).
		mcCamera.transform.position = aelita.transform.position;
		mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, mcCamera.transform.position.y + 2.25f, mcCamera.transform.position.z);
		mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, mcCamera.transform.position.y, mcCamera.transform.position.z - 1.25f);		
		mcCamera.transform.LookAt(aelita.transform.position + new Vector3(0,2.25f, 0));
		
		LPFogRenderSettings.SharedInstance().fogColor = Color.black;
		
		Destroy(powerBridgeParticles.gameObject);
		
		aelitaLight.light.intensity = 0.5f;
		
		stage = 3;
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1f, 0f);
		yield return new WaitForSeconds(1.75f);
		
		// Vines appear together but start tangling 0.4, 0.3 and 0.2 seconds apart, each at an
		// equal or higher speed (1.75, 1.75, 1.85, 2).
		LPUnityUtilities.SetGameObjectActiveRecursively(vines1, true);
		LPUnityUtilities.SetGameObjectActiveRecursively(vines2, true);
		LPUnityUtilities.SetGameObjectActiveRecursively(vines3, true);
		LPUnityUtilities.SetGameObjectActiveRecursively(vines4, true);
		
		vines1.animation["rootsTangling"].speed = 1.75f;
		vines1.animation.Play("rootsTangling");			
		yield return new WaitForSeconds(0.4f);
		vines2.animation["rootsTangling"].speed = 1.75f;
		vines2.animation.Play("rootsTangling");		
		yield return new WaitForSeconds(0.3f);
		vines3.animation["rootsTangling"].speed = 1.85f;
		vines3.animation.Play("rootsTangling");
		yield return new WaitForSeconds(0.2f);
		vines4.animation["rootsTangling"].speed = 2;
		vines4.animation.Play("rootsTangling");
		
		yield return new WaitForSeconds(1.7f);
		
		// A 0.1-second cut to black, then 3.5 seconds held on black before the final shot.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.1f, 0f);
		
		yield return new WaitForSeconds(3.5f);
		
		mcCamera.transform.position = cameraWaypoint6.transform.position;		
		mcCamera.transform.LookAt( cameraWaypoint7.transform.position );
		// A very narrow 11-degree view, which stage 4 then widens each frame.
		camera1.camera.fieldOfView = 11;	
		
		yield return null;
		
		aelitaMerged.animation["AelitaMerged"].speed = 0.5f;
		aelitaMerged.animation.Play("AelitaMerged");
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2.5f, 0f);
		
		stage = 4;
		
		yield return new WaitForSeconds(14f);
		
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 4f, 0f);
		
		yield return new WaitForSeconds(5f);
		
		//Go to Greenland
		
		pauseMenu.SetPlayerIsInCutscene( false, this );
		// Cutscene mode is cleared and SceneWillUnload runs before LoadLevel replaces the scene.
		LPSceneWillStartScript.SceneWillUnload();
		Application.LoadLevel("greenland");
	}
	
	public Transform ringPuzzle ;
	
	/// <summary>
	/// Both blocks are dereferenced in ActivateBridge for their rigidbody and audio, so they must
	/// be assigned.
	/// </summary>
	public Transform ringPuzzleBlock ;
	public Transform ringPuzzleBlock2 ;
	public Transform ringPuzzlePieces ;
}
