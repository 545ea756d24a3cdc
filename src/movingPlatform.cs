using UnityEngine;

/**
 * 
 * Has a behaviour that breaks under some really fast platforms.
 * 
 * The movingPlatform script currently uses OnTriggerEnter and OnTriggerExit to detect the
 * traveler pressing an elevator call button. However there seems to be some edge cases where
 * the engine will ignore a parent collider's trigger state and only trigger from the child,
 * resulting in a trigger state that re-registers continually even though you're not actually
 * contacting the button.
 * 
 * It would require a lot of code refactoring to attempt to more robustly handle every edge case 
 * so I made a band-aid fix to force unlock the trigger if some really 
 * implausable circumstance occurs.
 * 
 **/

[System.Serializable]
public class movingPlatform : MonoBehaviour
{
	private GameObject player;
	private bool playerIsInTrigger;
	
	public void  Start()
	{
		player = GameObject.Find("/Player");
	}

	public void Update()
	{
		CheckForTriggerMisfireAndBugs();
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
			PlayerEnteredTrigger();
		// Loose grippable objects ride the platform by parenting; ones already held elsewhere are
		// left alone.
		if (other.gameObject.tag == "Gripable" && other.transform.parent == null)
			other.transform.parent = transform;
	}

	public virtual void CheckForTriggerMisfireAndBugs()
	{
		// Checked every fifth frame; needs a collider to size the fallback range.
		if (Time.frameCount % 5 == 0 && collider != null) {
			var bounds = collider.bounds.size;
			// The fallback enters when the player is within the smallest extent minus 1, and exits
			// beyond the largest plus 3, so the gap avoids flicker.
			var min = Mathf.Min (Mathf.Min(bounds.x, bounds.y), bounds.z) - 1;
			var max = Mathf.Max (Mathf.Max(bounds.x, bounds.y), bounds.z) + 3;
			var sqrPlayerDist = Vector3.SqrMagnitude(player.transform.position - transform.position);

			if (playerIsInTrigger) {
				if (sqrPlayerDist > max*max) {
					// Mismatched OnTriggerEnter/Exit event, force exit
					PlayerExitedTrigger();
					Debug.Log("Detected OnTriggerExit failure, forcing OnTriggerExit for Player");
				}
			}
			else {
				if (sqrPlayerDist < min*min)
					PlayerEnteredTrigger();
			}
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "Player")
			PlayerExitedTrigger();
		if (other.gameObject.tag == "Gripable" && other.transform.parent == transform)
			other.transform.parent = null;
	}

	/// <summary>
	/// Guarded so real and forced events can both fire without double parenting.
	/// </summary>
	private void PlayerEnteredTrigger()
	{
		if (playerIsInTrigger)
			return;
		playerIsInTrigger = true;
		// Parenting makes the player move with the platform.
		player.transform.parent = transform;
	}

	private void PlayerExitedTrigger()
	{
		if (!playerIsInTrigger)
			return;
		playerIsInTrigger = false;
		player.transform.parent = null;
	}
}
