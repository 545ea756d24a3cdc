/*
 * Runs a sum-to-target button lock that, once solved, lifts a ring and later powers a bridge.
 * Buttons report through buttonPressed and buttonValue, and Update consumes one press per frame,
 * adding each value to codeNumber until it hits codeGoal exactly or overshoots and resets. A hit
 * sets ringEnergyActivated, which Update turns into the ActivateRing coroutine once
 * robotArmControl.robotArmMode is off. That coroutine starts the parent's float toward
 * ringFloatWaypoint, which Update drives, and later frees the puzzle pieces. ActivateBridge fires
 * once the parent comes within 0.5 units of ringLateralWaypoint while isMoveableRingSegment is
 * set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class halfRingPowerPuzzle : MonoBehaviour
{
	public bool ringEnabled;
	/// <summary>
	/// When this equals 2, Update enables the ring and moves it to 3, so the enabling runs once;
	/// any other value does nothing.
	/// </summary>
	public int enableRing;
	public GameObject dustParticles;
	public GameObject dustParticlesMirror;
	public Transform freakyRingParticles;
	public Transform freakyRingParticlesMirror;
	public GameObject fallingDust;
	public GameObject powerBridge;
	public GameObject powerBridgeParticles;
	public AudioClip powerUpAudio;
	public GameObject aelitaBridgeFlyingTrigger;
	private bool ringEnergyActivated;
	private int codeGoal;
	[HideInInspector]
	public int codeNumber;
	/// <summary>
	/// Written by the buttons: buttonPressed flags one pending press, and Update clears it before
	/// reading buttonValue.
	/// </summary>
	[HideInInspector]
	public int buttonValue;
	[HideInInspector]
	public bool buttonPressed;
	private Transform greenLight;
	private Transform redLight;
	[HideInInspector]
	public bool fadeInGreen;
	[HideInInspector]
	public bool fadeOutGreen;
	[HideInInspector]
	public bool fadeInRed;
	[HideInInspector]
	public bool fadeOutRed;
	[HideInInspector]
	public bool ringActivated;
	private Transform glowingRing;
	private bool rotateRing;
	public Transform ringFloatWaypoint;
	public Transform ringLateralWaypoint;
	public bool isMoveableRingSegment;
	private bool floatUp;
	public Transform floatingRingMirror;
	public Transform ringPuzzle;
	public Transform ringPuzzleBlock;
	public Transform ringPuzzlePieces;
	public bool activateOnStart;

	public halfRingPowerPuzzle()
	{
		ringEnabled = true;
		codeGoal = 23;
	}

	public virtual void Start()
	{
		codeNumber = 0;
		ringActivated = false;
		greenLight = transform.Find("greenLight");
		redLight = transform.Find("redLight");
		LPUnityUtilities.SetGameObjectActive(aelitaBridgeFlyingTrigger, false);
		if (activateOnStart)
			StartCoroutine(ActivateRing());
	}

	public virtual void Update()
	{
		if (enableRing == 2)
		{
			ringEnabled = true;
			enableRing = 3;
		}
		// Example: presses of 10 then 13 give 23 and solve the lock; 10 then 15 give 25, overshoot
		// and call WrongCode. A value of 0 or less also calls WrongCode.
		if (!ringActivated && ringEnabled && buttonPressed)
		{
			buttonPressed = false;
			if (buttonValue > 0)
			{
				codeNumber += buttonValue;
				if (codeNumber == codeGoal)
				{
					// Set before the lights change, so the fade block below stops running from
					// this frame on.
					ringActivated = true;
					ActivateRingEnergy();
					redLight.gameObject.light.intensity = 0;
					fadeInRed = false;
					fadeOutRed = false;
					greenLight.gameObject.light.intensity = 0;
					fadeInGreen = true;
					fadeOutGreen = false;
				}
				else if (codeNumber > codeGoal)
				{
					WrongCode();
				}
				else
				{
					// Sum still below the goal: restart the green pulse, cancel any red pulse and
					// play this object's sound.
					redLight.gameObject.light.intensity = 0;
					fadeInRed = false;
					fadeOutRed = false;
					greenLight.gameObject.light.intensity = 0;
					fadeInGreen = true;
					fadeOutGreen = false;
					this.audio.Play();
				}
			}
			else
			{
				WrongCode();
			}
		}
		if (!ringActivated && ringEnabled)
		{
			// Intensity moves by Time.deltaTime per frame, so each half of a pulse takes about one
			// second between 0 and 1.
			if (fadeInGreen && !(greenLight.gameObject.light.intensity >= 1f))
			{
				greenLight.gameObject.light.intensity = greenLight.gameObject.light.intensity + Time.deltaTime;
			}
			else
			{
				if (fadeInGreen && !(greenLight.gameObject.light.intensity < 1f))
				{
					fadeInGreen = false;
					fadeOutGreen = true;
				}
			}
			if (fadeOutGreen && !(greenLight.gameObject.light.intensity <= 0))
			{
				greenLight.gameObject.light.intensity = greenLight.gameObject.light.intensity - Time.deltaTime;
			}
			else
			{
				if (fadeOutGreen && !(greenLight.gameObject.light.intensity > 0))
				{
					fadeOutGreen = false;
				}
			}
			if (fadeInRed && !(redLight.gameObject.light.intensity >= 1f))
			{
				redLight.gameObject.light.intensity = redLight.gameObject.light.intensity + Time.deltaTime;
			}
			else
			{
				if (fadeInRed && !(redLight.gameObject.light.intensity < 1f))
				{
					fadeInRed = false;
					fadeOutRed = true;
				}
			}
			if (fadeOutRed && !(redLight.gameObject.light.intensity <= 0))
			{
				redLight.gameObject.light.intensity = redLight.gameObject.light.intensity - Time.deltaTime;
			}
			else
			{
				if (fadeOutRed && !(redLight.gameObject.light.intensity > 0))
				{
					fadeOutRed = false;
				}
			}
		}
		if (floatUp)
		{
			// Slerp with t = deltaTime * 0.6 closes a fixed fraction of the remaining gap each
			// frame, so the motion slows near the end; at 60 fps that is about 1% per frame.
			transform.parent.transform.position = Vector3.Slerp(transform.parent.transform.position, ringFloatWaypoint.transform.position, Time.deltaTime * 0.6f);
			Vector3 mirrorPosition = floatingRingMirror.position;
			mirrorPosition.y = transform.parent.transform.position.y;
			floatingRingMirror.position = mirrorPosition;
			// The eased approach never quite arrives, so floating stops within 0.05 units.
			if (!(Vector3.Distance(transform.parent.transform.position, ringFloatWaypoint.transform.position) >= 0.05f))
			{
				floatUp = false;
			}
		}
		// Clearing the flag first makes the coroutine start once, after the robot arm mode ends.
		if (ringEnergyActivated && !robotArmControl.robotArmMode)
		{
			ringEnergyActivated = false;
			StartCoroutine(ActivateRing());
		}
		// Clearing the flag after ActivateBridge keeps the bridge from firing again.
		if (isMoveableRingSegment && !(Vector3.Distance(transform.parent.transform.position, ringLateralWaypoint.transform.position) >= 0.5f))
		{
			ActivateBridge();
			isMoveableRingSegment = false;
		}
	}

	/// <summary>
	/// Resets the sum, plays the failure sound, starts a red pulse and resets each direct child
	/// named ringPuzzleButton; deeper descendants are not searched.
	/// </summary>
	public virtual void WrongCode()
	{
		codeNumber = 0;
		transform.FindChild("failureSound").audio.Play();
		greenLight.gameObject.light.intensity = 0;
		fadeInGreen = false;
		fadeOutGreen = false;
		redLight.gameObject.light.intensity = 0;
		fadeInRed = true;
		fadeOutRed = false;
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.name == "ringPuzzleButton")
			{
				(transform.GetChild(i).gameObject.GetComponent("ringPowerPuzzleButton") as ringPowerPuzzleButton).ResetButton();
			}
		}
	}

	public virtual void ActivateRingEnergy()
	{
		ringEnabled = false;
		AudioSource.PlayClipAtPoint(powerUpAudio, transform.position);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.2f, 0);
		ringEnergyActivated = true;
	}

	/// <summary>
	/// Timeline: after 0.6 s the sound, shake and float begin; 1 s later the loop sound; 5 s after
	/// that (6.6 s in all) the puzzle's particles and lights turn on and its pieces are released.
	/// </summary>
	public virtual IEnumerator ActivateRing()
	{
		yield return new WaitForSeconds(0.6f);
		transform.parent.transform.audio.Play();
		cameraShake.shakeDuration = 3.0f;
		cameraShake.doShake = true;
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.CameraShake, 1.0f, 0, 3.0f);
		floatUp = true;
		dustParticles.GetComponent<ParticleSystem>().Play();
		dustParticlesMirror.GetComponent<ParticleSystem>().Play();
		freakyRingParticles.particleSystem.Play();
		freakyRingParticlesMirror.particleSystem.Play();
		yield return new WaitForSeconds(1);
		transform.parent.transform.Find("ringLoopSound").gameObject.audio.Play();
		yield return new WaitForSeconds(5);
		fallingDust.GetComponent<ParticleSystem>().Play();
		Component[] puzzleParticles = ringPuzzle.gameObject.GetComponentsInChildren(typeof(ParticleSystem));
		for (int i = 0, count = puzzleParticles.Length; i < count; i++)
		{
			puzzleParticles[i].gameObject.GetComponent<ParticleSystem>().Play();
		}
		Component[] puzzleLights = ringPuzzle.gameObject.GetComponentsInChildren(typeof(Light));
		for (int i = 0, count = puzzleLights.Length; i < count; i++)
		{
			puzzleLights[i].gameObject.light.enabled = true;
		}
		ringPuzzleBlock.GetComponent<halfRingMoverSwitch>().enabled = true;
		// The pieces are raised 0.7 units before their rigidbodies stop being kinematic, so
		// physics takes over from the raised position; colliders are enabled last.
		Vector3 piecesPosition = ringPuzzlePieces.transform.position;
		piecesPosition.y = ringPuzzlePieces.transform.position.y + 0.7f;
		ringPuzzlePieces.transform.position = piecesPosition;
		Component[] puzzleBodies = ringPuzzlePieces.gameObject.GetComponentsInChildren(typeof(Rigidbody));
		for (int i = 0, count = puzzleBodies.Length; i < count; i++)
		{
			puzzleBodies[i].gameObject.rigidbody.isKinematic = false;
		}
		Component[] puzzleColliders = ringPuzzlePieces.gameObject.GetComponentsInChildren(typeof(Collider));
		for (int i = 0, count = puzzleColliders.Length; i < count; i++)
		{
			puzzleColliders[i].gameObject.collider.enabled = true;
		}
	}

	/// <summary>
	/// Removing the block's rigidbody takes it out of physics; the flying trigger that Start
	/// disabled is turned on here.
	/// </summary>
	public virtual void ActivateBridge()
	{
		powerBridgeParticles.GetComponent<ParticleSystem>().Play();
		powerBridge.collider.enabled = true;
		Destroy(ringPuzzleBlock.gameObject.rigidbody);
		ringPuzzleBlock.gameObject.audio.Stop();
		ringPuzzlePieces.gameObject.audio.Play();
		ringPuzzleBlock.particleSystem.Play();
		transform.parent.transform.particleSystem.Play();
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.2f, 0);
		cameraShake.shakeDuration = 1.5f;
		cameraShake.doShake = true;
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.CameraShake, 1.0f, 0, 1.5f);
		LPUnityUtilities.SetGameObjectActive(aelitaBridgeFlyingTrigger, true);
	}

	public virtual void Main()
	{
	}
}
