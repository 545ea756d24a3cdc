using UnityEngine;
using System.Collections;

[System.Serializable]
public class characterDamage : MonoBehaviour {
	[HideInInspector]
	public float hitPoints = 100.0f;
	public Transform deadReplacementAboveGround; //This is the spawned dead character replacement after death. This is a copy of the player character, but after death the character dies and goes from a ragdoll to a static animation (to stop spin that is noticeable in ragdoll form).  
	public Transform deadReplacementThroughGround; //This is the spawned dead character replacement after a fall through the level. The player has not ragdolled here, this is a static model.  
	public Transform deadReplacementAelita;
	public Transform firePrefab;

	private Transform deadReplacement; //deadReplacement can be chosen from the 2 above depending on circumstances, and is driven by the next variables 
	public AudioClip dieSound;
	public bool silentDeath;
	public bool isLastCheckpointDeath;

	[HideInInspector]
	public bool fireDeath;
	
	private GameObject player;
	private GameObject visor;
	private GameObject playerHoldPoint;
	private GameObject pickUpArea;
	private GameObject mcCamera;
	private GameObject robotArm;
	private GameObject jetLight;
	private GameObject jet1;
	private GameObject jet2;
	private GameObject footsteps;
	private GameObject footstepsWalk;
	private GameObject bootDust;
	private GameObject landingDust;
	private GameObject armAnimated;
	private Renderer[] propRenderers;
	
	private Transform ragArmAnimated;
	private Renderer[] ragPropRenderers;
	
	[HideInInspector]
	public bool dieAboveGround;
	[HideInInspector]
	public bool dieThroughGround;
	public bool justFall;
	
	[HideInInspector]
	public float explosiveBlast; //How hard will the explosion push the player ragdoll?  When explosions occur (such as rockets), they send a message to this controller with the force of the explosion.  1 is max power, but that modulates with how much hit points are removed based on the distance from the explosion 
	/// <summary>
	/// This value is overwritten on each killPlayerFly call with 1.0 for a last checkpoint death
	/// and 5.0 otherwise. killPlayerSink reads whatever value the previous death left.
	/// </summary>
	private float RespawnTime = 5.0f; //How long to wait before re-spawning the player (total time will be the RespawnTime + the fade out/in time, both to black) 
	/// <summary>
	/// This counts upward from 0 while dead, and respawn happens when it reaches RespawnTime.
	/// </summary>
	private float RespawnTimeout; //This time starts counting too high (the RespawnTime amount), representing dead time.  At 0, the re-spawn happens. 
	[System.NonSerialized]
	public static bool isDead = false; //Communicated to the rest of the game's systems 
	
	private GameObject ragdoll; //These game objects are temporarily used to glue the visual components of the dead player chracter to the ragdoll's rigidbodies 
	private GameObject aelitaRagdoll;
	private GameObject aelita;
	
	private GameObject[] resetObjs;
	[System.NonSerialized]
	public static bool checkpointRestart = true; //Last/current checkpoint restart flag. 

	//Can be used anywhere in the codebase to access the player for external code
	[System.NonSerialized]
	private static characterDamage _sharedInstance;
	
	public void Awake()
	{
		// The most recent Awake wins if more than one instance exists. Calling
		// PlayerSharedGameObject before any Awake dereferences a null reference.
		_sharedInstance = this;
	}
	public static GameObject PlayerSharedGameObject()
	{
		return _sharedInstance.gameObject;
	}
	
	
	public void Start () {
		//The following few lines retrieve the Player and parts that the alternate character death situations use.
		player = GameObject.Find("/Player");
		mcCamera = GameObject.Find("/MasterCameraRig");
		aelita  = GameObject.Find("/Aelita");
		playerHoldPoint = GameObject.Find("/Player/Armature_001/master/spine_base/holdPoint"); 
		pickUpArea = GameObject.Find("/Player/pickUpArea");
		robotArm = GameObject.Find("robotArm");
		jetLight = GameObject.Find ("JetLight"); 
		jet1 = GameObject.Find ("Jet1"); 
		jet2 = GameObject.Find ("Jet2"); 
		footsteps = GameObject.Find ("/Player/Footsteps"); 
		footstepsWalk = GameObject.Find ("/Player/FootstepsWalk"); 
		bootDust = GameObject.Find ("BootDust");
		landingDust = GameObject.Find ("landingDust");
		armAnimated  = GameObject.Find("/Player/Armature_001/master/spine_base/robotArmAnimated");
		propRenderers = armAnimated.GetComponentsInChildren<Renderer>();
	}

