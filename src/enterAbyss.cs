/*
 * Runs a one-time fall-and-revive cutscene, triggered at level start or when an object named
 * "Player" enters this trigger. The coroutine goAbyss freezes the player, tumbles the parent
 * object away with physics and takes over the camera rig. It then fades, moves the player and
 * other characters, and finally hands control back. Update reads the shared stage field that
 * goAbyss sets: stage 1 aims the rig at the player and stage 2 dollies it along a waypoint. Start
 * caches the rig objects, so it must run before goAbyss, and the component removes itself when
 * done.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enterAbyss : MonoBehaviour {

	public Light priSunDusk;
	public Light secSunDusk;

	/// <summary>
	/// When true, Start launches the sequence at once, without waiting for the trigger.
	/// </summary>
	public bool goAtLevelBegin = false;
	/// <summary>
	/// When false, the player is revived wherever it landed instead of at playerWaypoint.
	/// </summary>
	public bool moveToStart = true;
	
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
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
	public Transform aelitaWaypoint;
	public Transform deathZone;
	public Transform revivingMist;

	/// <summary>
	/// Near clip plane forced onto MC.Camera during the cutscene; the previous value is kept in
	/// origNearClip and put back in stage 3.
	/// </summary>
	public float minNeededNearClip = 1.0f;

	private float slewSpeed = 1.0f;
	private float event1Time;
	private bool event1Active = false;
	private bool event1Enabled = true;

	/// <summary>
	/// Cutscene phase: 0 before start, 1 while the rig watches the player fall, 2 during the revive
	/// dolly, 3 after control is restored; Update acts only on 1 and 2.
	/// </summary>
	private float stage = 0;

	private bool endingNow = false;

	private Transform lookTarget;
	
	// Use this for initialization
	public virtual void Start () {
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		aelita = GameObject.Find("/Aelita");
		// Unlike the lookups above, this one uses a bare name rather than a full path.
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		
		//to automatically start the abyss sequence
		if(goAtLevelBegin)
			StartCoroutine(goAbyss());
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(stage == 1)
			mcCamera.transform.LookAt(player.transform.position);
		// The rig's local height is re-zeroed every frame while the camera follows the moving
		// waypoint.
		if(stage == 2){
			Vector3 adjustedPosition = locationAdjustment.transform.localPosition;
			adjustedPosition.y = 0;
			locationAdjustment.transform.localPosition = adjustedPosition;
			// The waypoint itself drifts backward at 0.3 units per second in its own space, so the
			// ten-second wait in stage 2 moves it about 3 units; the rig copies its position and
			// keeps facing cameraWaypoint2.
			cameraWaypoint.transform.Translate(Vector3.back * Time.deltaTime * .3f);
			mcCamera.transform.position = cameraWaypoint.transform.position;
			mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
		}
	}

	public virtual void OnTriggerEnter( Collider other  ){
		if(other.gameObject.name == "Player"){
			// Disabling the collider stops a second entry from starting goAbyss again.
			this.transform.gameObject.collider.enabled = false;
			StartCoroutine(goAbyss());
		}
	}


	public virtual IEnumerator  goAbyss (){
		
		// Marks the cutscene as active with this component as owner; the same owner clears it just
		// before the component is destroyed.
		pauseMenu.SetPlayerIsInCutscene(true, this);
		player.GetComponent<LPThirdPersonController>().PreventDeathByFall();
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.CrossFade("AstronautFallingLoop");

		Destroy(deathZone.gameObject);

		// The parent gets a new Rigidbody and is pushed down, back and spun; the body is removed
		// again once the player is repositioned.
		this.transform.parent.transform.gameObject.AddComponent(typeof(Rigidbody));
		this.transform.parent.transform.gameObject.rigidbody.AddForce(Vector3.down*1500);
		this.transform.parent.transform.gameObject.rigidbody.AddForce(Vector3.back*500);
		this.transform.parent.transform.gameObject.rigidbody.AddTorque(100,100,100);

		// Saved so the rig's offset can be put back in stage 3.
		origLocationPoint = locationAdjustment.transform.localPosition;
		Vector3 adjustedPosition = locationAdjustment.transform.localPosition;
		adjustedPosition.y = 0;
		locationAdjustment.transform.localPosition = adjustedPosition;
		origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = minNeededNearClip;

		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		// With MasterCamera and MCScroll disabled, the rotation point and scroller are reset so
		// the camera sits at the rig's origin.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Vector3 scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = 0;
		scroller.transform.localPosition = scrollerPosition;

		stage = 1;

		// Two seconds of stage 1, with Update keeping the rig aimed at the falling player.
		yield return new WaitForSeconds(2);

		FadeInOrOut.FadeAndLoadLevel(false,Color.white,2,0);
		// Every ParticleSystem under revivingMist is started.
		Component[] mistParticleSystems = revivingMist.gameObject.GetComponentsInChildren(typeof(ParticleSystem));
		foreach(Component mistParticles in mistParticleSystems){
			(mistParticles.gameObject.GetComponent("ParticleSystem") as ParticleSystem).Play();
		}
		
		yield return new WaitForSeconds(2);

		this.audio.Play();

		yield return new WaitForSeconds(1);

		// A zero move and a one-frame wait let the CharacterController settle before its
		// controller state is cleared below.
		CharacterController controller = (CharacterController)player.gameObject.GetComponent(typeof(CharacterController));
		controller.SimpleMove(Vector3.zero);
		yield return null;
		
		// Inputs and every motion field are zeroed so no speed or slide from the fall carries into
		// the revive.
		LPInputManager.ResetInputAxes();
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).slideTimeout = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController)._characterState = CharacterState.Idle;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).stumbleBackwards = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkTimeStart = Time.time;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).movement = Vector3.zero;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).collisionFlags = controller.Move(Vector3.zero);
		(player.GetComponent("characterDamage") as characterDamage).enabled = false;
		yield return null;


		if(moveToStart)
			player.transform.position = playerWaypoint.transform.position;
		yield return null;
		// Facing is reset whether or not the player was moved to playerWaypoint.
		player.transform.rotation = Quaternion.Euler(0,0,0);
		aelita.transform.position = aelitaWaypoint.transform.position;
		aelita.transform.rotation = Quaternion.Euler(0,27.5f,0);
		// The crouch clip plays at a tenth of normal speed.
		aelita.animation["AelitaCrouching"].speed = .1f;
		aelita.animation.Play("AelitaCrouching");
		diabol.animation["diabolReaching"].speed = 1.0f;
		diabol.animation["diabolReaching"].wrapMode = WrapMode.Once;
		diabol.animation.Play("diabolReaching");

		mcCamera.transform.position = cameraWaypoint.transform.position;
		
		player.animation["AstronautRevived"].wrapMode = WrapMode.ClampForever;
		player.animation["AstronautRevived"].speed = 1.0f;
		player.animation.Play("AstronautRevived");

		// Removes the Rigidbody added at the start of the sequence, stopping the parent's tumble.
		Destroy(this.transform.parent.transform.gameObject.rigidbody);

		stage = 2;

		yield return null;

		// Fade back in over 1.5 seconds, then ten seconds of the stage 2 dolly.
		FadeInOrOut.FadeAndLoadLevel(true,Color.white,1.5f,0);

		yield return new WaitForSeconds(10);

		FadeInOrOut.FadeAndLoadLevel(false,Color.black,2,0);

		yield return new WaitForSeconds(3);

		// Stage 3 stops Update from steering the rig, so the camera settings below stick.
		stage = 3;
		mcCamera.transform.position = player.transform.position;
		mcCamera.transform.localEulerAngles = new Vector3(0,199,0);
		camera1.camera.fieldOfView = 60;
		locationAdjustment.transform.localPosition = origLocationPoint;
		camera1.camera.nearClipPlane = origNearClip;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = rotationObject.transform.eulerAngles.x;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8.0f;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;

		FadeInOrOut.FadeAndLoadLevel(true,Color.black,3,0);

		yield return new WaitForSeconds(3);

		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).deathFall = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).deathSmack = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
		// One frame passes after clearing the fall flags before the player is unfrozen.
		yield return null;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		(player.GetComponent("characterDamage") as characterDamage).enabled = true;
		player.GetComponent<LPThirdPersonController>().ReenableDeathByFalling();
		pauseMenu.SetPlayerIsInCutscene(false, this);
		// Only this component is destroyed; its GameObject remains.
		Destroy(this);
	}
}
