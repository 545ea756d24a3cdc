/*
 * Runs a timed cutscene when the Player first enters this trigger. The startCutscene coroutine
 * freezes the player, places the player and Aelita at waypoints, and takes the camera rig from its
 * usual scripts. It then advances stage from 0 to 3 between timed waits and loads the next level
 * at the end. LateUpdate reads event1Active and stage every frame and moves the rig for the
 * current stage. The coroutine only sets these values and jumps the rig between waypoints.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class cutsceneAelitaEscapes : MonoBehaviour
{
    private GameObject player;

    private GameObject mcCamera;

    private GameObject camera1;

    private GameObject rotationObject;

    private GameObject scroller;

    private GameObject locationAdjustment;

    /// <summary>
    /// Near clip plane of MC.Camera, saved just before startCutscene replaces it with
    /// minNeededNearClip.
    /// </summary>
    private float origNearClip;

    /// <summary>
    /// Local position of MC.LocationAdjustment, saved before its y is zeroed for the cutscene.
    /// </summary>
    private Vector3 origLocationPoint;

    private GameObject aelita;

    public AudioClip targetMusic;

    public Transform cameraWaypoint;

    public Transform cameraWaypoint2;

    public Transform cameraWaypoint3;

    public Transform cameraWaypoint4;

    public Transform cameraWaypoint5;

    public Transform cameraWaypoint6;

    public Transform cameraWaypoint7;

    public Transform playerWaypoint;

    public Transform aelitaWaypoint;

    public Transform sun;

    private float slewSpeed;

    private float event1Time;

    private bool event1Active;

    private bool event1Enabled;

    /// <summary>
    /// Set only by startCutscene, to the whole numbers 1, 2 and 3. It stays 0 while stage 0 runs.
    /// </summary>
    private float stage;

    private bool endingNow;

    private Transform lookTarget;

    public bool returnToMenu;

    public float minNeededNearClip;

    public cutsceneAelitaEscapes()
    {
        slewSpeed = 1;
        event1Enabled = true;
        minNeededNearClip = 1f;
    }

    public virtual void Start()
    {
        // These lookups run once. startCutscene and LateUpdate dereference the results, so every
        // path must exist in the scene.
        player = GameObject.Find("/Player");
        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
        scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
        aelita = GameObject.Find("/Aelita");
        locationAdjustment = GameObject.Find("MC.LocationAdjustment");
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the rig placement here is applied after other
    /// movement in the same frame. Nothing happens until event1Active is set in startCutscene.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (event1Active)
        {
            if (stage == 0)
            {
                // This moves the waypoint object itself, at 0.25 units per second downward. Stage
                // 0 lasts 3.5 s (waits of 0.5 + 0.5 + 2.5), so the camera sinks about 0.875 units
                // while looking at cameraWaypoint3.
                cameraWaypoint.transform.Translate(Vector3.up * Time.deltaTime * -0.25f);
                mcCamera.transform.position = cameraWaypoint.transform.position;
                mcCamera.transform.LookAt(cameraWaypoint3.transform.position);
            }
            // No per-frame motion. The rig stays where startCutscene put it, at cameraWaypoint4
            // facing cameraWaypoint5.
            if (stage == 1)
            {
            }
            if (stage == 2)
            {
                {
                    // Camera shake. Each axis gets an independent random step of up to ±0.08 ×
                    // deltaTime, about ±0.0013 units per frame at 60 fps. The steps add up as a
                    // drift and are never pulled back to the start point.
                    float newX = mcCamera.transform.position.x + UnityEngine.Random.Range(-0.08f, 0.08f) * Time.deltaTime;
                    var shakePosition = mcCamera.transform.position;
                    shakePosition.x = newX;
                    mcCamera.transform.position = shakePosition;
                }
                {
                    float newY = mcCamera.transform.position.y + UnityEngine.Random.Range(-0.08f, 0.08f) * Time.deltaTime;
                    var shakePosition = mcCamera.transform.position;
                    shakePosition.y = newY;
                    mcCamera.transform.position = shakePosition;
                }
                {
                    float newZ = mcCamera.transform.position.z + UnityEngine.Random.Range(-0.08f, 0.08f) * Time.deltaTime;
                    var shakePosition = mcCamera.transform.position;
                    shakePosition.z = newZ;
                    mcCamera.transform.position = shakePosition;
                }
            }
            if (stage == 3)
            {
                // Slerp with t = deltaTime × 0.35 covers a small share of the remaining gap each
                // frame, about 0.6% at 60 fps, so waypoint6 eases toward waypoint7. Slerp treats
                // both positions as vectors from the world origin, so the path curves around it.
                cameraWaypoint6.transform.position = Vector3.Slerp(cameraWaypoint6.transform.position, cameraWaypoint7.transform.position, Time.deltaTime * 0.35f);
                mcCamera.transform.position = cameraWaypoint6.transform.position;
            }
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player" && event1Enabled)
        {
            event1Enabled = false;
            StartCoroutine(startCutscene());
        }
    }

    /// <summary>
    /// The trigger is not turned off; entering again is ignored because event1Enabled is already
    /// cleared.
    /// </summary>
    public virtual IEnumerator startCutscene()
    {
        // Paired with the false call just before the level load at the end of the coroutine.
        pauseMenu.SetPlayerIsInCutscene(true, this);
        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
        // This wait matches the 0.5 value passed to the black fade above, so the teleports below
        // happen once that fade has run.
        yield return new WaitForSeconds(0.5f);
        event1Active = true;
        event1Enabled = false;
        event1Time = Time.time;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
        player.animation.Play("Standing");
        GameObject.Find("BootDust").particleEmitter.emit = false;
        player.transform.position = playerWaypoint.transform.position;
        // Fixed yaw angles for the staging; the waypoints supply only positions.
        player.transform.rotation = Quaternion.Euler(0, 202, 0);
        aelita.transform.position = aelitaWaypoint.transform.position;
        aelita.transform.rotation = Quaternion.Euler(0, 199, 0);
        (aelita.GetComponent("AI") as AI).standPlain = true;
        // The original local position is saved, then only y is zeroed, which keeps the rig's x and
        // z offsets.
        origLocationPoint = locationAdjustment.transform.localPosition;
        Vector3 newLocation = locationAdjustment.transform.localPosition;
        newLocation.y = 0;
        locationAdjustment.transform.localPosition = newLocation;
        origNearClip = camera1.camera.nearClipPlane;
        camera1.camera.nearClipPlane = minNeededNearClip;
        (mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
        (mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
        mcCamera.transform.position = cameraWaypoint.transform.position;
        // With RotationPoint at identity and Scroller's local z at 0, MC.Camera sits at the rig's
        // origin and faces along the rig's forward. LookAt on the rig then aims the camera
        // directly.
        rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        Vector3 newScrollerPosition = scroller.transform.localPosition;
        newScrollerPosition.z = 0;
        scroller.transform.localPosition = newScrollerPosition;
        // Any existing FadeInOut object is removed before a new fade starts.
        if (GameObject.Find("/FadeInOut"))
            UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
        // This fade is given 1.5 while the wait is only 0.5, so Aelita's animation starts before
        // this fade's time is up.
        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.5f, 0);
        yield return new WaitForSeconds(0.5f);
        // ClampForever holds the last frame of the leap instead of looping or resetting.
        aelita.animation["AelitaLeapingOff"].wrapMode = WrapMode.ClampForever;
        aelita.animation.Play("AelitaLeapingOff");
        yield return new WaitForSeconds(0.5f);
        // The music is optional; with no clip assigned, the timeline continues silently.
        if (targetMusic)
            AudioSource.PlayClipAtPoint(targetMusic, transform.position);
        yield return new WaitForSeconds(2.5f);
        // Timeline from event1Active: stage 1 at 3.5 s, stage 2 at 5.85 s, white flashes at 7.45,
        // 7.55 and 7.65 s, stage 3 at 7.75 s, black fade at 9.75 s, rig released at 10.75 s and
        // level load at 14.75 s.
        stage = 1;
        mcCamera.transform.position = cameraWaypoint4.transform.position;
        mcCamera.transform.LookAt(cameraWaypoint5.transform.position);
        yield return new WaitForSeconds(2.35f);
        stage = 2;
        mcCamera.transform.position = cameraWaypoint6.transform.position;
        mcCamera.transform.LookAt(aelita.transform.position);
        yield return new WaitForSeconds(1.6f);
        // Three short fades with a white colour at alpha 0.2, spaced 0.1 s apart, give a flicker
        // during the shake of stage 2.
        FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);
        yield return new WaitForSeconds(0.1f);
        FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);
        yield return new WaitForSeconds(0.1f);
        FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.07f, 0);
        yield return new WaitForSeconds(0.1f);
        stage = 3;
        mcCamera.transform.LookAt(cameraWaypoint7.transform.position);
        yield return new WaitForSeconds(2f);
        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 1, 0);
        yield return new WaitForSeconds(1);
        // Clearing event1Active stops LateUpdate from moving the rig during the final 4 s wait.
        event1Active = false;
        yield return new WaitForSeconds(4);
        pauseMenu.SetPlayerIsInCutscene(false, this);
        // SceneWillUnload is called before either LoadLevel.
        LPSceneWillStartScript.SceneWillUnload();
        // returnToMenu, set in the Inspector, chooses between the "startOver" scene and the
        // "nightfall" scene.
        if (!returnToMenu)
            Application.LoadLevel("nightfall");
        else
            Application.LoadLevel("startOver");
    }

    public virtual void Main()
    {
    }
}
