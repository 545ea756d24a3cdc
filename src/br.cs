/*
 * Trigger that acts on a list of target objects when the player enters it. Depending on the flags,
 * each target's physicsActions component tumbles, and each target's particle system is played or
 * stopped. Further entries are ignored until reactivate re-arms it.
 */
using System;
using UnityEngine;

[Serializable]
public class br : MonoBehaviour
{
	public GameObject player;

	public GameObject[] targets;

	private bool event1Enabled;

	public bool enablePhysics;

	public bool enableParticles;

	public bool disableParticles;

	public br()
	{
        this.event1Enabled = true;
        // Physics tumble is on by default, and the trigger starts armed.
        this.enablePhysics = true;
	}

	public virtual void Start()
	{
		this.player = GameObject.Find("/Player");
	}

	public virtual void activateObjects()
	{
		if (this.enablePhysics)
		{
			GameObject[] array = this.targets;
			int i = 0;
			for (int length = array.Length; i < length; i++)
			{
				(array[i].GetComponent("physicsActions") as physicsActions).doTumble();
			}
		}
		if (this.enableParticles)
		{
			GameObject[] array2 = this.targets;
			int j = 0;
			for (int length2 = array2.Length; j < length2; j++)
			{
				array2[j].transform.particleSystem.Play();
			}
			// Either particle branch destroys this component, which makes the trigger single-use
			// no matter what reactivate does.
			UnityEngine.Object.Destroy(this);
		}
		if (this.disableParticles)
		{
			GameObject[] array3 = this.targets;
			int k = 0;
			for (int length3 = array3.Length; k < length3; k++)
			{
				array3[k].transform.particleSystem.Stop();
			}
			UnityEngine.Object.Destroy(this);
		}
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
