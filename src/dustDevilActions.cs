/*
 * Drives a roaming hazard: activateDevil turns on its colliders, particles and audio, after which
 * Update chases the player at 6 units per second and sends proximity force feedback each frame.
 * Update starts deactivateDevil once lifetime seconds pass or killDevil is set early, turning
 * everything off and fading the audio out. reactivate moves it back to its start position and
 * pauses chasing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class dustDevilActions : MonoBehaviour
{
	private GameObject player;
	
	private float startTime;
	public float lifetime = 90;
	public bool devilActive;
	public GameObject deathCollider;
	public GameObject rootsParent;
	
	public Transform vortexParticles;
	public Transform trailingParticles;
	public Transform rockParticles;
	
	public bool killDevil;
	
	private Vector3 origPosition;
	private float moveTimeout;
	
	public void Start()
	{
		player = GameObject.Find("/Player");
		origPosition = transform.position;
	}

	/// <summary>
	/// deactivateDevil clears devilActive and killDevil before its first yield, so the deactivation
	/// test fails on later frames and the coroutine starts only once.
	/// </summary>
	public void Update()
	{
		if (devilActive)
		{
			if (Time.time > (moveTimeout + 3.5f))
				transform.position = Vector3.MoveTowards(transform.position,player.transform.position,6.0f * Time.deltaTime);
			
			// feedback for when the player is near
			LPDistanceBasedForceFeedback.CreateMomentaryFeedbackIfNearPlayer(0.3f,14.0f,7.0f,transform.position);
		}

		//deactivate devil with timer
		if (Time.time > (startTime + lifetime) && devilActive || Time.time < (startTime + lifetime) && killDevil)
			StartCoroutine (deactivateDevil());
	}
		
	public IEnumerator activateDevil()
	{
		devilActive = true;
		startTime = Time.time;
		
		LPUnityUtilities.SetGameObjectActiveRecursively(deathCollider,true);
		LPUnityUtilities.SetGameObjectActiveRecursively(rootsParent,true);
		
		vortexParticles.particleSystem.Play();
		trailingParticles.particleSystem.Play();
		rockParticles.particleSystem.Play();
		
		audio.volume = 0;
		audio.Play();
		// Volume rises 0.5 per second, so going from 0 to 0.75 takes about 1.5 seconds.
		while (audio.volume < 0.75f)
		{
			audio.volume = audio.volume + (0.5f * Time.deltaTime);
			yield return null;
		}
	}
	
	public IEnumerator deactivateDevil()
	{
		killDevil = false;
		devilActive = false;
		
		LPUnityUtilities.SetGameObjectActiveRecursively(deathCollider,false);
		LPUnityUtilities.SetGameObjectActiveRecursively(rootsParent,false);
		collider.enabled = false;		
		Destroy(transform.rigidbody);
		
		vortexParticles.particleSystem.Stop();
		trailingParticles.particleSystem.Stop();
		rockParticles.particleSystem.Stop();
		
		while (audio.volume > 0.05f)
		{
			audio.volume = audio.volume - (0.5f * Time.deltaTime);
			yield return null;
		}
		audio.Stop();
	}
	
	public void reactivate()
	{
		transform.position = origPosition;
		// Update waits 3.5 seconds after this time before chasing again.
		moveTimeout = Time.time;
	}
}
