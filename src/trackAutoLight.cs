/*
 * Brightens this light at 0.25 per second until intensity reaches 0.5.
 */
using UnityEngine;

[System.Serializable]
public class trackAutoLight : MonoBehaviour {

	public void Update () {
		if (light.intensity < 0.5f)
			light.intensity += 0.25f* Time.deltaTime;
	}
}
