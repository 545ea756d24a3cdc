/*
 * One-shot trigger that starts the low-oxygen state. On Player entry it sets two flags on the
 * player's oxygenLevels component, posts a localized alert through alertMsg's static fields and
 * then destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class lowOxygen : MonoBehaviour
{
	private GameObject player;

	public lowOxygen()
	{
	}

	public virtual void Start()
	{
		this.player = GameObject.Find("/Player");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			(this.player.GetComponent("oxygenLevels") as oxygenLevels).lowOxActive = true;
			(this.player.GetComponent("oxygenLevels") as oxygenLevels).lowOxStart = true;
			alertMsg.alertMessage = Language.Get("objective_lowox", "alerts");
			alertMsg.showAlert = true;
			UnityEngine.Object.Destroy(this);
		}
	}

	public virtual void Main()
	{
	}
}
