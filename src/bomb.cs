/*
 * Arms and detonates a bomb. Once this object has a rigidbody and the child bombBlastRadius
 * reports a target, Update starts doExplosion a single time. The coroutine plays audio and turns
 * on the red lights for ten seconds, then hides the bomb and strips its rigidbody and collider. It
 * then fires the child particle emitters and force feedback and kills the player if inside the
 * blast. Finally it sets blastObjects so bombBlastRadius blows the target apart.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bomb : MonoBehaviour
{
	private bool exploding = false;
	public float explosiveBlastPower = 10f;
	[HideInInspector]
	public bool playerInBlast = false;
	public AudioClip explosionSound;
	private Transform redLight;
	private Transform redLightGlow;
	private Transform explosionParticles;
	private Transform blastRadius;
	private GameObject player;
	
	public void  Start()
	{
		player = GameObject.Find("/Player");
		explosionParticles = transform.Find("bombBlast");
		redLight = transform.Find("redLight");
		redLightGlow = transform.Find("redLightGlow");
		blastRadius = transform.Find("blastRadius");
	}
	
	public void  Update()
	{
		if (transform.rigidbody && exploding == false && (blastRadius.GetComponent("bombBlastRadius") as bombBlastRadius).blastTarget != null)
		{
			StartCoroutine(doExplosion());
			// Set on the same frame the coroutine starts, so later frames cannot start a second
			// explosion.
			exploding = true;
		}
	}
	
	public virtual IEnumerator  doExplosion()
	{
		audio.Play();
		redLight.light.enabled = true;
		redLightGlow.light.enabled = true;
		yield return new WaitForSeconds (10f);
		transform.renderer.enabled = false;
		Destroy(transform.rigidbody);
		Destroy(transform.collider);
		LPUnityUtilities.SetGameObjectActive(redLight.gameObject, false);
		LPUnityUtilities.SetGameObjectActive(redLightGlow.gameObject, false);
		LPForceFeedbackManager.BeginForceFeedback( LPForceFeedbackType.kLPFFT_ExplosionNearby, 1.0f, 0.0f, 0.5f );

		//sets the particles activated - otherwise they'll go off on startup
		if (explosionParticles)
		{
			for (int i = 0; i < explosionParticles.childCount; i ++)
			{
				explosionParticles.GetChild(i).particleEmitter.emit = true;
			}
		}
		
		// Both conditions must hold. playerInBlast comes from the child's trigger events, and the
		// player must also be under 30 units from the bomb.
		if (playerInBlast && Vector3.Distance(characterDamage.PlayerSharedGameObject().transform.position, transform.position) < 30)
		{
			(player.GetComponent("characterDamage") as characterDamage).explosiveBlast = explosiveBlastPower;
			(player.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
			LPAchievementsManager.PlayerDeathOccured(LPDeathType.kLPDT_ExplodedByBomb);
			logTracker.deathByBomb = true;
		}

		(blastRadius.GetComponent("bombBlastRadius") as bombBlastRadius).blastObjects = true;
	}
}
