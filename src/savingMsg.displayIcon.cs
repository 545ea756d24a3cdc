using System.Collections;
using UnityEngine;

public partial class savingMsg
{
	/// <summary>
	/// Shows the saving icon, plays its tween, and hides the icon again after waitLength seconds.
	/// </summary>
	IEnumerator displayIcon ()
	{
		savingIcon.SetActive (true);
		tween.GetComponent<UIButtonTween>().Play (true);
		yield return new WaitForSeconds (waitLength);
		savingIcon.SetActive (false);
	}
}
