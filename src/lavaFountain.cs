/*
 * Works like a geyser whose full flow is deadly, giving the player a silent fire death on entry
 * while bigWaterFlow is on. A "Pushable" object staying in the trigger while the flow is on moves
 * the flow to the linked fountain. That object then loses its rigidbody and this fountain loses
 * its own collider, so the swap happens only once. Enabling flow can also topple a chosen tower
 * with an animation, a sound and force feedback. The linked object must carry a lavaFountain
 * component.
 */
using UnityEngine;

[System.Serializable]
public class lavaFountain : MonoBehaviour {
	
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
	
	public GameObject connectedGeyser;
	
	public AudioClip dieSound;
	public AudioClip towerSound;
	
	public bool collapseTower;
	public Transform towerToCollapse;
	
	public virtual void Start ()  {
		player = GameObject.Find("/Player");
		controller = player.GetComponent(typeof(CharacterController)) as CharacterController;
		geyserHeight = transform.localScale.y / 2;
		bigWater = transform.Find("bigWater");
		smallWater = transform.Find("smallWater");
		bigParticles = bigWater.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		smallParticles = smallWater.gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		if (bigWaterFlow) {
			EnableBigWater();
		} else {
			DisableBigWater();
		}
	}
	
	public virtual void Update ()  {
	}
	
	public virtual void OnTriggerEnter (Collider other)  {
		// Death applies only while the big flow runs; with the small flow the player can pass
		// through.
		if (other.gameObject.name == "Player" && bigWaterFlow == true) {
			(player.GetComponent("characterDamage") as characterDamage).explosiveBlast = 0;
			(player.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
			(player.GetComponent("characterDamage") as characterDamage).silentDeath = true;
			(player.GetComponent("characterDamage") as characterDamage).fireDeath = true;
			if (dieSound) {
				AudioSource.PlayClipAtPoint(dieSound, transform.position, 0.5f);
			}
		}
	}
	
	public virtual void OnTriggerStay (Collider other)  {
		// This uses OnTriggerStay rather than OnTriggerEnter, so a block already inside when the
		// flow turns on still causes the swap.
		if (other.gameObject.tag == "Pushable" && bigWaterFlow == true) {
			DisableBigWater();
			(connectedGeyser.GetComponent("lavaFountain") as lavaFountain).EnableBigWater();
			// Removing the rigidbody stops physics moving the block, and removing this collider
			// ends further trigger callbacks on this fountain.
			Destroy(other.gameObject.rigidbody);
			Destroy(this.collider);
		}
	}
	
	public virtual void OnTriggerExit (Collider other)  {
		if (other.gameObject.tag == "Pushable") {
			EnableBigWater();
			(connectedGeyser.GetComponent("lavaFountain") as lavaFountain).DisableBigWater();
		}
	}
	
	public virtual void EnableBigWater ()  {
		bigWaterFlow = true;
		audio.volume = 0.4f;
		foreach (Component component in bigParticles)
		{
			component.gameObject.particleEmitter.emit = true;
		}
		foreach (Component component in smallParticles)
		{
			component.gameObject.particleEmitter.emit = false;
		}
		// Start calls EnableBigWater when bigWaterFlow begins true, so a fountain with
		// collapseTower set and the flow on at start plays the collapse at once.
		if (collapseTower) {
			LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.FILE_TEXTURE, 0.4f, 0f, 0.7f);
			if (towerSound) {
				AudioSource.PlayClipAtPoint(towerSound, transform.position, 1f);
			}
			// The clip plays at 0.4 speed, and ClampForever holds its last frame, so the tower
			// stays fallen.
			towerToCollapse.gameObject.animation["electricTowerFallOver"].speed = 0.4f;
			towerToCollapse.gameObject.animation["electricTowerFallOver"].wrapMode = WrapMode.ClampForever;
			towerToCollapse.gameObject.animation.Play("electricTowerFallOver");
		}
	}
	
	public virtual void DisableBigWater ()  {
		bigWaterFlow = false;
		audio.volume = 0.2f;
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
