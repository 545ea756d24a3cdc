/*
 * Shows a localized alert at most once when something enters this trigger while the component is
 * enabled, unless a Gripable-tagged object has entered and disableAlertIfGripableInTrigger is set.
 */
using System;
using UnityEngine;

[Serializable]
public class needsPowerSourceAlert : MonoBehaviour
{
	private bool hasShownAlert;
	private bool gripableObjectIsInTrigger;
	public string alertStringLocalizationKey;
	public bool disableAlertIfGripableInTrigger;

	public needsPowerSourceAlert()
	{
		alertStringLocalizationKey = "energy_source";
		disableAlertIfGripableInTrigger = true;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void ShowAlert(float waitCheck)
	{
		new WaitForSeconds(waitCheck);
		if (!hasShownAlert && !gripableObjectIsInTrigger)
		{
			hasShownAlert = true;
			alertMsg.alertMessage = Language.Get(alertStringLocalizationKey, "alerts");
			alertMsg.showAlert = true;
		}
	}

	public virtual void OnTriggerEnter( Collider other)
	{
		// Trigger messages still reach disabled components, so this check is what lets disabling
		// the script silence it.
		if (!enabled)
		{
			return;
		}
		if (disableAlertIfGripableInTrigger && other.gameObject.tag == "Gripable")
		{
			gripableObjectIsInTrigger = true;
		}
		ShowAlert(0.2f);
	}

	public virtual void Main()
	{
	}
}
