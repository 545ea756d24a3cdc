/*
 * Runs a one-time camera cutscene when the object named Player enters the trigger. StartCutscene
 * fades to black and can freeze the player. It takes over the master camera rig by disabling
 * MasterCamera and MCScroll, places the rig at cameraWaypoint facing lookTarget, and fades back
 * in. While event1Active is set, Update keeps the rig aimed at lookTarget and changes field of
 * view and height by fadeFOV and verticalJib, spread over eventDuration. Afterwards the coroutine
 * fades out, puts the rig back at the player, and turns the camera scripts back on. It unfreezes
 * the player once the last fade-in ends.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class cutsceneGenericCameraTrack : MonoBehaviour
{
	private GameObject player;

	private GameObject mcCamera;

	private GameObject camera1;

	private GameObject rotationObject;

	private GameObject scroller;

	private GameObject locationAdjustment;

	private float origNearClip;

	private Vector3 origLocationPoint;

	public Transform targetMusic;

	public Transform cameraWaypoint;

	public Transform lookTarget;

	/// <summary>
	/// Seconds the shot is held after the fade-in wait. It is also the divisor for fadeFOV and
	/// verticalJib, so their totals build up over about this span.
	/// </summary>
	public float eventDuration;

	/// <summary>
	/// Total change to the field of view in degrees, applied across eventDuration. A value of zero
	/// leaves the field of view alone.
	/// </summary>
	public float fadeFOV;

	/// <summary>
	/// Total change to the rig's world height across eventDuration. For example, 3 over 5 seconds
	/// raises it 0.6 units per second.
	/// </summary>
	public float verticalJib;

	private float event1Time;

	private bool event1Active;

	private bool event1Enabled;

	private float stage;

	private bool endingNow;

	public bool repositionPlayer;

	public Transform playerLocation;

	public float playerRotation;

	public bool playerCanMove;

	public bool turnOffHeadlamp;

	/// <summary>
	/// The near clip plane used during the cutscene. The camera's own value is saved and put back
	/// at the end.
	/// </summary>
	public float minNeededNearClip;

	public cutsceneGenericCameraTrack()
	{
		this.event1Enabled = true;
		this.eventDuration = 5f;
		this.minNeededNearClip = 1f;
	}

	public virtual void Start()
	{
		this.player = GameObject.Find("/Player");
		this.mcCamera = GameObject.Find("/MasterCameraRig");
		this.camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		this.rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		this.scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
		this.locationAdjustment = GameObject.Find("MC.LocationAdjustment");
	}

	public virtual void Update()
	{
		if (this.event1Active)
		{
			// The rig is re-aimed every frame so that lookTarget stays in view while the jib moves
			// it.
			this.mcCamera.transform.LookAt(this.lookTarget.transform.position);
			if (this.fadeFOV != 0f)
			{
				// Spreads fadeFOV evenly over eventDuration. For example, +10 over 5 seconds adds
				// 2 degrees per second.
				this.camera1.camera.fieldOfView = this.camera1.camera.fieldOfView + this.fadeFOV / this.eventDuration * Time.deltaTime;
			}
			if (this.verticalJib != 0f)
			{
				// Only y changes, so the rig stays above the waypoint's x and z.
				float jibHeight = this.mcCamera.transform.position.y + this.verticalJib / this.eventDuration * Time.deltaTime;
				Vector3 cameraPosition = this.mcCamera.transform.position;
				cameraPosition.y = jibHeight;
				this.mcCamera.transform.position = cameraPosition;
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player" && this.event1Enabled)
		{
			// This is turned off before the coroutine starts, so an entry in the 0.75 seconds
			// before event1Active is set cannot start a second run. Nothing in this class turns it
			// back on.
			this.event1Enabled = false;
			StartCoroutine(this.StartCutscene());
		}
	}

	/// <summary>
	/// The order matters here. Every camera change happens under the black fade so the player never
	/// sees the cut. The fade takes 0.5 seconds, and the wait is 0.5 seconds.
	/// </summary>
	public virtual IEnumerator StartCutscene()
	{
		pauseMenu.SetPlayerIsInCutscene(true, this);
		yield return new WaitForSeconds(0.25f);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		this.event1Active = true;
		this.event1Enabled = false;
		this.event1Time = Time.time;
		// Freezing the controller, playing the Standing pose and stopping the boot dust keep the
		// player still in the shot until the closing fade is done.
		if (!this.playerCanMove)
		{
			(this.player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
			this.player.animation.Play("Standing");
			GameObject.Find("BootDust").particleEmitter.emit = false;
		}
		if (this.turnOffHeadlamp)
		{
			inventory.headlampAllowed = false;
		}
		// Saves the offset and clip plane first so both can be restored exactly when the cutscene
		// ends.
		this.origLocationPoint = this.locationAdjustment.transform.localPosition;
		Vector3 adjustedLocation = this.locationAdjustment.transform.localPosition;
		// Setting y to zero removes the vertical offset, so the waypoint alone sets the camera's
		// height.
		adjustedLocation.y = 0f;
		this.locationAdjustment.transform.localPosition = adjustedLocation;
		this.origNearClip = this.camera1.camera.nearClipPlane;
		this.camera1.camera.nearClipPlane = this.minNeededNearClip;
		this.mcCamera.transform.position = this.cameraWaypoint.transform.position;
		this.mcCamera.transform.LookAt(this.lookTarget.transform.position);
		(this.mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
		(this.mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
		// Zeroing the rotation point and the scroller's z puts MC.Camera at the rig's origin, so
		// the rig's position and LookAt set the shot.
		this.rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
		Vector3 scrollerPosition = this.scroller.transform.localPosition;
		scrollerPosition.z = 0f;
		this.scroller.transform.localPosition = scrollerPosition;
		if (this.repositionPlayer)
		{
			this.player.transform.position = this.playerLocation.transform.position;
			this.player.transform.rotation = Quaternion.Euler(0f, this.playerRotation, 0f);
		}
		// This fade-in lasts 1.5 seconds, and the audio starts one second in, before the fade is
		// over.
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0f);
		yield return new WaitForSeconds(1f);
		if (this.audio)
		{
			this.audio.Play();
		}
		// The hold counts from one second into the fade-in, so the shot lasts about eventDuration
		// plus one second before fading out.
		yield return new WaitForSeconds(this.eventDuration);
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		// The field of view is reset to a fixed 60 rather than restored, so any value from before
		// the cutscene is lost.
		this.camera1.camera.fieldOfView = 60f;
		this.event1Active = false;
		// The rig is moved onto the player with a fixed yaw of 199 degrees.
		this.mcCamera.transform.position = this.player.transform.position;
		this.mcCamera.transform.localEulerAngles = new Vector3(0f, 199f, 0f);
		this.camera1.camera.fieldOfView = 60f;
		this.locationAdjustment.transform.localPosition = this.origLocationPoint;
		this.camera1.camera.nearClipPlane = this.origNearClip;
		Vector3 restoredScrollerPosition = this.scroller.transform.localPosition;
		// The scroller goes to a fixed -5 rather than its saved position.
		restoredScrollerPosition.z = -5f;
		this.scroller.transform.localPosition = restoredScrollerPosition;
		(this.mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = true;
		(this.mcCamera.GetComponent("MasterCamera") as MasterCamera).hRotation = 0f;
		(this.mcCamera.GetComponent("MasterCamera") as MasterCamera).vRotation = this.rotationObject.transform.eulerAngles.x;
		(this.mcCamera.GetComponent("MasterCamera") as MasterCamera).preferredDistance = 8f;
		(this.mcCamera.GetComponent("MCScroll") as MCScroll).enabled = true;
		if (this.turnOffHeadlamp)
		{
			inventory.headlampAllowed = true;
		}
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0f);
		// The player stays frozen until this 1.5-second fade-in is over. After that the controller
		// is pointed along the player's forward direction.
		yield return new WaitForSeconds(1.5f);
		(this.player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(this.player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = this.player.transform.TransformDirection(Vector3.forward);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1f, 1f, 1f, 0.2f), 0.5f, 0f);
		// Ends the cutscene state that was begun with this same component as its argument.
		pauseMenu.SetPlayerIsInCutscene(false, this);
		// This starts the music through playMusic's Update on the next frame. playManually does
		// nothing if the music is already playing.
		if (this.targetMusic)
		{
			(this.targetMusic.GetComponent("playMusic") as playMusic).playFromRemote = true;
		}
	}

	public virtual void Main()
	{
	}
}
