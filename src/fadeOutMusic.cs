/*
 * When the player enters, passes this trigger's fadeOutTime to the playMusic component on
 * targetMusic and sets its loopTime to 1. It then destroys itself so this happens only once.
 */
using System;
using UnityEngine;

[Serializable]
public class fadeOutMusic : MonoBehaviour
{
	public Transform targetMusic;

	public float fadeOutTime;

	public fadeOutMusic()
	{
		this.fadeOutTime = 3f;
	}

	public virtual void Start()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			(this.targetMusic.GetComponent("playMusic") as playMusic).loopTime = 1;
			(this.targetMusic.GetComponent("playMusic") as playMusic).fadeOutTime = this.fadeOutTime;
			UnityEngine.Object.Destroy(this);
		}
	}

	public virtual void Main()
	{
	}
}
