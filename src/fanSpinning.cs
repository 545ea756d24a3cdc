/*
 * Spins a fan with deathWall and helperWall children until a Pushable object enters its trigger.
 * OnTriggerEnter only sets shutDown. The next Update starts doShutDown and switches to
 * shuttingDown, which winds speed and audio volume down each frame and removes this component once
 * both reach zero. doShutDown makes the collider solid and deactivates both walls. After 0.3 s it
 * fires the explosion particles, stops the sparks and darkens the danger light.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fanSpinning : MonoBehaviour
{
	public float fanSpeed;
	private float origSpeed;
	public bool canReceiveDamage;
	private bool shutDown;
	private bool shuttingDown;
	private Transform deathWall;
	private Transform helperWall;
	public AudioClip fanShutdownSound;
	public Transform explosion;
	public Transform sparks;
	public Transform dangerLight;
	
	public fanSpinning()
	{
		fanSpeed = 400;
		canReceiveDamage = true;
	}
	
	public void  Start()
	{
		origSpeed = fanSpeed;
		deathWall = transform.Find("deathWall");
		helperWall = transform.Find("helperWall");
	}
	
	public void  Update()
	{
		//rotate fan blades
		transform.Rotate(Vector3.right * fanSpeed * Time.deltaTime);
		
		//powerdown fan and fade out sound
		if (shuttingDown)
		{
			// Speed drops by half the starting speed per second, so from 400 it reaches zero in
			// about 2 s. Below 2 it snaps to exactly 0 so the equality test below can pass.
			if (fanSpeed > 2) fanSpeed -= origSpeed * .5f * Time.deltaTime;
			else fanSpeed = 0;
			if (audio.volume > .05f) audio.volume = audio.volume - 1 * Time.deltaTime;
			else audio.volume = 0;
			
			//destroy script when it's done
			if (fanSpeed == 0 && audio.volume == 0) Destroy(this);
		}
		
		//power down fan
		if (shutDown)
		{
			StartCoroutine(doShutDown());
			shutDown = false;
			shuttingDown = true;
		}
		

		LPDistanceBasedForceFeedback.CreateMomentaryFeedbackIfNearPlayer( 0.1f, 12.0f, 4.5f, transform.position );
	}
	
	//when a metal fragment hits the fan, power it down
	public void  OnTriggerEnter(Collider other)
	{
		if (canReceiveDamage && other.gameObject.tag == "Pushable" && !shuttingDown)
		{
			shutDown = true;
		}
	}
	
	public virtual IEnumerator  doShutDown()
	{
		transform.collider.isTrigger = false;
		
		LPUnityUtilities.SetGameObjectActive(deathWall.gameObject, false);
		LPUnityUtilities.SetGameObjectActive(helperWall.gameObject, false);
		if ( fanShutdownSound )
			AudioSource.PlayClipAtPoint(fanShutdownSound, transform.position);
		//wait a split second then create explosion, sparks, prevent fan from moving, turn off danger light
		yield return new WaitForSeconds (.3f);
		if (explosion)
		{
			for (int i = 0; i < explosion.childCount; i ++)
			{
				explosion.GetChild(i).particleEmitter.emit = true;
			}
		}
		
		LPForceFeedbackManager.BeginForceFeedback( LPForceFeedbackType.kLPFFT_ExplosionNearby, 0.7f, 0.0f, 0.3f );
		if (sparks) sparks.particleSystem.Stop();
		if (dangerLight)
		{
			(dangerLight.GetComponent("flickerLight") as flickerLight).enabled = false;
			dangerLight.light.intensity = 0;
		}
	}
}
