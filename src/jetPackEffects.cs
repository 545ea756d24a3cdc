using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class JetPackParticleController : MonoBehaviour
{
	private float litAmount;

	/// <summary>
	/// Runs as an endless per-frame loop for as long as this component is active.
	/// </summary>
	public IEnumerator Start()
	{
	
		// Requires an LPThirdPersonController on the same object, otherwise the loop throws.
		LPThirdPersonController playerController = (LPThirdPersonController)GetComponent(typeof(LPThirdPersonController));	
		
		// Set up audio
		audio.loop = false;
		// With loop off, the clip plays once and is restarted each time it ends while still
		// flying.
		audio.Stop();
		
		// Disable all emission
		Component[] particles = GetComponentsInChildren(typeof(ParticleEmitter));
		Light childLight = (Light)GetComponentInChildren(typeof(Light));
		
		for(int i=0;i<particles.Length;i++)
			(particles[i] as ParticleEmitter).emit = false;
	
		while (true)
		{
			// Jumping counts as flying, for sound, particles and glow alike.
			bool isFlying = playerController.IsJumping();
			
			// If the player is flying, start playing sound loop
			if (isFlying)
				if(!audio.isPlaying)
					audio.Play();
			
			for(int i=0;i<particles.Length;i++)
				(particles[i] as ParticleEmitter).emit = isFlying;
					
			
			// Ramps at 2 per second and is clamped to 0..1, so a full fade takes 0.5 s.
			if (isFlying)
				litAmount = Mathf.Clamp01(litAmount + Time.deltaTime *2);
			else
				litAmount = Mathf.Clamp01(litAmount - Time.deltaTime *2);
			
			yield return null;
		}
	}
}

[System.Serializable]
public class CharacterMotorSliding
{
	public bool enabled = true;
	// How fast does the character slide on steep surfaces?
	public float slidingSpeed = 8;
	public Vector3 direction;
	// How much can the player control the sliding direction?
	// If the value is 0.5 the player can slide sideways with half the speed of the downwards sliding speed.
	public float sidewaysControl = 1.0f;
	// How much can the player influence the sliding speed?
	// If the value is 0.5 the player can speed up and slow down the slide by up to half the sliding speed.
	public float speedControl = 0.2f;
}
