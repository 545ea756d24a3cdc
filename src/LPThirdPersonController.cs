using System;
using System.Collections;
using UnityEngine;

/*
LPThirdPersonController:
This script was rewritten to provide third-person action platforming. 

This script has ALOT of room for optimization, mainly the inAirControlAcceleration. Things such as rotation when a player lands is tough to do. Walking and running on slopes are
very buggy as well.

All sounds (footsteps, jets, boot dust, etc) are stored within GameObjects. This is mainly due to our team learning how to utilize the sounds properly. This would be much easier
to adjust later on. 
*/

[RequireComponent(typeof(CharacterController))]
[Serializable]
public class LPThirdPersonController : MonoBehaviour
{
    // System 
    [HideInInspector]
    public Vector3 movement = Vector3.zero;
    // The velocity at which the Icarus will move
    private float maxSpeed;

    // for some reason this is jankay
    [HideInInspector]
    public bool holdObject = false;

    private GameObject footsteps; // sfx that plays when player is trotting
    private GameObject footstepsWalk; // sfx that plays when the walk button is pressed
    public string footstepsPlaying = "stoppped";

    private GameObject bootDust; // bootdust gameobject
    private GameObject landingDust; // landing dust gameobject that is actually a child in the Icarus prefab

    public bool dustEnabled = true;

    [HideInInspector]
    public float targetSpeed;

    public AnimationClip idleAnimation;
    public AnimationClip walkAnimation;
    public AnimationClip staggerAnimation;
    public AnimationClip runAnimation;
    public AnimationClip jumpPoseAnimation;
    public AnimationClip landingAnimation;
    public AnimationClip landingHardAnimation;
    public AnimationClip pickUpObjectAnimation;
    public AnimationClip holdingObjectAnimation;
    public AnimationClip holdingAelitaAnimation;

    // internal animation e stuff, DO NOT tune this unless you want to be confused

    Transform mixTransform;
    Transform mixTransformA;

    public float walkMaxAnimationSpeed = .75f;
    public float trotMaxAnimationSpeed = 1.0f;
    public float runMaxAnimationSpeed = 1.0f;
    public float jumpAnimationSpeed = 1.15f;
    public float landAnimationSpeed = 1.0f;

    private Animation _animation; // reference to the animation component being used on the Icarus 'character' component

    public CharacterState _characterState; // shared variable that holds the state of the Icarus 

    public float walkSpeed = 2.0f; // speed for walking (do not change unless walk animation is changed. should match pace)
    public float trotSpeed = 4.0f; // speed for trotting (do not change unless walk animation is changed. should match pace)
    public float runSpeed = 6.0f; // speed for running (do not change unless walk animation is changed. should match pace)

    public float deathSpeed = 12.0f; // if player is moving at this speed and gets hurt, kill him. If he is moving faster than this and falls, kill him. n
    
    [NonSerialized]
    [HideInInspector]
    public static float curSpeed; // shared variable that the characterDamage script yoinks for fall damage.

    public CharacterMotorSliding sliding = new CharacterMotorSliding();
    [HideInInspector]
    public bool isSliding = false;
    [HideInInspector]
    public float slideTimeout;

    private float slipThreshold = 0; // used to see if Icarus is trying to climb a slope
    private string hitTag; // shared variable that stores the tag of a hit object

    private float dustTime; // checks to see if landing dust particle effect should spawn

    public bool walkOnly = false;
    public bool staggering = false;
    public bool stumbleBackwards = false;

    public bool Frozen = false;

    [HideInInspector]
    public bool deathFall = false;
    private bool deathCollide = false;
    [HideInInspector]
    public bool deathSmack = false;
    private bool deathSlide = false;
    private int deathFallThreshold = 0;
    private int deathSmackThreshold = 0;

    public float inAirControlAcceleration = 3.0f;
    private float jumpHeight = 1.5f;
    private float jetHeight;
    private float jetLimit;
    private bool fireJets = true;
    public float gravity = 20.0f;
    public float speedSmoothing = 10.0f;
    private float rotateSpeed = 500.0f;
    public float trotAfterSeconds = 3.0f;

    // checkbox variables that can be adjusted on the right pane in the Inspector to change the abilities of the Icarus
    public bool canJump = true;
    public bool canJet = false;
    private float jetTime = 0;
    public bool hasArm = true;

    private float jumpRepeatTime = 0.05f;
    private float jetRepeatTime = 0.3f;
    private float jumpTimeout = 0.15f;
    private float groundedTimeout = 0.25f;

    private float lastPlatformTouch;

    private GameObject mcCameraRig;
    private GameObject robotArm;

    // The camera doesnt start following the player immediately but waits for a split second to avoid flickering in special cases like when going down a ramp
    public float fallingTimeout = 0.4f;
    private float fallingTime = 0;
    // If falling for more than a certain time, the Icarus will be in the falling state
    [HideInInspector]
    public bool falling = false;
    [HideInInspector]
    public bool geyserFall = false;

    private float lockCameraTimer = 0.0f;

    // The current move direction in x-z
    public Vector3 moveDirection = Vector3.zero;
    // The current vertical speed
    public float verticalSpeed = 0.0f;
    // The current x-z move speed
    public float moveSpeed = 0.0f;

    // The last collision flags returned from controller.Move
    [HideInInspector]
    public CollisionFlags collisionFlags;
    
    // Are we jumping? (Initiated with jump button and not grounded yet)
    // To see if we are just in the air (initiated by jumping OR falling) see the variable falling
    [HideInInspector]
    public bool jumping = false;

