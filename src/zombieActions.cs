using UnityEngine;

[System.Serializable]
public class zombieActions : MonoBehaviour {
	
	/// <summary>
	/// To trigger this event, you will need to attach this script to the character you want to do the trigger.
	/// Because it's attached to the desired character, it will follow the curve of the zombie's mouth when it bites.
	///
	///
	/// Options:
	/// - vines: If you would like to animate vines entangling the player when the bite happens, animate and add a prefab here.
	///
	/// - vineDust: This is the same as above, except it's the dust that works with the vines.
	///
	/// Attach this script to the zombie prefab to create a new zombie after this trigger.
	/// </summary>

	private GameObject player;
	
	private GameObject mcCamera;
	private GameObject robotArm;
	
	public Transform vines;
	private Transform entanglingVines;
	
	public Transform vineDust;
	private Transform vineDustParticles;
	
	public Transform zombiePrefab;
	private Transform newZombie;
	
	private float eventDuration = 7;
	
	private float event1Time;
	
	private bool event1Active;
	
	private bool event1Enabled = true;
	
	public float strikeSpeed = 2;
	
	int stage = 0;
	
	Vector3 origPosition;
	Quaternion origRotation;
	
	float matLerp = 1;
	
	GameObject fingersMesh;
	
	bool eatGlowRock = false;
	GameObject targetRock;
	
	GameObject rootsMesh;
	bool wiggleDrop = false;
	float origRootsPos;

	

		
	public virtual void Start (){
		mcCamera = GameObject.Find("/MasterCameraRig");
		robotArm = GameObject.Find("/Player/robotArm");
		player = GameObject.Find("/Player");
		
		
		
		// Set up the automatically played animations for the zombie in ths case. Important thing here is to add the name of the character action (Animation clip name)
		gameObject.transform.parent.gameObject.animation["Waiting"].wrapMode = WrapMode.Loop;
		gameObject.transform.parent.gameObject.animation["Strike"].wrapMode = WrapMode.Once;
		gameObject.transform.parent.gameObject.animation["Strike"].speed = strikeSpeed;
			
		
		gameObject.transform.parent.gameObject.animation.Play("Waiting");
		
		player.animation["Entangled"].speed = 2;
		
		// The spawn pose is kept so a replacement zombie can appear in the same place later.
		origPosition = gameObject.transform.parent.transform.position;
		
		origRotation = gameObject.transform.parent.transform.rotation;
		
	}

	public virtual void Update (){
		
		if(event1Active == true){
			
			
			
			if(wiggleDrop == true){
				
				rootsMesh = GameObject.Find("rootsWiggling1");
				
				// Sinks the wiggling roots by 3 units per second once the bite has landed.
				float interp = rootsMesh.transform.position.y - Time.deltaTime * 3;
				Vector3 wigglerootsHeight = rootsMesh.transform.position;
				wigglerootsHeight.y = interp;
		
				rootsMesh.transform.position = wigglerootsHeight;
			}
			
			if(matLerp > 0){
				
				fingersMesh = GameObject.Find("FingersMesh");
				
				// The fingers fade from 1 to 0 over the first 2 seconds of the event.
				matLerp = Mathf.Lerp(1, 0, ((Time.time - event1Time)/2));
				
				fingersMesh.gameObject.renderer.material.SetFloat("_Blend", matLerp);
				
			}
			// Generate dust particles for the scene
			if(event1Active == true && Time.time > event1Time + 0.4f / strikeSpeed && stage == 0){
				gameObject.transform.Find("DustParticles").particleEmitter.emit = false;
				stage = 1; 
			}
			
			if(event1Active == true && Time.time > event1Time + 1.75f / strikeSpeed && stage == 1){
				gameObject.transform.Find("DustParticles").particleEmitter.emit = true;
				stage = 2; 
			}
			
			if(event1Active == true && Time.time > event1Time + 2.15f / strikeSpeed && stage == 2){
				gameObject.transform.Find("BigDustParticles").particleEmitter.emit = true;
				if(eatGlowRock == false && vineDustParticles){
				// vineDustParticles exists only if vineDust was set when the player was grabbed.
				vineDustParticles.transform.particleEmitter.emit = false;
				}
				stage = 3; 
			}
			
			
			if(event1Active == true && Time.time > event1Time + 2.55f / strikeSpeed && stage == 3){
				if(eatGlowRock == false){
					// Only a grabbed player is pulled under; a grabbed rock leaves the player
					// alone.
					player.GetComponent<characterDamage>().dieThroughGround = true;
				}
				stage = 4; 
			}
			
			// Based on collided entity, parents an object to the bone entity in which the strike hits.
			if(event1Active == true && Time.time > event1Time + 2.8f / strikeSpeed && stage == 4){
				var zombieMeshParent = gameObject.transform.parent;
				var mouthBone = zombieMeshParent.transform.Find("ZombieArm/Bone_019/Bone_020/Bone_021/Bone_022/Bone_023/Bone_024/Bone_025/Bone_026/Bone_027");
				var mouthJoint = mouthBone.GetComponent<ConfigurableJoint>();
				
				if(eatGlowRock == false){
					// This ragdoll is looked up by its clone name, so it must already exist at
					// this point.
					var ragdollTarget = GameObject.Find("/PlayerRagdollSink(Clone)/Armature_001/master/spine_base");

					// Set the position of the bone target before connecting
					ragdollTarget.transform.position = mouthBone.transform.position;

					// Connect the bone target to the mouth.
					mouthJoint.connectedBody = ragdollTarget.rigidbody;
				}
				else{
					targetRock.transform.position = mouthBone.transform.position;
					mouthJoint.connectedBody = targetRock.rigidbody;
					targetRock.layer = 11;
				}
				
				if(eatGlowRock == false){
				// Play the entangling vines . . . 
					if(entanglingVines){
						entanglingVines.transform.gameObject.animation["EntangleFromBelow"].speed = -3;
						entanglingVines.transform.gameObject.animation.Play("EntangleFromBelow");
					}
				}
				
				wiggleDrop = true;
				rootsMesh = GameObject.Find("rootsWiggling1");
				// The roots height is saved so it can be restored after the drop.
				origRootsPos = rootsMesh.transform.position.y;

				stage = 5; 
			}
			
			if(event1Active == true && Time.time > event1Time + 2.9f / strikeSpeed && stage == 5){
				if(eatGlowRock == false){
					FadeInOrOut.FadeAndLoadLevel(true, new Color (0.2f, 0, 0, 0.5f), 0.5f, 0);
					}
				gameObject.transform.Find("DustParticles").particleEmitter.emit = false;
				gameObject.transform.Find("BigDustParticles").particleEmitter.emit = false;
				stage = 6; 
			}
			
			// Hide arm and spawn zombie
			if(event1Active == true && Time.time > event1Time + 2.9f / strikeSpeed + 5 && stage == 6){
				fingersMesh.gameObject.renderer.material.SetFloat("_Blend", 1);
				if(eatGlowRock == false){
					
					// rootsMesh was last found at stage 5.
					Vector3 rootsHeight = rootsMesh.transform.position;
					rootsHeight.y = origRootsPos;
					rootsMesh.transform.position = rootsHeight;
					
					
					// The new zombie is named "zombie" because Instantiate would otherwise add a
					// clone suffix.
					newZombie = (Transform)Instantiate(zombiePrefab, origPosition, origRotation);
					newZombie.gameObject.name = "zombie";
					if(entanglingVines){
						Destroy(entanglingVines.gameObject);
					}
					if(vineDustParticles){
						Destroy(vineDustParticles.gameObject);
					}
					
					Destroy(gameObject.transform.parent.gameObject);
				}
				else{
					Destroy(gameObject.transform.parent.gameObject);
				}
				
				
			}
		}
		
	}

