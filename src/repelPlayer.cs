/*
 * Pushes the player back along the reverse of their velocity on entering this trigger, weakening
 * the push over the following frames. OnTriggerEnter sets the direction and strength. Update
 * applies them and zeroes the controller's speeds until the strength falls to 1.
 */
using UnityEngine;

[System.Serializable]
public class repelPlayer : MonoBehaviour {
	
	private GameObject player;
	private CharacterController controller;
	
	private bool moveNow;
	private Vector3 blastDirection;
	private float blastDistance;
	
	public float blastPower;
	
	public AudioClip repelSound;
	
	public virtual void Start ()  {
		player = GameObject.Find("/Player");
		controller = player.GetComponent(typeof(CharacterController)) as CharacterController;
	}
	
	public virtual void Update ()  {
		// blastDistance drops by 5 per second; for example, blastPower 3 reaches 1 after (3 - 1) /
		// 5 = 0.4 seconds.
		if (moveNow && blastDistance > 1) {
			(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
			(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;
			controller.SimpleMove(blastDirection * blastDistance * 50 * Time.deltaTime);
			blastDistance -= 5 * Time.deltaTime;
		} else {
			if (moveNow) {
				moveNow = false;
			}
		}
	}
	
	public virtual void OnTriggerEnter (Collider other)  {
		// The moveNow check ignores re-entry while a push is still running.
		if (other.gameObject.name == "Player" && moveNow == false) {
			// A player who enters standing still gets a zero direction, so no push happens,
			// although the countdown still runs.
			blastDirection = -controller.velocity;
			blastDistance = blastPower;
			moveNow = true;
			if (repelSound) {
				AudioSource.PlayClipAtPoint(repelSound, transform.position, 0.5f);
			}
		}
	}
	
	public virtual void Main ()  {
	}
	
}
