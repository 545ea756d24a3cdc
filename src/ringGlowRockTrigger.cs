/*
 * Counts a glow rock toward enabling a ringPowerPuzzle: an object named glowRock entering adds one
 * to the panel's enableRing, plays sound and particles, and optionally lights the panel and
 * enables a blocking collider.
 */
using System;
using UnityEngine;

[Serializable]
public class ringGlowRockTrigger : MonoBehaviour
{
	public GameObject panelToActivate;
	public GameObject panelLight;
	public Collider blockingColliderToEnable;

	public ringGlowRockTrigger()
	{
	}

	public virtual void OnTriggerEnter( Collider other)
	{
		Transform powerParticles;

		if (other.gameObject.name == "glowRock")
		{
			// The puzzle turns on when enableRing reaches 2, so two such triggers are needed;
			// Destroy(this) keeps each one from counting twice.
			panelToActivate.GetComponent<ringPowerPuzzle>().enableRing = panelToActivate.GetComponent<ringPowerPuzzle>().enableRing + 1;
			this.audio.Play();
			powerParticles = transform.parent.transform.Find("powerParticles");
			powerParticles.GetComponent<ParticleEmitter>().emit = true;
			if (panelLight != null)
			{
				panelLight.light.intensity = 1.25f;
			}
			if (blockingColliderToEnable != null)
			{
				blockingColliderToEnable.enabled = true;
			}
			if (other.gameObject.GetComponent<glowRocks>() != null)
			{
				other.gameObject.GetComponent<glowRocks>().MarkSuccessfullyUsedToPowerSomething();
			}
			else
			{
				Debug.LogWarning("No glowRocks script found on game object as expected", other.gameObject);
			}
			Destroy(this);
		}
	}

	public virtual void Main()
	{
	}
}
