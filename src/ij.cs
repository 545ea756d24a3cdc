using UnityEngine;
using System.Collections;

/// <summary>
/// Drops rocks behind the player when he passes through this trigger
/// </summary>
[System.Serializable]
public class ij : MonoBehaviour
{
	public bool eventActive;
	public GameObject quakeRock; 
	public GameObject quakeRock2;
	public GameObject deathTrigger;
	public GameObject rockSlideDust1;
	public GameObject rockSlideDust2;
	public GameObject jpFuel;
	public GameObject spawnpoint;

	/// <summary>
	/// colision
	/// </summary>
	/// <param name='other'>
	/// colision info
	/// </param>
	void OnTriggerEnter( Collider other )
	{
		if (other.gameObject.name == "Player" && eventActive == false)
		{
			eventActive = true;
			StartCoroutine(rockSlide());
		}
	}
	
	/// <summary>
	/// 2 huge rocks fall down behind the player, sealing off his route
	/// </summary>
	/// <returns></returns>
	public IEnumerator rockSlide()
	{
		// Adding a Rigidbody lets gravity and the pushes take the rock; the 0.25 s gap makes the
		// two rocks fall one after the other.
		quakeRock.AddComponent(typeof(Rigidbody));
		quakeRock.rigidbody.mass = 10;	            
		quakeRock.rigidbody.AddForce (2000, 1000, 2000);
		quakeRock.rigidbody.AddTorque(1000, 500, -1000);
		rockSlideDust2.particleEmitter.emit = true;

		yield return new WaitForSeconds(0.25f);

		quakeRock2.AddComponent(typeof(Rigidbody));
		quakeRock2.rigidbody.mass = 10;	            
		quakeRock2.rigidbody.AddForce (3000, 1000, 3000);
		quakeRock2.rigidbody.AddTorque(1000, 500, -1000);
		rockSlideDust1.particleEmitter.emit = true;
		
		yield return new WaitForSeconds(2);
		rockSlideDust1.particleEmitter.emit = false;
		rockSlideDust2.particleEmitter.emit = false;	
		yield return new WaitForSeconds(1);	
		
		// Once the rocks have settled, their colliders are swapped for BoxColliders.
		Destroy(quakeRock.gameObject.collider);
		quakeRock.gameObject.AddComponent(typeof(BoxCollider));
		
		Destroy(quakeRock2.gameObject.collider);
		quakeRock2.gameObject.AddComponent(typeof(BoxCollider));
		
		// Only after the rocks are down is the death trigger removed and the spawn point and fuel
		// pickup colliders enabled, so they work only behind the sealed path.
		Destroy(deathTrigger);
		spawnpoint.collider.enabled = true;
		jpFuel.collider.enabled = true;
		Destroy(this);
	}
}
