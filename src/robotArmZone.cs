using UnityEngine;

/// <summary>
/// Trigger zone that lets the player drive the robot arm while inside; a polling fallback corrects
/// missed enter or exit trigger events.
/// </summary>
[System.Serializable]
public class robotArmZone : MonoBehaviour
{
	private Transform userLocationPoint;
	private GameObject player;
	
	private bool playerIsInZone;
	private bool enablingLogging = false;
	
	public void Start() {
		GrabReferences();
	}
	
	public void Update() {
		CheckForTriggerMisfireAndBugs();
	}
	
	public void GrabReferences() {
		player = GameObject.Find("/Player");
		userLocationPoint = gameObject.transform.Find("userLocationPoint");
	}
	
	public void CheckForTriggerMisfireAndBugs() {
		// make sure this isn't happening every frame
		if (Time.frameCount % 10 == 0) {
			// make sure we've got the right stuff
			if (player == null || userLocationPoint == null) {
				// Runs every tenth frame, so a missing player or spot is looked up again at most
				// that often.
				player = characterDamage.PlayerSharedGameObject();
				userLocationPoint = gameObject.transform.Find("userLocationPoint");
			}
			if (collider != null)
			{
				Vector3 vZoneExtents = collider.bounds.size;
				// Enter radius is the smallest box side minus 1, exit radius the largest side plus
				// 3, so the gap between them stops flicker; a 4x2x6 box gives enter 1 and exit 9.
				float fZoneEnterCornerDistance = Mathf.Min(Mathf.Min(vZoneExtents.x, vZoneExtents.y), vZoneExtents.z) - 1;
				float fZoneExitCornerDistance = Mathf.Max(Mathf.Max(vZoneExtents.x, vZoneExtents.y), vZoneExtents.z) + 3;
				// Squared distance from the zone's pivot, compared against squared radii, so no
				// square root is taken.
				float fPlayerDistanceSquared = Vector3.SqrMagnitude(player.transform.position - transform.position);
				// we're in a zone when we're not supposed to be (ack!)
				if (playerIsInZone)
				{
					// we're out of the zone!
					if (fPlayerDistanceSquared > fZoneExitCornerDistance * fZoneExitCornerDistance) {
						PlayerExitedZone();
						Debug.Log("Detected OnTriggerExit failure, forcing OnTriggerExit for Player");
					}
				}
				// we are not in a zone when we're supposed to be (ack!)
				else
				{
					if (fPlayerDistanceSquared < fZoneEnterCornerDistance * fZoneEnterCornerDistance) {
						PlayerEnteredZone();
					}
				}
			}
		}
	}
	
	public void PlayerEnteredZone()
	{
		// Enter and exit are guarded by playerIsInZone, so trigger events and the polling fallback
		// may both fire without doubling icon or arm changes.
		if (playerIsInZone) return;
		playerIsInZone = true;
		
		interactionIconController iconController = gameObject.GetComponentInChildren<interactionIconController>();
		if (iconController != null)
			iconController.ShowIcon();
		else
		{
			Debug.LogWarning("Encountered robotArmZone without interactionIconController...", this);
			(transform.Find("robotArmIcon").GetComponent("ParticleSystem") as ParticleSystem).Play();
		}
		// Arm use is granted here, and exit does not revoke canUseArm.
		inventory.canUseArm = true;
		inventory.disableArm = false;
		// tell robot where we are so it can find us
		robotArmControl.armStandingSpot	= userLocationPoint;
	}
	
	public void PlayerExitedZone()
	{
		// don't bother doing it if we've already done it
		if (! playerIsInZone) return;
		playerIsInZone = false;
		
		// get rid of those pesky icons
		interactionIconController iconController = gameObject.GetComponentInChildren<interactionIconController>();
		if (iconController != null)
			iconController.StopAndClearIcon();
		else
		{
			Debug.LogWarning("Encountered robotArmZone without interactionIconController...", this);
			(transform.Find("robotArmIcon").GetComponent("ParticleSystem") as ParticleSystem).Stop();
			(transform.Find("robotArmIcon").GetComponent("ParticleSystem") as ParticleSystem).Clear();
		}
		// no longer for you!
		robotArmControl.armStandingSpot = null;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// if it's the player doing the triggering
		if (other.gameObject.name == "Player" || other.gameObject.name == "pushArea" || other.gameObject.name == "pickUpArea")
		{
			if (enablingLogging) Debug.Log(gameObject.name + " OnTriggerEnter for Player, frame " + Time.frameCount);
			PlayerEnteredZone();
		}
		else
			if (enablingLogging) Debug.Log(gameObject.name + " OnTriggerEnter for " + other.gameObject.name + ", frame " + Time.frameCount);
	}
	
	public void OnTriggerExit(Collider other)
	{
		// if it's the player doing the triggering
		if (other.gameObject.name == "Player" || other.gameObject.name == "pushArea" || other.gameObject.name == "pickUpArea")
		{
			if (enablingLogging) Debug.Log(gameObject.name + " OnTriggerExit for Player, frame " + Time.frameCount);
			PlayerExitedZone();
		}
		else
			if (enablingLogging) Debug.Log(gameObject.name + " OnTriggerExit for " + other.gameObject.name + ", frame " + Time.frameCount);
	}
}
