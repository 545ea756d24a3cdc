/*
 * Drives a low-oxygen hazard through flags that other code sets, which Update polls each frame.
 * lowOxStart schedules a 10-second grace period, with pass-out 45 seconds after that, and fades in
 * breathing and gas. The camera vignette and noise grow once the grace period ends. Passing
 * pass-out or setting killNow kills the player silently, and resetOnDeath or resetNow re-arm the
 * hazard with longer timings. lowOxStop fades everything back out.
 */
using UnityEngine;
using System.Collections;

public class oxygenLevels : MonoBehaviour
{
	public bool lowOxStop;
	public bool lowOxActive;
	public bool lowOxStart;
	bool lowOxInactive;

	/// <summary>
	/// Set once resetNow has run for the current death, so it runs once per death rather than every
	/// frame.
	/// </summary>
	bool resettingNow;

	/// <summary>
	/// Set by the reset paths; Update restarts gas and breathing once startDelay passes.
	/// </summary>
	bool resetTimer;
	/// <summary>
	/// Checked by the breathing coroutines to cut the sound to silence and end early.
	/// </summary>
	bool resetBreathing;

	GameObject camera1;
	GameObject player;
	GameObject gasses;

	private float startDelay;	
	[HideInInspector]
	public float passOutTime;

	float vignetteLevel = 1;
	
	GameObject breathingSound;

	public AudioClip deathBreath;

	public bool killNow;

	void Start()
	{
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		player = GameObject.Find("/Player");
		gasses = GameObject.Find("/Player/gasses");
		breathingSound = GameObject.Find("/Player/breathingSound");
	}

	void Update()
	{
		if (resetTimer && Time.time > startDelay)
		{
			resetTimer = false;
			resetBreathing = false;

			gasses.particleEmitter.emit = true;
			StartCoroutine(startBreathing());
		}

		if (lowOxStart)
		{
			lowOxStart = false;
			lowOxInactive = false;
			startDelay = Time.time + 10;
			// Example: started at Time.time 100, effects build from 110 and the player passes out
			// after 155.
			passOutTime = startDelay + 45;
			gasses.particleEmitter.emit = true;
			StartCoroutine(startBreathing());
		}

		if ((lowOxActive && Time.time > passOutTime) || killNow)
		{
			killNow = false;
			
			// Skips the kill if the player is already dead, so death handling is not repeated.
			if (!characterDamage.isDead)
			{
				(player.GetComponent("characterDamage") as characterDamage).silentDeath = true;
				(player.GetComponent("characterDamage") as characterDamage).justFall = true;
				(player.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
		
				AudioSource.PlayClipAtPoint(deathBreath, transform.position, 0.7f);

				lowOxActive = false;
				resetBreathing = true;
				
				StartCoroutine(resetOnDeath());
				LPAchievementsManager.PlayerDeathOccured ( LPDeathType.OXYGEN );
				logTracker.deathByOxygen = true;
			}
		}

		// Re-arms the hazard once while the player is dead and the hazard is active; resettingNow
		// is cleared once the player is alive again.
		if (lowOxActive && characterDamage.isDead && !resettingNow)
		{
			resetNow();
			resetBreathing = true;
			resettingNow = true;
		}
		else if (lowOxActive && !characterDamage.isDead && resettingNow)
			resettingNow = false;

		if (lowOxStop)
		{
			lowOxActive = false;
			lowOxStop = false;
			lowOxInactive = true;
			
			gasses.particleEmitter.emit = false;
			StartCoroutine(stopBreathing());
			
			(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		}

		if (Time.time > startDelay && lowOxActive)
		{
			if (vignetteLevel < 6)
			{
				// vignetteLevel rises by 1 per second from 1 to 6, taking about 5 seconds, while
				// grain goes from 1.25 to 2.5.
				vignetteLevel += Time.deltaTime;

				(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
				(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1 + vignetteLevel * 0.25f;
			}
		}

		if (lowOxInactive && vignetteLevel > 1)
		{
			// Falls twice as fast as it rose.
			vignetteLevel -= 2 * Time.deltaTime;
			(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
		}
	}

	public IEnumerator resetOnDeath()
	{
		breathingSound.audio.volume = 0;
		breathingSound.audio.Stop();
		gasses.particleEmitter.emit = false;
		
		yield return new WaitForSeconds(5.0f);
		
		lowOxActive = true;
		lowOxStop = false;
		lowOxInactive = false;

		resetTimer = true;
		startDelay = Time.time + 20;
		// Example: restarted at 200, gas resumes at 220 and pass-out comes at 285.
		passOutTime = startDelay + 65;
		
		vignetteLevel = 1;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).staggering = false;
	}
	
	public void resetNow()
	{
		breathingSound.audio.volume = 0;
		breathingSound.audio.Stop();
		gasses.particleEmitter.emit = false;
		
		lowOxActive = true;
		lowOxStop = false;
		lowOxInactive = false;
		
		resetTimer = true;
		startDelay = Time.time + 20;
		passOutTime = startDelay + 65;
		
		vignetteLevel = 1;
		(camera1.GetComponent("Vignetting") as Vignetting).intensity = vignetteLevel;
		(camera1.GetComponent("NoiseEffect") as NoiseEffect).grainSize = 1;
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).staggering = false;
	}
	
	public IEnumerator startBreathing()
	{
		breathingSound.audio.Play();
		while (breathingSound.audio.volume < 0.4f)
		{
			// Adding 0.1 times deltaTime/5 gives 0.02 per second, so reaching 0.4 from silence
			// takes about 20 seconds.
			breathingSound.audio.volume = breathingSound.audio.volume + 0.1f * (Time.deltaTime/5);
			yield return new WaitForEndOfFrame(); 
			if (resetBreathing)
			{
				breathingSound.audio.volume = 0;
				breathingSound.audio.Stop();
				yield break;
			}
		}
	}
	public IEnumerator stopBreathing()
	{
		while (breathingSound.audio.volume > 0.05f)
		{
			// Falls by 0.1 per second, so from 0.4 it reaches the 0.05 cutoff in about 3.5
			// seconds.
			breathingSound.audio.volume = breathingSound.audio.volume - 0.1f * Time.deltaTime;
			yield return new WaitForEndOfFrame(); 
			if (resetBreathing)
			{
				breathingSound.audio.volume = 0;
				breathingSound.audio.Stop();
				yield break;
			}
		}
		breathingSound.audio.volume = 0;
		breathingSound.audio.Stop();
	}
}
