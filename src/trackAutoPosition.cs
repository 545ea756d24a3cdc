/*
 * After touching an object tagged Terrain, removes its Rigidbody and Collider one second later,
 * leaving the object where it landed.
 */
using UnityEngine;

[System.Serializable]
public class trackAutoPosition : MonoBehaviour {
	
	private float hitTime;
	private float hitTimeout = 1.0f;
	private bool freezeTrack = false;
	
	public void Update () {
		if (freezeTrack && Time.time > hitTime + hitTimeout) {
			Destroy(transform.rigidbody);
			Destroy(transform.collider);
		}
	}
	public void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag == "Terrain") {
			hitTime = Time.time;	
			freezeTrack = true;
		}
	}
}
