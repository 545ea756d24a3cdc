/*
 * When an object named Player enters this trigger, issues each enabled instruction to the AI
 * component on the root object Aelita, and can set activate on a rootBlast target. Several flags
 * may be set at once, and they run in the order written. After firing, the trigger stays off until
 * reactivate is called.
 */
using UnityEngine;

[System.Serializable]
public class giveDirection : MonoBehaviour {

	private GameObject player;
	private GameObject aelita;

	public float waitTime = 1;

	public bool tellPlayerWait;
	public bool tellPlayerWaitBrief;
	public bool tellPlayerCome;
	public bool tellPlayerComeBrief;
	public bool tellPlayerComeSlowly;
	public bool tellPlayerGoRight;
	public bool tellPlayerGoLeft;
	public string nextAction;
	public Transform rootBlastToTrigger;	
		
	[HideInInspector]
	public bool event1Enabled = true;

	public void Start () {
		player = GameObject.Find("/Player");
		aelita = GameObject.Find("/Aelita");
	}

	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player" && event1Enabled) {
			// Both null and an empty string are replaced.
			if (string.IsNullOrEmpty(nextAction))
				nextAction = "TellPlayerCome";
			// The two wait instructions are started as coroutines, so they continue across frames
			// while the calls below them run at once.
			if (tellPlayerWait)
				StartCoroutine((aelita.GetComponent("AI") as AI).TellPlayerWait(waitTime));
			if (tellPlayerWaitBrief)
				StartCoroutine((aelita.GetComponent("AI") as AI).TellPlayerWaitBrief(waitTime, nextAction));
			if (tellPlayerCome)
				(aelita.GetComponent("AI") as AI).TellPlayerCome();
			if (tellPlayerComeBrief)
				(aelita.GetComponent("AI") as AI).TellPlayerComeBrief();
			if (tellPlayerComeSlowly)
				(aelita.GetComponent("AI") as AI).TellPlayerComeSlowly();
			if (tellPlayerGoRight)
				(aelita.GetComponent("AI") as AI).TellPlayerGoRight();
			if (tellPlayerGoLeft)
				(aelita.GetComponent("AI") as AI).TellPlayerGoLeft();
			if (rootBlastToTrigger)
				(rootBlastToTrigger.GetComponent("rootBlast") as rootBlast).activate = true;
			event1Enabled = false;
		}	
	}
	public void reactivate () {
		event1Enabled = true;
	}
}