    // Some stuff we need for figuring out animations and when to trot
    private bool jumpingReachedApex = false;
    private bool movingBack = false;
    private bool isMoving = false;
    // Used for trotting after x seconds
    [HideInInspector]
    public float walkTimeStart = 0.0f;
    // Store when the player last pressed the jump button to buffer the jump input
    private float lastJumpButtonTime = -10.0f;
    private float lastJumpTime = -1.0f;
    private float lastJetTime = 0.0f;
    
    // Height at which the last jump started
    private float lastJumpStartHeight = 0.0f;

    public Vector3 inAirVelocity = Vector3.zero;

    // Variables that checks to see when the player last landed from a jump
    float lastGroundedTime;

    private bool isControllable = true;

    [System.NonSerialized]
    public Vector3 groundNormal = Vector3.zero;
    private Vector3 lastGroundNormal = Vector3.zero;

    private CharacterController controller;

    public AudioClip hardLandingSound;
    public AudioClip softLandingSound;

    public bool hardLanding = false;

    GameObject masterC;

    // Variables dedicated to the jetpack

    // The jets created around the Icarus
    private GameObject jet1;
    private GameObject jet2;
    // The point light under the jetpack
    private GameObject jetLight;
    private GameObject jetPowerDown;
    private bool powerDownSound = true;
    private GameObject jetFailDust;

    public AudioClip footstepsMetal;
    public AudioClip footstepsSand;

    public AudioClip footstepsWalkMetal;
    public AudioClip footstepsWalkSand;

    private float lastLandSoundPlay = 0;
    // The jump soundclips so that it doesn't sound repititve
    public AudioClip[] jumpSounds;

    // variables pertaining to the display on icarus's face
    public GameObject basicVisor;
    public GameObject reflectiveVisor;

    // used for when cutscenes play. he can't die from falling off the lift
    private bool deathByFallDisabled = false;

    /// <summary>
    /// Used for grabbing the game objects in the hierarchy for Awake().
    /// </summary>
    public virtual void Awake()
    {
        controller = (CharacterController)GetComponent(typeof(CharacterController));
        // A leading slash matches only a root object by path. Find returns null for inactive
        // objects, so the jets, dust and footsteps objects must be active here.
        mcCameraRig = GameObject.Find("/MasterCameraRig");

        robotArm = GameObject.Find("/Player/robotArm");

        // findin' jets!
        jet1 = GameObject.Find("Jet1");
        jet2 = GameObject.Find("Jet2");
        jetLight = GameObject.Find("JetLight");
        jetPowerDown = GameObject.Find("jetPowerDown");
        jetFailDust = GameObject.Find("jetFailDust");

        footsteps = GameObject.Find("Footsteps");
        footstepsWalk = GameObject.Find("FootstepsWalk");
        bootDust = GameObject.Find("BootDust");
        landingDust = GameObject.Find("landingDust");

        masterC = GameObject.Find("/triggers/masterController");

        // This starts from the current facing, so the first LookRotation never gets a zero vector.
        moveDirection = transform.TransformDirection(Vector3.forward);

        _animation = GetComponent(typeof(Animation)) as Animation;
        if (!_animation)
            Debug.Log("The character you would like to control doesn't have animations. Moving him might look weird.");

        if (!idleAnimation)
        {
            _animation = null;
            Debug.Log("No idle animation found. Turning off animations.");
        }
        if (!walkAnimation)
        {
            _animation = null;
            Debug.Log("No walk animation found. Turning off animations.");
        }
        if (!runAnimation)
        {
            _animation = null;
            Debug.Log("No run animation found. Turning off animations.");
        }

        if (!jumpPoseAnimation && canJump)
        {
            _animation = null;
            Debug.Log("No jump animation found and the character has canJump enabled. Turning off animations.");
        }

        if (_animation)
            _animation[pickUpObjectAnimation.name].wrapMode = WrapMode.ClampForever;

        basicVisor = GameObject.Find("basicVisor");
        reflectiveVisor = GameObject.Find("reflectiveVisor");
    }

