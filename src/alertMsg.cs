/*
 * Shows alert text posted by other code. Callers set the static alertMessage, and optionally
 * silentMsg and msgLength, then set showAlert. The next Update starts a coroutine that shows the
 * label and backdrop for msgLength seconds.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class alertMsg : MonoBehaviour
{
	static public bool showAlert;
	static public string alertMessage;
	static public bool silentMsg;
	static public float msgLength = 8;
	public AudioClip alertSound;
	public GameObject alertLabel;
	public GameObject blackBox;
	public GameObject tween;

	void  Update (){
		if (showAlert) {
			// A new alert ends the one showing, so the old one's wait cannot hide the new text.
			StopAllCoroutines ();
			StartCoroutine(displayMessage(alertMessage, silentMsg, msgLength));
			// The options return to their defaults after each alert, so the next caller gets a
			// sounded, eight-second message unless it sets them again.
			showAlert = false;
			silentMsg = false;
			msgLength = 8;
		}
	}

	IEnumerator displayMessage (string alertMessage, bool silentMsg, float msgLength)
	{
		(alertLabel.GetComponent("UILabel") as UILabel).text = alertMessage;
		LPUnityUtilities.SetGameObjectActive (blackBox, true);
		LPUnityUtilities.SetGameObjectActive (alertLabel, true);
		tween.GetComponent<UIButtonTween>().Play (true);
		if (!silentMsg)
			AudioSource.PlayClipAtPoint (alertSound, transform.position);
		yield return new WaitForSeconds (msgLength);
		LPUnityUtilities.SetGameObjectActive (blackBox, false);
		LPUnityUtilities.SetGameObjectActive (alertLabel, false);
	}
}
