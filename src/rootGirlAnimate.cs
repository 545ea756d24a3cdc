/*
 * Plays scripted animations on the root-level rootGirl object when the object named Player enters
 * this trigger, firing once until reactivate re-arms it. Start must run first to find rootGirl;
 * entry optionally starts the assemble clip, schedules nextAction after waitTime, and may set
 * activate on a rootBlast target.
 */
using UnityEngine;

[System.Serializable]
public class rootGirlAnimate : MonoBehaviour {

	private GameObject player;
	private GameObject rootGirl;
	
	public float waitTime = 1;
	public bool rootsAssemble;
	public string nextAction;
	public Transform rootBlastToTrigger;	
		
	[HideInInspector]
	public bool event1Enabled = true;

	public void Start () {
		player = GameObject.Find("/Player");
		rootGirl = GameObject.Find("/rootGirl");
		
		// Needs rootGirl to have both clips; the assemble clip plays at 1.5x speed.
		rootGirl.gameObject.animation["RootGirlAssemble"].speed = 1.5f;
		rootGirl.gameObject.animation["RootGirlComeSlowly"].wrapMode = WrapMode.Loop;
	}

	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player" && event1Enabled) {
			if (string.IsNullOrEmpty(nextAction))
				nextAction = "RootGirlComeSlowly";
			if (rootsAssemble) {
				rootGirl.gameObject.animation.Play("RootGirlAssemble");
				// Invoke looks the method up by name, so with waitTime 1 the next clip starts one
				// second after assembling begins; without rootsAssemble, nextAction never plays.
				Invoke("playNextAction", waitTime);
			}


			// The target must carry a rootBlast component or this throws.
			if (rootBlastToTrigger)
				(rootBlastToTrigger.GetComponent("rootBlast") as rootBlast).activate = true;
			event1Enabled = false;
		}	
	}
	public void reactivate () {
		event1Enabled = true;
	}

	private void playNextAction () {
		rootGirl.gameObject.animation.Play(nextAction);
	}
}
