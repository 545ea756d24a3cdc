/*
 * Each time the object named Player enters this trigger, plays every ParticleSystem on this object
 * and its children, and this object's AudioSource if it has one.
 */
using UnityEngine;

[System.Serializable]
public class particlesTrigger : MonoBehaviour {
	
	private ParticleSystem[] particleObjects;
	
	public virtual void Start() {
		
	}
	
	public virtual void Update() {
		
	}
	
	public virtual void OnTriggerEnter (  Collider other  )  {
		if (other.gameObject.name == "Player") {
			// Collected at trigger time, so particle systems added after Start are still included.
			particleObjects	=	transform.gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem p in particleObjects) p.Play();
			if (audio) audio.Play();
		}
	}
	
	public virtual void Main (){}
}
