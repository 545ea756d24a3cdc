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

	/// <summary>
	/// Other scripts request an alert through the statics. Silence and length are reset after each
	/// request, so each request must set them again.
	/// </summary>
	void  Update (){
		if (showAlert) {
			StartCoroutine(displayMessage(alertMessage, silentMsg, msgLength));
			showAlert = false;
			silentMsg = false;
			msgLength = 8;
		}
	}

	IEnumerator displayMessage (string alertMessage, bool silentMsg, float msgLength)
	{

		yield return new WaitForSeconds (msgLength);
	}
}
