/*
 * Pushes the player while they stand inside this trigger volume and sets the player controller's
 * stumbleBackwards flag, clearing it when they leave. Start must cache the player and its
 * CharacterController before any trigger callback, since both callbacks rely on those references.
 */
using UnityEngine;

[System.Serializable]
public class blowingWind : MonoBehaviour {
	
	private GameObject player;
	private CharacterController controller;
	private float curRatio;
	private float windLength;
	
	public float speedFactor = 12;
	
	public float xMovement = -1;
	public float zMovement = -1;
	
	public virtual void Start ()  {
		player = GameObject.Find("/Player");
		controller = player.GetComponent(typeof(CharacterController)) as CharacterController;
		// Half the z scale is used as the wind length in the push ratio below.
		windLength = transform.localScale.z / 2;
	}
	
	public virtual void Update ()  {
	}
	
	public virtual void OnTriggerStay (Collider other)  {
		if (other.gameObject.name == "Player") {
			// The ratio is the wind length minus distance over wind length; for example, z scale
			// 10 gives 5, so at distance 2 the ratio is 5 - 2/5 = 4.6.
			curRatio = windLength - (Vector3.Distance(transform.position, player.transform.position) / windLength);
			// The push direction comes only from xMovement and zMovement, scaled by the ratio and
			// speedFactor.
			controller.SimpleMove(new Vector3(xMovement, 0, zMovement) * (curRatio * speedFactor) * Time.deltaTime);
			(player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).stumbleBackwards = true;
		}
	}
	
	public virtual void OnTriggerExit (Collider other)  {
		if (other.gameObject.name == "Player") {
			(player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).stumbleBackwards = false;
		}
	}
	
	public virtual void Main ()  {
	}
	
}
