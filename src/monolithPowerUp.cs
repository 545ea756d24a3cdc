/*
 * Uses a glow rock as a power source: when an object named glowRock enters this trigger, the robot
 * arm is made to drop it and every target whose enable flag is set is switched on. Start finds the
 * arm's pickup area and, if left unassigned, the crane switch and rock slide by scene path. The
 * component destroys itself after the first hit, so the power-up happens once.
 */
using System;
using UnityEngine;

[Serializable]
public class monolithPowerUp : MonoBehaviour
{
	private GameObject robotArmPickUp;
	public bool enableCrane;
	public GameObject craneSwitch;
	public bool enableRockSlide;
	public GameObject rockSlide;
	public bool enablePlatform;
	public GameObject platformSwitch;
	public bool enableDoor;
	public GameObject doorButtons;
	public bool enableRing;
	public GameObject ringCutsceneWaypoint;
	public needsPowerSourceAlert scriptToDisableOnPowerUp;

	public monolithPowerUp()
	{
		enableCrane = true;
		enableRockSlide = true;
	}

	public virtual void Start()
	{
		robotArmPickUp = GameObject.Find("/Player/robotArm/robotArmTarget/armPickUpArea");
		// Only the crane switch and rock slide have this path fallback; platformSwitch,
		// doorButtons and ringCutsceneWaypoint must be assigned when their flags are set.
		if (enableCrane && craneSwitch == null)
		{
			craneSwitch = GameObject.Find("/triggers/craneSwitch");
		}
		if (enableRockSlide && rockSlide == null)
		{
			rockSlide = GameObject.Find("/triggers/RockSlide");
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter( Collider other)
	{
		GameObject[] wireSparks;

		if (other.gameObject.name == "glowRock")
		{
			robotArmPickUp.GetComponent<gripItem>().forceDrop = true;
			// Clearing the tag stops later lookups by the rock's old tag from finding it.
			other.gameObject.tag = "Untagged";
			// FindGameObjectsWithTag returns only active objects, so inactive spark objects do not
			// fire.
			wireSparks = GameObject.FindGameObjectsWithTag("wireSparks1");
			for (int i = 0, count = wireSparks.Length; i < count; i++)
			{
				wireSparks[i].GetComponent<ParticleEmitter>().emit = true;
				wireSparks[i].audio.Play();
			}
			transform.parent.transform.Find("powerParticles").GetComponent<ParticleEmitter>().emit = true;
			if (enableDoor)
			{
				transform.parent.transform.Find("powerParticles2").GetComponent<ParticleEmitter>().emit = true;
			}
			transform.parent.transform.Find("powerParticles").audio.Play();
			transform.parent.transform.audio.volume = 0.8f;
			FadeInOrOut.FadeAndLoadLevel(true, new Color(0, 0.5f, 0, 0.5f), 0.25f, 0);
			LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.CameraShake, 0.5f, 0, 0.35f);
			if (enablePlatform)
			{
				platformSwitch.GetComponent<movingPlatformSwitch>().controlActive = true;
			}
			if (enableCrane)
			{
				craneSwitch.GetComponent<craneControl>().controlActive = true;
			}
			if (enableRockSlide)
			{
				rockSlide.collider.enabled = true;
			}
			if (enableDoor)
			{
				doorButtons.GetComponent<doorRelicPuzzle>().enableDoor = true;
			}
			if (enableRing)
			{
				ringCutsceneWaypoint.GetComponent<cutsceneActivateRing>().ringActivated = true;
			}
			if (other.gameObject.GetComponent<glowRocks>() != null)
			{
				other.gameObject.GetComponent<glowRocks>().MarkSuccessfullyUsedToPowerSomething();
			}
			else
			{
				Debug.LogWarning("No glowRocks script found on game object as expected", other.gameObject);
			}
			// The alert checks enabled in its OnTriggerEnter, so disabling it silences it from now
			// on.
			if (scriptToDisableOnPowerUp != null)
			{
				scriptToDisableOnPowerUp.enabled = false;
			}
			LPAchievementsManager.SetAchievementToUnlocked("ambidextrous");
			Destroy(this);
		}
	}

	public virtual void Main()
	{
	}
}
