/*
 * An intro sequence plays when this level starts. On its first Update it starts event1, which
 * lifts the black overlay and, when mainMenu.sceneStart is set, places the camera at a waypoint.
 * For event1Timeout seconds the camera descends while looking at the player, and after 40% of that
 * time the blur and vignette ease off. The camera then slews toward the player and, once within 4
 * units, hands control back to the rig scripts and the player controller. When the scene is not a
 * fresh start, the timeout is zero and the hand-over begins almost at once.
 */
using UnityEngine;
[System.Serializable]
public class greenlandStartScript : MonoBehaviour
{
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject player;
	private GameObject waypoint;
	private object origWalkSpeed;
	private object origTrotSpeed;
	private object origRunSpeed;
	private object origRotateSpeed;
	private object origWalkMaxAnimationSpeed;
	private object origTrotMaxAnimationSpeed;
	private object origRunMaxAnimationSpeed;
	private object origJetState;
	/// <summary>
	/// This is only ever raised from 0 to 1.
	/// </summary>
	private int stage;
	public float slewSpeed = 3f;
	public float event1Timeout = 3f;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private bool startScene;
	public Texture2D theTexture;
	public virtual void Start() 
	{
		LPSceneWillStartScript.StartScriptWillRun(this);
		Screen.lockCursor = false;
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		waypoint = GameObject.Find("/cameraWaypoint0");
		player.GetComponent<LPThirdPersonController>().enabled = false;
		// On a fresh start the rig scripts are kept off, so the fly-in owns the camera until the
		// hand-over re-enables them.
		if (mainMenu.sceneStart)
		{
			mcCamera.GetComponent<MasterCamera>().enabled = false;
			mcCamera.GetComponent<MCScroll>().enabled = false;
		}
	}
	public virtual void Update()
	{
		// event1Enabled is cleared inside startEvent1, so the event starts exactly once.
		if (!(this.event1Active) && (this.event1Enabled))
		{
			this.startEvent1();
		}
		if (this.event1Active)
		{
			if (!(Time.time >= this.event1Time + this.event1Timeout))
			{
				mcCamera.transform.LookAt(player.transform.position);
				// The camera descends 1 unit per second, stopping once its height reaches 505 or
				// below.
				if (!(mcCamera.transform.position.y <= 505))
				{
					float newY = mcCamera.transform.position.y - 1 * Time.deltaTime;
					var position = mcCamera.transform.position;
					position.y = newY;
					mcCamera.transform.position = position;

				}
			}
			// With the default 3 second timeout this begins at 1.2 seconds. The vignette drops
			// from 4.5 at 1 per second and reaches the 1.25 floor after about 3.25 seconds.
			if (!(Time.time <= this.event1Time + this.event1Timeout * 0.4f))
			{
				this.camera1.GetComponent<DepthOfField34>().focalSize = this.camera1.GetComponent<DepthOfField34>().focalSize + 5 * Time.deltaTime;
				this.camera1.GetComponent<DepthOfField34>().focalPoint = this.camera1.GetComponent<DepthOfField34>().focalPoint + 2 * Time.deltaTime;
				if (!(this.camera1.GetComponent<Vignetting>().intensity <= 1.25f))
				{
					this.camera1.GetComponent<Vignetting>().intensity = this.camera1.GetComponent<Vignetting>().intensity - 1 * Time.deltaTime;
				}
				if (this.stage == 0)
				{
					this.stage = this.stage + 1;
				}
			}
			if (!(Time.time <= this.event1Time + this.event1Timeout))
			{
				// Outside 4 units, the camera closes a slewSpeed × deltaTime share of the gap each
				// frame and levels pitch and roll, keeping only yaw.
				if (!(Vector3.Distance(mcCamera.transform.position, player.transform.position) <= 4))
				{
					mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * this.slewSpeed);
					var angles = mcCamera.transform.localEulerAngles;
					Vector3 levelAngles = new Vector3(0f, angles.y, 0f);
					mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, levelAngles, Time.deltaTime * this.slewSpeed);
				}
				else
				{
					// Hand-over: the camera snaps to the player, the rig control and full movement
					// are restored, and event1Active is cleared so this runs once.
					camera1.GetComponent<DepthOfField34>().enabled = false;
					mcCamera.transform.position = player.transform.position;
					mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0f);
					mcCamera.GetComponent<MasterCamera>().enabled = true;
					mcCamera.GetComponent<MCScroll>().enabled = true;
					player.GetComponent<LPThirdPersonController>().walkOnly = false;
					FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.5f, 0f);
					showHidePDA.disablePDA = false;
					this.event1Active = false;
				}
			}
		}
	}
	public virtual void startEvent1()
	{
		this.event1Active = true;
		this.event1Time = Time.time;
		this.event1Enabled = false;
		Screen.lockCursor = true;
		player.GetComponent<LPThirdPersonController>().enabled = true;
		camera1.GetComponent<DepthOfField34>().enabled = true;
		camera1.GetComponent<Vignetting>().intensity = 4.5f;
		if (mainMenu.sceneStart)
		{
			mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
			mcCamera.transform.LookAt(player.transform.position);
		}
		else
		{
			// A zero timeout skips the fly-in, so the hand-over branch runs from the next frame.
			this.event1Timeout = 0f;
		}
		if (GameObject.Find("/FadeInOut"))
		{
			Destroy(GameObject.Find("/FadeInOut"));
		}
		// The start-up black overlay is removed, and a one second fade from black reveals the
		// scene.
		Destroy(GameObject.Find("/BlackOut"));
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1f, 0f);
	}
}
