/*
 * A trigger that, when the object named Player enters, posts its localized alert text to alertMsg
 * once.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class alertPopUp : MonoBehaviour
{
	public string alertText;

	void Start ()
	{
		
	}

	void Update ()
	{

	}

	void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.name == "Player") {
            string translatedText = Language.Get(alertText, "alerts");

            // Override any of this with Xbox-specific strings, if exist
            if (LPCoreServices.IsTargetXboxOne())
            {
                string xboxSpecificText = Language.Get(alertText + "_xbox", "alerts");

                // Falls back to the general text when the Xbox lookup yields null or the string
                // "empty".
                if (xboxSpecificText != "empty" && xboxSpecificText != null)
                {
                    translatedText = xboxSpecificText;
                }
            }

            alertMsg.alertMessage = translatedText;
			alertMsg.showAlert = true;
			// Removes only this component, so the alert fires once while the object stays.
			Destroy (this);
		}
		
	}
}
