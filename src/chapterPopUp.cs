/*
 * When the object named Player enters, posts the localized chapter title to chapterMsg and removes
 * this component so it fires only once.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class chapterPopUp : MonoBehaviour
{
	public string chapterText;

	void Start ()
	{

	}

	void Update ()
	{

	}

	void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.name == "Player") {
            chapterMsg.chapterTitle = Language.Get(chapterText, "alerts");
			chapterMsg.showChapter = true;
			Destroy (this);
		}
		
	}
}
