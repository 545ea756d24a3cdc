/*
 * Drives a code-entry ring puzzle and the ring's power-up sequence. Update takes each press
 * flagged in buttonPressed and adds buttonValue to a running sum. A sum below 23 pulses a green
 * light; overshooting or a non-positive value pulses red and resets the sum; exactly 23 calls
 * ActivateRingEnergy. Update then starts ActivateRing once robotArmControl.robotArmMode is false;
 * activateOnStart starts it directly instead. ActivateRing floats the ring up, starts its effects
 * and frees the puzzle pieces. When this segment later comes near ringLateralWaypoint,
 * ActivateBridge runs once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class halfRingDiabolPowerPuzzle : MonoBehaviour
{

	public bool ringEnabled = true;
	/// <summary>
	/// Setting this to 2 turns input back on once. Update then moves it to 3, so the switch happens
	/// only one time.
	/// </summary>
	public int enableRing = 0;
	public GameObject dustParticles;
	public GameObject dustParticlesMirror;
	public Transform freakyRingParticles;
	public Transform freakyRingParticlesMirror;
	public GameObject fallingDust;
	public GameObject powerBridge;
	public GameObject powerBridgeParticles;
	public AudioClip powerUpAudio;
	private bool ringEnergyActivated = false;

	/// <summary>
	/// Target sum of button values. For example, presses of 10, 8 and 5 reach 23 and activate the
	/// ring, while 10, 8 and 8 reach 26 and reset to zero.
	/// </summary>
	private int codeGoal = 23;
	[HideInInspector]
	public int codeNumber;
	[HideInInspector]
	public int buttonValue;
	[HideInInspector]
	public bool buttonPressed = false;
	private Transform greenLight;
	private Transform redLight;
	[HideInInspector]
	public bool fadeInGreen = false;
	[HideInInspector]
	public bool fadeOutGreen = false;
	[HideInInspector]
	public bool fadeInRed = false;
	[HideInInspector]
	public bool fadeOutRed = false;
	[HideInInspector]
	public bool ringActivated = false;
	private Transform glowingRing;

	private bool rotateRing = false;

	public Transform ringFloatWaypoint;
	public Transform ringLateralWaypoint;
	public bool isMoveableRingSegment = false;

	private bool floatUp = false;
	public Transform floatingRingMirror;
	public Transform ringPuzzle;
	public Transform ringPuzzleBlock;
	public Transform ringPuzzleBlock2;
	public Transform ringPuzzlePieces;

	public bool activateOnStart = false;

	public void Start ()
	{
		codeNumber = 0;
		ringActivated = false;
		greenLight = transform.Find ("greenLight");
		redLight = transform.Find ("redLight");
		if (activateOnStart == true)
			StartCoroutine (ActivateRing ());
	}
	
	public void Update ()
	{
		if (enableRing == 2) {
			ringEnabled = true;
			enableRing = 3;
		}

		// buttonPressed is cleared first, so each press is handled in exactly one frame.
		if (ringActivated == false && ringEnabled == true && buttonPressed == true) {
			buttonPressed = false;
			if (buttonValue > 0) {
				codeNumber += buttonValue;
				if (codeNumber == codeGoal) {
					ringActivated = true;
					ActivateRingEnergy ();
					redLight.gameObject.light.intensity = 0;
					fadeInRed = false;
					fadeOutRed = false;
					greenLight.gameObject.light.intensity = 0;
					fadeInGreen = true;
					fadeOutGreen = false;
				} else if (codeNumber > codeGoal) {
					WrongCode ();
				} else {
					// A valid partial sum restarts the green pulse from zero and plays this
					// object's audio.
					redLight.gameObject.light.intensity = 0;
					fadeInRed = false;
					fadeOutRed = false;
					greenLight.gameObject.light.intensity = 0;
					fadeInGreen = true;
					fadeOutGreen = false;
					audio.Play ();
				}
			} else {
				WrongCode ();
			}
		}

		// Pulses rise and fall at one unit per second between 0 and 1. They stop updating once the
		// ring is activated or input is disabled.
		if (ringActivated == false && ringEnabled == true) {
			if (fadeInGreen == true && greenLight.gameObject.light.intensity < 1.0f) {
				greenLight.gameObject.light.intensity += Time.deltaTime;
			} else if (fadeInGreen == true && greenLight.gameObject.light.intensity >= 1.0f) {
				fadeInGreen = false;
				fadeOutGreen = true;
			}
			if (fadeOutGreen == true && greenLight.gameObject.light.intensity > 0) {
				greenLight.gameObject.light.intensity -= Time.deltaTime;
			} else if (fadeOutGreen == true && greenLight.gameObject.light.intensity <= 0) {
				fadeOutGreen = false;
			}
			if (fadeInRed == true && redLight.gameObject.light.intensity < 1.0f) {
				redLight.gameObject.light.intensity += Time.deltaTime;
			} else if (fadeInRed == true && redLight.gameObject.light.intensity >= 1.0f) {
				fadeInRed = false;
				fadeOutRed = true;
			}
			if (fadeOutRed == true && redLight.gameObject.light.intensity > 0) {
				redLight.gameObject.light.intensity -= Time.deltaTime;
			} else if (fadeOutRed == true && redLight.gameObject.light.intensity <= 0) {
				fadeOutRed = false;
			}
		}

		if (floatUp == true) {
			// Slerp with Time.deltaTime*0.6 eases the parent toward the waypoint, slowing as it
			// nears. The mirror copies only the height. Movement stops inside 0.05 units.
			transform.parent.transform.position = Vector3.Slerp (transform.parent.transform.position, ringFloatWaypoint.transform.position, Time.deltaTime * 0.6f);
			var y = transform.parent.transform.position.y;
			var tempPos = floatingRingMirror.position;
			tempPos.y = y;
			floatingRingMirror.position = tempPos;
			if (Vector3.Distance (transform.parent.transform.position, ringFloatWaypoint.transform.position) < 0.05f)
				floatUp = false;
		}

		// The flag is cleared before starting the coroutine, so ActivateRing starts only once even
		// though this check runs every frame.
		if (ringEnergyActivated == true && robotArmControl.robotArmMode == false) {
			ringEnergyActivated = false;
			StartCoroutine (ActivateRing ());
		}

		// Fires once, because clearing isMoveableRingSegment stops any further distance checks.
		if (isMoveableRingSegment == true && Vector3.Distance (transform.position, ringLateralWaypoint.transform.position) < 0.5f) {
			ActivateBridge ();
			isMoveableRingSegment = false;
		}
	}

	public void WrongCode ()
	{
		codeNumber = 0;
		transform.FindChild ("failureSound").audio.Play ();
		greenLight.gameObject.light.intensity = 0;
		fadeInGreen = false;
		fadeOutGreen = false;
		redLight.gameObject.light.intensity = 0;
		fadeInRed = true;
		fadeOutRed = false;
		// Every direct child named ringPuzzleButton is reset through its ringPowerPuzzleButton
		// component.
		for (var i = 0; i < transform.childCount; i++) {
			if (transform.GetChild (i).gameObject.name == "ringPuzzleButton") {
				var buttonObject = transform.GetChild (i).gameObject.GetComponent ("ringPowerPuzzleButton") as ringPowerPuzzleButton;
				buttonObject.ResetButton ();
			}
		}
	}

	public void ActivateRingEnergy ()
	{
		// Clearing ringEnabled stops Update from accepting presses or running the light pulses.
		ringEnabled = false;
		AudioSource.PlayClipAtPoint (powerUpAudio, transform.position);
		FadeInOrOut.FadeAndLoadLevel (true, new Color (1, 1, 1, 0.2f), 0.2f, 0);
		ringEnergyActivated = true;
	}

	public IEnumerator ActivateRing ()
	{
		// Sequence timing: after 0.6 s come the shake, rumble and the ring rising. The loop sound
		// starts at 1.6 s. At 6.6 s come the falling dust, the puzzle effects and the release of
		// the puzzle pieces.
		yield return new WaitForSeconds (0.6f);
		transform.parent.transform.audio.Play ();
		cameraShake.shakeDuration = 3;
		cameraShake.doShake = true;
		LPForceFeedbackManager.BeginForceFeedback (LPForceFeedbackType.LPFORCEFEEDBACK_MOTOR_RIGHT_HIGH_FREQUENCY, 1, 0, 3);
		floatUp = true;
		(dustParticles.GetComponent ("ParticleSystem") as ParticleSystem).Play ();
		(dustParticlesMirror.GetComponent ("ParticleSystem") as ParticleSystem).Play ();

		freakyRingParticles.particleSystem.Play ();
		freakyRingParticlesMirror.particleSystem.Play ();

		yield return new WaitForSeconds (1);

		transform.parent.transform.Find ("ringLoopSound").gameObject.audio.Play ();

		yield return new WaitForSeconds (5);
		(fallingDust.GetComponent ("ParticleSystem") as ParticleSystem).Play ();

		var puzzleParticles = ringPuzzle.gameObject.GetComponentsInChildren (typeof(ParticleSystem));
		foreach (Component particles in puzzleParticles)
			(particles.gameObject.GetComponent ("ParticleSystem") as ParticleSystem).Play ();
		var puzzleLights = ringPuzzle.gameObject.GetComponentsInChildren (typeof(Light));
		foreach (Component light in puzzleLights)
			light.gameObject.light.enabled = true;

		(ringPuzzleBlock.GetComponent ("halfRingMoverSwitch") as halfRingMoverSwitch).enabled = true;
		// From here the block's halfRingMoverSwitch drives the half ring. The pieces are lifted
		// 0.7 units, then their bodies are made non-kinematic and their colliders enabled so
		// physics takes over.
		var tempPos = ringPuzzlePieces.transform.position;
		tempPos.y = ringPuzzlePieces.transform.position.y + 0.7f;
		ringPuzzlePieces.transform.position = tempPos;
		var puzzleBodies = ringPuzzlePieces.gameObject.GetComponentsInChildren (typeof(Rigidbody));
		foreach (Component rigidbody in puzzleBodies)
			rigidbody.gameObject.rigidbody.isKinematic = false;
		var puzzleColliders = ringPuzzlePieces.gameObject.GetComponentsInChildren (typeof(Collider));
		foreach (Component collider in puzzleColliders)
			collider.gameObject.collider.enabled = true;
	}

	public void ActivateBridge ()
	{
		(powerBridgeParticles.GetComponent ("ParticleSystem") as ParticleSystem).Play ();
		// Removing both blocks' Rigidbodies stops them where they stand. The sound and FadeInOrOut
		// call match ActivateRingEnergy, and the shake here lasts 1.5 s.
		powerBridge.collider.enabled = true;
		Destroy (ringPuzzleBlock.gameObject.rigidbody);
		Destroy (ringPuzzleBlock2.gameObject.rigidbody);
		ringPuzzleBlock.gameObject.audio.Stop ();
		ringPuzzleBlock2.gameObject.audio.Stop ();
		AudioSource.PlayClipAtPoint (powerUpAudio, transform.position);
		transform.particleSystem.Play ();
		FadeInOrOut.FadeAndLoadLevel (true, new Color (1, 1, 1, 0.2f), 0.2f, 0);
		cameraShake.shakeDuration = 1.5f;
		cameraShake.doShake = true;
	}

}
