using UnityEngine;

public class forceDropObject : MonoBehaviour
{
	GameObject playerPickUpArea;

	void Start()
	{
		playerPickUpArea = GameObject.Find("/Player/pickUpArea");
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		// Only drops when something is held; GetComponent is looked up by string name, so renaming
		// pickUpObjects breaks this silently.
		if (other.gameObject.name == "Player" && (playerPickUpArea.GetComponent("pickUpObjects") as pickUpObjects).holdingSomething)
		{
			(playerPickUpArea.GetComponent("pickUpObjects") as pickUpObjects).forceDrop = true;
			//This is needed to allow the rock to be thrown if it was moved to the ground
			(playerPickUpArea.GetComponent("pickUpObjects") as pickUpObjects).heldObject.gameObject.tag = "Untagged";
		}
	}
}
