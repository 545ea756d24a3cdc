/*
 * Logs to the console whenever the static arm state on inventory or robotArmControl changes,
 * checking in both FixedUpdate and Update so each change is tied to the step where it was first
 * seen. Start captures the initial values, so changes before Start are not reported.
 */
using UnityEngine;
using System;

[Serializable]
public class LPTestingJSArmDeployBug : MonoBehaviour 
{
	public bool prevCanUseArm;
	public bool prevDisableArm;	
	public Transform prevArmStandingSpot;
	
	
	/// <summary>
	/// True only while CheckStateVarsAndPrint runs from FixedUpdate, which prefixes the frame
	/// number with [f] in the log.
	/// </summary>
	bool isInFixed;
	

	
	public virtual void Start() {
		prevCanUseArm = inventory.canUseArm;
		prevDisableArm = inventory.disableArm;
		prevArmStandingSpot = robotArmControl.armStandingSpot;
	}
	
	
	public virtual void FixedUpdate() {
		isInFixed = true;
		CheckStateVarsAndPrint();
		isInFixed = false;
	}
	
	
	public virtual void Update() {
		CheckStateVarsAndPrint();
	}

	
	public virtual void CheckStateVarsAndPrint() {
		string extraString = string.Empty;
		if (isInFixed) extraString = "[f]";
		if (prevCanUseArm != inventory.canUseArm) {
			Debug.Log("frame: " + extraString + Time.frameCount + ", inventory canUseArm changed to " + inventory.canUseArm);
			prevCanUseArm = inventory.canUseArm;
		}
		if (prevDisableArm != inventory.disableArm) {
			Debug.Log("frame: " + extraString + Time.frameCount + ", inventory disableArm changed to " + inventory.disableArm);
			prevDisableArm = inventory.disableArm;
		}
		if (prevArmStandingSpot != robotArmControl.armStandingSpot) {
			Vector3 armStandingSpotPos = robotArmControl.armStandingSpot == null ? Vector3.zero : robotArmControl.armStandingSpot.position;
			Debug.Log("frame: " + extraString + Time.frameCount + ", robotArmControl armStandingSpot changed to " + robotArmControl.armStandingSpot + " at " + armStandingSpotPos);
			prevArmStandingSpot = robotArmControl.armStandingSpot;
		}
		
		// Classifies presses of the Arm button and the M key within the same frame, logging which
		// of the two fired without the other.
		if (LPInputManager.GetButtonDown("Arm") && LPInputManager.GetKeyDown(KeyCode.M)) {
			Debug.Log("Pressed Arm / M!");
		}
		else if (LPInputManager.GetButtonDown("Arm")) {
			Debug.Log("Pressed Arm (but NOT M) ???");
		}
		else if (LPInputManager.GetKeyDown(KeyCode.M)) {
			Debug.Log("Pressed M (but NOT Arm !!!)");
		}
	}
	

}
