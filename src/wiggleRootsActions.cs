/*
 * Stops the root animation at start and plays idleWiggles after a random 0–7 second delay, so
 * separate copies wiggle out of step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class wiggleRootsActions : MonoBehaviour {
	
	public virtual void Start (){
		animation.Stop();
		StartCoroutine(RandomStart());
	}
	
	public virtual void Update (){}
	
	public virtual System.Collections.IEnumerator RandomStart (){
		yield return new WaitForSeconds(Random.Range(0f, 7f));
		animation.Play("idleWiggles");
	}
	public virtual void Main (){}
}
