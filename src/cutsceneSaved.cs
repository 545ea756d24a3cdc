/*
 * Plays a one-time scripted cutscene when an object named "Player" enters this trigger. A
 * coroutine freezes the player, takes over the camera rig and plays the vine animations. It then
 * steps the stage value through a timed series of camera shots, fades, zooms and force feedback.
 * Each frame, LateUpdate reads event1Active and stage to drift, push or shake the camera for the
 * current shot, and reads fadeMaterials to blend the vine materials. At the end the coroutine
 * restores the saved camera values, re-enables the camera scripts, destroys the trigger collider
 * and hands control back. Start must run first, because it caches the scene objects every later
 * step uses.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class cutsceneSaved : MonoBehaviour {
	private GameObject player;

	private GameObject mcCamera;

	private GameObject camera1;

	private GameObject rotationObject;

	private GameObject scroller;

	private GameObject locationAdjustment;

	/// <summary>
	/// Saved just before the cutscene swaps in minNeededNearClip, and put back during the final
	/// reset.
	/// </summary>
	private float origNearClip;

	/// <summary>
	/// The local position of locationAdjustment before its y is zeroed, restored when the cutscene
	/// ends.
	/// </summary>
	private Vector3 origLocationPoint;

	private GameObject aelita;

	public Transform targetMusic;

	public Transform cameraWaypoint;

	public Transform cameraWaypoint2;

	public Transform cameraWaypoint3;

	public Transform cameraWaypoint4;

	public Transform cameraWaypoint5;

	public Transform cameraWaypoint6;

	public Transform cameraWaypoint7;

	public Transform cameraWaypoint8;

	public Transform cameraWaypoint9;

	public Transform cameraWaypoint10;

	public Transform playerWaypoint;

	public Transform aelitaWaypoint;

	public Transform aelitaWaypointEnd;

	public Transform sun;

	public Transform ensnaringVines;

	public Transform dustParticles1;

	public Transform dustParticles2;

	public Transform dustParticles3;

	public Transform dustParticles4;

	public Transform dustParticles5;

	private float slewSpeed = 1f;

	private float event1Time;

	/// <summary>
	/// Gates the per-stage camera motion in LateUpdate, from shortly after the cutscene starts
	/// until the final fade to black.
	/// </summary>
	private bool event1Active;

	/// <summary>
	/// OnTriggerEnter starts the cutscene only while this is true, and startCutscene clears it.
	/// </summary>
	private bool event1Enabled = true;

	/// <summary>
	/// Only ever set to whole numbers, so the exact == tests in LateUpdate match. Values 0 and 7
	/// have no branch, so the camera holds still for those shots.
	/// </summary>
	private float stage;

	private bool endingNow;

	private Transform lookTarget;

	public Transform newWayPoint;

	/// <summary>
	/// Set together with startTime near the end of the cutscene, and cleared by LateUpdate once the
	/// blend reaches 1.
	/// </summary>
	private bool fadeMaterials;

	private SkinnedMeshRenderer[] rootMeshes;

	/// <summary>
	/// The number of seconds the vine material "_Blend" value takes to go from 0 to 1.
	/// </summary>
	private float duration = 2.25f;

	private float lerp;

	private float startTime;

	public GameObject basicVisor;

	public GameObject reflectiveVisor;

	public float minNeededNearClip = 1f;

	public virtual void Start() {
		// Looks the objects up by absolute hierarchy path, except locationAdjustment, which is
		// found by name anywhere in the scene.
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		AI.curWayPoint = (newWayPoint.gameObject.GetComponent("AutoWayPoint") as AutoWayPoint);
		// Tilts the sun once by -20 degrees about the x axis, relative to its current rotation.
		sun.Rotate(Vector3.right * -20f);
	}

	public virtual void LateUpdate() {
		if (fadeMaterials) {
			// Gathers every SkinnedMeshRenderer under the vines each frame while the fade runs.
			rootMeshes = ensnaringVines.transform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			// Mathf.Lerp clamps its t to 0..1, so 1.125 s after startTime the value is 0.5. From
			// 2.25 s on it is exactly 1, which lets the equality test below end the fade.
			lerp = Mathf.Lerp(0f, 1f, (Time.time - startTime) / duration);
			int i = 0;
			SkinnedMeshRenderer[] array = rootMeshes;
			for ( int j = array.Length; i < j; i = checked(i + 1)) {
				array[i].gameObject.renderer.material.SetFloat("_Blend", lerp);
			}
			if (lerp == 1f) {
				fadeMaterials = false;
			}
		}
		if (event1Active) {
			if (stage == 1f) {
				// The Translate moves the waypoint itself down at 0.2 units per second in its
				// local space, and the rig follows it, so the move persists after the shot.
				cameraWaypoint3.Translate(Vector3.up * Time.deltaTime * -0.2f);
				mcCamera.transform.position = cameraWaypoint3.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
			}
			if (stage == 2f) {
				// Adds a random step of up to 0.25 units per second on each axis every frame. The
				// steps accumulate as a wander rather than snapping back; at 60 fps each frame
				// moves at most about 0.004 units per axis.
				float x = mcCamera.transform.position.x + UnityEngine.Random.Range(-0.25f, 0.25f) * Time.deltaTime;
				Vector3 position = mcCamera.transform.position;
				position.x = x;
				mcCamera.transform.position = position;
				float y = mcCamera.transform.position.y + UnityEngine.Random.Range(-0.25f, 0.25f) * Time.deltaTime;
				position = mcCamera.transform.position;
				position.y = y;
				mcCamera.transform.position = position;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
			}
			if (stage == 3f) {
				// The same accumulating wander as stage 2, at a fifth of the size.
				float x = mcCamera.transform.position.x + UnityEngine.Random.Range(-0.05f, 0.05f) * Time.deltaTime;
				Vector3 position = mcCamera.transform.position;
				position.x = x;
				mcCamera.transform.position = position;
				float y = mcCamera.transform.position.y + UnityEngine.Random.Range(-0.05f, 0.05f) * Time.deltaTime;
				position = mcCamera.transform.position;
				position.y = y;
				mcCamera.transform.position = position;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
			}
			if (stage == 4f) {
				// Pushes waypoint7 forward at 0.2 units per second and aims slightly above
				// waypoint5.
				cameraWaypoint7.Translate(Vector3.forward * Time.deltaTime * 0.2f);
				mcCamera.transform.position = cameraWaypoint7.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint5.transform.position + Vector3.up * 0.25f);
			}
			if (stage == 5f) {
				// Only re-aims the camera, keeping it on a point 1.55 units above Aelita while she
				// moves.
				mcCamera.transform.LookAt(aelita.transform.position + Vector3.up * 1.55f + Vector3.forward * 0.06f);
			}
			if (stage == 6f) {
				// A slow 0.1 units-per-second push forward while watching waypoint9.
				cameraWaypoint8.Translate(Vector3.forward * Time.deltaTime * 0.1f);
				mcCamera.transform.position = cameraWaypoint8.transform.position;
				mcCamera.transform.LookAt(cameraWaypoint9.transform.position);
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player" && event1Enabled) {
			StartCoroutine_Auto(startCutscene());
		}
	}

	/// <summary>
	/// Timed sequence: each shot places mcCamera, aims it, and then sets stage so LateUpdate
	/// continues the motion from that starting pose.
	/// </summary>
	public virtual IEnumerator startCutscene() {
		pauseMenu.SetPlayerIsInCutscene(true, realTimeReflections.DefaultRealtimeUpdateMode(), this);
		// Fades to black over 0.5 s. The 0.6 s wait lets the setup below happen behind a black
		// screen.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0f);
		yield return new WaitForSeconds(0.6f);
		realTimeReflections.realtimeUpdateMode = RealtimeUpdateMode.RealtimeFull;
		event1Active = true;
		event1Enabled = false;
		event1Time = Time.time;
		LPUnityUtilities.SetGameObjectActive(basicVisor, false);
		LPUnityUtilities.SetGameObjectActive(reflectiveVisor, true);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		GameObject.Find("BootDust").particleEmitter.emit = false;
		// The 270-degree yaw here is matched by the rig's yaw at the end of the cutscene.
		player.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
		player.transform.position = ensnaringVines.transform.position;
		ensnaringVines.animation["Ensnare"].wrapMode = WrapMode.ClampForever;
		ensnaringVines.animation["Ensnare"].speed = 1.3f;
		ensnaringVines.animation.Play("Ensnare");
		player.animation["Ensnared"].wrapMode = WrapMode.ClampForever;
		player.animation["Ensnared"].speed = 1.3f;
		player.animation.Play("Ensnared");
		aelita.transform.position = aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		origLocationPoint = locationAdjustment.transform.localPosition;
		// Zeroes only the y of the offset, after the original has been saved above for the reset.
		Vector3 localPosition = locationAdjustment.transform.localPosition;
		localPosition.y = 0f;
		locationAdjustment.transform.localPosition = localPosition;
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = minNeededNearClip;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		// Clears the rotation point and the scroller's z offset, along with the y offset above,
		// with MasterCamera and MCScroll switched off, so the view follows where mcCamera is
		// placed.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Vector3 scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = 0f;
		scroller.transform.localPosition = scrollerPosition;
		mcCamera.transform.position = cameraWaypoint.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		dustParticles1.particleSystem.Play();
		// Removes any root object named FadeInOut left by the previous fade before starting the
		// fade-in. The same pattern repeats before later fades.
		if (GameObject.Find("/FadeInOut")) {
			UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
		}
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0f);
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Constant, 0.1f, 0f, 0.6f);
		yield return new WaitForSeconds(0.5f);
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Constant, 0.3f, 0f, 1f);
		// Plays the attached AudioSource only if one exists.
		if (audio) {
			audio.Play();
		}
		yield return new WaitForSeconds(1.5f);
		mcCamera.transform.position = cameraWaypoint3.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		stage = 1f;
		yield return new WaitForSeconds(1.75f);
		dustParticles2.particleSystem.Play();
		dustParticles4.particleSystem.Play();
		yield return new WaitForSeconds(0.5f);
		dustParticles3.particleSystem.Play();
		dustParticles5.particleSystem.Play();
		mcCamera.transform.position = cameraWaypoint4.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		stage = 2f;
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Constant, 0.8f, 0f, 1.5f);
		yield return new WaitForSeconds(1.2f);
		// A quick 0.1 s fade to black, then a cut to the waypoint6 shot 1.5 s later.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.1f, 0f);
		yield return new WaitForSeconds(1.5f);
		if (GameObject.Find("/FadeInOut")) {
			UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
		}
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0f);
		mcCamera.transform.position = cameraWaypoint6.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		stage = 3f;
		yield return new WaitForSeconds(2.5f);
		mcCamera.transform.position = cameraWaypoint7.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position + Vector3.up * 0.25f);
		// Narrows the field of view for a zoomed shot. Later steps keep halving it, from 20 to 10,
		// 5 and 2.5, with faint white flashes at alpha 0.2 between the steps.
		camera1.camera.fieldOfView = 25f;
		stage = 4f;
		yield return new WaitForSeconds(2.2f);
		(aelita.GetComponent("AI") as AI).Walk();
		yield return new WaitForSeconds(0.1f);
		mcCamera.transform.position = cameraWaypoint5.transform.position;
		mcCamera.transform.LookAt(aelita.transform.position + Vector3.up * 1.55f);
		camera1.camera.fieldOfView = 20f;
		stage = 5f;
		yield return new WaitForSeconds(1.4f);
		camera1.camera.fieldOfView = 10f;
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);
		yield return new WaitForSeconds(0.1f);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.5f);
		camera1.camera.fieldOfView = 5f;
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);
		yield return new WaitForSeconds(0.1f);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.4f);
		camera1.camera.fieldOfView = 2.5f;
		dustParticles2.particleSystem.Play();
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.07f, 0f);
		yield return new WaitForSeconds(0.3f);
		FadeInOrOut.FadeAndLoadLevel(false, new Color(1f, 1f, 1f, 0.2f), 0.2f, 0f);
		yield return new WaitForSeconds(0.2f);
		// Moves Aelita straight onto the vines and turns her to the player's 270-degree yaw for
		// the rescue animation.
		aelita.transform.position = ensnaringVines.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
		aelita.GetComponent<AI>().Stop();
		aelita.animation["AelitaSavingAstronaut"].wrapMode = WrapMode.ClampForever;
		aelita.animation.Play("AelitaSavingAstronaut");
		yield return new WaitForSeconds(0.3f);
		if (GameObject.Find("/FadeInOut")) {
			UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
		}
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 1f, 0f);
		mcCamera.transform.position = cameraWaypoint8.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint9.transform.position);
		camera1.camera.fieldOfView = 60f;
		stage = 6f;
		yield return new WaitForSeconds(3f);
		// Cuts back to the small-shake stage 3 shot while the vines react.
		mcCamera.transform.position = cameraWaypoint6.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
		stage = 3f;
		yield return new WaitForSeconds(3f);
		// Starts the 2.25 s vine material blend, which finishes during the next 2.6 s of waits.
		startTime = Time.time;
		fadeMaterials = true;
		yield return new WaitForSeconds(2f);
		dustParticles2.particleSystem.Play();
		dustParticles3.particleSystem.Play();
		dustParticles4.particleSystem.Play();
		dustParticles5.particleSystem.Play();
		yield return new WaitForSeconds(0.6f);
		dustParticles2.particleSystem.Stop();
		dustParticles3.particleSystem.Stop();
		dustParticles4.particleSystem.Stop();
		dustParticles5.particleSystem.Stop();
		mcCamera.transform.position = cameraWaypoint10.transform.position;
		mcCamera.transform.LookAt(cameraWaypoint9.transform.position);
		player.animation["AstronautVinesDropped"].wrapMode = WrapMode.ClampForever;
		player.animation["AstronautVinesDropped"].speed = 0.9f;
		player.animation.Play("AstronautVinesDropped");
		// Stage 7 has no LateUpdate branch, so this last shot stays fixed.
		stage = 7f;
		camera1.camera.fieldOfView = 40f;
		yield return new WaitForSeconds(1f);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1f, 0f);
		yield return new WaitForSeconds(2f);
		camera1.camera.fieldOfView = 60f;
		// Stops the per-frame camera motion before the rig is moved back to gameplay.
		event1Active = false;
		aelita.transform.position = aelitaWaypointEnd.transform.position;
		(aelita.GetComponent("AI") as AI).Stand();
		if (GameObject.Find("/FadeInOut")) {
			UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
		}
		mcCamera.transform.position = player.transform.position;
		// Yaw 270 matches the rotation given to the player at the start, so the restored camera
		// sits behind the player's facing.
		mcCamera.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
		camera1.camera.fieldOfView = 60f;
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		Vector3 resetScrollerPosition = scroller.transform.localPosition;
		// Sets the scroller's z to a fixed -5 rather than a saved value.
		resetScrollerPosition.z = -5f;
		scroller.transform.localPosition = resetScrollerPosition;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8f;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		LPUnityUtilities.SetGameObjectActive(basicVisor, true);
		LPUnityUtilities.SetGameObjectActive(reflectiveVisor, false);
		// Destroying this trigger's collider keeps OnTriggerEnter from firing again.
		UnityEngine.Object.Destroy(collider);
		UnityEngine.Object.Destroy(dustParticles2.gameObject);
		UnityEngine.Object.Destroy(dustParticles3.gameObject);
		UnityEngine.Object.Destroy(dustParticles4.gameObject);
		UnityEngine.Object.Destroy(dustParticles5.gameObject);
		player.animation.Play("Standing");
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0f);
		// Puts the reflection update mode back to the default it was switched from at the start.
		realTimeReflections.realtimeUpdateMode = realTimeReflections.DefaultRealtimeUpdateMode();
		yield return new WaitForSeconds(1.5f);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		// Control returns to the player on the line above, and the cutscene flag is cleared on the
		// next line, after the 1.5 s fade-in.
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.5f, 0f);
		pauseMenu.SetPlayerIsInCutscene(false, this);
		yield return new WaitForSeconds(5f);
	}
}
