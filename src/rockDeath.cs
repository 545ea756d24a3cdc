/*
 * Kills the player on entering this trigger while isActive and records a rock death. It then
 * starts resetPosition on every object tagged "tumbleRocks". Five seconds later it calls
 * reactivate on two components of each listed reset object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class rockDeath : MonoBehaviour {
	
	private GameObject player;
	
	public float explosiveBlastPower;
	public AudioClip dieSound;
	public GameObject[] resetObjects;
	
	public bool isActive = true;
	
	public virtual void Start ()  {
		player = GameObject.Find("/Player");
	}
	
	public virtual IEnumerator OnTriggerEnter (Collider other)  {
		if (other.gameObject.name == "Player" && isActive) {
			player.GetComponent<characterDamage>().explosiveBlast = explosiveBlastPower;
			player.GetComponent<characterDamage>().hitPoints = 0;
			LPAchievementsManager.PlayerDeathOccured(LPDeathType.ROCK);
			logTracker.deathByRock = true;
			if (dieSound) {
				AudioSource.PlayClipAtPoint(dieSound, transform.position, 0.5f);
			}
			foreach (GameObject rock in GameObject.FindGameObjectsWithTag("tumbleRocks"))
			{
				// Every "tumbleRocks" object needs a physicsActions component for this call to
				// succeed.
				StartCoroutine(rock.GetComponent<physicsActions>().resetPosition());
			}
			yield return new WaitForSeconds(5);
			foreach (GameObject resetObject in resetObjects)
			{
				// Each reset object must carry both this component and an earthquake component.
				resetObject.GetComponent<br>().reactivate();
				resetObject.GetComponent<earthquake>().reactivate();
			}
		}
	}
	
	public virtual void Main ()  {
	}
	
}
