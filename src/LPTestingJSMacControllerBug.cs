/*
 * Every frame, logs the index of each joystick button from 0 through 18 that is being held.
 */
using UnityEngine;
using System;

[Serializable]
public class LPTestingJSMacControllerBug : MonoBehaviour 
{

	public virtual void Start() {
		
	}
	
	
	public virtual void Update() {
		for (int i = 0; i < 20-1; i++) {
			if (Input.GetKey(KeyCode.JoystickButton0 + i)) 
				Debug.Log("Pressing joy " + i);
		}
	}
	
}
