/*
 * When the Player enters, makes this a solid physics body, plays its sound and removes this
 * component.
 */
using UnityEngine;

[System.Serializable]
public class moveOnTouch : MonoBehaviour
{
	public void  Start()
	{
	
	}
	
	public void  Update()
	{
	
	}
	
	public void  OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
        	gameObject.collider.isTrigger = false;
			gameObject.AddComponent(typeof(Rigidbody));
			audio.Play();
			Destroy(this);
		}
	}
}
