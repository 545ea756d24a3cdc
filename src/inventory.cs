/*
 * Holds the player's item and ability flags as statics that other scripts read and write. Start
 * resets the key count and the arm, headlamp and carry requests. Update turns the inspector-set
 * enableArm request into the hasArm flag and shows the arm model.
 */
using UnityEngine;

public class inventory : MonoBehaviour
{
	[System.NonSerialized] public static int hasKey;
	
	[System.NonSerialized] public static bool hasArm;
	[System.NonSerialized, HideInInspector] public static bool canUseArm = true;
	[System.NonSerialized, HideInInspector] public static bool disableArm;
	
	[System.NonSerialized, HideInInspector] public static bool headlampAllowed = true;
	[System.NonSerialized, HideInInspector] public static bool enableHeadlamp;
	[System.NonSerialized, HideInInspector] public static bool disableHeadlamp;
	
	[System.NonSerialized] public static bool carryAelita;
	
	public bool enableArm;
	
	GameObject robotArm;

	void Start()
	{
		robotArm = GameObject.Find("/Player/robotArm");

		// hasArm, canUseArm and headlampAllowed are not reset here, so they keep their values
		// across scene starts.
		hasKey = 0;
		disableArm = false;
		enableHeadlamp = false;
		disableHeadlamp = false;
		carryAelita = false;
	}

	void Update()
	{
		// Waits while robot arm mode is on; the request is consumed once.
		if (enableArm && !robotArmControl.robotArmMode)
		{
			enableArm = false;
			hasArm = true;
			(robotArm.GetComponent("robotArmControl") as robotArmControl).ShowArmModel();
		}
	}

	[ContextMenu ("Print Info")]
	public void PrintInfo()
	{
		Debug.Log("Key count: " + hasKey);
	}
}
