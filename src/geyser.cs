/*
 * Lifts the player while they are in this trigger and the big water flow is on, and hands the flow
 * to a linked geyser when a "Pushable" object enters or leaves. Start caches the player, its
 * controller and the particle emitters under the "bigWater" and "smallWater" children.
 * EnableBigWater and DisableBigWater switch those two emitter sets, the audio volume and
 * bigWaterFlow together. The linked object must carry a geyser component, since it is fetched by
 * that name.
 */
using UnityEngine;

[System.Serializable]
public class geyser : MonoBehaviour {
	
	private GameObject player;
	private CharacterController controller;
	private float curRatio;
	private float geyserHeight;
	
	public float speedFactor = 20;
	
	public float xMovement;
	public float yMovement = 3;
	public float zMovement;
	
	public bool bigWaterFlow;
	private Transform bigWater;
	private Transform smallWater;
	private Component[] bigParticles;
	private Component[] smallParticles;
	
	/// <summary>
	/// This geyser's flow is turned on when a pushable object enters this one, and turned off again
	/// when it leaves.
	/// </summary>
	public GameObject connectedGeyser;
	
	public virtual void Start ()  {
		player = GameObject.Find("/Player");
		controller = player.GetComponent(typeof(CharacterController)) as CharacterController;
		geyserHeight = transform.localScale.y / 2;
		bigWater = transform.Find("bigWater");
		smallWater = transform.Find("smallWater");
		bigParticles = bigWater.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		smallParticles = smallWater.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		// Applies the inspector's starting flow so that particles and volume match bigWaterFlow
		// from the first frame.
		if (bigWaterFlow) {
			EnableBigWater();
		} else {
			DisableBigWater();
		}
	}
	
	public virtual void Update ()  {
	}
	
	public virtual void OnTriggerEnter (Collider other)  {
		// A pushable object entering blocks this geyser and moves the big flow to the connected
		// one.
		if (other.gameObject.tag == "Pushable") {
			DisableBigWater();
			(connectedGeyser.GetComponent("geyser") as geyser).EnableBigWater();
		}
	}
	
	public virtual void OnTriggerStay (Collider other)  {
		if (other.gameObject.name == "Player" && bigWaterFlow == true) {
			// For example, y scale 6 gives a height of 3, so at distance 1.5 the ratio is 3 -
			// 1.5/3 = 2.5.
			curRatio = geyserHeight - (Vector3.Distance(transform.position, player.transform.position) / geyserHeight);
			// Translate defaults to the player's own axes, so any x and z movement follows the
			// player's facing.
			controller.transform.Translate(new Vector3(xMovement, yMovement, zMovement) * (curRatio * speedFactor) * Time.deltaTime);
			((player.GetComponent ("LPThirdPersonController")) as LPThirdPersonController).falling = true;
			((player.GetComponent ("LPThirdPersonController")) as LPThirdPersonController).geyserFall = true;
		}
	}
	
	/// <summary>
	/// Only geyserFall is cleared on exit; falling stays set.
	/// </summary>
	public virtual void OnTriggerExit (Collider other)  {
		if (other.gameObject.name == "Player") {
			((player.GetComponent ("LPThirdPersonController")) as LPThirdPersonController).geyserFall = false;
		}
		if (other.gameObject.tag == "Pushable") {
			EnableBigWater();
			(connectedGeyser.GetComponent("geyser") as geyser).DisableBigWater();
		}
	}
	
	/// <summary>
	/// Big emitters on and small emitters off, so only one set of water shows at a time.
	/// </summary>
	public virtual void EnableBigWater ()  {
		bigWaterFlow = true;
		audio.volume = 0.9f;
		foreach (Component component in bigParticles)
		{
			component.gameObject.particleEmitter.emit = true;
		}
		foreach (Component component in smallParticles)
		{
			component.gameObject.particleEmitter.emit = false;
		}
	}
	
	/// <summary>
	/// The mirror of EnableBigWater, with a quieter volume for the small flow.
	/// </summary>
	public virtual void DisableBigWater ()  {
		bigWaterFlow = false;
		audio.volume = 0.25f;
		foreach (Component component in bigParticles)
		{
			component.gameObject.particleEmitter.emit = false;
		}
		foreach (Component component in smallParticles)
		{
			component.gameObject.particleEmitter.emit = true;
		}
	}
	
	public virtual void Main ()  {
	}
	
}
