/*
 * Runs the same sum-to-23 button lock as the half-ring puzzle, here driving a large floating ring
 * and a power bridge. The panel can start pushed back and slide into place once enableRing reaches
 * 2, when the cutscene buttons object is also switched on. An exact sum calls activateRingEnergy,
 * whose flag Update turns into the activateRing coroutine once robotArmControl.robotArmMode is
 * off. That coroutine plays the float-up animation, then sets rotateRing so Update keeps spinning
 * the ring, and enables the bridge collider.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ringPowerPuzzle : MonoBehaviour
{
	public bool ringEnabled;
	[HideInInspector]
	public int enableRing;
	public bool hidePanelOnStart;
	private Vector3 panelStartPosition;
	public GameObject floatingRing;
	public GameObject dustParticles;
	public GameObject fallingDust;
	public GameObject energyRingParticles;
	public GameObject powerBridge;
	public GameObject powerBridgeParticles;
	public AudioClip powerUpAudio;
	public GameObject aelitaBridgeFlyingTrigger;
	private bool ringEnergyActivated;
	private int codeGoal;
	[HideInInspector]
	public int codeNumber;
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
	public cutsceneShowAncientPuzzelButtons cutsceneShowPuzzleButtons;

	public ringPowerPuzzle()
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
		panelStartPosition = transform.position;
		if (hidePanelOnStart)
			HidePanel();
	}

	public virtual void HidePanel()
	{
		// Starting from the recorded position means repeated calls don't push the panel further
		// back; Translate moves 0.2 units along the panel's local z.
		transform.position = panelStartPosition;
		transform.Translate(0, 0, -0.2f);
	}

	public virtual void ShowPanelOverDuration(float animationDuration)
	{
		// Slides back to the position recorded in Start over animationDuration seconds.
		iTween.MoveTo(transform.gameObject, panelStartPosition, animationDuration);
	}

	public virtual void Update()
	{
		// ringGlowRockTrigger adds one per glow rock; at 2 the lock turns on and the value moves
		// to 3, so this block runs once.
		if (enableRing == 2)
		{
			ringEnabled = true;
			enableRing = 3;
			if (hidePanelOnStart)
			{
				ShowPanelOverDuration(1.0f);
			}
			if (cutsceneShowPuzzleButtons != null)
			{
				cutsceneShowPuzzleButtons.gameObject.SetActive(true);
			}
		}
		if (!ringActivated && ringEnabled && buttonPressed)
		{
			buttonPressed = false;
			// Example: presses of 20 then 3 reach 23 and solve it; 20 then 5 reach 25 and reset
			// through WrongCode; a value of 0 or less also resets.
			if (buttonValue > 0)
			{
				codeNumber += buttonValue;
				if (codeNumber == codeGoal)
				{
					// Sets ringActivated and clears ringEnabled, so the fade block below stops
					// running from this frame on.
					activateRingEnergy();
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
			// Each half of a pulse takes about one second, since intensity moves by Time.deltaTime
			// per frame.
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
		if (rotateRing)
		{
			// Spins about the ring's local x axis at 10 degrees per second.
			floatingRing.transform.Rotate(Vector3.right * Time.deltaTime * 10);
		}
		// Clearing the flag makes the coroutine and the flying trigger fire once, after the robot
		// arm mode ends.
		if (ringEnergyActivated && !robotArmControl.robotArmMode)
		{
			ringEnergyActivated = false;
			StartCoroutine(activateRing());
			LPUnityUtilities.SetGameObjectActive(aelitaBridgeFlyingTrigger, true);
		}
	}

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
		// Only direct children named ringPuzzleButton are reset.
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.name == "ringPuzzleButton")
			{
				(transform.GetChild(i).gameObject.GetComponent("ringPowerPuzzleButton") as ringPowerPuzzleButton).ResetButton();
			}
		}
	}

	public virtual void activateRingEnergy()
	{
		ringActivated = true;
		ringEnabled = false;
		energyRingParticles.GetComponent<ParticleSystem>().Play();
		AudioSource.PlayClipAtPoint(powerUpAudio, transform.position);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.2f, 0);
		ringEnergyActivated = true;
	}

	/// <summary>
	/// Timeline: sound at once; after 2 s the shake and the float-up animation at 0.35 speed;
	/// falling dust at 7 s; at 14 s the animation stops, rotation and the loop sound start and the
	/// bridge collider is enabled.
	/// </summary>
	public virtual IEnumerator activateRing()
	{
		if (cutsceneShowPuzzleButtons != null)
		{
			cutsceneShowPuzzleButtons.gameObject.SetActive(false);
		}
		floatingRing.audio.Play();
		yield return new WaitForSeconds(2);
		cameraShake.shakeDuration = 3.0f;
		cameraShake.doShake = true;
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.CameraShake, 1.0f, 0, 3.0f);
		floatingRing.animation["hugeRingFloatUp"].speed = 0.35f;
		floatingRing.animation.Play("hugeRingFloatUp");
		dustParticles.GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(5);
		fallingDust.GetComponent<ParticleSystem>().Play();
		yield return new WaitForSeconds(7);
		// Stopping the animation leaves the ring to the rotation in Update.
		floatingRing.animation.Stop();
		rotateRing = true;
		floatingRing.transform.Find("ringLoopSound").gameObject.audio.Play();
		powerBridgeParticles.GetComponent<ParticleSystem>().Play();
		powerBridge.collider.enabled = true;
	}

	public virtual void Main()
	{
	}
}
