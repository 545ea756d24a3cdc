using UnityEngine;
using System.Collections;

/// <summary>
/// Pike trap: spawns a pike under the player, pins the flying ragdoll to it, reloads the level and
/// resets resetObjects.
/// </summary>
[System.Serializable]
public class pikeActions : MonoBehaviour
{
	private GameObject player;
	private GameObject mcCamera;
	private GameObject robotArm;
	
	// the pike
	public Transform pike;
	private Transform stabbingPike;
	// dust to cue the enemy activation
	public Transform vineDust;
	private Transform vineDustParticles;
	
	private float eventDuration = 7.0f;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	public float strikeSpeed = 2.0f;
	private int stage;
	private Vector3 origPosition;
	private Quaternion origRotation;
	
	// these are objects to be reset after the user is eaten
	public GameObject[] resetObjects;
	
	public void Start() {
		mcCamera = GameObject.Find("/MasterCameraRig");
		robotArm = GameObject.Find("/Player/robotArm");
		player = GameObject.Find("/Player");
	}
	
	public void Update() {
		// this enemy does not rely on Update state to execute -- it's coroutined in clawPlayer
	}

	
	public IEnumerator clawPlayer()
	{
		audio.Play();
		instantDeath.TriggerStandardDeathForceFeedback(1);

		player.GetComponent<LPThirdPersonController>().Frozen = true;
		
		// pike stabbin'
		if (pike)
		{
			stabbingPike = (Transform)GameObject.Instantiate(pike, player.transform.position,player. transform.rotation);
			stabbingPike.gameObject.layer = 15;
			// Only direct children go on layer 15; deeper descendants keep their layer.
			foreach (Transform child in stabbingPike.transform)
			{
				child.gameObject.layer = 15;
			}
			stabbingPike.gameObject.name = "stabbingPike";
			stabbingPike.transform.gameObject.animation["pikeStab1"].speed = 3;
			stabbingPike.transform.gameObject.animation["pikeStab1"].wrapMode = WrapMode.ClampForever;
			stabbingPike.transform.gameObject.animation.Play("pikeStab1");
		}
		
		if (vineDust)
		{
			vineDustParticles = (Transform)GameObject.Instantiate(vineDust, player.transform.position,player. transform.rotation);
			vineDustParticles.transform.particleEmitter.emit = true;
		}
		// Dust emitters move to the player so the burst appears at the stab point.
		transform.Find("DustParticles").position = player.transform.position;
		transform.Find("BigDustParticles").position = player.transform.position;
		
		transform.Find("DustParticles").particleEmitter.emit = true;
		event1Time = Time.time;
		event1Active = true;
		event1Enabled = false;
		transform.Find("BigDustParticles").particleEmitter.emit = true;
		// Only stops the vine dust when vineDust was assigned and spawned above.
		if (vineDustParticles)
		{
			vineDustParticles.transform.particleEmitter.emit = false;
		}

		player.GetComponent<characterDamage>().dieAboveGround = true;

		// wait for ragdoll to generate
		yield return null;
		GameObject ragdollSpine = GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base");
		// pull UP on the pike to the ragdoll
		Transform vineBone = stabbingPike.transform.Find("Armature/Bone/Bone_001/Bone_002");
		ragdollSpine.transform.position = vineBone.transform.position;
		ConfigurableJoint configJoint = vineBone.GetComponent<ConfigurableJoint>();
		configJoint.connectedBody = ragdollSpine.rigidbody;
		

		// reloads the level
		FadeInOrOut.FadeAndLoadLevel(true,new Color(0.2f,0f,0f,0.5f),0.5f,0.0f);
		yield return new WaitForSeconds(0.25f);
		// stop the small dust devil one second in
		transform.Find("DustParticles").particleEmitter.emit = false;
		yield return new WaitForSeconds(1.0f);
		transform.Find("BigDustParticles").particleEmitter.emit = false;
		
		yield return new WaitForSeconds(3.75f);
		
		// clean up, destroy objects
		Destroy(stabbingPike.gameObject);
		
		// Re-arms about 5 s after the stab, before reset messages go out.
		event1Active = false;
		event1Enabled = true;
		foreach (GameObject k in resetObjects)
		{
			k.SendMessage("reactivate",SendMessageOptions.DontRequireReceiver);
		}
		
		// this will do some logging, we should be doing logging elsewhere but oh well
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.Pike);
		logTracker.deathByPike = true;
	}

	public void OnTriggerEnter(Collider other)
	{
		// if it's the player doing the triggering
		if (other.gameObject.name == "Player" && event1Enabled == true)
		{
			StartCoroutine(clawPlayer());
		}
	}
}
