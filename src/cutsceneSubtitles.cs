/*
 * Plays timed subtitles for a cutscene. The text is looked up from the attached audio clip's name
 * and split into segments, and when Player enters the trigger, each segment is shown through
 * subtitlesMsg for its matching timer.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class cutsceneSubtitles : MonoBehaviour
{
	private UnityScript.Lang.Array subtitleSegments = new UnityScript.Lang.Array();
	public float startDelay;
	public float[] subtitleTimers;

	void  Start (){
		string cutsceneName = audio.clip.ToString();
		// Drops the last 24 characters of the clip's string form before it is used as the lookup
		// key.
		cutsceneName = cutsceneName.Remove((cutsceneName.Length -24));

		if (cutsceneName == "ShapeShifter2")
			cutsceneName = "shapeshifter1";

		string cutsceneString = Language.Get(cutsceneName, "subtitles");
		// Splits on the two characters backslash and n in the text, not on real line breaks.
		subtitleSegments = cutsceneString.Split(new string[] { "\\n" }, System.StringSplitOptions.None);

	}

	IEnumerator  ShowSubtitles (){
		yield return new WaitForSeconds (startDelay);
		for (int i=0; i < subtitleTimers.Length; i++) {
		
			subtitlesMsg.subTitle = subtitleSegments[i].ToString();
			subtitlesMsg.showSubtitle = true;
			yield return new WaitForSeconds (subtitleTimers[i]);
			subtitlesMsg.showSubtitle = false;
		}
	}

	void  OnTriggerEnter ( Collider other  ){

		if (other.gameObject.name == "Player"){	
			// Disabling the collider stops later entries from restarting the sequence.
			this.transform.gameObject.collider.enabled = false;
			
			StartCoroutine(ShowSubtitles());
		}
	}
}
