/*
 * Each frame, if the static showSaving flag is set, starts displayIcon once, clears the flag and
 * resets waitLength to its default of 5.
 */
using UnityEngine;

[System.Serializable]
public partial class savingMsg : MonoBehaviour
{
	[System.NonSerialized]
	public static bool showSaving;
	
	
	public float waitLength;
	
	
	public GameObject savingIcon;
	
	
	public GameObject tween;
	
	
	public savingMsg ()
	{
		this.waitLength = 5f;
	}
	
	
	
	public virtual void  Update (){
		if ( savingMsg.showSaving )
		{
			StartCoroutine ( displayIcon (  ) );
			savingMsg.showSaving = false;
			this.waitLength = 5f;
		}
	}
}
