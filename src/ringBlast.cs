using UnityEngine;
using System.Collections;

/// <summary>
/// Blasts a hole in the wall with an explosion
/// </summary>
[System.Serializable]
public class ringBlast : MonoBehaviour
{
	public bool eventActive;

	void Start()
	{
	
	}
	
	/// <summary>
	/// check for player collision. if so, run blast event
	/// </summary>
	/// <param name='other'>
	/// collider information
	/// </param>
	void OnTriggerEnter( Collider other )
	{
		// eventActive is set before the coroutine starts, so a second touch cannot blast twice.
		if (other.gameObject.name == "Player" && eventActive == false)
		{
			eventActive = true;	
			StartCoroutine(blastWall());
		}
	}
	
	/// <summary>
	/// ring breaking event behavior
	/// </summary>
	/// <returns></returns>
	IEnumerator blastWall()
	{
		audio.Play();
		yield return new WaitForSeconds(4f);

		GameObject[] blastObjects = GameObject.FindGameObjectsWithTag("blastGroup1");

		foreach(GameObject g in blastObjects)
		{
			// Pieces get physics only now, so they stay put until the blast; the 0.1 s wait
			// between pieces makes the wall break up one piece at a time.
			g.AddComponent(typeof(Rigidbody));
			g.rigidbody.mass = 5;	            
			g.rigidbody.AddForce (0, 0, -4500 );
			g.rigidbody.AddTorque(1000, 500, -1000);

			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(5f);

		// After five seconds the rigidbodies are removed, so the debris stops moving and stays
		// where it landed.
		foreach(GameObject g in blastObjects)
		{
			Destroy(g.GetComponent(typeof(Rigidbody)));
		}
		
		Destroy(this);
	}
}
