/// <summary>
/// MonoBehaviour scene scripts for the player's surroundings: a switch-driven platform that travels
/// between two waypoints, trigger-opened doors, a trigger that resets other objects, rigidbodies
/// held asleep until told to fall, floating rocks that return home, a collapsing pillar, flickering
/// and pulsing lights, and robot-arm grabbing and pushing. Most scripts detect the player by the
/// entering GameObject's name ("Player" or "pickUpArea") rather than by tag. They share state
/// through static fields on other classes such as alertMsg, inventory, logTracker and
/// robotArmControl. resetObjects broadcasts a "Reset" message that movingPlatformSwitch.Reset
/// answers. gripItem turns off glowRocks.floating when a rock is grabbed and turns it back on after
/// a forced drop.
/// </summary>
[System.Serializable]
public class movingPlatformSwitch : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform platform = default(UnityEngine.Transform);
	
	public UnityEngine.Transform waypoint1 = default(UnityEngine.Transform);
	
	public UnityEngine.Transform waypoint2 = default(UnityEngine.Transform);
	
	public bool controlActive = true;
	
	/// <summary>
	/// True while the platform is travelling. Interact toggles it, and reaching either waypoint
	/// clears it.
	/// </summary>
	private bool moving = false;
	
	/// <summary>
	/// Direction of travel: true heads for waypoint2, false for waypoint1.
	/// </summary>
	public bool liftUp = false;
	
	public float liftSpeed = 1f;
	
	private bool soundOn = false;
	
	/// <summary>
	/// Set and cleared by the trigger callbacks below; Interact is ignored unless it is true.
	/// </summary>
	private bool playerFacingSwitch = false;
	
	public UnityEngine.AudioClip powerDownSound = default(UnityEngine.AudioClip);
	
	public float maxLiftVolume = 0.3f;
	
	public bool oneWayOnly = false;
	
	private bool controlDisabled = false;
	
	public UnityEngine.Transform[] objectsToEnable = default(UnityEngine.Transform[]);
	
	private UnityEngine.Vector3 platformStartingPosition = default(UnityEngine.Vector3);
	
	public virtual void Start()
	{
		if (platform != null)
		{
			// Saved so ResetPlatform can put the platform back here later.
			platformStartingPosition = platform.transform.position;
		}
		else
		{
			UnityEngine.Debug.LogWarning("movingPlatformSwitch platform is null...");
		}
		if (objectsToEnable != null)
		{
			int i = 0;
			UnityEngine.Transform[] things = objectsToEnable;
			int thingCount = things.Length;
			for (; i < thingCount; i++)
			{
				UnityEngine.Transform thing = things[i];
				// These objects stay inactive until the switch is first used while control is
				// active.
				LPUnityUtilities.SetGameObjectActiveRecursively(thing.gameObject, false);
			}
		}
	}
	
	public virtual void Update()
	{
		if ((playerFacingSwitch && LPInputManager.GetButtonDown("Interact")) && !(controlDisabled))
		{
			if (controlActive)
			{
				// Pressing while moving stops the platform and flips its direction, so the next
				// press sends it back. Example: going up (liftUp true, moving true), a press gives
				// liftUp false and moving false; a second press starts it toward waypoint1.
				if (moving)
				{
					liftUp = !(liftUp);
				}
				moving = !(moving);
				if (!(moving))
				{
					soundOn = false;
					if (powerDownSound != null)
					{
						UnityEngine.AudioSource.PlayClipAtPoint(powerDownSound, transform.position, 0.5f);
					}
				}
				else
				{
					soundOn = true;
				}
				// One-way mode overrides the toggle above, so every press drives the platform
				// toward waypoint2 with sound and it can't be stopped or reversed.
				if (oneWayOnly)
				{
					liftUp = true;
					moving = true;
					soundOn = true;
				}
				if (objectsToEnable != null)
				{
					int i = 0;
					UnityEngine.Transform[] things = objectsToEnable;
					int thingCount = things.Length;
					for (; i < thingCount; i++)
					{
						UnityEngine.Transform thing = things[i];
						LPUnityUtilities.SetGameObjectActiveRecursively(thing.gameObject, true);
					}
				}
			}
			else
			{
				// With control inactive, the press only shows a localized alert.
				alertMsg.alertMessage = Language.Get("crane_switch", "alerts");
				alertMsg.showAlert = true;
			}
		}
		if (moving)
		{
			if (liftUp)
			{
				// Each frame moves at most 2 * deltaTime * liftSpeed units and never overshoots.
				// With liftSpeed 1 at 60 fps that is about 0.033 units a frame, or 2 units per
				// second.
				platform.transform.position = UnityEngine.Vector3.MoveTowards(platform.transform.position, waypoint2.position, (2 * UnityEngine.Time.deltaTime) * liftSpeed);
			}
			else
			{
				platform.transform.position = UnityEngine.Vector3.MoveTowards(platform.transform.position, waypoint1.position, (2 * UnityEngine.Time.deltaTime) * liftSpeed);
			}
			// MoveTowards lands exactly on the target, so these equality tests catch arrival.
			// Arrival stops the platform and flips liftUp, so the next press returns it to the
			// other waypoint.
			if ((platform.transform.position == waypoint2.position) || (platform.transform.position == waypoint1.position))
			{
				moving = !(moving);
				liftUp = !(liftUp);
				soundOn = false;
				if (powerDownSound)
				{
					UnityEngine.AudioSource.PlayClipAtPoint(powerDownSound, transform.position, 0.3f);
				}
			}
		}
		// Lift sound fades in and out. Volume rises by 2 per second until it reaches
		// maxLiftVolume, overshooting by at most one frame's step, then falls by 2 per second once
		// soundOn is false and stops at zero. At 60 fps, fading in from 0 to 0.3 takes about 9
		// frames.
		if (soundOn && !(audio.isPlaying))
		{
			audio.Play();
		}
		if (soundOn && audio.volume < maxLiftVolume)
		{
			audio.volume = audio.volume + ((2 * UnityEngine.Time.deltaTime) * 1);
		}
		if (!(soundOn) && audio.volume > 0)
		{
			audio.volume = audio.volume - ((2 * UnityEngine.Time.deltaTime) * 1);
		}
		else if (!(soundOn))
		{
			audio.Stop();
		}
	}
	
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "pickUpArea")
		{
			playerFacingSwitch = true;
		}
	}
	
	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "pickUpArea")
		{
			playerFacingSwitch = false;
		}
	}
	
	/// <summary>
	/// resetObjects triggers this through SendMessage. It only stops the platform and aims the next
	/// press at waypoint2; ResetPlatform also moves the platform back.
	/// </summary>
	public virtual void Reset()
	{
		moving = false;
		liftUp = true;
		soundOn = false;
	}
	
	public virtual void ResetPlatform()
	{
		Reset();
		platform.transform.position = platformStartingPosition;
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class openDoor : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject doorToOpen = default(UnityEngine.GameObject);
	
	private UnityEngine.GameObject player = default(UnityEngine.GameObject);
	
	public UnityEngine.AudioClip doorLockedClip = default(UnityEngine.AudioClip);
	
	/// <summary>
	/// Together with audioTimeout, this limits the locked-door clip to once every 60 seconds.
	/// Because the value starts at 0, the clip stays silent during the first 60 seconds of play.
	/// </summary>
	private float lastPlayTime = (float)0;
	
	private float audioTimeout = (float)60;
	
	public virtual void Start()
	{
		player = UnityEngine.GameObject.Find("/Player");
	}
	
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			// The door needs hasKey to be at least 2. Below that it only alerts.
			if (inventory.hasKey < 2)
			{
				alertMsg.alertMessage = Language.Get("door_locked_2partcode", "alerts");
				alertMsg.showAlert = true;
				if (UnityEngine.Time.time > lastPlayTime + audioTimeout)
				{
					UnityEngine.AudioSource.PlayClipAtPoint(doorLockedClip, transform.position, 0.5f);
					lastPlayTime = UnityEngine.Time.time;
				}
			}
			else
			{
				// Opens at a quarter of normal animation speed, and setting hasKey back to 0 uses
				// up the collected keys.
				doorToOpen.animation["doorOpen"].speed = 0.25f;
				doorToOpen.animation.Play("doorOpen");
				audio.Play();
				inventory.hasKey = 0;
				// Only in chapter 3, the near clip plane of the camera named MC.Camera is pulled
				// in before the tunnel entrance.
				if (logTracker.curChap == 3)
				{
					UnityEngine.GameObject mc = UnityEngine.GameObject.Find("MC.Camera");
					if (mc != null && (mc.camera != null))
					{
						mc.camera.nearClipPlane = 0.05f;
					}
					else
					{
						UnityEngine.Debug.LogWarning("Couldn\'t find the camera to reduce the clipping plane before going into tunnel entrance.");
					}
				}
				// Removes only this component, so the door can't open or alert again, while the
				// GameObject and its trigger stay in the scene.
				UnityEngine.Object.Destroy(this);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class openSwingingDoor : UnityEngine.MonoBehaviour
{
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			// Plays once, because the component removes itself on the next line.
			transform.gameObject.animation.Play("gateSwingOpen");
			UnityEngine.Object.Destroy(this);
		}
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class resetObjects : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] resetObjs = default(UnityEngine.GameObject[]);
	
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		// Uses the Boo runtime equality helper as the null check for the array.
		if ((other.gameObject.name == "Player") && !(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(resetObjs, null)))
		{
			int i = 0;
			UnityEngine.GameObject[] objs = resetObjs;
			int objCount = objs.Length;
			for (; i < objCount; i++)
			{
				UnityEngine.GameObject objectToReset = objs[i];
				// Every listed object gets a "Reset" message. Objects with no Reset method are
				// skipped without error because of DontRequireReceiver.
				objectToReset.SendMessage("Reset", UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class enableCrumble : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Hidden one-shot commands for other scripts to set. Update acts on each flag and clears it in
	/// the same frame.
	/// </summary>
	[UnityEngine.HideInInspector]
	public bool enableGravity = false;
	
	[UnityEngine.HideInInspector]
	public bool disableGravity = false;
	
	public virtual void Start()
	{
		// Keeps the body asleep, so it hangs in place until enableGravity wakes it.
		rigidbody.Sleep();
	}
	
	public virtual void Update()
	{
		if (enableGravity)
		{
			rigidbody.WakeUp();
			enableGravity = false;
		}
		if (disableGravity)
		{
			// Removes the rigidbody entirely rather than turning gravity off, so the object stays
			// where it is with no physics.
			UnityEngine.Object.Destroy(transform.rigidbody);
			disableGravity = false;
		}
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class glowRocks : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject player = default(UnityEngine.GameObject);
	
	[UnityEngine.HideInInspector]
	public bool floating = false;
	
	private bool goingUp = true;
	
	/// <summary>
	/// Per-frame vertical step, not an offset from home. It swings between about +0.003 and -0.003
	/// in steps of 0.0001, so the rock bobs up and down. The step isn't scaled by deltaTime, so the
	/// bob speed depends on frame rate.
	/// </summary>
	private float verticalFloat = default(float);
	
	/// <summary>
	/// Floating and spinning wait until Time.time passes this value.
	/// </summary>
	public float staggerStart = default(float);
	
	private UnityEngine.Vector3 origPosition = default(UnityEngine.Vector3);
	
	/// <summary>
	/// Seconds the rock has spent more than 20 units from home and more than 12 below it.
	/// </summary>
	private float lastUsed = default(float);
	
	private bool isBeingUsedToPowerSomething = false;
	
	public virtual void Start()
	{
		player = UnityEngine.GameObject.Find("/Player");
		// FloatVertical turns floating on after a random 0 to 2 seconds, so several rocks don't
		// bob in step.
		StartCoroutine(FloatVertical());
		origPosition = transform.position;
	}
	
	public virtual void Update()
	{
		if (floating && !(UnityEngine.Time.time <= staggerStart))
		{
			// Spins 12 degrees per second around the world Y axis.
			transform.Rotate((float)0, UnityEngine.Time.deltaTime * 12, (float)0, UnityEngine.Space.World);
			if (goingUp)
			{
				if (verticalFloat < 0.003f)
				{
					verticalFloat += 0.0001f;
				}
				else
				{
					goingUp = false;
				}
			}
			else if (verticalFloat > -0.003f)
			{
				verticalFloat -= 0.0001f;
			}
			else
			{
				goingUp = true;
			}
			UnityEngine.Vector3 floatPosition = transform.position;
			floatPosition.y = transform.position.y + verticalFloat;
			transform.position = floatPosition;
		}
		// Only a tagged rock with no parent is checked. A rock that has fallen far below home for
		// over 45 seconds is sent back by Relocate.
		if ((gameObject.tag != "Untagged") && (transform.parent == null))
		{
			if (UnityEngine.Vector3.Distance(transform.position, origPosition) > 20)
			{
				if (!(transform.position.y < origPosition.y - 12))
				{
					lastUsed = 0;
				}
				else
				{
					lastUsed += UnityEngine.Time.deltaTime;
					if (lastUsed > 45f)
					{
						StartCoroutine(Relocate());
					}
				}
			}
			else
			{
				lastUsed = 0;
			}
		}
	}
	
	/// <summary>
	/// Only ever sets the flag to true. Nothing here sets it back to false.
	/// </summary>
	public virtual void MarkSuccessfullyUsedToPowerSomething()
	{
		isBeingUsedToPowerSomething = true;
	}
	
	public virtual bool IsBeingUsedToPowerSomething()
	{
		return isBeingUsedToPowerSomething;
	}
	
	public virtual void ResetToOriginalPosition()
	{
		StartCoroutine(Relocate());
	}
	
	public virtual System.Collections.IEnumerator Relocate()
	{
		// Makes sure a rigidbody exists and freezes it, then one frame later teleports the rock
		// home and resumes floating.
		if (!(gameObject.rigidbody))
		{
			gameObject.AddComponent(typeof(UnityEngine.Rigidbody));
		}
		gameObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezeAll;
		yield return null;
		transform.position = origPosition;
		floating = true;
	}
	
	public virtual System.Collections.IEnumerator FloatVertical()
	{
		yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range((float)0, 2f));
		floating = true;
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class pillarCollapse : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject player = default(UnityEngine.GameObject);
	
	private UnityEngine.GameObject mcCamera = default(UnityEngine.GameObject);
	
	private UnityEngine.GameObject robotArm = default(UnityEngine.GameObject);
	
	private UnityEngine.GameObject splash = default(UnityEngine.GameObject);
	
	public UnityEngine.Transform pillar = default(UnityEngine.Transform);
	
	private float eventDuration = 5f;
	
	private float event1Time = default(float);
	
	private bool event1Active = default(bool);
	
	/// <summary>
	/// One-shot latch. collapse clears it, so entering the trigger again doesn't restart the event.
	/// </summary>
	private bool event1Enabled = true;
	
	private int stage = default(int);
	
	public virtual void Start()
	{
		mcCamera = UnityEngine.GameObject.Find("/MasterCameraRig");
		robotArm = UnityEngine.GameObject.Find("/Player/robotArm");
		player = UnityEngine.GameObject.Find("/Player");
		splash = UnityEngine.GameObject.Find("pillarSplash");
	}
	
	public virtual void Update()
	{
		if (event1Active)
		{
			// Fires once, 1.25 seconds after collapse starts. It turns on the emitter of every
			// child of pillarSplash, and stage moving to 1 keeps it from firing again.
			if ((event1Active && !(UnityEngine.Time.time <= event1Time + 1.25f)) && (stage == 0))
			{
				foreach (UnityEngine.Transform hpSplash in splash.transform)
				{
					hpSplash.particleEmitter.emit = true;
				}
				stage = 1;
			}
		}
	}
	
	public virtual System.Collections.IEnumerator collapse()
	{
		pillar.animation.Play("columnCollapse");
		audio.Play();
		event1Time = UnityEngine.Time.time;
		event1Active = true;
		event1Enabled = false;
		// Two tremble pulses; the second starts 1.5 seconds after the first.
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Tremble, (float)0.7, (float)0, (float)2.5);
		yield return new UnityEngine.WaitForSeconds(1.5f);
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Tremble, (float)0.7, (float)0, (float)1);
	}
	
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if ((other.gameObject.name == "Player") && event1Enabled)
		{
			StartCoroutine(collapse());
		}
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class flickerLight : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The light is left alone unless this is true, and it defaults to false.
	/// </summary>
	public bool lightActive = false;
	
	public float minFlickerSpeed = 0.05f;
	
	public float maxFlickerSpeed = 0.1f;
	
	public float minLightIntensity = 0.8f;
	
	public float maxLightIntensity = 1.5f;
	
	public bool randomSpeed = true;
	
	public bool smoothFade = true;
	
	private float lastChange = default(float);
	
	private bool brighten = true;
	
	private float correction = default(float);
	
	public UnityEngine.ParticleSystem haloReplacementEmitter = default(UnityEngine.ParticleSystem);
	
	public float brightnessScalar = (float)1;
	
	public virtual void Start()
	{
		if (haloReplacementEmitter != null)
		{
			haloReplacementEmitter.gameObject.SetActive(false);
		}
	}
	
	public virtual void Update()
	{
		if (lightActive)
		{
			if (randomSpeed)
			{
				// Random mode picks a new intensity every frame and ignores the speed fields.
				light.intensity = UnityEngine.Random.Range(minLightIntensity, maxLightIntensity);
			}
			else if (smoothFade)
			{
				if (brighten)
				{
					// Ramps at maxLightIntensity / maxFlickerSpeed per second. With the defaults
					// that is 1.5 / 0.1 = 15 per second, about 0.25 a frame at 60 fps, so each
					// sweep between 0.8 and 1.5 takes about three frames and can overshoot by one
					// step.
					light.intensity = light.intensity + maxLightIntensity / maxFlickerSpeed * UnityEngine.Time.deltaTime;
				}
				else
				{
					light.intensity = light.intensity - maxLightIntensity / maxFlickerSpeed * UnityEngine.Time.deltaTime;
				}
				if (light.intensity >= maxLightIntensity)
				{
					brighten = false;
				}
				if (light.intensity <= minLightIntensity)
				{
					brighten = true;
				}
			}
			else
			{
				// Square wave: bright for minFlickerSpeed seconds after lastChange, then dim until
				// the period of maxFlickerSpeed ends.
				if (UnityEngine.Time.time < lastChange + minFlickerSpeed)
				{
					light.intensity = maxLightIntensity;
				}
				if (UnityEngine.Time.time > lastChange + minFlickerSpeed)
				{
					light.intensity = minLightIntensity;
				}
				if (UnityEngine.Time.time > lastChange + (maxFlickerSpeed - correction))
				{
					// Carries each period's lateness into the next, so periods stay on a fixed
					// grid. Example: a period due at 0.1 that is handled at 0.103 gives correction
					// 0.003, and the next period ends at 0.103 + 0.097 = 0.2.
					correction = UnityEngine.Time.time - (lastChange + (maxFlickerSpeed - correction));
					lastChange = UnityEngine.Time.time;
				}
			}
			if (haloReplacementEmitter != null)
			{
				// The halo's alpha follows the light. An intensity of 1.5 clamps to 1, giving
				// alpha 0.3 when brightnessScalar is 1.
				haloReplacementEmitter.startColor = new UnityEngine.Color((float)1, (float)1, (float)1, UnityEngine.Mathf.Clamp01(light.intensity) * 0.3f * brightnessScalar);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class flickerObject : UnityEngine.MonoBehaviour
{
	public float min = 0.1f;
	
	public float max = (float)2;
	
	/// <summary>
	/// Start runs as an endless coroutine. It alternates the material alpha between 0.5 and 1,
	/// waiting a random min to max seconds before each change.
	/// </summary>
	public virtual System.Collections.IEnumerator Start()
	{
		while (true)
		{
			yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(min, max));
			UnityEngine.Color dimColor = renderer.material.color;
			dimColor.a = 0.5f;
			renderer.material.color = dimColor;
			yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(min, max));
			UnityEngine.Color fullColor = renderer.material.color;
			fullColor.a = 1;
			renderer.material.color = fullColor;
		}
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class pulseLight : UnityEngine.MonoBehaviour
{
	public float minFlickerSpeed = 0.05f;
	
	public float maxFlickerSpeed = 0.1f;
	
	public float minLightIntensity = 4.5f;
	
	public float maxLightIntensity = 5.5f;
	
	public float pulseSpeed = 0.1f;
	
	/// <summary>
	/// Used as a flag: 1 while brightening, 0 while dimming.
	/// </summary>
	private float brighten = 1;
	
	public virtual System.Collections.IEnumerator Main()
	{
		while (true)
		{
			if (brighten == 1)
			{
				light.intensity = light.intensity + pulseSpeed;
				if (light.intensity > maxLightIntensity)
				{
					light.intensity = maxLightIntensity;
					brighten = 0;
				}
			}
			// This test runs in the same pass as the one above. The tick that reaches the maximum
			// therefore also steps down once, for example 5.5 to 5.4.
			if (brighten == 0)
			{
				light.intensity = light.intensity - pulseSpeed;
				if (light.intensity < minLightIntensity)
				{
					light.intensity = minLightIntensity;
					brighten = 1;
				}
			}
			// Each step waits a random 0.05 to 0.1 seconds. With the defaults a full rise from 4.5
			// to 5.5 takes about 10 steps.
			yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(minFlickerSpeed, maxFlickerSpeed));
		}
	}
}
[System.Serializable]
public class deployCollider : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject robotArm = default(UnityEngine.GameObject);
	
	public virtual void Start()
	{
		robotArm = UnityEngine.GameObject.Find("/Player/robotArm");
	}
	
	public virtual void Update()
	{
	}
	
	/// <summary>
	/// Any trigger or collision contact, with no filtering, marks the arm as too close. Leaving a
	/// contact clears the mark.
	/// </summary>
	public virtual void OnTriggerStay(UnityEngine.Collider other)
	{
		(robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = true;
	}
	
	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		(robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = false;
	}
	
	public virtual void OnCollisionStay()
	{
		(robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = true;
	}
	
	public virtual void OnCollisionExit()
	{
		(robotArm.GetComponent("robotArmControl") as robotArmControl).tooClose = false;
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class gripItem : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject player = default(UnityEngine.GameObject);
	
	private UnityEngine.GameObject holdPoint = default(UnityEngine.GameObject);
	
	private UnityEngine.GameObject robotArm = default(UnityEngine.GameObject);
	
	private bool holdingSomething = false;
	
	/// <summary>
	/// Gripable object currently under the arm's pickup area. It is only taken while nothing is
	/// held, arm mode is on, and at least dropTimeout has passed since the last drop. Any trigger
	/// exit clears it.
	/// </summary>
	private UnityEngine.Collider availableObject = default(UnityEngine.Collider);
	
	private float dropTime = default(float);
	
	/// <summary>
	/// Together with pickUpTimeout, this gap keeps a single Interact press from both grabbing and
	/// releasing, or from grabbing an object right after dropping it.
	/// </summary>
	private float dropTimeout = 0.5f;
	
	private float pickUpTime = default(float);
	
	private float pickUpTimeout = 0.5f;
	
	private UnityEngine.GameObject heldObject = default(UnityEngine.GameObject);
	
	[UnityEngine.HideInInspector]
	public bool forceDrop = false;
	
	public virtual void Start()
	{
		player = UnityEngine.GameObject.Find("/Player");
		holdPoint = UnityEngine.GameObject.Find("/Player/robotArm/robotArmTarget/armPickUpArea");
		robotArm = UnityEngine.GameObject.Find("/Player/robotArm");
	}
	
	public virtual void OnTriggerStay(UnityEngine.Collider other)
	{
		if (((other.gameObject.tag == "Gripable") && !(holdingSomething)) && (robotArmControl.robotArmMode && !(UnityEngine.Time.time <= dropTime + dropTimeout)))
		{
			availableObject = other;
		}
	}
	
	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		availableObject = null;
	}
	
	public virtual void Update()
	{
		if (((!(holdingSomething) && robotArmControl.robotArmMode) && (availableObject != null)) && LPInputManager.GetButtonDown("Interact"))
		{
			holdingSomething = true;
			heldObject = availableObject.gameObject;
			// The held object is frozen and snapped to holdPoint every frame below, and a held
			// rock stops floating.
			heldObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezeAll;
			if (availableObject.gameObject.GetComponent<glowRocks>())
			{
				availableObject.gameObject.GetComponent<glowRocks>().floating = false;
			}
			parentObject(availableObject);
			pickUpTime = UnityEngine.Time.time;
		}
		if (holdingSomething)
		{
			heldObject.gameObject.transform.position = holdPoint.transform.position;
			if (!(UnityEngine.Time.time <= pickUpTime + pickUpTimeout))
			{
				// Release becomes possible only after pickUpTimeout. It happens on Interact, Arm,
				// the stop-interact input, or a forceDrop request.
				if (LPInputManager.GetButtonDown("Interact") || LPInputManager.GetButtonDown("Arm") || robotArmControl.IsPressingButtonToStopInteractMode() || forceDrop)
				{
					defaultLayer(heldObject);
					// A normal drop unfreezes the object, adding a rigidbody if it has none, and
					// gives it a small upward push of 10. A forced drop instead leaves it frozen,
					// lets a rock float again, and clears the candidate.
					if (heldObject.gameObject.rigidbody && !(forceDrop))
					{
						heldObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
						heldObject.rigidbody.AddForce((float)0, (float)10, (float)0);
					}
					else if (!(heldObject.gameObject.rigidbody) && !(forceDrop))
					{
						heldObject.AddComponent(typeof(UnityEngine.Rigidbody));
						heldObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.None;
						heldObject.rigidbody.AddForce((float)0, (float)10, (float)0);
					}
					if (forceDrop)
					{
						heldObject.rigidbody.constraints = UnityEngine.RigidbodyConstraints.FreezeAll;
						availableObject = null;
						if (heldObject.gameObject.GetComponent<glowRocks>())
						{
							heldObject.gameObject.GetComponent<glowRocks>().floating = true;
						}
					}
					dropTime = UnityEngine.Time.time;
					forceDrop = false;
					holdingSomething = false;
				}
			}
		}
	}
	
	public virtual void parentObject(System.Object AvailableObject)
	{
		// Ignores its parameter and changes the layer of the availableObject field.
		availableObject.gameObject.layer = 15;
	}
	
	public virtual void defaultLayer(UnityEngine.GameObject heldObject)
	{
		heldObject.layer = 1;
	}
	
	public virtual void Main()
	{
	}
}
[System.Serializable]
public class makeArmPushStuff : UnityEngine.MonoBehaviour
{
	public float pushPower = 2f;
	
	public virtual void OnControllerColliderHit(UnityEngine.ControllerColliderHit hit)
	{
		// Called for CharacterController hits. Only non-kinematic rigidbodies are pushed.
		UnityEngine.Rigidbody body = hit.collider.attachedRigidbody;
		if (!(body == null) && !(body.isKinematic))
		{
			// Horizontal push along the move direction, with the vertical part dropped. A
			// moveDirection of (0.6, -0.2, 0.8) with pushPower 2 gives a velocity of (1.2, 0,
			// 1.6).
			body.velocity = new UnityEngine.Vector3(hit.moveDirection.x, (float)0, hit.moveDirection.z) * pushPower;
		}
	}
	
	public virtual void Main()
	{
	}
}
