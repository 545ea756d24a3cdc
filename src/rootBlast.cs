/*
 * Makes roots burst from the ground once, when the player enters the trigger or another script
 * sets activate. doBlast waits startDelay, then starts the rumble, dust and pike stab; a second
 * later it makes the pike and wiggling-root colliders solid. Update then fades the child meshes'
 * _Blend from 0 to 1 over three seconds. reactivate undoes this so the blast can fire again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class rootBlast : MonoBehaviour {

	bool event1Enabled = true;
	
	GameObject player;
	
	Transform particles1;
	Transform particles2;
	Transform particles3;
	public float startDelay = 1;
	
	Transform pike1;
	Transform rootsWiggling;

	float duration = 3;
	float lerp;
	float startTime;
	bool fadeMaterials = false;
	
	public Material livingMaterial;
	public Material deadMaterial;
	
	SkinnedMeshRenderer[] rootMeshes;
	
	public bool fadeToDead = true;
	
	/// <summary>
	/// Static, so one value scales the rumble for every instance; each Start resets it to 1.
	/// </summary>
	[System.NonSerialized]
	public static float vibrationFeedbackScalar = 1;

	public virtual void Start (){
		vibrationFeedbackScalar = 1;
		
		player = GameObject.Find("/Player");
		
		particles1 = transform.Find("rootDust1");
		particles2 = transform.Find("rootDust2");
		particles3 = transform.Find("rootDust3");
		
		pike1 = transform.Find("pikeBig1");
		rootsWiggling = transform.Find("rootsWiggling1");
		
		// doBlast skips rootsWiggling when this is set, because the object is gone.
		if (hideWiggleRoots == true){
			Destroy (rootsWiggling.gameObject);
		}
	}
	
	[HideInInspector]
	public bool activate = false;
	public bool hideWiggleRoots = false;
	public bool destroyOnFire = true;
	public bool slowMotion = false;
	
	public virtual void Update (){

		if(fadeMaterials == true){
			rootMeshes = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			
			// Mathf.Lerp clamps its factor, so 1.5 s into the 3 s fade gives 0.5, and anything
			// past 3 s gives exactly 1, which ends the fade below.
			lerp = Mathf.Lerp(0, 1, (Time.time - startTime)/duration);
			
			foreach(SkinnedMeshRenderer rootMesh in rootMeshes){
				rootMesh.gameObject.renderer.material.SetFloat("_Blend", lerp);
			}
			
			if(lerp == 1){
				fadeMaterials = false;
			}
		}
		
		// Clearing both flags makes the blast fire once, until reactivate sets event1Enabled
		// again.
		if(activate == true && event1Enabled == true){
			StartCoroutine(doBlast());
			event1Enabled = false;
			activate = false;
		}
	}

	public virtual void OnTriggerEnter (Collider other){
		if (other.gameObject.name == "Player" && event1Enabled == true){
			StartCoroutine(doBlast());
			event1Enabled = false;
		}
	}

	public virtual System.Collections.IEnumerator doBlast (){
		
		yield return new WaitForSeconds(startDelay);
		// The 0.3 is scaled by vibrationFeedbackScalar, so a scalar of 0.5 passes 0.15.
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.SmallEarthquake, 0.3f * vibrationFeedbackScalar, 0.0f, 0.5f);
		
		particles1.transform.particleSystem.Play();
		particles2.transform.particleSystem.Play();
		particles3.transform.particleSystem.Play();
		
		pike1.gameObject.animation["pikeStab1"].wrapMode = WrapMode.Once;
		if(slowMotion == false){
			pike1.gameObject.animation["pikeStab1"].speed = 1.5f;}
		else{
			pike1.gameObject.animation["pikeStab1"].speed = 0.25f;}
		
		pike1.gameObject.animation.Play("pikeStab1");
		
		audio.Play();
		
		yield return new WaitForSeconds(1);
		
		// Pike colliders stay triggers until the stab has had a second to play, then become solid.
		Collider[] pikeColliders = pike1.gameObject.GetComponentsInChildren<Collider>();
		
		foreach(Collider pColl in pikeColliders){
			pColl.gameObject.collider.isTrigger = false;}
		
		if(hideWiggleRoots == false){
			rootsWiggling.gameObject.collider.isTrigger = false;
			rootsWiggling.gameObject.animation.Stop();
		}
		
		startTime = Time.time;
		
		if(fadeToDead == true){
			fadeMaterials = true;
		}
	}
	
	public virtual void reactivate (){
		
		Collider[] pikeColliders = pike1.gameObject.GetComponentsInChildren<Collider>();
		foreach(Collider pColl in pikeColliders){
			pColl.gameObject.collider.isTrigger = true;}

		// Plays the stab backward at ten times speed to retract the pike.
		pike1.gameObject.animation["pikeStab1"].speed = -10;
		pike1.gameObject.animation.Play("pikeStab1");
		
		// Stops any fade still running before the blend is reset to 0, so Update cannot overwrite
		// the reset.
		fadeMaterials = false;
		
		rootMeshes = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach(SkinnedMeshRenderer rootMesh in rootMeshes){
			rootMesh.gameObject.renderer.material.SetFloat("_Blend", 0);
		}
		event1Enabled = true;
	}

	public virtual void Main (){}
}
