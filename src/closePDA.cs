/*
 * A click calls hidePDA on the showHidePDA component of the object named masterController.
 */
using UnityEngine;

[System.Serializable]
public class closePDA : MonoBehaviour
{
	public GameObject masterC;

	void  Start (){
		masterC = GameObject.Find("masterController");

	}

	void  Update (){

	}

	void  OnClick (){
		(masterC.GetComponent("showHidePDA") as showHidePDA).hidePDA();

	}
}
