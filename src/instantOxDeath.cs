/*
 * Kills the player on entering this trigger, but only while their oxygenLevels component reports
 * low oxygen, by setting its killNow flag.
 */
using UnityEngine;

[System.Serializable]
public class instantOxDeath : MonoBehaviour {
	
	private GameObject player;
	
	public virtual void Start ()  {
		player = GameObject.Find("/Player");
	}
	
	public virtual void OnTriggerEnter (Collider other)  {
		if (other.gameObject.name == "Player" && (player.GetComponent("oxygenLevels") as oxygenLevels).lowOxActive) {
			(player.GetComponent ("oxygenLevels") as oxygenLevels).killNow = true;
		}
	}
	
	public virtual void Main ()  {
	}
	
}
