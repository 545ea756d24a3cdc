/*
 * While lightActive, flickers in cycles of maxFlickerSpeed seconds. Each cycle opens with a
 * particle and sound burst and ramps the light toward maxLightIntensity for minFlickerSpeed
 * seconds, then eases it back toward minLightIntensity.
 */
using UnityEngine;

[System.Serializable]
public class teslaLightning : MonoBehaviour {

	public bool lightActive;
	public float minFlickerSpeed = 0.05f;
	public float maxFlickerSpeed = 0.1f;
	public float minLightIntensity;
	public float maxLightIntensity = 1.5f;
	
	private float lastChange;
	private bool lightOn;
	
	public virtual void Update ()  {
		if (lightActive) {
			// With the defaults, the burst fires in the first 0.05 seconds of each 0.1-second
			// cycle, and lightOn keeps it to one burst per cycle.
			if (Time.time < lastChange + minFlickerSpeed && lightOn == false) {
				particleSystem.Play();
				audio.Play();
				lightOn = true;
			}
			if (Time.time > lastChange + minFlickerSpeed) {
				lightOn = false;
			}
			if (Time.time > lastChange + maxFlickerSpeed) {
				lastChange = Time.time;
			}
			if (lightOn && light.intensity < maxLightIntensity) {
				// Each frame closes 0.25 × 15 × deltaTime of the gap, which is about 6% per frame
				// at 60 fps.
				light.intensity = light.intensity + (maxLightIntensity - light.intensity) * 0.25f * Time.deltaTime * 15;
			}
			if (lightOn == false && light.intensity > minLightIntensity) {
				light.intensity = light.intensity - (light.intensity - minLightIntensity) * 0.25f * Time.deltaTime * 15;
			}
		}
	}
	
	public virtual void Main ()  {
	}
	
}
