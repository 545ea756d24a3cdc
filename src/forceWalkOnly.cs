/*
 * Changes the player's movement mode when the player enters this trigger. It sets walkOnly on the
 * player's LPThirdPersonController to the opposite of enableRunning, turns on staggering when
 * makeStagger is set, and destroys an optional other object.
 */
using System;
using UnityEngine;

[Serializable]
public class forceWalkOnly : MonoBehaviour
{
	private GameObject player;

	private GameObject robotArm;

	private GameObject mcCamera;

	public bool makeStagger;

	public bool enableRunning;

	public GameObject destroyOtherObject;

	public forceWalkOnly()
	{
	}

	public virtual void Start()
	{
		this.player = GameObject.Find("/Player");
		this.robotArm = GameObject.Find("/Player/robotArm");
		this.mcCamera = GameObject.Find("/MasterCameraRig");
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			this.startEvent1();
		}
	}

	public virtual void startEvent1()
	{
		if (!this.enableRunning)
		{
			this.player.GetComponent<LPThirdPersonController>().walkOnly = true;
		}
		else
		{
			this.player.GetComponent<LPThirdPersonController>().walkOnly = false;
		}
		if (this.makeStagger)
		{
			// Staggering is only ever switched on here, never off.
			this.player.GetComponent<LPThirdPersonController>().staggering = true;
		}
		// destroyOtherObject may be left empty, in which case nothing is destroyed.
		if ((bool)this.destroyOtherObject)
		{
			UnityEngine.Object.Destroy(this.destroyOtherObject);
		}
	}

	public virtual void Main()
	{
	}
}
