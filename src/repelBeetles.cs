/*
 * Pushes rigidbodies on layer 22 horizontally when the character controller hits them, and turns
 * them toward a point opposite their new velocity.
 */
using UnityEngine;

public class repelBeetles : MonoBehaviour {
	private float pushPower = 15.0f;

	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.gameObject.layer == 22) {

			Rigidbody body = hit.collider.attachedRigidbody;
			
			if (body == null || body.isKinematic)
				return;
			
			body.velocity = new Vector3(hit.moveDirection.x,0,hit.moveDirection.z) * pushPower;
			hit.transform.LookAt(transform.position - body.velocity);
		}
	}
}
