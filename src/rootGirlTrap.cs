/*
 * When the player enters the trigger, the collider is destroyed first so it cannot fire again. The
 * sound and the fast assemble animation then play, sped up to 1.1 in Start. After 3.8 seconds, the
 * child DustParticles emitter found in Start is turned on.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class rootGirlTrap : MonoBehaviour {

	Transform dustParticles;
	
	public virtual void  Start (){
	
		dustParticles = transform.Find("DustParticles");
		
		transform.gameObject.animation["RootGirlAssembleFast"].speed = 1.1f;
		transform.gameObject.animation["RootGirlComeSlowly"].wrapMode = WrapMode.Loop;
		transform.gameObject.animation["RootGirlStanding"].wrapMode = WrapMode.Loop;
	}
	public virtual void  Update (){
	
	}
	public virtual void  OnTriggerEnter ( Collider other  )  {
		if (other.gameObject.name == "Player") StartCoroutine(rootGirlTransform());	
	}
	
	public virtual IEnumerator  rootGirlTransform (){
		
	// no reason to keep this object around
	Destroy(collider);
	
	audio.Play();
	
	gameObject.animation.Play("RootGirlAssembleFast");
	
	// wait until after she flies away
	yield return  new WaitForSeconds(3.8f);
	
	dustParticles.gameObject.particleEmitter.emit = true;
	
}
}
