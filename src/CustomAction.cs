/*
 * Runs a configurable set of changes on the root scene object named Aelita, either once at load
 * when goOnLoad is set or when an object named Player enters this trigger. The coroutine waits one
 * frame and then the configured delay. It then applies each enabled option in a fixed order: stop,
 * relocate, reparent, waypoint, posture flags, walking or running, rotation and track lights.
 * After the trigger fires it stays off until reactivate re-arms it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CustomAction : MonoBehaviour {

	private GameObject aelita;

	public bool relocateAelita = false;
	public Transform destination;
	public bool makeChild = false;
	public Transform parentObj;
	public bool unParent = false;
	public bool stopWalking = false;
	public bool startWalking = true;
	public bool isJogging = false;
	public bool isFlying = false;
	public bool startRunning = false;
	public Transform newWayPoint;
	public bool crouching = false;
	public bool tightroping = false;
	public bool rotateAelita = false;
	public float rotationDirection = 0.0F;
	public bool spawnGreenLights = false;
	public float delayBeforeStart = 0.0F;
	public bool goOnLoad = false;
	
	[HideInInspector]
	public bool event1Enabled = true;

	public void Start () {
		// The lookup uses an absolute path, so only a root-level object named Aelita is found.
		aelita = GameObject.Find("/Aelita");
		if (goOnLoad)
			StartCoroutine(takeAction());
	}
	public void Update () {

	}
	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player" && event1Enabled) {
			StartCoroutine(takeAction());
			event1Enabled = false;
		}	
	}
	
	public IEnumerator takeAction () {
		// Waiting one frame before the delay means that even a zero delayBeforeStart defers the
		// action to the next frame.
		yield return null;
		yield return new WaitForSeconds(delayBeforeStart);
		if (stopWalking) {
			aelita.GetComponent<AI>().Stop();
			aelita.GetComponent<AI>().Stand();
		}
		if (relocateAelita) {
			yield return new WaitForSeconds(0.1f);
			aelita.transform.position = destination.transform.position;
		}
		if (makeChild && parentObj)
			aelita.transform.parent = parentObj;
		if (unParent)
			aelita.transform.parent = null;
		// curWayPoint is set through the AI type rather than an instance, so this changes a
		// waypoint shared by every AI.
		if (newWayPoint)
			AI.curWayPoint = newWayPoint.gameObject.GetComponent<AutoWayPoint>();
		// The tightrope and crouch flags are written on every run, so an unchecked box clears a
		// state left by an earlier action.
		if (tightroping)
			aelita.GetComponent<AI>().tightroping = true;
		else
			aelita.GetComponent<AI>().tightroping = false;
		if (crouching)
			aelita.GetComponent<AI>().crouching = true;
		else
			aelita.GetComponent<AI>().crouching = false;			
		if (startWalking) {
			if (isJogging)
				aelita.GetComponent<AI>().isJogging = true;
			else
				aelita.GetComponent<AI>().isJogging = false;
				
			if (isFlying) {
				// Light
				aelita.GetComponent<AI>().isFlying = true;
				aelita.transform.Find("flyingLight").light.enabled = true;
				aelita.transform.Find("flyingLight").audio.Play();
				
				// Wings
				Transform flyingParticles = aelita.transform.Find("flyingParticles");
				(flyingParticles.GetComponent("ParticleEmitter") as ParticleEmitter).emit = true;
			}

			aelita.GetComponent<AI>().UnStop();
			aelita.GetComponent<AI>().Walk();
		}
		if (startRunning) {
			aelita.GetComponent<AI>().UnStop();
			aelita.GetComponent<AI>().Run();
		}
		if (rotateAelita) 
			aelita.transform.eulerAngles = new Vector3(0, rotationDirection, 0);
		if (spawnGreenLights)
			aelita.GetComponent<AI>().spawnTrackLights = true;
	}

	public void reactivate () {
		event1Enabled = true;
	}

}
