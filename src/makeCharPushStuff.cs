/*
 * Lets the player shove pushable bodies. While a Pushable or floatingRing collider stays in the
 * trigger, its rigidbody is remembered. Pressing Interact sets its velocity to the controller's
 * move direction times pushPower, and leaving clears it. Entering a pushableZone shows a hint icon
 * at most once every ten seconds.
 */
using UnityEngine;

public class makeCharPushStuff : MonoBehaviour {
	public float pushPower = 2.0f;
	Rigidbody body;
	GameObject player;
	private float lastGuiHint;
	
	void Start() {
		player = GameObject.Find("/Player");
	}
	
	void Update() {
		if (body != null && LPInputManager.GetButtonDown("Interact"))
		{
			var moveDirection = (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection;

			// Kinematic bodies ignore velocity, so they are skipped.
			if (!body.isKinematic)
				body.velocity = moveDirection * pushPower;
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Pushable" || other.gameObject.tag == "floatingRing")
			body = other.collider.attachedRigidbody;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// lastGuiHint starts at 0, so the first hint can show once Time.time passes 10.
		if (other.gameObject.name == "pushableZone" && Time.time > lastGuiHint + 10)
		{
			interactionIconController iconController = other.gameObject.GetComponentInChildren<interactionIconController>();
			if (iconController != null)
			{
				iconController.ShowIcon();
			}
			else
			{
				Debug.LogWarning("Encountered pushableZone without interactionIconController...", this);
				(other.transform.Find("pushableIcon").GetComponent("ParticleSystem") as ParticleSystem).Play();
			}
			lastGuiHint = Time.time;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (body != null && other.gameObject.name == body.gameObject.name
		    && body.transform.Find("pushableIcon"))
		{
			interactionIconController iconController = other.gameObject.GetComponentInChildren<interactionIconController>();
			if (iconController != null)
			{
				iconController.HideIcon();
			}
			else
			{
				Debug.LogWarning("Encountered pushableZone without interactionIconController...", this);
				(body.transform.Find("pushableIcon").GetComponent("ParticleSystem") as ParticleSystem).Stop();
			}
		}
		
		// Cleared on any trigger exit, even of an unrelated collider.
		body = null;
	}
}
