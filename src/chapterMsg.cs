/*
 * Shows a chapter title for a set time after another script sets showChapter and chapterTitle.
 * Update polls the flag and starts a coroutine that fills and shows the label, plays its tween,
 * then hides it after the wait.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class chapterMsg : MonoBehaviour
{
	static public bool showChapter;
	static public string chapterTitle;
	public float waitLength = 8;
	public GameObject chapterLabel;
	public GameObject tween;


	/// <summary>
	/// Works like alertMsg: chapterPopUp sets the statics, and waitLength returns to 8 after each
	/// use.
	/// </summary>
	void  Update (){
		if (showChapter) {
			StartCoroutine(displayMessage(chapterTitle, waitLength));
			showChapter = false;
			waitLength = 8;
		}
	}

	IEnumerator displayMessage (string chapterTitle, float waitLength)
	{
		(chapterLabel.GetComponent("UILabel") as UILabel).text = chapterTitle;
		LPUnityUtilities.SetGameObjectActive (chapterLabel, true);
		tween.GetComponent<UIButtonTween>().Play (true);
		// The wait uses the length passed in when the request was taken, so resetting waitLength
		// to 8 in Update does not shorten this display.
		yield return new WaitForSeconds (waitLength);
		LPUnityUtilities.SetGameObjectActive (chapterLabel, false);
	}
}
