/*
 * Fades out the configured objects, lights and sounds the first time the object named Player
 * enters this trigger. fadeOut hands the object fades to iTween and removes colliders at once, so
 * fading objects stop blocking. It also raises a flag for each assigned light and sound. Update
 * then lowers those flagged lights and volumes each frame until they reach 0.05 or below, where
 * they are zeroed and the flag is cleared.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fadeOutObject : MonoBehaviour {
	
	public GameObject fadeObject;
	public GameObject fadeObject2;
	public GameObject fadeObject3;
	public GameObject fadeObject4;
	public GameObject fadeObject5;
	public GameObject fadeLight1;
	public GameObject fadeLight2;
	public GameObject fadeLight3;
	public GameObject fadeSound;
	public GameObject fadeSound2;
	public Transform particleObject;
	
	public float fadeOutTime = 3;
	
	private bool canFade = true;
	private bool doFade1, doFade2, doFade3, doSoundFade, doSoundFade2;
	

	public virtual void Start() {
		
	}
	
	public virtual void Update() {
		if (doFade1) {
			// Each frame removes half the current intensity per second, so an intensity of 1 is
			// about 0.6 after one second; the 0.05 floor ends this otherwise endless approach to
			// zero.
			if (fadeLight1.light.intensity > 0.05f) fadeLight1.light.intensity	-=	fadeLight1.light.intensity * 0.5f * Time.deltaTime;
			else {
				fadeLight1.light.intensity = 0;
				doFade1 = false;
			}
		}
		if (doFade2) {
			if (fadeLight2.light.intensity > 0.05f) fadeLight2.light.intensity	-=	fadeLight2.light.intensity * 0.5f * Time.deltaTime;
			else {
				fadeLight2.light.intensity = 0;
				doFade2 = false;
			}
		}
		if (doFade3) {
			if (fadeLight3.light.intensity > 0.05f) fadeLight3.light.intensity	-=	fadeLight3.light.intensity * 0.5f * Time.deltaTime;
			else {
				fadeLight3.light.intensity = 0;
				doFade3 = false;
			}
		}	
		

		if (doSoundFade	) {
			// Volume falls linearly by 1 per second, so a full-volume source goes quiet in just
			// under a second and is then stopped.
			if (fadeSound.audio.volume	> 0.05f)	fadeSound.audio.volume		-=		Time.deltaTime;
			else {
				fadeSound.audio.volume = 0;
				fadeSound.audio.Stop();
				doSoundFade = false;
			}
		}


		if (doSoundFade2	) {
			if (fadeSound2.audio.volume	> 0.05f)	fadeSound2.audio.volume		-=		Time.deltaTime;
			else {
				fadeSound2.audio.volume = 0;
				fadeSound2.audio.Stop();
				doSoundFade2 = false;
			}
		}
	}
	
	public virtual void OnTriggerEnter (  Collider other  )  {
		if (other.gameObject.name == "Player" && canFade) {
			fadeOut();
			// canFade makes the trigger fire only once for this component.
			canFade		=	false;
			if (particleObject) particleObject.particleSystem.Play();
			if (audio) audio.Play();
			
		}
	}
	
	public virtual void fadeOut() {
		// fadeObject is used without a null check, so it must be assigned. iTween fades its alpha
		// to 0 over fadeOutTime and then invokes a method named destroy.
		iTween.FadeTo(fadeObject, new Hashtable {{"alpha", 	0}, {"time", fadeOutTime}, {"onComplete", "destroy"}});
		if (fadeObject.collider) Destroy(fadeObject.collider);

		int i;
		// For fadeObject2 to fadeObject5 only the direct children are faded and lose their
		// colliders; the parent object itself is left as is.
		if (fadeObject2) {
			i	=	0;
			for (	i	=	0 ;	i	<	fadeObject2.transform.childCount	;	i++)	{
				iTween.FadeTo(fadeObject2.transform.GetChild(i).gameObject, new Hashtable {{"alpha", 	0}, {"time", fadeOutTime}, {"onComplete", "destroy"}});
				if (fadeObject2.transform.GetChild(i).gameObject.collider) Destroy(fadeObject2.transform.GetChild(i).gameObject.collider);
			}
		}
		
		
		if (fadeObject3) {
			 i	=	0;
			for (	i	=	0 ;	i	<	fadeObject3.transform.childCount	;	i++)	{
				iTween.FadeTo(fadeObject3.transform.GetChild(i).gameObject, new Hashtable {{"alpha", 	0}, {"time", fadeOutTime}, {"onComplete", "destroy"}});
				if (fadeObject3.transform.GetChild(i).gameObject.collider) Destroy(fadeObject3.transform.GetChild(i).gameObject.collider);
			}
		}
		
		
		if (fadeObject4) {
			 i	=	0;
			for (	i	=	0 ;	i	<	fadeObject4.transform.childCount	;	i++)	{
				iTween.FadeTo(fadeObject4.transform.GetChild(i).gameObject, new Hashtable {{"alpha", 	0}, {"time", fadeOutTime}, {"onComplete", "destroy"}});
				if (fadeObject4.transform.GetChild(i).gameObject.collider) Destroy(fadeObject4.transform.GetChild(i).gameObject.collider);
			}
		}
		
		if (fadeObject5) {
			 i	=	0;
			for (	i	=	0 ;	i	<	fadeObject5.transform.childCount	;	i++)	{
				iTween.FadeTo(fadeObject5.transform.GetChild(i).gameObject, new Hashtable {{"alpha", 	0}, {"time", fadeOutTime}, {"onComplete", "destroy"}});
				if (fadeObject5.transform.GetChild(i).gameObject.collider) Destroy(fadeObject5.transform.GetChild(i).gameObject.collider);
			}
		}
		
		// Flags are only set for assigned lights and sounds, so Update never reads an unassigned
		// one.
		if (fadeLight1)	doFade1	=	true;
		if (fadeLight2)	doFade2	=	true;
		if (fadeLight3)	doFade3	=	true;
		if (fadeSound)	doSoundFade 		=	true;
		if (fadeSound2)	doSoundFade2 		=	true;
	}
	
	/// <summary>
	/// Removes the whole GameObject this component is on.
	/// </summary>
	public virtual void destroy() {
		Destroy(gameObject);
	}
	
	public virtual void Main (){}
}
