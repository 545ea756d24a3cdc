using UnityEngine;
using System.Collections;

/// <summary>
/// Carnivorous flower: if the player stays inside for triggerTimeout seconds it strikes, and its
/// material blends toward red while occupied.
/// </summary>
[System.Serializable]
public class flowerActions : MonoBehaviour
{
	private GameObject player;
	private GameObject mcCamera;
	private GameObject robotArm;
	
	private float eventDuration = 7.0f;
	private float event1Time;
	private bool event1Active;
	private bool event1Enabled = true;
	private int stage;
	private Vector3 origPosition;
	private Quaternion origRotation;
	
	private float enterTime;
	private float exitTime;
	
	private float triggerTimeout = 4.0f;
	private bool playerInFlower;
	
	private float matLerp;
	
	private bool strikingNow;
	
	public AudioClip alertedSound;
	public AudioClip strikeSound;

	
	public void Start() {
		mcCamera = GameObject.Find("/MasterCameraRig");
		robotArm = GameObject.Find("/Player/robotArm");
		player = GameObject.Find("/Player");
		
		animation["FlowerAttacking"].wrapMode = WrapMode.ClampForever;
		animation["FlowerReady"].wrapMode = WrapMode.Loop;
	}
	
	public void Update() {
		if (!event1Active)
		{
			// The strike needs 4 s of unbroken presence; leaving clears playerInFlower and the
			// timer restarts on the next entry.
			if (playerInFlower && Time.time - enterTime > triggerTimeout)
			{
				StartCoroutine(clawPlayer());
				playerInFlower = false;
				event1Active = true;
				strikingNow = true;
			}
		}
		
		// color stuff
		if (playerInFlower || strikingNow)
		{
			// completely bloody
			if (matLerp > 0)
			{
				// change material and color to red over time
				matLerp = Mathf.Lerp(1.0f,0.0f,(Time.time - enterTime) / 1.0f);
				
				// actually apply all these super slow changes
				SkinnedMeshRenderer[] rendererList = transform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach (SkinnedMeshRenderer r in rendererList)
				{
					r.gameObject.renderer.material.SetFloat("_Blend",matLerp);
				}
			}
		}
		
		if (!playerInFlower && ! strikingNow)
		{
			// no longer bloody
			if (matLerp < 1)
			{
				// change material and color to red over time
				matLerp = Mathf.Lerp(0.0f,1.0f,(Time.time - exitTime) / 2.0f);
				
				// actually apply all these super slow changes
				SkinnedMeshRenderer[] rendererList = transform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach (SkinnedMeshRenderer r in rendererList)
				{
					r.gameObject.renderer.material.SetFloat("_Blend",matLerp);
				}
			}

		}
	}


	
	public IEnumerator clawPlayer()
	{		
		animation.Play("FlowerAttacking");
		if (strikeSound) AudioSource.PlayClipAtPoint (strikeSound, transform.position);
		
		// dieAboveGround spawns the flying ragdoll, which is found one frame later by its path.
		player.GetComponent<characterDamage>().dieAboveGround = true;
		instantDeath.TriggerStandardDeathForceFeedback(1);
		
		// this will do some logging, we should be doing logging elsewhere but oh well
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.Flower);
		logTracker.deathByFlower = true;
		
		// wait for ragdoll to generate
		yield return null;
		
		Transform thisFlower = transform;
		GameObject ragdollSpine = GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base");
		
		// pull DOWN on the vines to the ragdoll
		Transform flowerCenter = thisFlower.transform.Find("anchorPoint");
		ragdollSpine.transform.position = flowerCenter.transform.position;
		ragdollSpine.transform.rotation = flowerCenter.transform.rotation;
		
		ConfigurableJoint configJoint = flowerCenter.GetComponent<ConfigurableJoint>();
		configJoint.connectedBody = ragdollSpine.rigidbody;
		
		
		yield return new WaitForSeconds(0.25f);
		
		// reloads the level
		FadeInOrOut.FadeAndLoadLevel(true,new Color(0.2f,0f,0f,0.5f),0.5f,0.0f);
		yield return new WaitForSeconds(1.0f);
		
		yield return new WaitForSeconds(3.5f);
		
		
		// animate back up
		animation["FlowerAttacking"].speed = -10;
		animation.Play("FlowerAttacking");
		
		// allow matLerp!
		strikingNow = false;
		
		yield return new WaitForSeconds(1.0f);
		
		animation["FlowerAttacking"].speed = 1;
		animation.Play("FlowerReady");

		// Reset happens after about 5.75 s.
		event1Active = false;
		event1Enabled = true;
	}

	public void OnTriggerEnter(Collider other)
	{
		// if it's the player doing the triggering
		if (other.gameObject.name == "Player" && event1Enabled == true && ! event1Active)
		{
			playerInFlower = true;
			enterTime = Time.time;
			matLerp = 1.0f;
			animation.CrossFade("FlowerAlerted");
			if (alertedSound) AudioSource.PlayClipAtPoint (alertedSound, transform.position, 0.3f);
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		// if it's the player doing the triggering
		if (other.gameObject.name == "Player")
		{
			playerInFlower = false;
			animation.CrossFade("FlowerReady");
			exitTime = Time.time;
		}
	}
}