	/// <summary>
	/// At most one death starts per frame, checked in the order hit points, then dieAboveGround,
	/// then dieThroughGround. A flag left set while already dead stays pending until the next
	/// respawn clears it.
	/// </summary>
	public void Update () {
		//If the player is not already dead, health reaching 0 starts the death process.
		if (!isDead)
			if (hitPoints <= 0) {
			//Set the hit points to 100 and start the death sequence.  Stopping the player's movement and such is handled by functions called by the player's personal death functions.
			hitPoints = 100.0f;
			// Hit points are refilled before the coroutine starts and isDead is set in the same
			// frame, so the next Update does not start a second death sequence.
			StartCoroutine(killPlayerFly());
			(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).hardLanding = false;
			isDead = true;
		}
		//Same death sequence is possible with 2 sets of triggers.  OK we're playing a level with a pit, and states the player can die in the pit.  dieAboveGround is the "collapse the player ragdoll then re-spawn" style of death here.
		else if (dieAboveGround) {
			dieAboveGround = false;
			StartCoroutine(killPlayerFly ());
			(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).hardLanding = false;
			isDead = true;
		}
		//OK, we're not so unlucky that the player will verbosely collapse, but instead we are on the "just turn off the player model into a replacement and then sink into the pit in a static way" sorta deal.
		else if (dieThroughGround) {
			dieThroughGround = false;
			StartCoroutine(killPlayerSink ());
			(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).hardLanding = false;
			isDead = true;
		}
		
		//If the player is dead and has waited long enough, we move forward with returning the player to view
		if (isDead && RespawnTimeout >= RespawnTime) {
				isDead = false; 
				hitPoints = 100; 
                // These flags are cleared so a trigger that fired during the dead time does not
                // kill the player again straight after respawn.
                dieAboveGround = false;
                dieThroughGround = false;
                //Get rid of the dead character replacement and just so we don't have gabage hanging around taking up resources (animation, grumpy critters, etc) 
				if (GameObject.Find("/PlayerRagdollFly(Clone)") != null) {
					ragdoll = GameObject.Find("/PlayerRagdollFly(Clone)");
					Destroy(ragdoll);
				}
				if (GameObject.Find("/PlayerRagdollSink(Clone)") != null) {
					ragdoll = GameObject.Find("/PlayerRagdollSink(Clone)");
					Destroy(ragdoll);
				}
                if (GameObject.Find("/AelitaRagdoll(Clone)") != null)
                {
                    aelitaRagdoll = GameObject.Find("/AelitaRagdoll(Clone)");
                    Destroy(aelitaRagdoll);
                }
                // The spawn point comes from whichever checkpoint respawnPoint.currentRespawn
                // holds when the timer expires.
                Vector3 playerSpawn  = respawnPoint.currentRespawn.transform.position; 
				//Position the player where the last checkpoint is (which is never updated on death, so the player will respawn at their last non-death position).
				player.transform.position = playerSpawn + Vector3.up;
				respawnPoint.currentRespawn.PlayerWillRespawn (); //Is respawning from the last visited checkpoint (this sets position, orientation, etc)
				//Re-enable the player mesh
				(GameObject.Find("AstronautMesh").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).enabled = true; 

				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = true;
				

				if (inventory.carryAelita) {
					(GameObject.Find("Body").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).enabled = true;
					(GameObject.Find("Eyes").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).enabled = true;
				}
				

				if (inventory.hasArm)
					for (int i = 0, count = propRenderers.Length;i != count;++i)
						propRenderers[i].enabled = true;
	
				
				//This re-enables the the character collider, which was turned off temporarily so that the ragdoll visual components did not have their position affected by the collider 
				CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
				// The controller must be enabled here, before the Move call below, so that Move
				// returns fresh collision flags.
				controller.enabled = true;

				//Ok, the next few lines make sure that we do not have any jerky movements (jarring in this sci-fi setting) on the character, from recent momentum before death.  This message to the character 
				//controller deletes all velocity, leaving the character having to accelerate from an idle state.
				LPInputManager.ResetInputAxes();
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).slideTimeout = 0;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController)._characterState = CharacterState.Idle;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).stumbleBackwards = false;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkTimeStart = Time.time;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).movement = Vector3.zero;
				(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).collisionFlags = controller.Move(Vector3.zero);

				//This resets arm depletion, if the arm was used up in battle before the player expired.
				if (inventory.hasArm) { inventory.canUseArm = true; inventory.disableArm = false; }
				inventory.headlampAllowed = true;
                
				//Let the camera rigs know the player has respawned.
				(mcCamera.GetComponent("MasterCamera") as MasterCamera).playerRespawned = true;
				(mcCamera.GetComponent("MCScroll") as MCScroll).playerRespawned = true;
				
				// explosiveBlast is cleared so the next ordinary death does not use the blast
				// force branch.
				explosiveBlast = 0;

				// The timer is cleared here, and it only starts counting again while isDead is
				// true.
				RespawnTimeout = 0;
				//On the response for the player restart, go ahead and reset every object tagged to be reset on death.
                if (resetObjs == null) { resetObjs = GameObject.FindGameObjectsWithTag("resetOnDeath"); }
                foreach (GameObject resetObj in resetObjs)
                {
                    // Objects without a Reset method are skipped because DontRequireReceiver is
                    // passed.
                    resetObj.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
                }
                realTimeReflections.ForceTemporaryRealtimeMinimalUpdateForDuration(2);
                // This fades in from black over one second after the player has been moved.
                FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.0f, 1.0f);

                // Every respawn checks the achievement, so it unlocks on the first respawn after
                // all eight causes have been logged.
                if (logTracker.deathByFire && logTracker.deathByFall && logTracker.deathByRock && logTracker.deathByPike && logTracker.deathByZombie && logTracker.deathByFlower && logTracker.deathByBomb && logTracker.deathByOxygen)
                    LPAchievementsManager.SetAchievementToUnlocked("lifelessAstronaut");
				
		}
		else if (isDead)
			RespawnTimeout += Time.deltaTime;  //Love this line, it don't slow down, it's a FPS-agnostic timer :)
	}

    public IEnumerator killPlayerFly()
    {
        CharacterController controller = null;
        deadReplacement = deadReplacementAboveGround;

        //Stop the system of player movement, then disable the player model and visor
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = false;

        // A last checkpoint death keeps the mesh and controller enabled and spawns no corpse, so
        // controller stays null in that case. The force code below runs only inside the matching
        // !isLastCheckpointDeath block.
        if (!isLastCheckpointDeath)
        {
            (GameObject.Find("AstronautMesh").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).enabled = false;
            if (GameObject.Find("basicVisor")) LPUnityUtilities.SetGameObjectActive(GameObject.Find("basicVisor"), false);
            if (GameObject.Find("reflectiveVisor")) LPUnityUtilities.SetGameObjectActive(GameObject.Find("reflectiveVisor"), false);

            if (inventory.hasArm)
            {
                for (int i = 0, count = propRenderers.Length; i != count; ++i)
                    propRenderers[i].enabled = false;
            }
            if (inventory.carryAelita)
            {
                (GameObject.Find("Body").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).enabled = false;
                (GameObject.Find("Eyes").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).enabled = false;
            }
            //This message to the character controller freezes any player input instantly, even though the character keeps moving without control.
            LPInputManager.ResetInputAxes();

            controller = (CharacterController)GetComponent(typeof(CharacterController));
            controller.enabled = false;
        }

        //See if the player is carrying something, and if so make sure that thing gets dropped
        if (playerHoldPoint.transform.childCount > 0 && !inventory.carryAelita)
            (pickUpArea.GetComponent("pickUpObjects") as pickUpObjects).playerDead = true;

        inventory.canUseArm = false;
        inventory.headlampAllowed = false;

        //Turn off the jetpack fx
        (jetLight.GetComponent(typeof(Light)) as Light).enabled = false;
        (jet1.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).enabled = false;
        (jet2.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).enabled = false;

        //Turn off the dust that is falling off the boot when the player would be standing still
        bootDust.particleEmitter.emit = false;
        landingDust.particleEmitter.emit = false;

        //Reset the animation back to the beginning
        transform.gameObject.animation.Play("Standing");

        //Turn off the footsteps
        footsteps.audio.Stop();
        footstepsWalk.audio.Stop();
        (this.transform.GetComponent("LPThirdPersonController") as LPThirdPersonController).footstepsPlaying = "stopped";

        //Is there a sound for the character dying?
        if (dieSound && !silentDeath)
        {
            playDeathSound();
        }
        // silentDeath applies to one death only and is cleared whether or not a sound played.
        silentDeath = false;

        if (!isLastCheckpointDeath)
        {

            if (deadReplacement)
            {
                //Put a dead character where the player is.
                Transform dead = Instantiate(deadReplacement, transform.position, transform.rotation) as Transform;

                //This makes sure that the dead character has the same rotations and positions as the live character, IE. They are painting a picture of a fallen hero, not running away or anything.
                CopyTransformsRecurse(transform, dead);

                //This adds force to the ragdoll pieces
                GameObject deadSpine = GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base");
                // A plain death pushes the ragdoll along its last velocity at 1000x, and a fall
                // uses 300x. With a blast, each axis gets 1000 * explosiveBlast minus that
                // velocity component. For example, blast 0.5 with velocity (2,0,0) gives (498,
                // 500, 500).
                if (!justFall && explosiveBlast == 0)
                    deadSpine.rigidbody.AddForce((controller.velocity * 1000));
                else if (justFall && explosiveBlast == 0)
                    deadSpine.rigidbody.AddForce((controller.velocity * 300));
                else if (explosiveBlast > 0)
                    deadSpine.rigidbody.AddForce(-controller.velocity.x + 1000 * explosiveBlast, -controller.velocity.y + 1000 * explosiveBlast, -controller.velocity.z + 1000 * explosiveBlast);


                // This looks the arm up on the spawned corpse, which needs that exact hierarchy
                // path.
                ragArmAnimated = dead.Find("Armature_001/master/spine_base/robotArmAnimated");
                ragPropRenderers = ragArmAnimated.gameObject.GetComponentsInChildren<Renderer>();

                //This prevents dead player arms from bouncing around if that player didn't pick up the arm at all during the level.
                if (!inventory.hasArm)
                {
                    for (int i = 0, count = ragPropRenderers.Length; i != count; ++i)
                        ragPropRenderers[i].enabled = false;
                }

                //if the player burned to death, this powerful prefab is spawned where the player is, and is a child of the player's spine base (so he stays afire as the ragdoll shakes
                //and jerks) 
                if (fireDeath && firePrefab)
                {
                    Transform flames = Instantiate(firePrefab, transform.position, transform.rotation) as Transform;
                    // Parenting the flames to the spine makes them follow the ragdoll as it moves.
                    flames.parent = deadSpine.transform;
                }
                // justFall is cleared only when a corpse was spawned.
                justFall = false;
            }
        	if (inventory.carryAelita && deadReplacementAelita)
            {
                // The Aelita corpse is spawned at Aelita's own pose, but the force below uses the
                // player controller's velocity.
                Transform deadAelita = Instantiate(deadReplacementAelita, aelita.transform.position, aelita.transform.rotation) as Transform;
                CopyTransformsRecurse(aelita.transform, deadAelita); //Pose the dead Aelita like the live one
                GameObject deadSpineAelita = GameObject.Find("/AelitaRagdoll(Clone)/Armature_001/master/spine_base");

                //Force is applied away from the player as of his body velocity/explosive effect at the time of his demisé
                if (!justFall && explosiveBlast == 0)
                    deadSpineAelita.rigidbody.AddForce((controller.velocity * 1000));
                else if (justFall && explosiveBlast == 0)
                    deadSpineAelita.rigidbody.AddForce((controller.velocity * 300));
                else if (explosiveBlast > 0)
                    deadSpineAelita.rigidbody.AddForce(-controller.velocity.x + 1000 * explosiveBlast, -controller.velocity.y + 1000 * explosiveBlast, -controller.velocity.z + 1000 * explosiveBlast);

                //This is the same set of occurances for the player, but with a modifier that attachs the flame prefab to the dead AELITA's spine base.  This is so
                //the flames stay on the body and aelita although ragdolled still burn realistically.
                if (fireDeath && firePrefab)
                {
                    // These flames spawn at the player's position and are then parented to
                    // Aelita's spine.
                    Transform aelitaFlames = Instantiate(firePrefab, transform.position, transform.rotation) as Transform;
                    aelitaFlames.parent = deadSpineAelita.transform;
                }
            }
        }
        
        //Clear the fire death flag for the next death
        if (fireDeath)
            fireDeath = false;
        if (!isLastCheckpointDeath)
        {
            //Fade - ragdoll in player death mode
            FadeInOrOut.FadeAndLoadLevel(true, new Color(0.2f, 0, 0, 0.50f), 0.25f, 0f);
            (mcCamera.GetComponent("MasterCamera") as MasterCamera).playerDied = true;
            (mcCamera.GetComponent("MCScroll") as MCScroll).playerDied = true;
            (mcCamera.GetComponent("MasterCamera") as MasterCamera).ragdollBody = GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base");
            (mcCamera.GetComponent("MCScroll") as MCScroll).ragdollBodyMesh = GameObject.Find("/PlayerRagdollFly(Clone)");
        }

        //Copy off the flag here; when last checkpoint chimes in and the flag is set to false we don't want the code farther down in the routine to execute checkpoint restart stuff.
        bool wasLastCheckpointDeath = isLastCheckpointDeath;

        //Wait while the dead character is exposted, then fade to black.  On other system update, the player will be restarted.
        if (isLastCheckpointDeath)
        {
            // With RespawnTime 1, the wait is 0.3 s and the fade is 0.3 s, and respawn fires when
            // the timer reaches 1 s.
            RespawnTime = 1.0f;
            isLastCheckpointDeath = false;
            yield return new WaitForSeconds(RespawnTime * 0.30f);
        }
        else
        {
            RespawnTime = 5.0f;
            yield return new WaitForSeconds(RespawnTime * 0.70f);
        }
        // The fade length is tied to RespawnTime so the screen reaches black by the time respawn
        // fires.
        FadeInOrOut.FadeAndLoadLevel(false, new Color(0, 0, 0), RespawnTime * 0.30f, 0f);
        // Last checkpoint restarts are not counted as deaths.
        if (!wasLastCheckpointDeath)
            logTracker.PlayerDidDie();
    }

    public IEnumerator killPlayerSink()
    {
        deadReplacement = deadReplacementThroughGround;

        //Stop the system of player movement, then disable the player model and visor
        (transform.GetComponent("LPThirdPersonController") as LPThirdPersonController).enabled = false;
        (GameObject.Find("AstronautMesh").GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer).enabled = false;
        if (GameObject.Find("basicVisor")) LPUnityUtilities.SetGameObjectActive(GameObject.Find("basicVisor"), false);
        if (GameObject.Find("reflectiveVisor")) LPUnityUtilities.SetGameObjectActive(GameObject.Find("reflectiveVisor"), false);

        //Turn off the character controller.
        CharacterController controller = (CharacterController)GetComponent(typeof(CharacterController));
        // The controller is disabled so it does not move the player while dead. It is re-enabled
        // at respawn.
        controller.enabled = false;

        //Need to make sure the player's arm is not still in the scene, but wave bye-bye with the rest of the player status.
        if (inventory.hasArm)
        {
            for (int i = 0, count = propRenderers.Length; i != count; ++i)
                propRenderers[i].enabled = false;
        }

        //See if the player is carrying something, and if so make sure that thing gets dropped
        if (playerHoldPoint.transform.childCount > 0)
            (pickUpArea.GetComponent("pickUpObjects") as pickUpObjects).playerDead = true;

        inventory.canUseArm = false;
        inventory.headlampAllowed = false;

        //Turn off the jetpack fx
        (jetLight.GetComponent(typeof(Light)) as Light).enabled = false;
        (jet1.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).enabled = false;
        (jet2.GetComponent(typeof(ParticleRenderer)) as ParticleRenderer).enabled = false;

        //Turn off the dust that is falling off the boot when the player would be standing still
        bootDust.particleEmitter.emit = false;
        landingDust.particleEmitter.emit = false;

        //Reset the animation back to the beginning
        transform.gameObject.animation.Play("Standing");

        //Turn off the footsteps
        footsteps.audio.Stop();
        footstepsWalk.audio.Stop();
        (this.transform.GetComponent("LPThirdPersonController") as LPThirdPersonController).footstepsPlaying = "stopped";

        //Of course, a character death needs a dead model replacement in its place
        if (deadReplacement)
        {
            // The corpse is posed to match the player at the moment of death. It is found by its
            // "(Clone)" name at respawn and destroyed.
            Transform dead = Instantiate(deadReplacement, transform.position, transform.rotation) as Transform;
            CopyTransformsRecurse(transform, dead);
        }

        (mcCamera.GetComponent("MasterCamera") as MasterCamera).playerDied = true;
        (mcCamera.GetComponent("MCScroll") as MCScroll).playerDied = true;
        (mcCamera.GetComponent("MasterCamera") as MasterCamera).ragdollBody = GameObject.Find("/PlayerRagdollSink(Clone)/Armature_001/master/spine_base");
        (mcCamera.GetComponent("MCScroll") as MCScroll).ragdollBodyMesh = GameObject.Find("/PlayerRagdollSink(Clone)");

        //Wait while the dead character is exposted, then fade to black.  On other system update, the player will be restarted.
        yield return new WaitForSeconds(RespawnTime * 0.70f);
        FadeInOrOut.FadeAndLoadLevel(false, new Color(0, 0, 0), RespawnTime * 0.30f, 0f);
        // Sink deaths are always logged.
        logTracker.PlayerDidDie();
    }

    //Mandatory util function; causes a dead character replacement to stay positioned and posed like the character when they died
    public static void CopyTransformsRecurse(Transform src, Transform dst)
    {
        // This sets world position and rotation, not local values, so each matched bone lands
        // where the live bone is.
        dst.position = src.position;
        dst.rotation = src.rotation;
        // Only children of dst drive the recursion, and each is matched by name among src's direct
        // children. Bones with no match keep their prefab pose, and if names are duplicated, only
        // one of them is matched.
        foreach (Transform aChild in dst)
        {
            Transform curSrc = src.Find(aChild.name);
            if (curSrc)
                CopyTransformsRecurse(curSrc, aChild);
        }
    }

    //Plays the sound matching the dies, great when separated out for reuse from other death methods under development.
    public virtual void playDeathSound()
    {
        // PlayClipAtPoint creates a temporary source at the death position, so the sound plays
        // even though the player's model is disabled.
        AudioSource.PlayClipAtPoint(dieSound, transform.position, 1.0f);
    }
}
