/*
 * A coroutine turns off the component named LPTestingFrameRateDisplay, writes the string into this
 * object's GUIText, then turns that component back on after 0.6 seconds.
 */
using System.Collections;
using UnityEngine;

public class LPTestingDynamicQualitySettings : MonoBehaviour
{
	private void Start()
	{
	}

	private IEnumerator _SetDebugLogString(string logString)
	{
		MonoBehaviour frameRateScript = (MonoBehaviour)GetComponent("LPTestingFrameRateDisplay");
		if (frameRateScript != null)
		{
			frameRateScript.enabled = false;
		}
		GUIText logText = GetComponent<GUIText>();
		if (logText != null)
		{
			logText.text = logString;
		}
		yield return new WaitForSeconds(0.6f);
		if (frameRateScript != null)
		{
			frameRateScript.enabled = true;
		}
	}
}
