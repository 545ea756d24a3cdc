/*
 * Plays a scripted cutscene once, started either when an object named Player enters this trigger
 * or at Start when goAtLevelBegin is set. The goIncognita coroutine runs the timeline: it freezes
 * the player, takes over the camera rig, cuts between waypoints behind fade calls, and triggers
 * dust, animations, root pikes and falling rocks. It then restores the camera and controller state
 * and hands control back. Per-frame motion between cuts lives in Update, which reads the stage
 * field the coroutine sets; values 1 to 4 move objects and any other value does nothing. Camera
 * settings changed at the start are saved in fields and restored at the end, and the component
 * destroys itself when finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class enterTerraIncognita : MonoBehaviour
{
	/// <summary>
	/// When set, skips the opening audio and its 34.7 second wait, so the visual sequence begins at
	/// once.
	/// </summary>
	public bool quickTest;
	public Light priSunDusk;
	public Light secSunDusk;
	/// <summary>
	/// Starts the cutscene from Start instead of waiting for the trigger.
	/// </summary>
	public bool goAtLevelBegin=false;
	/// <summary>
	/// At the end, the player is moved to playerWaypoint only when this is true; the final rotation
	/// is applied either way.
	/// </summary>
	public bool moveToStart=true;
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;

	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	
	/// <summary>
	/// Both are saved in goIncognita before being overridden and written back just before the
	/// camera rig scripts are re-enabled.
	/// </summary>
	private float origNearClip;
	private Vector3 origLocationPoint;
	
	private GameObject aelita;
	public GameObject diabol;
	public Transform targetMusic;
	
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform cameraWaypoint7;
	public Transform playerWaypoint;
	public Transform playerWaypointDiabol;
	public Transform aelitaWaypoint;
	
	public GameObject supplyModule;
	public Transform diabolDust;
	public Transform caveInDust;
	
	public Transform[] rootBlastPikes;
	public Transform caveInRocksGroup;
	
	public Transform playerFallingLocation;
	public Transform fallingRockTarget;
		
	private float slewSpeed=1;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	/// <summary>
	/// Phase selector read by Update and set only by goIncognita, to values 1 through 5. It stays 0
	/// until the cutscene runs, so Update does nothing before then or after stage 5.
	/// </summary>
	private float stage;
	private bool endingNow;

	private Transform lookTarget;

	/// <summary>
	/// Near clip plane used while the cutscene shots are active.
	/// </summary>
	public float minNeededNearClip = 1f;

	/// <summary>
	/// Running count shown in each marker log, so markers read 1, 2, 3 and so on in the order they
	/// are reached.
	/// </summary>
	private int markersLogged;
	public bool pauseOnMarkerLog;
	
	/// <summary>
	/// Rig parts are looked up by absolute hierarchy path and must exist there. Only
	/// locationAdjustment is found by its bare name.
	/// </summary>
	void Start () 
	{
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");

		if(goAtLevelBegin)
			StartCoroutine(goIncognita());
	}
	
	/// <summary>
	/// Adds continuous motion between the coroutine's cuts. Each amount is scaled by
	/// Time.deltaTime, so speeds are per second regardless of frame rate.
	/// </summary>
	void Update () 
	{
		if(stage==1)
		{
			// Stage 1 pushes the module along its own forward axis at 6 units per second while the
			// rig slides down world x at 0.3 units per second. Stage 1 lasts about 0.45 s (three
			// 0.05 s waits plus 0.3 s), so the rig moves roughly 0.135 units.
			supplyModule.transform.Translate(Vector3.forward * Time.deltaTime * 6,Space.Self);
			
			var cameraX = mcCamera.transform.position.x - 0.3f * Time.deltaTime;
			var cameraPos = mcCamera.transform.position;
			cameraPos.x = cameraX;
			mcCamera.transform.position = cameraPos;
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		}
		
		if(stage==2)
		{		
			// Stage 2 rolls the module 10 degrees per second and nudges it by a random step each
			// frame: up to 0.4 per second on x and z, and 0.2 on y. At 60 fps that is at most
			// about 0.0067 units per axis per frame.
			supplyModule.transform.Rotate(Vector3.forward * Time.deltaTime * (10), Space.Self);
			
			var newModuleX = supplyModule.transform.position.x + Random.Range(-0.4f,0.4f) * Time.deltaTime;
			var newModulePos = supplyModule.transform.position;
			newModulePos.x = newModuleX;
			supplyModule.transform.position = newModulePos;
			
			var newModuleY = supplyModule.transform.position.y + Random.Range(-0.2f,0.2f) * Time.deltaTime;
			var newModulePos2 = supplyModule.transform.position;
			newModulePos2.y = newModuleY;
			supplyModule.transform.position = newModulePos2;
			
			var newModuleZ = supplyModule.transform.position.z + Random.Range(-0.4f,0.4f) * Time.deltaTime;
			var newModulePos3 = supplyModule.transform.position;
			newModulePos3.z = newModuleZ;
			supplyModule.transform.position = newModulePos3;
			
			var newCameraX = mcCamera.transform.position.x - 0.3f * Time.deltaTime;
			var newCameraPos = mcCamera.transform.position;
			newCameraPos.x = newCameraX;
			mcCamera.transform.position = newCameraPos;
			
			// The look target itself wanders up to 0.6 per second on each axis, so the LookAt
			// below shakes the camera. The waypoint keeps its drifted position until goIncognita
			// overwrites it with cameraWaypoint6.
			var rndCameraX = cameraWaypoint2.transform.position.x + Random.Range(-0.6f,0.6f) * Time.deltaTime;
			var rndCameraPos = cameraWaypoint2.transform.position;
			rndCameraPos.x = rndCameraX;
			cameraWaypoint2.transform.position = rndCameraPos;
			
			var rndCameraY = cameraWaypoint2.transform.position.y + Random.Range(-0.6f,0.6f) * Time.deltaTime;
			var rndCameraPos2 = cameraWaypoint2.transform.position;
			rndCameraPos2.y = rndCameraY;
			cameraWaypoint2.transform.position = rndCameraPos2;
		
			var rndCameraZ = cameraWaypoint2.transform.position.z + Random.Range(-0.6f,0.6f) * Time.deltaTime;
			var rndCameraPos3 = cameraWaypoint2.transform.position;
			rndCameraPos3.z = rndCameraZ;
			cameraWaypoint2.transform.position = rndCameraPos3;
			
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		}
		
		if(stage==3)
		{
			// Stage 3 tumbles the module, rolling at 10 and yawing at 4 degrees per second, and
			// backs it off at 0.12 units per second.
			supplyModule.transform.Rotate(Vector3.forward * Time.deltaTime * (10), Space.Self);
			supplyModule.transform.Rotate(Vector3.up * Time.deltaTime * (4), Space.Self);
			
			supplyModule.transform.Translate(Vector3.forward * Time.deltaTime * -0.12f,Space.Self);
			
			// SimpleMove applies gravity and moves the player forward at 0.25 units per second,
			// alongside the Jog1 animation slowed to 0.1 before stage 3 begins.
			CharacterController controller = (CharacterController)player.GetComponent(typeof(CharacterController));
			Vector3 forward = player.transform.TransformDirection(Vector3.forward);
			controller.SimpleMove(forward * 0.25f);
			
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		} 
		
		// Stage 4 keeps the camera on the falling rock target. Stage 5 has no block here, so all
		// per-frame motion stops.
		if(stage == 4)
			mcCamera.transform.LookAt(fallingRockTarget.transform.position);
	}
	
	/// <summary>
	/// The collider is turned off first, so the trigger cannot fire again and start a second copy
	/// of the coroutine.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		if(other.gameObject.name == "Player")
		{
			gameObject.transform.gameObject.collider.enabled = false;
			StartCoroutine(goIncognita());
		}
	}

	/// <summary>
	/// With pauseOnMarkerLog set, Debug.Break pauses the editor at each marker so each step of the
	/// sequence can be inspected.
	/// </summary>
	void LogMarker()
	{
		markersLogged++;
		
		Debug.Log("Incognita Cutscene mark " + markersLogged);
		
		if(pauseOnMarkerLog)
			Debug.Break();
	}

	// CUTSCENE SEQUENCE - Play the cutscene (start, middle, end)========================================
	IEnumerator goIncognita()
	{
		// Paired with the false call near the end, so the cutscene flag stays set for the whole
		// coroutine.
		pauseMenu.SetPlayerIsInCutscene(true,this);
		
		(player.GetComponent("oxygenLevels") as oxygenLevels).passOutTime = (player.GetComponent("oxygenLevels") as oxygenLevels).passOutTime + 200;
		StartCoroutine((player.GetComponent("oxygenLevels") as oxygenLevels).stopBreathing());
	
		// The 34.7 second wait lets the audio clip play before the first fade call.
		if(!quickTest)
		{
			GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(34.7f);
		}

		FadeInOrOut.FadeAndLoadLevel(false,Color.black,3,0);
		LogMarker();
		
		// The repositioning below starts only after this 3 second wait, the same figure passed to
		// the fade call above.
		yield return new WaitForSeconds(3);
			
		(player.GetComponent("oxygenLevels") as oxygenLevels).lowOxStop = true;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).staggering = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		
		player.animation.Play("Standing");
		player.transform.position = playerWaypointDiabol.transform.position;
		player.transform.rotation = Quaternion.Euler(0,24f,0);
		
		aelita.transform.position = aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0,35f,0);
		aelita.animation["AelitaKneeling1Loop"].speed = 0.1f;
		aelita.animation.Play("AelitaKneeling1Loop");

		// The original offset is stored before its y is zeroed, and it is written back near the
		// end of the sequence.
		origLocationPoint = locationAdjustment.transform.localPosition;
		Vector3 newLocationPoint = locationAdjustment.transform.localPosition;
		newLocationPoint.y = 0; 
		locationAdjustment.transform.localPosition = newLocationPoint;
			
		// This must be read before the override. Reading it afterwards would save
		// minNeededNearClip, and the final restore would not return the original value.
		origNearClip = camera1.GetComponent<Camera>().nearClipPlane;
		camera1.GetComponent<Camera>().nearClipPlane = minNeededNearClip;
		
		// MasterCamera and MCScroll are disabled just below, so the rig stays where the cutscene
		// puts it. They are re-enabled at the end with hRotation, vRotation and preferredDistance
		// reset.
		mcCamera.transform.position = cameraWaypoint.transform.position;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
			
		// Zeroing the rotation point and the scroller's z makes the camera view follow the rig
		// root's position and LookAt.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
		Vector3 newScrollPoint = scroller.transform.localPosition;
		newScrollPoint.z = 0; 
		scroller.transform.localPosition = newScrollPoint;		
		
		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);	
			
		camera1.GetComponent<Camera>().fieldOfView = 25f;	
			
		yield return null;
		
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 3;
		
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,0.1f,0);

		yield return null;
		
		// From here Update drives stage 1 motion, while the same translucent white fade call is
		// repeated three times, 0.05 s apart.
		stage =1;
		FadeInOrOut.FadeAndLoadLevel(true,new Color(1,1,1,0.2f),0.07f,0);
		yield return new WaitForSeconds(0.05f);
		FadeInOrOut.FadeAndLoadLevel(true,new Color(1,1,1,0.2f),0.07f,0);
		yield return new WaitForSeconds(0.05f);
		FadeInOrOut.FadeAndLoadLevel(true,new Color(1,1,1,0.2f),0.07f,0);
		yield return new WaitForSeconds(0.05f);
		yield return new WaitForSeconds(0.3f);
		
		stage =2;
		
		LogMarker();
			
		yield return new WaitForSeconds(2.5f);
		
		// Collected once; the same array is reused later to switch these emitters off.
		Component[] dustEmitters;
		dustEmitters = diabolDust.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (Component emitter in dustEmitters)
		{
			emitter.gameObject.particleEmitter.emit = true;
		}

		// Plays diabolRise at 0.6 speed; the 7 second wait below covers this shot.
		diabol.animation["diabolRise"].speed = 0.6f;
		diabol.animation.Play("diabolRise");
		
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Space,0,0.3f,7);
		LogMarker();
			
		yield return new WaitForSeconds(7f);

		FadeInOrOut.FadeAndLoadLevel(false,Color.black,1,0);
		
		LogMarker();
			
		yield return new WaitForSeconds(1f);

		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1,0);
		
		// Cuts to the next shot. Moving cameraWaypoint2 onto cameraWaypoint6 gives stage 3 a new
		// look target and discards the drift accumulated in stage 2.
		mcCamera.transform.position = cameraWaypoint5.transform.position;

		camera1.GetComponent<Camera>().fieldOfView = 35f;

		cameraWaypoint2.transform.position = cameraWaypoint6.transform.position;
		
		player.transform.rotation = Quaternion.Euler(0,232f,0);	
		
		// Saved before Jog1 is slowed to 0.1, and written back after stage 5 begins.
		var savedAnimSpeed = player.animation["Jog1"].speed;
		
		player.animation["Jog1"].speed = 0.1f;
		player.animation.Play("Jog1");
		
		stage =3;
		
		aelita.transform.Find("breathingSound").audio.Stop();
		
		aelita.animation["AelitaPlateau"].speed = 0.2f;
		aelita.animation.Play("AelitaPlateau");
		// Set through the type, so every rootBlast reads the same value: 3 for this shot, then 0
		// and 1 at the next two cuts.
		rootBlast.vibrationFeedbackScalar = 3;
		
		// Sets activate on each entry of rootBlastPikes; every entry must carry a rootBlast
		// component.
		for(var i=0;i<rootBlastPikes.Length;i++)
			(rootBlastPikes[i].GetComponent("rootBlast") as rootBlast).activate = true;		

		LogMarker();
			
		yield return new WaitForSeconds(6f);
		FadeInOrOut.FadeAndLoadLevel(false,Color.black,1,0);
				
		LogMarker();
			
		yield return new WaitForSeconds(1f);

		rootBlast.vibrationFeedbackScalar = 0;
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1,0);
		
		mcCamera.transform.position = cameraWaypoint3.transform.position;	
		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
			
		camera1.GetComponent<Camera>().fieldOfView = (50);
		
		LogMarker();
			
		yield return new WaitForSeconds(5);
		FadeInOrOut.FadeAndLoadLevel(false,Color.black,1,0);
				
		LogMarker();
			
		yield return new WaitForSeconds(1f);
		
		rootBlast.vibrationFeedbackScalar = 1;
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,1,0);
		
		mcCamera.transform.position = cameraWaypoint4.transform.position;
		camera1.GetComponent<Camera>().fieldOfView = (35);
		
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).simpleTweakMode = false;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).objectFocus = supplyModule.transform;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize = 0;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).foregroundBlurExtrude = 40;

		mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
				
		LogMarker();
			
		yield return new WaitForSeconds(1f);
		
		// One second into this shot, the Diabol dust is switched off and the cave-in dust starts.
		foreach (Component emitter2 in dustEmitters)
		{
			emitter2.gameObject.particleEmitter.emit = false;
		}
		Component[] caveInDustEmitters;
		caveInDustEmitters = caveInDust.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (Component emitter3 in caveInDustEmitters)
		{
			emitter3.gameObject.particleEmitter.emit = true;
		}	
		
		LogMarker();
			
		yield return new WaitForSeconds(2f);
		
		FadeInOrOut.FadeAndLoadLevel(false,Color.black,1,0);
				
		LogMarker();
			
		yield return new WaitForSeconds(1f);
		
		foreach (Component emitter4 in dustEmitters)
		{
			emitter4.gameObject.particleEmitter.emit = false;
		}
		
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Space,0.6f,0,3);
		
		FadeInOrOut.FadeAndLoadLevel(true,Color.black,0.5f,0);
		
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
		
		// Every child of caveInRocksGroup must have a Rigidbody. Each gets gravity, a downward
		// push of 600 and a random torque of 30 to 60 on each axis, so the rocks tumble
		// differently.
		for(var i2=0;i2<caveInRocksGroup.transform.childCount;i2++)
		{
			var rock = caveInRocksGroup.transform.GetChild(i2);	
			rock.gameObject.rigidbody.useGravity = true;
			rock.gameObject.rigidbody.AddForce(Vector3.down * 600);
			rock.gameObject.rigidbody.AddTorque(Random.Range(30.0f,60.0f),Random.Range(30.0f,60.0f),Random.Range(30.0f,60.0f));
		}
		
		// The player plays AstronautRunAndFall at 0.75 speed from the fall location, while stage 4
		// makes Update aim the camera at fallingRockTarget.
		player.transform.position = playerFallingLocation.transform.position;
		player.transform.rotation = Quaternion.Euler(0,260f,0);
		player.animation["AstronautRunAndFall"].speed = 0.75f;
		player.animation.Play("AstronautRunAndFall");
		
		stage = 4;
		
		// Waits one frame before cutting the camera to cameraWaypoint7.
		yield return null;
		
		mcCamera.transform.position = cameraWaypoint7.transform.position;
		
		mcCamera.transform.LookAt(fallingRockTarget.transform.position);
				
		LogMarker();
		
		yield return new WaitForSeconds(2f);
		
		FadeInOrOut.FadeAndLoadLevel(false,Color.black,2,0);
		
		LogMarker();
			
		yield return new WaitForSeconds(3f);
		
		// Stage 5 stops all Update motion before the rocks and module are destroyed, so Update
		// never touches the destroyed supplyModule.
		stage =5;
		
		player.animation.Play("Standing");
		
		Destroy(caveInRocksGroup.gameObject);
		
		Destroy(supplyModule);
		
		priSunDusk.light.enabled = false;
		secSunDusk.light.enabled = false;
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).dustEnabled = false;
		// The controller's movement fields are zeroed and its state set to Idle, so no speed, fall
		// or slide from the cutscene carries over when the player is unfrozen.
		CharacterController controllerNew = (CharacterController)player.gameObject.GetComponent(typeof(CharacterController));
		controllerNew.SimpleMove(Vector3.zero);
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).slideTimeout = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController)._characterState = CharacterState.Idle;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkTimeStart = Time.time;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).movement = Vector3.zero;
		
		if(moveToStart)
			player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0,188f,0);
		
		player.animation["Jog1"].speed = savedAnimSpeed;
		
		LogMarker();
				
		yield return new WaitForSeconds(2f);
		
		// The rig is placed on the player and yawed to 199 degrees, while the player faces 188.
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0,199,0);
		camera1.GetComponent<Camera>().fieldOfView = 60f;
		
		// The values captured at the start are restored before the camera scripts resume control.
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.GetComponent<Camera>().nearClipPlane = origNearClip;

		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8;
		
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		
		FadeInOrOut.FadeAndLoadLevel(true,Color.white,3,0);
			
		LogMarker();
			
		
		yield return new WaitForSeconds(3f);
		
		LogMarker();
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
	
		// This is cleared only after Frozen is released, so the cutscene flag covers the whole
		// sequence.
		pauseMenu.SetPlayerIsInCutscene(false,this);
		
		// Removes only this component, so no further Update or trigger calls come from it.
		Destroy(this);
	}
}
