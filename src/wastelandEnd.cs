/*
 * When the Player enters this trigger, runs a timed exit sequence: deactivate the dust devil, fade
 * to black, freeze the player and move it to playerWaypoint, set the primary sun, fade back in,
 * then unfreeze the player moving forward and remove this component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class wastelandEnd : MonoBehaviour
{
	GameObject player;

	public Light priSun;
	public Light secSun;

	public Transform playerWaypoint;
	
	public Transform dustDevil;

	public virtual void  Start (){
		player = GameObject.Find ("/Player");
	}

	// Update is called once per frame
	public virtual void  Update (){
	}

	public virtual void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.name == "Player")
		{
			StartCoroutine_Auto (exitWasteland());
		}
	}
	
	public virtual IEnumerator  exitWasteland (){
		// Started as a separate coroutine, so the 5 s wait below begins at once instead of after
		// the devil finishes.
		StartCoroutine_Auto ((dustDevil.GetComponent ("dustDevilActions") as dustDevilActions).deactivateDevil());

		// Wait 5 seconds
		yield return new WaitForSeconds (5);
		// Fade to black
		FadeInOrOut.FadeAndLoadLevel (false, Color.black, 1, 0);

		// Wait 1 second
		yield return new WaitForSeconds (1);
		// Warp player
		(player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play ("Standing");
		
		GameObject.Find("BootDust").particleEmitter.emit = false;
		
		player.transform.position = playerWaypoint.transform.position;
		player.transform.rotation = Quaternion.Euler (0, 162, 0);
		
		priSun.transform.rotation = Quaternion.Euler (6.8f, 0.13f, 0);

		// Wait 3 seconds
		yield return new WaitForSeconds (3);
		// Removes an existing /FadeInOut object, if any, before the fade-in starts.
		if (GameObject.Find("/FadeInOut"))
			Destroy (GameObject.Find("/FadeInOut"));
		FadeInOrOut.FadeAndLoadLevel (true, Color.black, 2, 0);
		
		// Wait 2 seconds 
		yield return new WaitForSeconds (2);
		(player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent ("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);

		// Destroy This Script
		Destroy (this);
	}
}
