/*
 * A scripted cutscene runs once when the player walks into this trigger, then loads the
 * russianTown level. The coroutine startCutscene sets the shots, cuts and timings, and advances
 * the shared stage field. LateUpdate reads stage every frame to add continuous motion: a walk, a
 * focus pull, a slow zoom, and a closing drift. The camera rig's own control scripts are switched
 * off during the cutscene, so the positions set here are the only ones applied. Start must run
 * first, because it finds the player and the camera rig objects by their scene paths.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class cutsceneStrangeDiscovery : MonoBehaviour
{
	/// <summary>
	/// These are found by exact hierarchy path in Start; a renamed object leaves the field null.
	/// </summary>
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationObject;
	private GameObject scroller;
	private GameObject locationAdjustment;
	/// <summary>
	/// Saved by startCutscene just before it overrides the camera's near clip and the rig's local
	/// position.
	/// </summary>
	private float origNearClip;
	private Vector3 origLocationPoint;
	private GameObject aelita;
	public Color fogColor;
	public Transform cameraWaypoint;
	public Transform cameraWaypoint2;
	public Transform cameraWaypoint3;
	public Transform cameraWaypoint4;
	public Transform cameraWaypoint5;
	public Transform cameraWaypoint6;
	public Transform cameraWaypoint7;
	public Transform cameraWaypoint8;
	public Transform playerWaypoint;
	public Transform playerWaypoint2;
	public Transform playerWaypoint3;
	public Transform playerWaypoint4;
	public GameObject book;
	public GameObject bookDust;
	public GameObject bookDustBg;
	public GameObject upperArea;
	private float slewSpeed = 1f;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	/// <summary>
	/// Per-frame behaviour in LateUpdate: 0 walks the player, 2 pulls focus, 4 zooms in, and 6
	/// drifts the camera. Stages 1, 3 and 5 add no motion.
	/// </summary>
	private float stage;
	private bool endingNow;
	public GameObject basicVisor;
	public GameObject reflectiveVisor;
	public float minNeededNearClip = 1f;
	public virtual void Start() 
	{
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		locationAdjustment = GameObject.Find("MC.LocationAdjustment");
		// The upper area stays hidden until the cutscene enables it.
		LPUnityUtilities.SetGameObjectActiveRecursively(this.upperArea, false);
	}
	public virtual void LateUpdate()
	{
		if (this.event1Active)
		{
			if (this.stage == 0)
			{
				// SimpleMove applies gravity itself and takes a velocity in units per second, so
				// the player walks at 1.5 units per second.
				CharacterController controller = (CharacterController)player.GetComponent(typeof(CharacterController));
				Vector3 forward = player.transform.TransformDirection(Vector3.forward);
				controller.SimpleMove(forward * 1.5f);
				mcCamera.transform.LookAt(new Vector3(player.transform.position.x, player.transform.position.y + 5, player.transform.position.z));
			}
			if (this.stage == 1)
			{
			}
			if (this.stage == 2)
			{
				(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint = (camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint - 7 * Time.deltaTime;
			}
			if (this.stage == 4)
			{
				// The field of view narrows 5 degrees per second from 60. Stage 4 lasts about 3.9
				// seconds (0.1 + 0.3 + 3.45 + 0.05), ending near 40.5, which stage 5 then sets to
				// exactly 40.
				camera1.camera.fieldOfView = camera1.camera.fieldOfView - 5 * Time.deltaTime;
			}
			if (this.stage == 6)
			{
				// Each frame covers a 0.3 × deltaTime fraction of the remaining distance, so the
				// camera eases in without ever quite arriving.
				mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, this.cameraWaypoint6.transform.position, Time.deltaTime * 0.3f);
				// The look target also slides toward waypoint 8, so the camera pans while it
				// moves.
				this.cameraWaypoint7.transform.position = Vector3.Lerp(this.cameraWaypoint7.transform.position, this.cameraWaypoint8.transform.position, Time.deltaTime * 0.2f);
				mcCamera.transform.LookAt(this.cameraWaypoint7.transform.position);
			}
		}
	}
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			StartCoroutine(startCutscene());
		}
	}
	public virtual System.Collections.IEnumerator startCutscene() {
		// Removing the collider stops the trigger from starting the coroutine a second time.
		Destroy(this.collider);
		pauseMenu.SetPlayerIsInCutscene(true, this);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		this.event1Active = true;
		this.event1Enabled = false;
		this.event1Time = Time.time;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation["SimpleWalk"].speed = 0.5f;
		player.animation.Play("SimpleWalk");
		GameObject.Find("BootDust").particleEmitter.emit = false;
		player.transform.position = this.playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler(0f, 23f, 0f);
		// The original local position is stored before its height is zeroed for the cutscene
		// shots.
		this.origLocationPoint = locationAdjustment.transform.localPosition;
		Vector3 adjustedLocation = locationAdjustment.transform.localPosition;
		adjustedLocation.y = 0;
		locationAdjustment.transform.localPosition = adjustedLocation;
		this.origNearClip = camera1.camera.nearClipPlane;
		camera1.camera.nearClipPlane = this.minNeededNearClip;
		(mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		mcCamera.transform.position = this.cameraWaypoint.transform.position;
		// The rotation and scroller offset are zeroed, so the camera sits at the rig origin and
		// the waypoint positions become the actual viewpoints.
		rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Vector3 scrollerPosition = scroller.transform.localPosition;
		scrollerPosition.z = 0;
		scroller.transform.localPosition = scrollerPosition;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint = 5;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize = 80;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = true;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = 3;
		MasterCamera.heatHaze = true;
		LPUnityUtilities.SetGameObjectActiveRecursively(this.upperArea, true);
		if (GameObject.Find("/FadeInOut"))
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}
		// A 1.5 second fade-in reveals the first shot. The scene changes below were made while the
		// screen was black.
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		audio.Play();
		yield return new WaitForSeconds(3f);
		this.stage = 1;
		player.transform.position = this.playerWaypoint3.transform.position;
		player.transform.rotation = Quaternion.Euler(0f, 8f, 0f);
		player.animation.Play("Walking_Up_Hill");
		mcCamera.transform.position = this.cameraWaypoint2.transform.position;
		// A field of view of 8 gives a tight telephoto close-up for the hill shot.
		camera1.camera.fieldOfView = 8;
		mcCamera.transform.LookAt(new Vector3(player.transform.position.x, player.transform.position.y + 1.8f, player.transform.position.z));
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalPoint = 10;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).focalSize = 0;
		LPUnityUtilities.SetGameObjectActive(this.basicVisor, false);
		LPUnityUtilities.SetGameObjectActive(this.reflectiveVisor, true);
		yield return new WaitForSeconds(1.5f);
		this.stage = 2;
		yield return new WaitForSeconds(1f);
		this.stage = 3;
		yield return new WaitForSeconds(1f);
		// Fades to black for 0.3 seconds, so the cut to the book shot happens out of view.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.3f, 0f);
		yield return new WaitForSeconds(0.3f);
		this.stage = 4;
		camera1.camera.fieldOfView = 60;
		(camera1.GetComponent("DepthOfField34") as DepthOfField34).enabled = false;
		mcCamera.transform.position = this.cameraWaypoint3.transform.position;
		Vector3 bookPosition = book.transform.position;
		// The book is placed at a fixed world height before the camera aims at it.
		bookPosition.y = 390.0242f;
		book.transform.position = bookPosition;
		mcCamera.transform.LookAt(book.transform.position);
		(bookDust.GetComponent("ParticleSystem") as ParticleSystem).Play();
		(bookDustBg.GetComponent("ParticleSystem") as ParticleSystem).Play();
		yield return new WaitForSeconds(0.1f);
		if (GameObject.Find("/FadeInOut"))
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.3f, 0f);
		yield return new WaitForSeconds(0.3f);
		yield return new WaitForSeconds(3.45f);
		Debug.Break();
		yield return new WaitForSeconds(0.05f);
		this.stage = 5;
		camera1.camera.fieldOfView = 40;
		mcCamera.transform.position = this.cameraWaypoint4.transform.position;
		mcCamera.transform.LookAt(new Vector3(player.transform.position.x, player.transform.position.y + 8, player.transform.position.z));
		player.transform.position = this.playerWaypoint4.transform.position;
		// ClampForever holds the final pose of the look-up animation instead of looping it.
		player.animation["LookingUp"].wrapMode = WrapMode.ClampForever;
		player.animation.Play("LookingUp");
		yield return new WaitForSeconds(0.8f);
		this.stage = 6;
		// Thin, tinted fog and a 2000 unit far clip plane let the distant upper area show in the
		// closing shot.
		LPFogRenderSettings.SharedInstance().fogDensity = 0.002f;
		LPFogRenderSettings.SharedInstance().fogColor = this.fogColor;
		camera1.camera.fieldOfView = 60;
		mcCamera.transform.position = this.cameraWaypoint5.transform.position;
		mcCamera.transform.LookAt(this.cameraWaypoint7.transform.position);
		camera1.camera.farClipPlane = 2000;
		yield return new WaitForSeconds(5f);
		// Fades to black and waits for the fade, then leaves cutscene mode. SceneWillUnload is
		// called before the next level is loaded.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1f, 0f);
		yield return new WaitForSeconds(3f);
		MasterCamera.heatHaze = false;
		this.event1Active = false;
		pauseMenu.SetPlayerIsInCutscene(false, this);
		LPSceneWillStartScript.SceneWillUnload();
		Application.LoadLevel("russianTown");
	}
}