	public virtual void clawPlayer (){
		instantDeath.TriggerStandardDeathForceFeedback(1);
		
		gameObject.transform.parent.gameObject.animation.Play("Strike");
		
		audio.Play();
		
		if(eatGlowRock == false){
			// Freezing the controller stops player input during the bite.
			player.GetComponent<LPThirdPersonController>().Frozen = true;
			
			player.animation.Play("Entangled");
			

			if(vines){
				// The vines are parented to the player so they follow the entangle animation.
				entanglingVines = (Transform)Instantiate(vines, player.transform.position, player.transform.rotation);
				entanglingVines.gameObject.layer = 15; // foreground
				entanglingVines.gameObject.transform.parent = player.transform;
				entanglingVines.transform.gameObject.animation["EntangleFromBelow"].speed = 3;
			}
			
			// This spawns (and/or destroys) the vine dust particle (name the objects the same or it wont destroy)
			if(vineDust){
				vineDustParticles = (Transform)Instantiate(vineDust, player.transform.position, player.transform.rotation);
	
				vineDustParticles.transform.particleEmitter.emit = true;
			}
		}
		
		// This spawns (and/or destroys) the dust particle (name the objects the same or it wont destroy)
		gameObject.transform.Find("DustParticles").particleEmitter.emit = true;
		
		// Set the event timer
		event1Time = Time.time;
		
		event1Active = true;
		// event1Enabled stays false, so this zombie strikes only once.
		event1Enabled = false;
		// Trigger achievement
		LPAchievementsManager.PlayerDeathOccured(LPDeathType.EVENT);
		// Both the death and the achievement are recorded even when the target is the glow rock.
		logTracker.deathByZombie = true;
	}
	
	
	public virtual void OnTriggerEnter (Collider other){
		// The player and the glow rock share one arm; whichever enters first claims it.
		if (other.gameObject.name == "Player" && event1Active == false){
			
			if(event1Enabled == true){
				eatGlowRock = false;
				clawPlayer();
			}
		}
		if(other.gameObject.name == "glowRock" && event1Active == false && event1Enabled == true){
			
			eatGlowRock = true;
			targetRock = other.gameObject;
			clawPlayer();
		}
	}
	
	/// <summary>
	/// Child transforms are matched by name; dst children with no same-named child in src keep
	/// their pose.
	/// </summary>
	public static void CopyTransformsRecurse (Transform src, Transform dst){
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach(Transform child in dst){
			
			var curSrc = src.Find(child.name);
			
			if(curSrc){
				CopyTransformsRecurse(curSrc, child);
			}
		}
	}
	public virtual void Main (){}
}
