using UnityEngine;

[System.Serializable]

public class bombBlastRadius : MonoBehaviour
{
	[HideInInspector]
	public bool blastObjects;
	private bool blastedObjects = false;
	[HideInInspector]
	public Collider blastTarget;
	
	public void  Start()
	{
	
	}
	
	/// <summary>
	/// Runs in FixedUpdate so rigidbody removal and impulses line up with physics steps.
	/// </summary>
	public void  FixedUpdate()
	{
		//if the object used for the bomb is removed from the blast early, quit blasting the target area
		if (blastObjects == true && blastTarget == null)
		{
			blastObjects = false;
		}
		
		//deal with the exploding
		if (blastObjects == true && blastedObjects == false && blastTarget != null)
		{
			// The target's own body is removed so only its children fly apart; blastedObjects
			// keeps this to a single blast.
			Destroy(blastTarget.gameObject.rigidbody);
			DoBlast();
			blastedObjects = true;
		}
	}
	
	public void  OnTriggerStay(Collider other)
	{
		//detect if the player is in the blast - used for dying by the bomb
		if (other.gameObject.name == "Player")
		{
			(transform.parent.GetComponent("bomb") as bomb).playerInBlast = true;
	            
		}
	}
	
	/// <summary>
	/// A later bombTarget entering replaces the earlier one; only one target is tracked.
	/// </summary>
	public void  OnTriggerEnter(Collider other)
	{
		//detect if object touches bomb and explode it
		if (other.gameObject.tag == "bombTarget")
		{
			blastTarget = other;

			print(("bomb target entered " + Time.time));
		}
	}
	
	public void  OnTriggerExit(Collider other)
	{
		//detect if the player is in the blast - used for dying by the bomb
		if (other.gameObject.name == "Player")
		{
			(transform.parent.GetComponent("bomb") as bomb).playerInBlast = false;
	            
		}
			
		//clear bomb target if it exits
		if (other.gameObject.tag == "bombTarget")
		{
			blastTarget = null;
			print(("bomb target exited " + Time.time));
		}
	}
	
	public virtual void  DoBlast()
	{
		// Every child gets the same impulse and spin, so debris scatters in one fixed world
		// direction.
		for (int i = 0; i < blastTarget.transform.childCount; i++)
		{
			Transform child = blastTarget.transform.GetChild(i);
			child.gameObject.AddComponent(typeof(Rigidbody));
			child.gameObject.rigidbody.mass = 1.5f;
			child.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
			child.gameObject.rigidbody.AddForce(- 6f, 6.5f, 4f, ForceMode.Impulse);
			child.gameObject.rigidbody.AddTorque(8, 8, 15, ForceMode.Impulse);
		}
	}
}
