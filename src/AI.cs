/*
 * Moves a CharacterController-driven companion through a graph of AutoWayPoint nodes, cross-fading
 * animations and playing one-shot voice clips that gesture the player to wait, come, stop
 * following or turn. Walk and Run start coroutines that steer toward the shared current waypoint
 * each frame, mark it visited on arrival and then either stop there through Stand or move on to
 * the nearest unvisited connected neighbour. Both loops run only while the stopped flag is false,
 * and it starts true, so UnStop must come before Walk or Run for any movement to happen. Update
 * holds the character in place while it is stopped and turns one-shot flags into animation
 * changes.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class AI : MonoBehaviour
{
    /// <summary>
    /// Ground speed in units per second that MoveTowards turns into a velocity; the gesture methods
    /// set it to zero, and the Walk and Run coroutines set it from the movement mode.
    /// </summary>
    [HideInInspector] public float speed;
    public float runSpeed = 7.0f;
    public float jogSpeed = 4.5f;
    public float flySpeed = 15.0f;
    public float rotationSpeed = 5.0f;
    /// <summary>
    /// Once the character is horizontally closer than this to the current waypoint, the waypoint
    /// counts as reached.
    /// </summary>
    public float pickNextWaypointDistance = 5;

    [HideInInspector] public Transform target;

    public AudioClip comeSlowlySound;
    public AudioClip comeQuicklySound;
    public AudioClip comeQuicklyBriefSound;
    public AudioClip dontFollowSound;
    public AudioClip waitSound;
    public AudioClip waitBriefSound;
    public AudioClip goRightSound;
    public AudioClip goLeftSound;

    public float minimumWalkSpeed = 0.5f;
    public float minimumRunSpeed = 1.5f;

    private float lastShot = -10.0f;
    private GameObject mcCamera;

    /// <summary>
    /// Static, so every AI instance shares one current waypoint, and whichever instance runs Start
    /// last sets its starting value.
    /// </summary>
    [NonSerialized] static public AutoWayPoint curWayPoint;
    private Vector3 waypointPosition;

    public AnimationClip startAnimation;

    [HideInInspector] public bool tightroping = false;
    [HideInInspector] public bool crouching = false;
    /// <summary>
    /// Starts true; the walk and run loops test it every frame and end as soon as it is set, so
    /// Stand and Stop both end movement.
    /// </summary>
    [SerializeField] bool stopped = true;
    /// <summary>
    /// One-shot flag: Stand reads it to choose the plain standing pose, and Update later plays that
    /// pose and clears the flag.
    /// </summary>
    [HideInInspector] public bool standPlain = false;
    [HideInInspector] public bool kneelDown = false;

    public bool lookAtPlayer = true;


    /// <summary>
    /// Static one-shot request: the next instance whose Update sees it turns off lookAtPlayer and
    /// clears it, so with several instances only that one reacts.
    /// </summary>
    [NonSerialized] [HideInInspector]
    static public bool stopRotating = false;

    public bool heavyBreathing = false;

    [HideInInspector] public bool isJogging = false;
    [HideInInspector] public bool isFlying = false;

    public bool spawnTrackLights = false;
    public Transform trackAutoLight;

    float lastLightSpawn = 0.0f;
    [SerializeField] bool shouldContinueRunning = false;

    public bool verboseLogging;

    /// <summary>
    /// Position from the previous run-loop frame; co_StartRunning compares against it to detect a
    /// character that is not moving.
    /// </summary>
    Vector3 previousPositionForStallCheck;

    public virtual void Start()
    {
        mcCamera = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");

        // Update reads target.position while the character is stopped and lookAtPlayer is set, so
        // when no target has been assigned the object tagged Player is used.
        if (target == null && GameObject.FindWithTag("Player"))
            target = GameObject.FindWithTag("Player").transform;

        // Every clip defaults to looping; the lines below override speed and wrap mode per clip,
        // with the beckon and kneel clips using PingPong so they play back and forth.
        animation.wrapMode = WrapMode.Loop;

        animation["WalkCycle1"].speed = 2.0f;
        animation["AelitaJogCycle"].speed = 3.0f;
        animation["AelitaRunCycle"].speed = 2.0f;
        animation["Standing"].speed = 0.5f;
        animation["AelitaWait"].speed = 2.0f;
        animation["AelitaWait"].wrapMode = WrapMode.Loop;
        animation["AelitaCome"].speed = 2.0f;
        animation["AelitaCome"].wrapMode = WrapMode.PingPong;
        animation["AelitaComeSlowly"].speed = 2.0f;
        animation["AelitaStopFollowing1"].speed = 1.2f;
        animation["AelitaTightrope"].speed = 2.0f;
        animation["AelitaKneel1"].wrapMode = WrapMode.PingPong;
        animation["AelitaKneeling1Loop"].speed = 0.75f;
        animation["AelitaKneeling1Loop"].wrapMode = WrapMode.Loop;

        if (startAnimation)
            animation.CrossFade(startAnimation.name);
        else
            animation.CrossFade("Standing");

        // Movement starts from the waypoint closest to the spawn position.
        curWayPoint = AutoWayPoint.FindClosest(transform.position);

        if (heavyBreathing)
            transform.Find("breathingSound").audio.Play();
    }

    public virtual void Update()
    {
        if (stopRotating)
        {
            lookAtPlayer = false;
            stopRotating = false;
        }

        if (stopped)
        {
            // A zero SimpleMove still applies gravity, which keeps a stopped character on the
            // ground.
            GetComponent<CharacterController>().SimpleMove(Vector3.zero);
            if (lookAtPlayer)
                RotateTowards(target.position);
        }

        if (crouching)
            animation.CrossFade("AelitaCrouching");

        if (standPlain)
        {
            animation.CrossFade("Standing");
            standPlain = false;
        }

        // Starts the kneel-down clip once, then LoopKneeling switches to the looping kneel pose
        // after a delay.
        if (kneelDown)
        {
            animation.CrossFade("AelitaKneel1");
            kneelDown = false;

            StartCoroutine(LoopKneeling());
        }
    }

    /// <summary>
    /// Empty hook that MoveTowards calls with the effective speed, or zero on arrival.
    /// </summary>
    public virtual void SetSpeed(float speed)
    {
    }

    /// <summary>
    /// The arguments are plain objects: seconds is converted with Convert.ToSingle, and "Run" is
    /// the only nextAction acted on, e.g. (2, "Run") gestures, waits 2 s and then starts running.
    /// </summary>
    public virtual IEnumerator TellPlayerDontFollow(System.Object seconds, System.Object nextAction)
    {
        speed = 0;

        animation.CrossFade("AelitaStopFollowing1");

        if (dontFollowSound)
            AudioSource.PlayClipAtPoint(dontFollowSound, transform.position, 0.75f);

        yield return new WaitForSeconds(Convert.ToSingle(seconds));

        if (object.Equals(nextAction, "Run"))
            Run();
    }

    public virtual IEnumerator TellPlayerWait(System.Object seconds)
    {
        speed = 0;

        animation.CrossFade("AelitaWait");

        if (waitSound)
            AudioSource.PlayClipAtPoint(waitSound, transform.position, 1);

        yield return new WaitForSeconds(Convert.ToSingle(seconds));

        // A wait gesture always ends with the brief beckon.
        TellPlayerComeBrief();
    }

    public virtual IEnumerator TellPlayerWaitBrief(System.Object seconds, System.Object nextAction)
    {
        speed = 0;

        animation.CrossFade("AelitaWait");

        if (waitBriefSound)
            AudioSource.PlayClipAtPoint(waitBriefSound, transform.position, 1);

        yield return new WaitForSeconds(Convert.ToSingle(seconds));

        // "TellPlayerCome" and "TellPlayerGoLeft" are the only follow-ups recognised; any other
        // value simply ends the coroutine.
        if (object.Equals(nextAction, "TellPlayerCome"))
            TellPlayerCome();
        if (object.Equals(nextAction, "TellPlayerGoLeft"))
            TellPlayerGoLeft();
    }

    public virtual void TellPlayerCome()
    {
        // The gestures zero speed but leave stopped alone, so a running walk or run loop keeps
        // turning toward its waypoint in place without advancing.
        speed = 0;

        animation.CrossFade("AelitaCome");

        if (comeQuicklySound)
            AudioSource.PlayClipAtPoint(comeQuicklySound, transform.position, 1);
    }

    public virtual void TellPlayerComeBrief()
    {
        speed = 0;

        animation.CrossFade("AelitaCome");

        if (comeQuicklyBriefSound)
            AudioSource.PlayClipAtPoint(comeQuicklyBriefSound, transform.position, 1);
    }

    public virtual void TellPlayerComeSlowly()
    {
        speed = 0;

        animation.CrossFade("AelitaComeSlowly");

        if (comeSlowlySound)
            AudioSource.PlayClipAtPoint(comeSlowlySound, transform.position, 1);
    }

    public virtual void TellPlayerGoRight()
    {
        speed = 0;

        animation.CrossFade("AelitaGoRight");

        if (goRightSound)
            AudioSource.PlayClipAtPoint(goRightSound, transform.position, 1);
    }

    public virtual void TellPlayerGoLeft()
    {
        speed = 0;

        animation.CrossFade("AelitaGoLeft");

        if (goLeftSound)
            AudioSource.PlayClipAtPoint(goLeftSound, transform.position, 1);
    }

    public virtual void Stand()
    {
        speed = 0;
        // Setting stopped ends any walk or run loop at its next check.
        stopped = true;

        Debug.Log("AI.Stand()");

        isFlying = false;
        // Flying effects live on child objects named flyingLight and flyingParticles, which Stand
        // switches off.
        transform.Find("flyingLight").light.enabled = false;
        transform.Find("flyingLight").audio.Stop();
        Transform tf = transform.Find("flyingParticles");
        (tf.GetComponent("ParticleEmitter") as ParticleEmitter).emit = false;

        if (!crouching)
        {
            if (!standPlain)
                animation.CrossFade("AelitaStandingReady");
            else
                animation.CrossFade("Standing");
        }
        else
        {
            animation.CrossFade("AelitaCrouching");
        }
    }

    public virtual void Walk()
    {
        StartCoroutine(co_StartWalking());
    }

    public virtual IEnumerator co_StartWalking()
    {
        Debug.Log("AI.Walk()");

        // Flying takes precedence over jogging: with the defaults, walking moves at 1.25, jogging
        // at 4.5 and flying at 15.
        if (!isJogging && !isFlying)
            speed = 1.25f;
        else if (!isFlying)
            speed = jogSpeed;
        else 
            speed = flySpeed;

        if (!tightroping)
        {
            if (!isJogging && !isFlying)
                animation.CrossFade("WalkCycle1");
            else if (!isFlying)
                animation.CrossFade("AelitaJogCycle");
            else
                animation.CrossFade("AelitaFlying");
        }
        else
            animation.CrossFade("AelitaTightrope");

        while (!stopped)
        {
            waypointPosition = curWayPoint.transform.position;

            if (Vector3.Distance(waypointPosition, transform.position) < pickNextWaypointDistance)
            {
                    (curWayPoint.gameObject.GetComponent("AutoWayPoint") as AutoWayPoint).visited = true;

                    bool stopHere = curWayPoint.gameObject.GetComponent<AutoWayPoint>().stopHere;
                    bool standPose = curWayPoint.gameObject.GetComponent<AutoWayPoint>().standPose;
                    bool kneelPose = curWayPoint.gameObject.GetComponent<AutoWayPoint>().kneelPose;
                    // The pose flags are set before calling Stand so that its animation choice
                    // already sees standPlain; MoveTowards still runs once this frame toward the
                    // reached waypoint.
                    if (stopHere)
                    {
                        if (standPose)
                            standPlain = true;

                        if (kneelPose)
                            kneelDown = true;

                        Stand();
                        
                        Debug.Log("waypoint said to stop");
                    }
                    else
                        curWayPoint = PickNextWaypoint(curWayPoint);
            }

            MoveTowards(waypointPosition);

            // Track lights spawn every 1.5 s while jogging and every 3 s otherwise, e.g. with a
            // light spawned at t=10, a jogging character spawns the next after t=11.5 and a
            // walking one after t=13.
            if (spawnTrackLights && Time.time > lastLightSpawn + 1.5f)
            {
                if ((!isJogging && (Time.time > (lastLightSpawn + 3.0f))) || isJogging)
                {
                    // The light is placed 1.5 units above the character's origin with its current
                    // facing.
                    Transform trackLight = Instantiate(trackAutoLight, (transform.position + new Vector3(0,1.5f,0)), transform.rotation) as Transform;

                    lastLightSpawn = Time.time;
                }
            }

            yield return null;
        }
    }

    public virtual void Stop()
    {
        // Only the flag changes; the animation and speed stay as they were until something else
        // sets them.
        if (verboseLogging)
            Debug.Log("AI.Stop()");
        
        stopped = true;
    }

    public virtual void UnStop()
    {
        if (verboseLogging)
            Debug.Log("AI.UnStop()");
        
        stopped = false;
    }

    public virtual void Run()
    {
        if (verboseLogging)
            Debug.Log("AI.Run()");
        
        StartCoroutine(co_StartRunning());
    }

    public virtual IEnumerator co_StartRunning()
    {
        speed = runSpeed;

        animation.CrossFade("AelitaRunCycle");

        // Same arrival handling as walking, except that kneelPose is not read here.
        while (!stopped)
        {
            waypointPosition = curWayPoint.transform.position;

            if (Vector3.Distance(waypointPosition, transform.position) < pickNextWaypointDistance)
            {
                    (curWayPoint.gameObject.GetComponent("AutoWayPoint") as AutoWayPoint).visited = true;

                    bool stopHere = curWayPoint.gameObject.GetComponent<AutoWayPoint>().stopHere;
                    bool standPose = curWayPoint.gameObject.GetComponent<AutoWayPoint>().standPose;
                    if (stopHere)
                    {
                        if (standPose)
                            standPlain = true;

                        Stand();
                    }
                    else
                        curWayPoint = PickNextWaypoint(curWayPoint);
            }

            MoveTowards(waypointPosition);

            // A warning is logged when verbose logging is on or the character moved at most 0.001
            // units since the previous frame.
            if (verboseLogging || (Vector3.Distance(previousPositionForStallCheck, transform.position) <= 0.001f))
                Debug.LogWarning("Aelita stats --- Speed: " + speed + " runSpeed: " + runSpeed + " waypointPosition: " + waypointPosition + " waypoint dist check: " + Vector3.Distance(waypointPosition, transform.position));

            previousPositionForStallCheck = transform.position;

            yield return null;
        }
    }

    public virtual void RotateTowards(Vector3 position)
    {
        // Flattening y keeps the turn horizontal; a target closer than 0.1 units leaves the
        // rotation as it is.
        Vector3 direction = position - transform.position;
        direction.y = 0;

        if (direction.magnitude < 0.1f)
            return;

        // The slerp factor is rotationSpeed times deltaTime, e.g. 5 × 0.02 = 0.1, so each frame
        // closes 10% of the remaining angle; pitch and roll are then zeroed.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    public virtual void MoveTowards(Vector3 position)
    {
        Vector3 direction = position - transform.position;
        direction.y = 0;

        // Within 0.5 units horizontally the character neither moves nor turns and reports zero
        // speed.
        if (direction.magnitude < 0.5f)
        {
            SetSpeed(0);
            return;
        }
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);

        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        Vector3 forward = transform.TransformDirection(Vector3.forward);
        // The dot product of the facing and the target direction, clamped to 0..1, scales the
        // speed: straight ahead gives 1, 60° off gives 0.5 and 90° or more gives 0, so the
        // character turns before it advances.
        float aiSpeed = Vector3.Dot(forward, direction.normalized);

        aiSpeed = Mathf.Clamp01(aiSpeed);

        direction = forward * speed * aiSpeed;

        if (verboseLogging || (aiSpeed <= 0.01f) || (direction.magnitude <= 0.01f))
            Debug.LogWarning("MoveTowards --- speedmodifier: " + aiSpeed + " direction: " + direction.x + ", " + direction.y + ", " + direction.z);

        // SimpleMove takes a velocity in units per second and applies gravity itself.
        GetComponent<CharacterController>().SimpleMove(direction);

        SetSpeed(speed * aiSpeed);
    }

    public virtual AutoWayPoint PickNextWaypoint(AutoWayPoint currentWaypoint)
    {
        // The globally closest waypoint is the starting candidate, so it is returned when no
        // neighbour qualifies.
        AutoWayPoint closest = AutoWayPoint.FindClosest(transform.position);
        // Neighbours 100000 units or more away can never replace the candidate.
        float closestDist = 100000.0f;

        foreach (object point in currentWaypoint.connected)
        {
            if (point == null)
                continue;

            AutoWayPoint waypoint = point as AutoWayPoint;

            float currentDist = Vector3.Distance(waypoint.transform.position, transform.position);

            // A neighbour must be non-null, different from the current waypoint and not yet
            // visited; the nearest of these wins.
            if (currentDist < closestDist && waypoint != currentWaypoint && !waypoint.visited)
            {
                closestDist = currentDist;
                closest = waypoint;
            }
        }

        if (closest == null)
        {
            // The fallbacks search from the static curWayPoint, which is the waypoint both
            // movement loops pass in.
            closest = AutoWayPoint.FindClosestUnvistedOtherWaypoint(curWayPoint);
            Debug.LogWarning("PickNextWaypoint chose null next closest point, attempted to correct.");
        }
        else if (closest == curWayPoint)
        {
            closest = AutoWayPoint.FindClosestUnvistedOtherWaypoint(curWayPoint);
            Debug.LogWarning("PickNextWaypoint chose the current point, attempted to correct.");
        }
        else
            if (verboseLogging) Debug.Log("PickNextWaypoint chose waypoint: " + closest);

        return closest;
    }

    public virtual IEnumerator LoopKneeling()
    {
        // The 4 s delay lets the kneel-down clip play before the looping kneel pose takes over.
        yield return new WaitForSeconds(4.0f);

        animation.CrossFade("AelitaKneeling1Loop");
    }

    /// <summary>
    /// Runs from the component's context menu in the Inspector and logs the shared waypoint and
    /// each neighbour, passing its object as the log context.
    /// </summary>
    [ContextMenu("Print Current Waypoint")]
    public virtual void PrintCurrentWaypoint()
    {
        if (curWayPoint == null)
            Debug.Log("Current waypoint is null");
        else
        {
            Debug.Log("Current waypoint: " + curWayPoint + " has connected: " + curWayPoint.connected.length, curWayPoint.gameObject);

            for (int i = 0; i < curWayPoint.connected.length; i++)
            {
                AutoWayPoint aw = (curWayPoint.connected[i] as AutoWayPoint);
                Debug.Log("Current waypoint neighbor " + i + ": " + aw, aw.gameObject);
            }
        }
    }

    public virtual void Main()
    {
    }
}
