/*
 * Runs a one-time walkway collapse when the Player enters this trigger. Start looks up the camera
 * rig, player, rocks and dust objects by scene path. The trigger launches startEvent1, which
 * starts dust, sound and rumble and sets enableGravity on rocks 2 to 7 in staggered steps. Update
 * then times the rest from event1Time: ground dust at 42.5% of event1Timeout, and at the full
 * timeout every rock gets disableGravity and the event ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class walkwayCrumble : MonoBehaviour
{
	GameObject mcCamera;
	GameObject camera1;
	GameObject rotationObject;
	GameObject scroller;
	GameObject player;

	GameObject ragdollSpine;

	public Transform cameraWaypoint;

	GameObject rock2;
	GameObject rock3;
	GameObject rock4;
	GameObject rock5;
	GameObject rock6;
	GameObject rock7;

	GameObject crumbleDust;
	GameObject crumbleDustGrnd;

	/// <summary>
	/// Ensures the ground-dust emitter is switched on only once per event.
	/// </summary>
	bool dustEnabled=true;
	
	// Event 1 (Hit death zone)
	float event1Timeout=5;
	/// <summary>
	/// Time.time when startEvent1 ran; both Update thresholds are measured from it.
	/// </summary>
	float event1Time;
	bool event1Active;
	/// <summary>
	/// Cleared in startEvent1 so later trigger entries cannot restart the sequence.
	/// </summary>
	bool event1Enabled=true;

	// Use this for initialization
	public virtual void  Start (){
		mcCamera = GameObject.Find ("/MasterCameraRig");
		camera1 = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationObject = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint"); 
		scroller = GameObject.Find ("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");	
		player = GameObject.Find ("/Player");

		rock2 = GameObject.Find("/Walkway/crumbleRock2");
		rock3 = GameObject.Find("/Walkway/crumbleRock3");
		rock4 = GameObject.Find("/Walkway/crumbleRock4");
		rock5 = GameObject.Find("/Walkway/crumbleRock5");
		rock6 = GameObject.Find("/Walkway/crumbleRock6");
		rock7 = GameObject.Find("/Walkway/crumbleRock7");

		crumbleDust = GameObject.Find("/Walkway/crumbleDust");
		crumbleDustGrnd = GameObject.Find("/Walkway/crumbleDustGrnd");
	}
	
	// Update is called once per frame
	public virtual void  Update (){
		if (event1Active == true) {
			// With the default 5 s timeout, ground dust starts 2.125 s after the trigger.
			if(Time.time > event1Time + (event1Timeout * 0.425f))
			{
				if(dustEnabled==true)
				{
					crumbleDustGrnd.GetComponent<ParticleEmitter>().emit = true;
					dustEnabled=false;
				}
			}
			
			// After 5 s by default the rock gravity flags are reversed and event1Active is
			// cleared, so this block runs once.
			if(Time.time > event1Time + event1Timeout)
			{
				rock2.GetComponent<enableCrumble>().disableGravity = true;
				rock3.GetComponent<enableCrumble>().disableGravity = true;
				rock4.GetComponent<enableCrumble>().disableGravity = true;
				rock5.GetComponent<enableCrumble>().disableGravity = true;
				rock6.GetComponent<enableCrumble>().disableGravity = true;
				rock7.GetComponent<enableCrumble>().disableGravity = true;
				event1Active = false;
			}
		}
	}

	public virtual void  OnTriggerEnter ( Collider other  ){
		if (other.gameObject.name == "Player" && event1Enabled == true)
			StartCoroutine_Auto (startEvent1());
	}
	
	public virtual IEnumerator  startEvent1 (){
		event1Active = true;
		event1Time = Time.time;
		event1Enabled = false;

		// Play Sound, Start Dust, etc
		crumbleDust.GetComponent<ParticleEmitter>().emit = true;
		GetComponent<AudioSource> ().Play ();

		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Rumble, 0.75f, 0f, 3.5f);
		
		// Rocks are released in steps: rock2 at 0 s, rock3 at 0.1 s, rocks 4 to 6 at 0.2 s and
		// rock7 at 0.5 s after the trigger.
		rock2.GetComponent<enableCrumble>().enableGravity = true;
		yield return new WaitForSeconds (0.1f);
		
		rock3.GetComponent<enableCrumble>().enableGravity = true;
		yield return new WaitForSeconds (0.1f);
		
		rock4.GetComponent<enableCrumble>().enableGravity = true;
		rock5.GetComponent<enableCrumble>().enableGravity = true;
		rock6.GetComponent<enableCrumble>().enableGravity = true;
		yield return new WaitForSeconds (0.3f);
		
		rock7.GetComponent<enableCrumble>().enableGravity = true;
		yield return new WaitForSeconds (2.5f);
		
		// Reached 3.0 s after the trigger, once rock7's 2.5 s wait ends, as a second rumble.
		LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.Rumble, 0.75f, 0f, 0.75f);
	}
}
