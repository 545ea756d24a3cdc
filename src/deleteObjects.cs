/*
 * The first time the object named Player enters the trigger, this destroys every object in the
 * list, passing over null entries, and then turns itself off for good.
 */
using System;
using UnityEngine;

[Serializable]
public class deleteObjects : MonoBehaviour
{
	public Transform[] objectsToDelete;

	private bool triggerEnabled;

	public deleteObjects()
	{
		this.triggerEnabled = true;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player" && this.triggerEnabled)
		{
			if (this.objectsToDelete != null)
			{
				Transform[] array = this.objectsToDelete;
				int i = 0;
				for (int length = array.Length; i < length; i++)
				{
					Transform objectToDelete = array[i];
					if (objectToDelete != null)
					{
						UnityEngine.Object.Destroy(objectToDelete.gameObject);
					}
				}
			}
			// This is cleared even when the list is null, so a later entry never deletes anything.
			this.triggerEnabled = false;
		}
	}

	public virtual void Main()
	{
	}
}
