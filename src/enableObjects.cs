/*
 * Hides a set of objects when the scene starts and shows them again whenever the player enters
 * this trigger. Start deactivates each listed object and its children, and every later Player
 * entry reactivates them, with no one-shot guard.
 */
using System;
using UnityEngine;

[Serializable]
public class enableObjects : MonoBehaviour
{
	public Transform[] objectsToEnable;

	public enableObjects()
	{
	}

	public virtual void Start()
	{
		Transform[] array = this.objectsToEnable;
		int i = 0;
		for (int length = array.Length; i < length; i++)
		{
			LPUnityUtilities.SetGameObjectActiveRecursively(array[i].gameObject, false);
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			Transform[] array = this.objectsToEnable;
			int i = 0;
			for (int length = array.Length; i < length; i++)
			{
				LPUnityUtilities.SetGameObjectActiveRecursively(array[i].gameObject, true);
			}
		}
	}

	public virtual void Main()
	{
	}
}
