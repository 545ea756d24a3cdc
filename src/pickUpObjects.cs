/*
 * Lets the player pick up and drop Gripable objects. The trigger remembers the gripable collider
 * in range. Interact then removes its rigidbody, plays the pickup animation, disables the
 * controller and parents the object to holdPoint 0.6 seconds later. After a one-second lock,
 * Interact, Arm, stopping interact mode, forceDrop or playerDead releases it, adding a rigidbody
 * and pushing it forward.
 */
using UnityEngine;
using System.Collections;

public class pickUpObjects : MonoBehaviour
{
	GameObject player;
	GameObject holdPoint;
	GameObject robotArm;

	[HideInInspector]
	public bool holdingSomething;

	Collider availableObject;

	float dropTime;
	/// <summary>
	/// Seconds after a drop before any object can be marked available again.
	/// </summary>
	float dropTimeout = 2;
	float pickUpTime;
	/// <summary>
	/// Seconds after a pickup before a drop is accepted.
	/// </summary>
	float pickUpTimeout = 1;
	
	[HideInInspector]
	public GameObject heldObject;

	[HideInInspector]
	public bool forceDrop;
	public bool playerDead;
	
	void Start()
	{
		player = GameObject.Find("/Player");
		holdPoint = GameObject.Find("/Player/Armature_001/master/spine_base/holdPoint");
		robotArm = GameObject.Find("/Player/robotArm");
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Gripable" && !holdingSomething && !robotArmControl.robotArmMode && !(Time.time <= dropTime + dropTimeout))
		{
			availableObject = other;
		}
	}

	void OnTriggerExit(Collider other)
	{
		// Cleared on any exit, even of a collider other than the one remembered.
		availableObject = null;
	}

	void Update()
	{
		if (!robotArmControl.robotArmMode && !holdingSomething)
		{
			if (availableObject != null && (LPInputManager.GetButtonDown("Interact")))
			{
				holdingSomething = true;
				heldObject = availableObject.gameObject;

				if (availableObject.gameObject.rigidbody)
				{
					// Removing the rigidbody keeps physics from moving the object while it is
					// carried.
					Destroy(availableObject.gameObject.rigidbody);
				}

				if (availableObject.gameObject.GetComponent<glowRocks>())
				{
					availableObject.gameObject.GetComponent<glowRocks>().floating = false;
				}

				StartCoroutine(parentObject(availableObject));
				player.animation.Play("PickUpAndHold1");
				player.GetComponent<LPThirdPersonController>().holdObject = true;
				player.GetComponent<LPThirdPersonController>().enabled = false;
				GameObject.Find("Footsteps").audio.Stop();
				GameObject.Find("FootstepsWalk").audio.Stop();

				//stop interrupting animation
				pickUpTime = Time.time;

				interactionIconController iconController = heldObject.GetComponentInChildren<interactionIconController>();
				if (iconController != null)
				{
					iconController.HideIcon();
				}
			}
		}


		// Example: picked up at 10.0, the drop check begins only after 11.0.
		if (holdingSomething && !(Time.time <= pickUpTime + pickUpTimeout))
		{
			if (playerDead)
				forceDrop = true;

			if (LPInputManager.GetButtonDown("Interact") || LPInputManager.GetButtonDown("Arm")
			    || robotArmControl.IsPressingButtonToStopInteractMode() || forceDrop)
			{
				heldObject.transform.parent = null;

				//change back to regular layer
				heldObject.layer = 1;

				//if we didnt add a rigidbody to the heldObject in the adjustAlpha script, lets add one here
				if (! heldObject.gameObject.rigidbody)
				{
					heldObject.AddComponent(typeof(Rigidbody));
					heldObject.rigidbody.mass = 1;
					// Matching the player's rotation makes throwAfterDelay's forward force go the
					// way the player faces.
					heldObject.transform.rotation = player.transform.rotation;
					StartCoroutine(throwAfterDelay());
				}

				player.GetComponent<LPThirdPersonController>().holdObject = false;
				dropTime = Time.time;

				holdingSomething = false;
				forceDrop = false;
				playerDead = false;
			}
		}
	}

	/// <summary>
	/// Uses the argument, so the availableObject field may be cleared during the 0.6 second wait.
	/// </summary>
	public IEnumerator parentObject(object AvailableObject)
	{
		GameObject pickedObject = ((Collider)AvailableObject).gameObject;
		// Waits 0.6 seconds, then 0.8 more, so the controller is re-enabled 1.4 seconds after
		// pickup.
		yield return new WaitForSeconds(0.6f);
		pickedObject.layer = 15;
		pickedObject.transform.parent = holdPoint.transform;
		pickedObject.transform.position = holdPoint.transform.position;

		yield return new WaitForSeconds(0.8f);
		player.GetComponent<LPThirdPersonController>().enabled = true;
	}
	
	public IEnumerator throwAfterDelay()
	{
		yield return new WaitForSeconds(0.2f);
		
		// Two forces along forward total 170, applied 0.2 seconds after release.
		heldObject.rigidbody.AddForce(heldObject.transform.TransformDirection(Vector3.forward) * 120);

		heldObject.rigidbody.AddForce(heldObject.transform.TransformDirection(Vector3.forward) * 50);
	}

}
