/*
 * Tracks the active respawn point in a static. Start sets it to the inspector's initial point.
 * When the Player enters another point's trigger, that point becomes current after 0.3 seconds if
 * the player is still alive. PlayerWillRespawn resets the linked moving platform and any glow
 * rocks not powering something.
 */
using UnityEngine;
using System.Collections;

public class respawnPoint : MonoBehaviour
{
	public respawnPoint initialRespawn;
	GameObject player;

	[System.NonSerialized] public static respawnPoint currentRespawn;
	
	public movingPlatformSwitch movingPlatformToResetOnRespawn;
	public glowRocks[] glowRocksToReset;

	void Start()
	{
		currentRespawn = initialRespawn;
		player = GameObject.Find("/Player");
	}

	IEnumerator OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player" && currentRespawn != this)
		{
			// The delay lets a death in the same moment stop this point from becoming current.
			yield return new WaitForSeconds(0.3f);
			if (!characterDamage.isDead)
			{
				currentRespawn = this;
			}
		}
	}


	public IEnumerator getInitial()
	{
		yield return new WaitForSeconds (1.0f);
	}
	
	public void PlayerWillRespawn()
	{
		if(movingPlatformToResetOnRespawn != null)
			movingPlatformToResetOnRespawn.ResetPlatform();

		if(glowRocksToReset != null)
		{
			foreach(glowRocks rock in glowRocksToReset)
				if(!rock.IsBeingUsedToPowerSomething())
					rock.ResetToOriginalPosition();
		}
	}
}
