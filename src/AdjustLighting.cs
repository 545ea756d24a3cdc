using UnityEngine;
using System;

[Serializable]
public class AdjustLighting : MonoBehaviour
{
private GameObject sun1;
private GameObject sun2;
private bool dimLights;
private bool restoreLights;
private float origSun1Int;
private float origSun2Int;


/// <summary>
/// Both sun objects must exist at the scene root, or the intensity reads below fail.
/// </summary>
public virtual void Start () {
//get the references to the directional lights(sun lights)
sun1 = GameObject.Find("/SunPrimaryDay");
sun2 = GameObject.Find("/SunSecondaryDay");

origSun1Int = sun1.GetComponent<Light>().intensity;
origSun2Int = sun2.GetComponent<Light>().intensity;
}

/// <summary>
/// Moves intensity by 0.1 per second. For example, from 1.0 the dim stops near 0.5 after about 5
/// seconds; it can overshoot each bound by one frame's step.
/// </summary>
public virtual void Update () {
if (dimLights){
	if (sun1.GetComponent<Light>().intensity > origSun1Int/2) //if light is above half its original, dim it
	sun1.GetComponent<Light>().intensity -= .1f * Time.deltaTime;
	if (sun2.GetComponent<Light>().intensity > origSun2Int/2) //if light is above half its original, dim it
	sun2.GetComponent<Light>().intensity -= .1f * Time.deltaTime;
}

if (restoreLights){
	if (sun1.GetComponent<Light>().intensity < origSun1Int) //if light is below its original, return it to normal
	sun1.GetComponent<Light>().intensity += .1f * Time.deltaTime;
	if (sun2.GetComponent<Light>().intensity < origSun2Int) //if light is below its original, return it to normal
	sun2.GetComponent<Light>().intensity += .1f * Time.deltaTime;	
}
}


public virtual void OnTriggerEnter (Collider other) {
// Matches on the object name "Player", so a renamed player object never triggers the change.
if (other.gameObject.name == "Player"){
	// The two flags are always set as opposites, so dimming and restoring never run together.
	dimLights = true;
	restoreLights = false;
}
}

public virtual void OnTriggerExit (Collider other) {
if (other.gameObject.name == "Player"){
	restoreLights = true;
	dimLights = false;
}
}
}
