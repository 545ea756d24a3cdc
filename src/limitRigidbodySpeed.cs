/*
 * Each physics step, clamps the rigidbody's speed to maxSpeed (default 10) while keeping its
 * direction.
 */
using UnityEngine;

[System.Serializable]
public class limitRigidbodySpeed : MonoBehaviour {
	
	public float maxSpeed;
	
	public limitRigidbodySpeed () {
		maxSpeed = 10;
	}
	
	public virtual void  FixedUpdate (){
		if (rigidbody.velocity.magnitude > maxSpeed) {
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}
}
