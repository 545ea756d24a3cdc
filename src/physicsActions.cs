/*
 * Drives a tumbling rock. doTumble gives it a rigidbody, dust and sound. After slowDownTime
 * seconds, Update raises drag every frame. Past drag 1 it stops the dust and sound. Past drag 2 it
 * disables rockDeath, removes the rigidbody and adds a mesh collider. resetPosition waits five
 * seconds, then clears the state and restores the starting pose and rockDeath.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class physicsActions : MonoBehaviour
{
	public float slowDownTime;
	public float stopTime;
	private float startTime;
	private bool tumbling = false;
	private int stage = 0;
	private float dragSpeed = 0.1f;
	private Vector3 origPosition;
	private Quaternion origRotation;
	
	public void  Start()
	{
		origPosition = this.transform.position;
		origRotation = this.transform.rotation;
	}
	
	public void  Update()
	{
		// With slowDownTime at 0 or below, the rock never slows down here.
		if ((tumbling == true && slowDownTime > 0) && Time.time > (startTime + slowDownTime))
		{
			// Drag grows at an accelerating rate, since dragSpeed itself rises by 0.1 per second.
			// Starting from 0.2, drag passes 1 about 3.1 s and 2 about 5.1 s after slowing begins.
			transform.gameObject.rigidbody.drag = transform.gameObject.rigidbody.drag + dragSpeed * Time.deltaTime;
			dragSpeed += .1f * Time.deltaTime;
			
			//after a couple of seconds, stop kicking up particles
			if (transform.gameObject.rigidbody.drag > 1 && stage == 0)
			{
				transform.Find("rockDust").particleSystem.Stop();
				audio.Stop();
				stage = 1;
			}
			
			//stop rock from moving and make a collider
			if (transform.gameObject.rigidbody.drag > 2)
			{
				Transform deathCollider = transform.Find("deathCollider");
				(deathCollider.gameObject.GetComponent("rockDeath") as rockDeath).isActive = false;
				Destroy(transform.gameObject.rigidbody);
				transform.gameObject.AddComponent(typeof(MeshCollider));
				tumbling = false;
			}
		}
	}
	
	public void  doTumble()
	{
		transform.gameObject.AddComponent(typeof(Rigidbody));
		transform.gameObject.rigidbody.mass = 10f;
		transform.gameObject.rigidbody.drag = .2f;
		transform.Find("rockDust").particleSystem.Play();
		audio.Play();
		startTime = Time.time;
		tumbling = true;
	}
	
	public virtual IEnumerator  resetPosition()
	{
		transform.Find("rockDust").particleSystem.Stop();
		//reset doesn't happen right away - activated after 5 seconds
		yield return new WaitForSeconds (5f);
		startTime = 0;
		tumbling = false;
		stage = 0;
		dragSpeed = 0.1f;

		if (transform.gameObject.rigidbody)
			Destroy(transform.gameObject.rigidbody);
		Destroy(transform.gameObject.collider);
		audio.Stop();
		transform.position = origPosition;
		transform.rotation = origRotation;
		Transform deathCollider = transform.Find("deathCollider");
		(deathCollider.gameObject.GetComponent("rockDeath") as rockDeath).isActive = true;
	}
}
