/*
 * Shows the no-power door alert whenever an object named Player enters this trigger, regardless of
 * hasPower.
 */
using UnityEngine;

[System.Serializable]
public class bigDoorControl : MonoBehaviour
{
	[HideInInspector]
	public bool hasPower = false;
	
	public void  Start()
	{
	
	}
	
	public void  OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			alertMsg.alertMessage = Language.Get("door_no_power","alerts");
			alertMsg.showAlert = true;
		}
	}
}
