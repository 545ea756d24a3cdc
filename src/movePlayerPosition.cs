/*
 * Teleports the player on trigger entry. It fades to black over one second, then moves and freezes
 * the player at newPlayerLocation and fades back in. Finally it unfreezes the player, sets the
 * move direction forward and removes this component so it does not run again.
 */
using UnityEngine;
using System.Collections;

public class movePlayerPosition : MonoBehaviour
{
	GameObject player;
	GameObject camera1;

	public Transform newPlayerLocation;

	void Start()
	{
		player = GameObject.Find("/Player");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			StartCoroutine(movePlayer());
		}
	}

	public IEnumerator movePlayer()
	{
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1f, 0);
		// Waits for the one-second fade to finish, so the move happens while the screen is black.
		yield return new WaitForSeconds(1.0f);

		if( newPlayerLocation )
		{
			player.transform.position = newPlayerLocation.position;
			player.transform.rotation = newPlayerLocation.rotation;
		}
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
		player.animation.Play("Standing");
		
		GameObject.Find("BootDust").particleEmitter.emit = false;
		yield return new WaitForSeconds(2.0f);
		
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 2f, 0);
		yield return new WaitForSeconds(2.0f);

		// CHAPTER 1 HACK
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1.0f, 1.0f, 1.0f, 0.2f), 0.5f, 0);
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
		// Destroys only this component; the trigger object remains.
		Destroy(this);
		
	}
}