    public virtual void UpdateSmoothedMovementDirection()
    {
        Transform cameraTransform;

        // In case camera is not found from the tag, find the camera in the center of the view
        if (Camera.main == null)
        {
            // With no main camera, the previous moveDirection and moveSpeed are kept unchanged for
            // this frame.
            return;
        }

        else
        {
            cameraTransform = Camera.main.transform;
        }

        bool grounded = IsGrounded();

        // forward vector relative to the Icarus transform
        Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
        // make sure direction is always horizontal relative to the floor
        forward.y = 0;
        forward = forward.normalized;

        // right vector relative to the Icarus transform
        Vector3 right = new Vector3(forward.z, 0, -forward.x);

        // get the axis for controllers. MULTIPLATFORM
        float v = LPInputManager.GetAxisRaw("Vertical");
        float h = LPInputManager.GetAxisRaw("Horizontal");

        // Stick input below -0.2 on the vertical axis counts as moving back.
        if (v >= -0.2f)
            movingBack = false;
        else
            movingBack = true;

        bool wasMoving = isMoving;
        // The dead zone is 0.1 per axis. IsMoving() uses a different test, the sum of both axes
        // above 0.5.
        isMoving = Mathf.Abs(h) > 0.1f || Mathf.Abs(v) > 0.1f;

        // Target direction relative to the camera
        Vector3 targetDirection = h * right + v * forward;

        // Grounded controls
        if (grounded || (!jumping && falling && Time.time < fallingTime + fallingTimeout))
        {
            // Lock camera for a short time when transitioning moving <-> idle
            lockCameraTimer += Time.deltaTime;
            // This counts the time since the last switch between moving and idle, and is read
            // through GetLockCameraTimer.
            if (isMoving != wasMoving)
                lockCameraTimer = 0.0f;

            // Calculate the current move direction according to the input vector with walkspeed = runspeed and trotspeed
            if (targetDirection != Vector3.zero)
            {
                if (moveSpeed >= trotSpeed && grounded != false)
                {
                    // The turn rate is 1250 degrees per second when grounded at trot speed or
                    // faster, and 250 otherwise. The large magnitude limit leaves the length
                    // unconstrained, so the result is normalized again.
                    moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * 2.5f * Mathf.Deg2Rad * Time.deltaTime, 1000);
                    moveDirection = moveDirection.normalized;
                }

                else
                {
                    moveDirection = Vector3.RotateTowards(moveDirection, targetDirection, rotateSpeed * 0.5f * Mathf.Deg2Rad * Time.deltaTime, 1000);
                    moveDirection = moveDirection.normalized;
                }
            }

            // smooth the speed based on the current target direction
            float curSmooth = speedSmoothing * Time.deltaTime;

            // Choose target speed and speed smoothing

            // 1 = walk animation/idle animation
            targetSpeed = Mathf.Min(targetDirection.magnitude, 1.0f);

            // The reference to the Enums script and access to the state variable
            _characterState = CharacterState.Idle;

            // The braces here nest the else-if chain below under if (grounded). While grounded,
            // the state becomes Running, Trotting or Walking. In the short falling window after
            // leaving a ledge, the same speed choices apply but the state stays Idle.
            if (grounded)

                if (LPInputManager.GetButton("Walk") || walkOnly == true || Mathf.Abs(h) + Mathf.Abs(v) >= 0.7f )
            {

                    if (! staggering)
                        targetSpeed *= runSpeed;
                    else
                        targetSpeed *= runSpeed * 1.75f;

                    _characterState = CharacterState.Running;
                    
            }



                else if (Time.time - trotAfterSeconds > walkTimeStart)
            {
                targetSpeed *= trotSpeed;
                _characterState = CharacterState.Trotting;
            }
            else
            {
                targetSpeed *= walkSpeed;
                _characterState = CharacterState.Walking;
            }

            // only comes up when the trigger in the bunker level is checked
            else if (LPInputManager.GetButton("Walk") || walkOnly == true)
                targetSpeed *= runSpeed;

            else if (Time.time - trotAfterSeconds > walkTimeStart)
                targetSpeed *= trotSpeed;

            else
                targetSpeed *= walkSpeed;

            // speed smoothing

            moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, curSmooth);
        }

        // In air controls
        else
        {
            // Air control keeps adding 3 units/s per second along the input. It is cleared only on
            // landing.
            if (isMoving)
                inAirVelocity += targetDirection.normalized * Time.deltaTime * inAirControlAcceleration;
        }
    }

    public virtual void ApplyJumping()
    {
        // Prevent jumping too fast after each other
        if (lastJumpTime + jumpRepeatTime > Time.time || walkOnly == true)
            return;

        // Besides real ground contact, this allows a jump for fallingTimeout (0.4 s) after walking
        // off an edge without jumping.
        if (IsGrounded() || (!jumping && falling && Time.time < fallingTime + fallingTimeout))
        {
            // A press is buffered for jumpTimeout, so pressing up to 0.15 s before touching down
            // still jumps.
            if (canJump && Time.time < lastJumpButtonTime + jumpTimeout)
            {
                // Carrying an object cuts the jump height to 75 percent. With the defaults that is
                // 1.125, which gives sqrt(45), about 6.71 units/s.
                if (!holdObject)
                    verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight);
                else
                    verticalSpeed = CalculateJumpVerticalSpeed(jumpHeight*0.75f);

                hardLanding = false;
                falling = false;

                // MonoBehaviour function, call DidJump in all scripts attached here
                SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);

                // stop any currently playing footsteps sfx
                footsteps.audio.Stop();
                footstepsWalk.audio.Stop();
                footstepsPlaying = "stopped";

                // stop the dust
                bootDust.particleEmitter.emit = false;

                // play a random jump sound whenever jump is triggered
                AudioSource.PlayClipAtPoint(jumpSounds[UnityEngine.Random.Range(0, jumpSounds.Length)], transform.position, 1.0f);
            }
        }

        // if not grounded and jump was pressed, use jetpack
        else if (canJump && Time.time < lastJumpButtonTime + jumpTimeout && Time.time > lastJetTime + jumpTimeout * 1.5f)
        {
            // don"t want any weird float numbers! if vertical speed is less than 0 (falling). smooths out jetpack controls
            if (!holdObject)
            {
                if (jetHeight > 0)
                {
                    // With jetHeight 2 and gravity 20 the boost is sqrt(80) + 0.1, about 9.04
                    // units/s. When already falling faster than 1 unit/s, the fall speed is added,
                    // so a -5 fall becomes about +4.04.
                    verticalSpeed = CalculateJumpVerticalSpeed(jetHeight) + 0.1f;
                    if (controller.velocity.y < -1)
                        verticalSpeed += controller.velocity.y;

                    // Each boost raises the jet pitch and lowers its volume by 0.05. Landing
                    // restores both to 1.
                    audio.pitch += 0.05f;
                    audio.volume -= 0.05f;

                    jetLight.light.intensity -= 0.2f;
                    if(canJet == true)
                        powerDownSound = true;
                    fireJets = true;
                }

                // can't jetpack! you're probably falling now
                else
                {
                    if (controller.velocity.y < -1)
                    {
                        if(canJet == true)
                            verticalSpeed +=  gravity * 2 * Time.deltaTime;

                        if(powerDownSound == true && canJet == true)
                        {
                            jetPowerDown.audio.Play();
                            // The power-down sound plays once when the budget runs dry. The next
                            // boost with canJet re-arms it.
                            powerDownSound = false;

                            audio.pitch = 0.5f;
                            audio.volume = 0.5f;

                            (jetFailDust.GetComponent("ParticleSystem") as ParticleSystem).Play();
                            fireJets = true;
                        }
                    }
                }

            }
            // player is carrying Aelita
            else
            {
                if (jetHeight > 0)
                {
                    verticalSpeed = CalculateJumpVerticalSpeed(jetHeight*0.75f) + 0.1f;
                    if (controller.velocity.y < -1)
                        verticalSpeed += controller.velocity.y;

                    audio.pitch += 0.05f;
                    audio.volume -= 0.05f;

                    jetLight.light.intensity -= 0.2f;
                    if(canJet == true)
                        powerDownSound = true;
                    fireJets = true;
                }

                // can't jetpack! you're probably falling now
                else
                {
                    if (controller.velocity.y < -1)
                    {
                        if(canJet == true)
                            verticalSpeed +=  gravity * 2 * Time.deltaTime;

                        if(powerDownSound == true && canJet == true)
                        {
                            jetPowerDown.audio.Play();
                            powerDownSound = false;

                            audio.pitch = 0.5f;
                            audio.volume = 0.5f;

                            (jetFailDust.GetComponent("ParticleSystem") as ParticleSystem).Play();
                            fireJets = true;
                        }
                    }
                }

            }

            // A jet press also goes through DidJump. That sets jumping and consumes the button
            // press just like a ground jump.
            SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);

            if(fireJets == true)
            {
                jet1.renderer.enabled = true;
                jet2.renderer.enabled = true;
                if(powerDownSound == true)
                    jetLight.light.enabled = true;

                audio.Play();
                fireJets = false;
            }

            falling = false;

            // stop any currently playing footsteps sfx
            footsteps.audio.Stop();
            footstepsWalk.audio.Stop();
            footstepsPlaying = "stopped";

            // stop the dust
            bootDust.particleEmitter.emit = false;

            // This is the jet budget per airtime. On landing it resets to 2 with canJet or 1.5
            // without. With canJet and gravity 20, each boost costs 0.4, which gives about five
            // boosts. Without canJet, one boost costs 4 and empties it at once.
            if (canJet)
                jetHeight -= gravity * .02f;
            else
                jetHeight -= gravity * .2f;

            if (jetHeight < 0)
                jetHeight = 0;

            lastJetTime = Time.time;
        }
    }

    /// <summary>
    /// Apply gravity to the Icarus depending on the state.
    /// </summary>
    public virtual void ApplyGravity()
    {
        if (isControllable)
        {
            bool jumpButton = LPInputManager.GetButton("Jump"); // multiplatform input
            // The jet timer steps 0.1 per frame, not per second. The jets and light are hidden
            // again about every ten frames.
            jetTime += 0.1f;
            if (jetTime > 1)
            {
                jet1.renderer.enabled = false;
                jet2.renderer.enabled = false;
                jetLight.light.enabled = false;
                jetLight.light.intensity = 1.0f;
                jetTime = 0;
            }

            // When we reach the apex of the jump
            if (jumping && !jumpingReachedApex && verticalSpeed <= 0.0f)
            {
                jumpingReachedApex = true;
                SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
            }

            if (IsGrounded())
            {
                // While grounded, no gravity builds up. fallingTime clears only within
                // groundedTimeout of the last contact.
                verticalSpeed = 0;

                // Still grounded?
                if (IsGroundedWithTimeout())
                {
                    falling = false;
                    fallingTime = 0;
                }
            }
            else
            {
                verticalSpeed -= gravity * Time.deltaTime;
                if (!falling)
                {
                    falling = true;
                    fallingTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Calculates from the formula of physics
    /// g = 9.8 m/s^2
    /// targetheight = (Vf^2 - Vi^2)/ (-2g)
    /// Vf = 0 because it's reached top
    /// </summary>
    public virtual float CalculateJumpVerticalSpeed(float targetJumpHeight)
    {
        // This is v = sqrt(2 * h * g) using the gravity field, so the apex height stays the same
        // when gravity is tuned. With jumpHeight 1.5 and gravity 20 it gives sqrt(60), about 7.75
        // units/s.
        return Mathf.Sqrt(2 * targetJumpHeight * gravity);
    }

    public virtual void DidJump()
    {
        jumping = true;
        jumpingReachedApex = false;
        lastJumpTime = Time.time;
        lastJumpStartHeight = transform.position.y;
        // This consumes the buffered press, so one press gives at most one jump or one jet boost.
        lastJumpButtonTime = -10;
        
        _characterState = CharacterState.Jumping;
    }

    /// <summary>
    /// Where the coordinates of movement is determined.
    /// </summary>
    public virtual void Update()
    {
        // The steps below run in a fixed order. The jump press is stamped before ApplyJumping
        // reads it. ApplyGravity must run before ApplyJumping, because a grounded gravity step
        // sets verticalSpeed to 0 and would cancel a jump started this frame. akt stays true and
        // is only compared with deathSlide further down.
        bool akt = true;
        /////////////

        // lock the mouse when playing
        if (!showHidePDA.pdaIsOpen && !pauseMenu.IsShowingMenu())
        {
            Screen.lockCursor = true;
        }
        logTracker.UpdateTimeTracking();

        if (LPEffectsAndPerformanceController.ReflectiveVisorShouldBeEnabled())
        {
            LPUnityUtilities.SetGameObjectActive(basicVisor, false);
            LPUnityUtilities.SetGameObjectActive(reflectiveVisor, true);
        }
        else
        {
            LPUnityUtilities.SetGameObjectActive(basicVisor, true);
            LPUnityUtilities.SetGameObjectActive(reflectiveVisor, false);

            // PC/laptops don't support stencil buffer
            if (LPCoreServices.IsTargetDesktop())
            {
                Renderer desktopVisor = basicVisor.GetComponent<Renderer>();
                if(desktopVisor != null)
                {
                    desktopVisor.enabled = true;
                }
            }
        }

        // falling fast enough for a hard landing
        if (verticalSpeed < -14)
        {
            // Downward speeds beyond 14 units/s mark the next landing as hard. Speeds of 8 or less
            // on a fall play the soft sound instead.
            hardLanding = true;
        }

        // when the controls are off in a cutscene, reset the input
        if (!isControllable)
            LPInputManager.ResetInputAxes();

        // when player presses the jump button, they have a window of time to press it, which is used in the jump where they are grounded.
        if (LPInputManager.GetButtonDown("Jump"))
            lastJumpButtonTime = Time.time;

        // updates movement whenever a button is pressed
        UpdateSmoothedMovementDirection();

        // checks to see if player is jumping or not
        ApplyGravity();

        /////////

        // if player is not in a cutscene, perform jump

        if (!Frozen)
            ApplyJumping();

        /////////

        // sets moveDirection
        if (!Frozen)
        {
            if (IsGrounded() && TooSteep() && hitTag != "climbable")
            {
                isSliding = true;
            }
            else if (IsGrounded() && !TooSteep())
            {
                isSliding = false;
                slideTimeout = 0;
            }

            else
            {
                // Slide time keeps growing while briefly airborne or on a steep "climbable"
                // surface. It is cleared only on ground that is not too steep.
                if (isSliding)
                    slideTimeout += Time.deltaTime;
            }
            // normally you are not supposed to be able to slide back using back movement
            if (isSliding && deathSmack == false)
            {
                // This is the downhill direction taken from the surface normal. For a normal of
                // (0.6, 0.8, 0) it becomes about (0.51, -0.86, 0). The slide speed grows by 4 per
                // second of slideTimeout and is capped at 12.
                sliding.direction = new Vector3(groundNormal.x * 1, -1, groundNormal.z * 1).normalized;
                // moveDirection and the slide direction are both unit vectors, so a distance above
                // 1.6 means they point more than about 106 degrees apart. Input aimed up the slope
                // is then dropped and only the slide applies.
                if (Vector3.Distance (moveDirection, sliding.direction) > 1.6f)
                    movement = sliding.direction * Mathf.Clamp(sliding.slidingSpeed * 0.5f + slideTimeout * 4, 0, 12);
                else
                    movement = moveDirection * moveSpeed + sliding.direction * Mathf.Clamp(sliding.slidingSpeed * 0.5f + slideTimeout * 4, 0, 12);
                movement += new Vector3(0, verticalSpeed, 0);
            }
            else
                movement = moveDirection * moveSpeed + new Vector3(0, verticalSpeed, 0) + inAirVelocity;
        }

        else
            movement = new Vector3(0, verticalSpeed, 0);

        // Everything above is in units per second. This single scaling turns it into this frame's
        // displacement.
        movement *= Time.deltaTime;

        /////////
        
        collisionFlags = controller.Move(movement);
        /////////

        // Rotates Icarus to look in the direction they are moving
        if (IsGrounded() && !Frozen)
            transform.rotation = Quaternion.LookRotation(moveDirection);
        else if (! isSliding)
        {
            Vector3 xzMove = movement;
            xzMove.y = 0;
            // This skips turning on a near-zero horizontal move, about 0.03 units in a frame.
            if (xzMove.sqrMagnitude > 0.001f)
                transform.rotation = Quaternion.LookRotation(xzMove);
        }

        // The collision flags now come from this frame's Move, but verticalSpeed still holds the
        // value used for that move. The landing checks below therefore see the speed at impact.
        if (IsGrounded())
        {
            if (jumping && (hardLanding == false))
            {
                // Landing sounds are limited to one per 0.25 s.
                if (Time.time > lastLandSoundPlay + 0.25f)
                {
                    AudioSource.PlayClipAtPoint(softLandingSound, transform.position);
                    lastLandSoundPlay = Time.time;
                }
                hardLanding = false;
            }
            else if (jumping && (hardLanding == true))
            {
                StartCoroutine(DoHardLanding());
                hardLanding = false;
                // This restarts the trot timer, so the player walks for trotAfterSeconds after a
                // hard landing.
                walkTimeStart = Time.time;
            }
            else if (falling && verticalSpeed >= -8)
            {
                if (Time.time > lastLandSoundPlay + 0.25f)
                {
                    AudioSource.PlayClipAtPoint(softLandingSound, transform.position);
                    lastLandSoundPlay = Time.time;
                }
                hardLanding = false;
            }
            else if (falling && (hardLanding == true))
            {
                StartCoroutine(DoHardLanding());
                hardLanding = false;
                walkTimeStart = Time.time;
            }

            lastGroundedTime = Time.time;
            inAirVelocity = Vector3.zero;
            if (jumping)
            {
                jumping = false;

                if (!Frozen)
                    _animation.Play(landingAnimation.name);

                // MonoBehaviour function
                SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);

                // start and resets current landing dust timer
                if (dustEnabled == true)
                    landingDust.particleEmitter.emit = true;
                // Landing dust is switched off again 0.1 s after this stamp, near the end of
                // Update.
                dustTime = Time.time;

            }



            falling = false;
            inventory.canUseArm = (true);

            // This refills the jet budget on every grounded frame.
            if (canJet == true)
                jetHeight = 2;
            else
                jetHeight = 1.5f;

            audio.pitch = 1.0f;
            audio.volume = 1.0f;

        }

        if (falling && Time.time > fallingTime + fallingTimeout)
        {
            if (!Frozen)
                _characterState = CharacterState.Jumping;

            // stop any currently playing footsteps sfx
            footsteps.audio.Stop();
            footstepsWalk.audio.Stop();
            footstepsPlaying = "stopped";

            // stop the dust
            bootDust.particleEmitter.emit = false;
        }


        // Play an animation to make it look like Icarus is holding stuff.
        AnimationState holdSpine;
        if (holdObject == true)
        {
            holdSpine = null;
            holdSpine = _animation[holdingObjectAnimation.name];
            mixTransform = transform.Find("Armature_001/master/spine_base/spine_middle");
            holdSpine.weight = 1.0f;
            holdSpine.wrapMode = WrapMode.ClampForever;
            // Layer 10 with the spine_middle mixing transform overrides only that bone and its
            // children on top of the base clips.
            holdSpine.layer = 10;
            holdSpine.blendMode = AnimationBlendMode.Blend;
            holdSpine.AddMixingTransform(mixTransform);
            holdSpine.enabled = true;
        }
        else
        {
            holdSpine = _animation[holdingObjectAnimation.name];
            holdSpine.enabled = false;
        }

        AnimationState holdSpineA;
        if (inventory.carryAelita == true)
        {
            holdSpineA = null;
            holdSpineA = _animation[holdingAelitaAnimation.name];
            mixTransformA = transform.Find("Armature_001/master/spine_base/spine_middle");
            holdSpineA.weight = 1.0f;
            holdSpineA.wrapMode = WrapMode.ClampForever;
            holdSpineA.layer = 10;
            holdSpineA.blendMode = AnimationBlendMode.Blend;
            holdSpineA.AddMixingTransform(mixTransformA);
            holdSpineA.enabled = true;
        }
        else
        {
            holdSpineA = _animation[holdingAelitaAnimation.name];
            holdSpineA.enabled = false;

        }


        // Play animations
        if (_animation && !Frozen)
        {
            if (_characterState == CharacterState.Jumping)
            {

                if (!jumpingReachedApex)
                {
                    _animation[jumpPoseAnimation.name].speed = jumpAnimationSpeed;
                    _animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
                    _animation.CrossFade(jumpPoseAnimation.name);
                }
                else
                {
                    _animation[landingAnimation.name].speed = landAnimationSpeed;
                    _animation[landingAnimation.name].wrapMode = WrapMode.ClampForever;
                    _animation.CrossFade(landingAnimation.name);

                }
            }
            else
            {
                // Below a horizontal speed of about 0.32 units/s (squared 0.1), the idle branch
                // runs, footsteps stop and the trot timer restarts.
                if (new Vector3(controller.velocity.x, 0, controller.velocity.z).sqrMagnitude < 0.1f)
                {

                    // added for first tutorial

                    if (stumbleBackwards == true && isMoving == false)
                    {
                        // A negative speed plays the walk clip in reverse when stumbleBackwards is
                        // set and there is no input.
                        _animation[walkAnimation.name].speed = walkMaxAnimationSpeed * -1;
                        _animation.CrossFade(walkAnimation.name);
                    }
                    else
                        _animation.CrossFade(idleAnimation.name);

                    // stop all footstep sfx
                    footsteps.audio.Stop();
                    footstepsWalk.audio.Stop();
                    footstepsPlaying = "stopped";

                    // stop boot dust
                    bootDust.particleEmitter.emit = false;

                    walkTimeStart = Time.time;
                }

                // The player is running

                else if (_characterState == CharacterState.Running)
                {
                    // added for first tutorial

                    if (stumbleBackwards == true && isMoving == false)
                        _animation[runAnimation.name].speed = runMaxAnimationSpeed * -1;
                    else
                        _animation[runAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, runMaxAnimationSpeed);

                    if (staggering == false)
                        _animation.CrossFade(runAnimation.name);

                    else
                    {
                        _animation[staggerAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, runMaxAnimationSpeed * 1.75f);
                        _animation.CrossFade(staggerAnimation.name);
                    }

                    // activate corresponding boot stepping sfx
                    if (footstepsPlaying != "running")
                    {
                        // The footstepsPlaying string makes Play and Stop run only when the gait
                        // changes, not every frame. Running and walking use the footstepsWalk
                        // source, and trotting uses footsteps.
                        if (footstepsWalk.audio.isPlaying != true)
                        {
                            footstepsWalk.audio.Play();
                            footsteps.audio.Stop();
                        }
                        footstepsPlaying = "running";

                        // boot dustclouds
                        if (dustEnabled == true)
                            bootDust.particleEmitter.emit = true;
                    }
                }

                // The player is trotting

                else if (_characterState == CharacterState.Trotting)
                {
                    // added for first tutorial
                    if (stumbleBackwards == true && isMoving == false)
                        _animation[walkAnimation.name].speed = trotMaxAnimationSpeed * -1;
                    else
                        _animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, trotMaxAnimationSpeed);

                    _animation.CrossFade(walkAnimation.name);

                    // activate corresponding boot stepping sfx
                    if (footstepsPlaying != "trotting")
                    {
                        if (footsteps.audio.isPlaying != true)
                        {
                            footsteps.audio.Play();
                            footstepsWalk.audio.Stop();
                        }
                        footstepsPlaying = "trotting";

                        if (dustEnabled == true)
                            bootDust.particleEmitter.emit = true;
                    }
                }

                // The player is walking

                else if (_characterState == CharacterState.Walking)
                {
                    // added for first tutorial
                    if (stumbleBackwards == true && isMoving == false)
                        _animation[walkAnimation.name].speed = walkMaxAnimationSpeed * -1;
                    else
                        _animation[walkAnimation.name].speed = Mathf.Clamp(controller.velocity.magnitude, 0.0f, walkMaxAnimationSpeed);

                    _animation.CrossFade(walkAnimation.name);

                    // activate corresponding boot stepping sfx
                    if (footstepsPlaying != "walking")
                    {
                        if (footstepsWalk.audio.isPlaying != true)
                        {
                            footsteps.audio.Stop();
                            footstepsWalk.audio.Play();
                        }
                        footstepsPlaying = "walking";
                    }
                }
            }
        }

        // This is static, so every instance writes to and reads from the same value.
        curSpeed = controller.velocity.magnitude; // sets the current speed of the Icarus to the character damage script

        // checks terminal velocity. not sure if i need this, since i check for fall damage with the controller.velocity.y and my deathFall variable.
        if (controller.velocity.y < maxSpeed)
            maxSpeed = controller.velocity.y;

        // used for checking to see if player dies from fall damage           
        if (! geyserFall)
        {
            // do player velocity is less than  negative terminal velocity, which represents falling
            if (controller.velocity.y < -deathSpeed)
            {
                deathFall = true;
                // This counts fast-falling frames up to 10 and counts them back down afterwards.
                // deathFall then stays set for several frames after the velocity drops on impact,
                // so the frame that touches the ground still counts as a deadly fall.
                if (deathFallThreshold < 10) // for some reason, doing abs(controller.veloctiy.y) acts wonky. no idea why so i used this workaround
                    deathFallThreshold += 1;
                }

            // if player hits the ground
            else
            {
                if (deathFallThreshold > 0)
                {
                    deathFallThreshold -= 1;
                }
            }

            if (deathFallThreshold == 0)
                deathFall = false;

            // if the player is moving at a speed where it is death, and hits something, killll him
            if (curSpeed > deathSpeed * 1.5f)
            {
                // If the player is falling, velocity.y is negative and this always holds. If the
                // player is rising, the total speed must exceed twice the upward speed. For
                // example, at velocity.y 10 a curSpeed of 19 does not count, but 21 does.
                if (curSpeed > controller.velocity.y * 2 )
                {
                    deathSmack = true;
                    if (deathSmackThreshold < 10) // for some reason, doing abs(controller.veloctiy.y) acts wonky. no idea why so i used this workaround
                        deathSmackThreshold += 1;
                }
            }

            // if player stops at a speed where he dies, stop death smack
            else
            {
                if (deathSmackThreshold > 0)
                    deathSmackThreshold -= 1;

            }

            if (deathSmackThreshold == 0)
                deathSmack = false;

            // KILL PLAYER IF INSTADEATH IS STUFF IS PRESENT (old: added collisionFlags so that intro plane is not deadly)
            // death checker new: player velocity is less than -terminal velocity and they are touching something (otherwise known as falling). added a bool to check if they are playing a death cutscene so they dontt die anymore
            if (deathFall || deathSmack || deathCollide)
            {
                // A deadly fall or smack kills only on a frame where Move touched something on any
                // side. It never kills while PreventDeathByFall is in effect.
                if (collisionFlags != CollisionFlags.None && deathByFallDisabled == false)
                {
                    ((characterDamage)GetComponent("characterDamage")).hitPoints = 0;
                    print("fall:" + deathFall + "  smack: " + deathSmack);
                    deathFall = false;
                    deathSmack = false;

                    // record player death (we use this for achievements)
                    LPAchievementsManager.PlayerDeathOccured(LPDeathType.FALL);

                    logTracker.deathByFall = true;
                }
            }

            // KILL PLAYER IF IS SLIDING OR DEAD SPEED
            if (isSliding)
            {
                // deathSlide stays set until the kill below runs.
                if (controller.velocity.y < -deathSpeed * 1)
                    deathSlide = true;
            }

            if (deathSlide == akt && deathByFallDisabled == false)
            {
                ((characterDamage)GetComponent("characterDamage")).hitPoints = 0;
                print("death slide");
                deathSlide = false;

                // record player death (we use this for achievements)
                LPAchievementsManager.PlayerDeathOccured(LPDeathType.FALL);

                logTracker.deathByFall = true;
            }



        }

        // used for when player is frozen in a cutscene and the player is falling. remove frozen, play falling animation, so it looks like he is falling, then finish cutscene.

        if (falling && Time.time > fallingTime + fallingTimeout && Frozen == true)
        {
            // While frozen, a fall longer than fallingTimeout still shows the jump pose.
            _animation[jumpPoseAnimation.name].speed = jumpAnimationSpeed;
            _animation[jumpPoseAnimation.name].wrapMode = WrapMode.ClampForever;
            _animation.CrossFade(jumpPoseAnimation.name);
        }

        // class used for first tutorial
        else if (Frozen == true)
        {
            // when player is frozen, they should not be making footstep sfx
            footsteps.audio.Stop();
            footstepsWalk.audio.Stop();
            footstepsPlaying = "stopped";
        }
        // starts off landing dust timer check
        if (Time.time > dustTime + 0.1f)
            landingDust.particleEmitter.emit = false;

    }

    // Called in some level scripts when there are intructions to do in a level before dying from a fall
    public virtual void PreventDeathByFall()
    {
        Debug.Log("Preventing death by falling");
        deathByFallDisabled = true;
    }

    // Called after a tutorial with the death by falling instructions is done
    public virtual void ReenableDeathByFalling()
    {
        // This clears the speeds and death flags built up while death was disabled, so the next
        // frames start from rest.
        moveSpeed = 0;
        verticalSpeed = 0;
        inAirVelocity = Vector3.zero;
        isSliding = false;
        slideTimeout = 0;
        targetSpeed = 0;
        movement = Vector3.zero;
        deathFall = false;
        deathSmack = false;
        deathSlide = false;
        deathByFallDisabled = false;
        Debug.Log("Reenabled death by falling");
    }

    /// <summary>
    /// Gives you the moveSpeed
    /// </summary>
    public virtual float GetSpeed()
    {
        return moveSpeed;
    }

    /// <summary>
    /// Used in the different CharacterStates
    /// </summary>
    public virtual bool IsJumping()
    {
        return jumping;
    }

    /// <summary>
    /// Used for different CharacterStates
    /// </summary>
    public virtual bool IsGrounded()
    {
        // This reads the flags of the most recent Move. Before this frame's Move it reflects the
        // previous frame.
        return (collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }

    /// <summary>
    /// Gives you the moveDirection
    /// </summary>
    public virtual Vector3 GetDirection()
    {
        return moveDirection;
    }

    /// <summary>
    /// Returns True if the player is moving backwards from the camera
    /// </summary>
    public virtual bool IsMovingBackwards()
    {
        return movingBack;
    }

    /// <summary>
    /// Returns the time by which the camera is locked when the player goes from moving to idle positions
    /// </summary>
    public virtual float GetLockCameraTimer()
    {
        return lockCameraTimer;
    }

    /// <summary>
    /// Returns True if the player is moving and pressing keys
    /// </summary>
    public virtual bool IsMoving()
    {
        return Mathf.Abs(LPInputManager.GetAxisRaw("Vertical")) + Mathf.Abs(LPInputManager.GetAxisRaw("Horizontal")) > 0.5f;
    }

    /// <summary>
    /// Used in the different CharacterStates
    /// </summary>
    public virtual bool ReachedApex()
    {
        return jumpingReachedApex;
    }

    /// <summary>
    /// Used for CharacterState
    /// </summary>
    public virtual bool IsGroundedWithTimeout()
    {
        // This stays true for 0.25 s after the last grounded frame.
        return lastGroundedTime + groundedTimeout > Time.time;
    }

    public virtual void Reset()
    {
        // Unity calls Reset in the editor when the component is added or reset.
        gameObject.tag = "Player";
    }

    public virtual void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Surfaces with normal.y above 0.8, which is flatter than about 36.9 degrees, reset the
        // counter. Steeper hits add one per contact.
        if (hit.normal.y > 0.8f)
        {
            slipThreshold = 0;
        }
        else
            slipThreshold += 1;
        groundNormal = hit.normal;
        hitTag = hit.collider.tag;
        if (hit.gameObject.tag == "platform")
        {
            lastPlatformTouch = Time.time;
        }
        // if footsteps are playing. which they always are
            if (footstepsPlaying != "stopped")
            {
                // The clip is picked by the tag of the surface hit: "metal" or anything else.
                // Every gait except trotting uses the footstepsWalk source.
                if (hit.gameObject.tag == "metal")
                {
                    if (footstepsPlaying != "trotting")
                    {
                        footstepsWalk.audio.clip = footstepsWalkMetal;
                        if (footstepsWalk.audio.isPlaying != true)
                            footstepsWalk.audio.Play();
                    }

                    else
                    {
                        footsteps.audio.clip = footstepsMetal;

                        if (footsteps.audio.isPlaying != true)
                            footsteps.audio.Play();
                    }

                }
                else
                {
                    if (footstepsPlaying != "trotting")
                    {
                        footstepsWalk.audio.clip = footstepsWalkSand;
                        if (footstepsWalk.audio.isPlaying != true)
                            footstepsWalk.audio.Play();
                    }

                    else
                    {
                        footsteps.audio.clip = footstepsSand;

                        if (footsteps.audio.isPlaying != true)
                            footsteps.audio.Play();
                    }

                }
            }
    }

    public virtual bool onPlatform()
    {
        // This stays true for 0.25 s after touching an object tagged "platform".
        return Time.time < lastPlatformTouch + groundedTimeout;
    }

    public virtual bool TooSteep()
    {
        // The ground counts as too steep once its normal tilts past the controller's slopeLimit.
        // With a limit of 45, cos is about 0.707, so a 50 degree slope (normal.y about 0.643)
        // counts as steep.
        return (groundNormal.y <= Mathf.Cos(controller.slopeLimit * Mathf.Deg2Rad));
    }

    public virtual IEnumerator DoHardLanding()
    {
        if (!Frozen)
        {
            // Frozen doubles as a guard, so a second hard landing cannot start an overlapping run
            // while one is in progress.
            Frozen = true;
            verticalSpeed = 0;

            _animation[landingHardAnimation.name].speed = 0.6f;
            _animation[landingHardAnimation.name].wrapMode = WrapMode.ClampForever;
            _animation.Play(landingHardAnimation.name);

            if (Time.time > lastLandSoundPlay + 0.25f)
            {
                AudioSource.PlayClipAtPoint(hardLandingSound, transform.position, 1);
                lastLandSoundPlay = Time.time;
            }

            cameraShake.shakeDuration = 0.25f;
            cameraShake.customShake = 0.25f;
            cameraShake.doShake = true;

            // Controls stay frozen for 0.075 + 0.325 = 0.4 seconds. Rumble starts after the first
            // wait. Unfreezing is skipped while the PDA is open.
            yield return new WaitForSeconds(0.075f);
            
            LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.HARD_LAND, 0.5f, 0.3f, 0.3f);

            yield return new WaitForSeconds(0.325f);
            if (showHidePDA.pdaIsOpen == false)
                Frozen = false;
        }
    }

    public virtual void Main()
    {

    }
}
