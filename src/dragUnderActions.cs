using UnityEngine;
using System.Collections;

/// <summary>
/// Vine trap: on touch it freezes the player, drags a ragdoll underground, reloads the level by
/// fade and then resets resetObjects.
/// </summary>
[System.Serializable]
public class dragUnderActions : MonoBehaviour
{
	private GameObject player;
	private GameObject mcCamera;
	private GameObject robotArm;
	
	// the entangling vines enable the player to be grounded while the enemy activates
	public Transform vines;
	private Transform entanglingVines;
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

	
	/// <summary>
	/// The timeline is fixed: 0.3 s, one frame, 0.25 s, 1 s, 3.75 s, 5 s; the trap stays disabled
	/// about 10.3 s in all.
	/// </summary>
	public IEnumerator clawPlayer()
	{
		// play the initial sound while we wait to do anything
		audio.Play();
		
		// tell the player to freeze
		player.GetComponent<LPThirdPersonController>().Frozen = true;
		player.animation.Play("Entangled");
		
		// entangle with vines
		if (vines)
		{
			entanglingVines = (Transform)GameObject.Instantiate(vines, player.transform.position,player. transform.rotation);
			// Spawned vines go on layer 15, the same layer the pike uses for its spawned copies.
			entanglingVines.gameObject.layer = 15;
			entanglingVines.gameObject.name = "entanglingVines";
			entanglingVines.transform.gameObject.animation["EntangleFromBelow"].speed = 3;
			// ClampForever holds the last frame so the vines stay wrapped until reversed.
			entanglingVines.transform.gameObject.animation["EntangleFromBelow"].wrapMode = WrapMode.ClampForever;
			entanglingVines.transform.gameObject.animation.Play("EntangleFromBelow");
		}
		if (vineDust)
		{
			vineDustParticles = (Transform)GameObject.Instantiate(vineDust, player.transform.position,player. transform.rotation);
			vineDustParticles.transform.particleEmitter.emit = true;
		}
		transform.Find("DustParticles").particleEmitter.emit = true;
		event1Time = Time.time;
		event1Active = true;
		event1Enabled = false;
		transform.Find("BigDustParticles").particleEmitter.emit = true;
		
		yield return new WaitForSeconds(0.3f);
		
		// turn off the initial dust
		if (vineDustParticles)
			vineDustParticles.transform.particleEmitter.emit = false;
		// Setting dieThroughGround is what makes the sinking ragdoll appear on the next frame,
		// found by path below.
		player.GetComponent<characterDamage>().dieThroughGround = true;


		// wait for ragdoll to generate
		yield return null;
		GameObject ragdollSpine = GameObject.Find("/PlayerRagdollSink(Clone)/Armature_001/master/spine_base");
		// pull DOWN on the vines to the ragdoll
		if (entanglingVines)
		{
			Transform vineBone = entanglingVines.transform.Find("Armature/Bone/Bone_001");
			ragdollSpine.transform.position = vineBone.transform.position;
			ConfigurableJoint configJoint = vineBone.GetComponent<ConfigurableJoint>();
			configJoint.connectedBody = ragdollSpine.rigidbody;
			// then animate down into the ground and stow them
			entanglingVines.transform.gameObject.animation["EntangleFromBelow"].speed = -1;
			entanglingVines.transform.gameObject.animation.Play("EntangleFromBelow");
		}
		
		yield return new WaitForSeconds(0.25f);
		
		// reloads the level
		FadeInOrOut.FadeAndLoadLevel(true,new Color(0.2f,0f,0f,0.5f),0.5f,0.0f);
		transform.Find("DustParticles").particleEmitter.emit = false;
		yield return new WaitForSeconds(1.0f);
		// stop the small dust devil one second in
		transform.Find("BigDustParticles").particleEmitter.emit = false;
		
		yield return new WaitForSeconds(3.75f);
		
		// clean up, destroy objects
		if (entanglingVines)
			Destroy(entanglingVines.gameObject);
		
		yield return new WaitForSeconds(5.0f);
		foreach (GameObject resetObject in resetObjects)
		{
			resetObject.SendMessage("reactivate",SendMessageOptions.DontRequireReceiver);
		}
		
		event1Active = false;
		event1Enabled = true;
	}

	public void OnTriggerEnter(Collider other)
	{
		// if it's the player doing the triggering
		if (other.gameObject.name == "Player" && event1Enabled == true)
		{
			StartCoroutine(clawPlayer());
		}
	}
	
	/// <summary>
	/// Copies world pose from src onto dst and matches children by name; dst children with no
	/// same-named source child are left as they are.
	/// </summary>
	public static void CopyTransformsRecurse (Transform src, Transform dst)
	{
    	dst.position = src.position;
    	dst.rotation = src.rotation;
	    foreach (object child in dst) {
			Transform curTransformChild = child as Transform;
	        Transform curSourceChild = src.Find(curTransformChild.name);
	        if (curSourceChild)
	            CopyTransformsRecurse(curSourceChild, curTransformChild);
	    }
	}
}
