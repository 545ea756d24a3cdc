/*
 * Blinks this object's material and the scene light named strobeLight together in an endless
 * coroutine. Both go dark with offColor for timeOff seconds, then light up with onColor for timeOn
 * seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BlinkScript : MonoBehaviour {
	public float timeOff = 2;
	public float timeOn = 0.25f;
	public Color offColor = new Color( 0, 0, 0, 0.5F );
	public Color onColor = new Color( 256, 256, 256, 1 );
	public bool doubleBlink = false;
	GameObject strobe;
	public void  Start()
	{
		strobe = GameObject.Find("strobeLight");
		
		StartCoroutine(doFlashing());
	}
	
	public virtual IEnumerator  doFlashing()
	{
		// The loop has no exit and runs until the coroutine is stopped.
		while (true == true)
		{
			((Light)strobe.GetComponent(typeof(Light))).enabled = false;
			renderer.material.SetColor ("_Color", offColor);
			yield return new WaitForSeconds (timeOff);
			((Light)strobe.GetComponent(typeof(Light))).enabled = true;
			renderer.material.SetColor ("_Color", onColor);
			yield return new WaitForSeconds (timeOn);
			
			// With doubleBlink set, one cycle lasts timeOff + 3 × timeOn. With the defaults that
			// is 2 + 0.75 = 2.75 s.
			if (doubleBlink == true)
			{
				((Light)strobe.GetComponent(typeof(Light))).enabled = false;
				renderer.material.SetColor ("_Color", offColor);
				yield return new WaitForSeconds (timeOn);
				((Light)strobe.GetComponent(typeof(Light))).enabled = true;
				renderer.material.SetColor ("_Color", onColor);
				yield return new WaitForSeconds (timeOn);
			}
		}
	}
}
