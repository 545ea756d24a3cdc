using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A wrapper class around Debug in UnityEngine that will allow us to do things such 
/// as enforce threads ordaining the darkness upon Debug statements and to eliminate
/// the whole "Unity loves fixing code for you with seemingly no warnings.
/// </summary>
public class LPDebug {

	/// <summary>
	/// Index 0 is the scene's debug text; more lines are cloned on demand and kept across calls.
	/// </summary>
	static List<GUIText> onScreenDebugLabels;
	static int countedValue = 0;

	// These wrappers enable us to mess around with errothang

	public static void Log(string logString) {
		Debug.Log(logString);

	}

	public static void Log(string logString, UnityEngine.Object context) {
		Debug.Log(logString, context);
	}

	public static void LogOnScreen(string logString) {
		LogOnScreen(logString, 0);
	}

	public static void LogOnScreen(string logString, int lineIndex) {
		LogOnScreen(logString, lineIndex, Color.white);
	}

	public static void LogOnScreen(string logString, int lineIndex, Color color) {
		LogOnScreen(logString, lineIndex, color, false);
	}

	public static void LogOnScreen(string logString, int lineIndex, Color color, bool counted) {
		LogOnScreen(logString, lineIndex, color, counted, true);
	}

	public static void LogOnScreen(string logString, int lineIndex, Color color, bool counted, bool logToConsole) {

		if (counted) {
			logString = "[" + countedValue++ + "] " + logString;
		}

		// Counted logs still use up a counter number when no text object exists or it is hidden.
		if (LPTestingGeneralLogic.DebugScreenGUIText() == null) {
			Debug.LogWarning("GUIText is null, can't set LogOnScreen text: " + logString);
			return;
		}

		// if it ain't showing, don't log it
		if (!LPTestingGeneralLogic.DebugScreenGUIText().gameObject.activeSelf) {
			return;
		}

		if (onScreenDebugLabels == null) {
			onScreenDebugLabels = new List<GUIText>();
			onScreenDebugLabels.Add(LPTestingGeneralLogic.DebugScreenGUIText());
		}

		// Each new line is a copy of the last one placed 0.04 world units below it, so asking for
		// line 3 first makes lines 1 to 3 together.
		while (onScreenDebugLabels.Count < lineIndex+1) {
			GUIText anotherOne = onScreenDebugLabels[onScreenDebugLabels.Count-1];
			GUIText newText = (GUIText)GameObject.Instantiate(anotherOne);
			newText.transform.parent = anotherOne.transform.parent;
			newText.transform.position = new Vector3(anotherOne.transform.position.x, anotherOne.transform.position.y - .04f, anotherOne.transform.position.z);
			onScreenDebugLabels.Add(newText);
		}

		onScreenDebugLabels[lineIndex].color = color;
		onScreenDebugLabels[lineIndex].text = logString;

		// playing with the idea that we can call this every dang time, loop it, etc without filling our every console log ...
		if (logToConsole) {
			Debug.Log(logString);
		}
	}

	public static void LogWarning(string warningString) {
		Debug.LogWarning(warningString);
	}

	public static void LogWarning(string warningString, UnityEngine.Object context) {
		Debug.LogWarning(warningString, context);
	}

	public static void LogError(string warningString) {
		Debug.LogError(warningString);
	}

	public static void LogError(string warningString, UnityEngine.Object context) {
		Debug.LogError(warningString, context);
	}

	public static void WARNING (string warningString) {
		LogWarning(warningString);
	}
	public static void WARNING (string warningString, UnityEngine.Object context) {
		LogWarning(warningString, context);
	}

	public static void Break() {
		Debug.Break();
	}

}
