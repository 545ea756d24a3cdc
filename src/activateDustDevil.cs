/*
 * When the object named Player enters the trigger, this starts activateDevil on each target and
 * sets the town music's loopTime to 1. It then stays inactive until reactivate is called. The
 * coroutines belong to this component, so they stop if its object is destroyed or deactivated.
 */
using System;
using UnityEngine;

[Serializable]
public class activateDustDevil : MonoBehaviour
{
	public GameObject[] targets;

	public GameObject townMusic;

	private GameObject player;

	private bool event1Enabled = true;

	public virtual void Start()
	{
		this.player = GameObject.Find("/Player");
	}

	public virtual void activateObjects()
	{
		GameObject[] array = this.targets;
		int i = 0;
		for (int length = array.Length; i < length; i++)
		{
			// Every target must carry a dustDevilActions component, or this throws.
			StartCoroutine((array[i].GetComponent("dustDevilActions") as dustDevilActions).activateDevil());
		}
		// A loopTime of 1 makes playMusic begin its fade-out one second after it started playing,
		// or straight away if it began earlier.
		if (this.townMusic)
		{
			(this.townMusic.GetComponent("playMusic") as playMusic).loopTime = 1;
		}
		// One entry fires the event once, and reactivate arms it again.
		this.event1Enabled = false;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player" && this.event1Enabled)
		{
			this.activateObjects();
		}
	}

	public virtual void reactivate()
	{
		this.event1Enabled = true;
	}

	public virtual void Main()
	{
	}
}
