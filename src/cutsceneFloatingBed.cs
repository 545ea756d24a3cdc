/*
 * When an object named Player enters this trigger, removes this object's collider so the trigger
 * cannot fire again, then shows the floating bed and all its child renderers and plays the bedRays
 * particle system.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneFloatingBed : MonoBehaviour
{
	public Transform floatingBed;

	private Renderer[] renderers;

	// Use this for initialization
	public virtual void  Start (){
	}

	// Update is called once per frame
	public virtual void  Update (){
	}

	public virtual void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.name == "Player")
		{
			animateBed();
		}
	}

	public virtual void  animateBed (){
		Destroy (transform.gameObject.collider);
		floatingBed.gameObject.renderer.enabled=true;
		renderers = floatingBed.gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers){
			r.enabled=true;
		}
		(GameObject.Find("bedRays").GetComponent(typeof(ParticleSystem)) as ParticleSystem).Play();
	}
}
