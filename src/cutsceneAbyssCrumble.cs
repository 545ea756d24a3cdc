/*
 * When the object named Player enters this trigger, the camera shakes, the attached sound and dust
 * particles play, and every child rock of crumbleGroup is handed to physics so it falls.
 */
using UnityEngine;

public class cutsceneAbyssCrumble : MonoBehaviour {

	public Transform crumbleGroup;
	public GameObject dustParticles;

	public void Start () {

	}

	public void Update () {

	}

	public void OnTriggerEnter(Collider other) {

		if(other.gameObject.name == "Player"){
			// The collider is turned off first so the crumble only runs once.
			gameObject.collider.enabled = false;
			CrumbleRocks();
		}
	}

	public void CrumbleRocks() {

		cameraShake.shakeDuration = 3.0f;
		cameraShake.doShake = true;
		audio.Play();
		
		(dustParticles.GetComponent("ParticleSystem") as ParticleSystem).Play(); 
		
		foreach (Transform childTransform in crumbleGroup.transform)
			{
			childTransform.gameObject.rigidbody.useGravity = true;
			childTransform.gameObject.rigidbody.isKinematic = false;
			}
		
	}
}
