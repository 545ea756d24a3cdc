/*
 * Kills the player on entering this trigger by zeroing hitPoints on characterDamage, with options
 * for blast force, silent death and fire death. Five seconds later it asks each listed object to
 * reactivate. OnTriggerEnter runs as a coroutine, so the wait does not stall the frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class instantDeath : MonoBehaviour {
	
	private GameObject player;
	
	public float explosiveBlastPower;
	public AudioClip dieSound;
	public bool silentDeath;
	public bool fireDeath;
	
	public GameObject[] resetObjects;
	
	public virtual void Start ()  {
		player = GameObject.Find("/Player");
	}
	
	/// <summary>
	/// The pulse strength is 0.5 times multiplier: fire deaths pass 0.5 for a strength of 0.25, and
	/// other deaths pass 1 for 0.5.
	/// </summary>
	public static void TriggerStandardDeathForceFeedback (float multiplier)  {
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.FILE_TEXTURE, 0.5f * multiplier, 0, 1f);
	}
	
	public virtual IEnumerator OnTriggerEnter (Collider other)  {
		if (other.gameObject.name == "Player") {
			player.GetComponent<characterDamage>().explosiveBlast = explosiveBlastPower;
			player.GetComponent<characterDamage>().hitPoints = 0;
			player.GetComponent<characterDamage>().silentDeath = silentDeath;
			// Only fire deaths set the fire flags and report an achievement death type.
			if (fireDeath) {
				player.GetComponent<characterDamage>().fireDeath = true;
				LPAchievementsManager.PlayerDeathOccured(LPDeathType.FIRE);
				logTracker.deathByFire = true;
				TriggerStandardDeathForceFeedback(0.5f);
			} else {
				TriggerStandardDeathForceFeedback(1f);
			}
			if (dieSound) {
				AudioSource.PlayClipAtPoint(dieSound, transform.position, 0.5f);
			}
			yield return new WaitForSeconds(5);
			foreach (GameObject resetObject in resetObjects)
			{
				// DontRequireReceiver lets objects without a reactivate method sit in the list
				// without raising an error.
				resetObject.SendMessage("reactivate", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void Main ()  {
	}
	
}
