using UnityEngine;
using System.Collections;

[System.Serializable]
public class cliffRockslide : MonoBehaviour {
	
/// <summary>
/// To trigger this event, you will need to place a trigger where you want this event to begin 
/// Useful for Rocks falling off a cliff or similar god far away animations.
///
/// The object should be the gameObject needed to be animated for example, I place the cliffRockSlide.cs script
/// on a bucket of objects I grouped together that I want animated.
///
///Audio source component turned off so that game would not play when level loaded.
/// </summary>


	public Transform rockSlideBoulder;
	public Transform rockSlideSmallRock;
	
	Vector3 origPosition;
	Quaternion origRotation;
	
	public Transform rockSlideDust1;
	public Transform rockSlideDust2;
	public Transform rockSlideDust3;
	
	public Transform barrierWall;
	
	[HideInInspector]
	public bool event1Enabled = true;

	public virtual void Start (){
		// The barrier stays hidden until the slide starts.
		if(barrierWall){
			LPUnityUtilities.SetGameObjectActive(barrierWall.gameObject, false);
		}
		
		if(rockSlideSmallRock){
			// The rock's start pose is saved so reactivate can put it back.
			origPosition = rockSlideSmallRock.transform.position;
			origRotation = rockSlideSmallRock.transform.rotation;
		}
	}
	  
	public virtual void Update (){

	}

	public virtual void OnTriggerEnter (Collider other){
		if (other.gameObject.name == "Player" && event1Enabled == true){
			StartCoroutine(doRockslide());
			event1Enabled = false;
		}
	}

	public virtual System.Collections.IEnumerator doRockslide (){
		audio.Play();
		
		if(barrierWall){
			// The barrier goes up before the rocks fall.
			LPUnityUtilities.SetGameObjectActive(barrierWall.gameObject, true);
		}
		
		yield return new WaitForSeconds(2.25f);
		
		rockSlideDust1.particleSystem.Play();
		
		// The rock starts without a Rigidbody so it stays still until now; adding one puts it
		// under physics.
		rockSlideSmallRock.gameObject.AddComponent(typeof(Rigidbody));
		
		rockSlideSmallRock.gameObject.rigidbody.drag = 0.3f;
		
		// The wait lets the new Rigidbody settle before the downward push.
		yield return new WaitForSeconds(0.05f);
		
		rockSlideSmallRock.gameObject.rigidbody.AddForce(0, -600, 0);
		
		yield return new WaitForSeconds(0.05f);
		if(rockSlideBoulder){
			rockSlideBoulder.animation.Play("boulderDrop1");
		}
		
		
		yield return new WaitForSeconds(0.7f);
		
		rockSlideDust2.particleSystem.Play();
		
		yield return new WaitForSeconds(0.2f);
		
		rockSlideDust3.particleSystem.Play();
		
		yield return new WaitForSeconds(8f);
		
		// After 8 seconds a rock still moving faster than 1 unit per second loses its Rigidbody
		// and stops where it is.
		if(rockSlideSmallRock.gameObject.rigidbody){
			if(rockSlideSmallRock.gameObject.rigidbody.velocity.magnitude > 1){
				Destroy(rockSlideSmallRock.gameObject.rigidbody);
			}
		}
	}
	
	public virtual void reactivate (){
		// This assumes the slide has already run and the rock's pose was saved in Start.
		Destroy(rockSlideSmallRock.gameObject.rigidbody);
		
		rockSlideSmallRock.transform.position = origPosition;
		rockSlideSmallRock.transform.rotation = origRotation;
		
		event1Enabled = true;
	}
	public virtual void Main (){}
}
