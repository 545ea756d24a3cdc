/*
 * Runs the opening of the scene. Start registers with LPSceneWillStartScript, disables the player
 * controller, and places the player at a chapter spawn when a level start is flagged. The first
 * Update calls startEvent1, which turns control and camera effects on. When mainMenu.sceneStart is
 * set, it begins a camera fly-in from cameraWaypoint0 lasting event1Timeout seconds; otherwise it
 * zeroes the timeout so the handoff comes at once. Update then runs timed phases and finally
 * returns the rig to MasterCamera and MCScroll.
 */
using System;
using UnityEngine;

[System.Serializable]
public class russianTownStartScript : MonoBehaviour
{
    private GameObject mcCamera;

    private GameObject camera1;

    private GameObject player;

    private GameObject waypoint;

    private object origWalkSpeed;

    private object origTrotSpeed;

    private object origRunSpeed;

    private object origRotateSpeed;

    private object origWalkMaxAnimationSpeed;

    private object origTrotMaxAnimationSpeed;

    private object origRunMaxAnimationSpeed;

    private object origJetState;

    private int stage;

    public float slewSpeed;

    /// <summary>
    /// Length in seconds of the scripted camera, 20 by default. startEvent1 forces it to 0 when
    /// mainMenu.sceneStart is false.
    /// </summary>
    public float event1Timeout;

    private float event1Time;

    private bool event1Active;

    private bool event1Enabled;

    private bool startScene;

    public Texture2D theTexture;

    public Transform undergroundSpawnPoint;

    public Transform chasmSpawnPoint;

    public Transform powerSpawnPoint;

    private bool haveDoneMainFadeIn;

    public russianTownStartScript()
    {
        slewSpeed = 3;
        event1Timeout = 20;
        event1Enabled = true;
    }

    public virtual void Start()
    {
        LPSceneWillStartScript.StartScriptWillRun(this);
        Screen.lockCursor = false;
        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        player = GameObject.Find("/Player");
        waypoint = GameObject.Find("/cameraWaypoint0");
        // The controller stays off until startEvent1 runs on the first Update.
        player.GetComponent<LPThirdPersonController>().enabled = false;
        if (mainMenu.sceneStart)
        {
            mcCamera.GetComponent<MasterCamera>().enabled = false;
            mcCamera.GetComponent<MCScroll>().enabled = false;
        }
        // Only chapters 4, 5 and 6 move the player; any other chapter keeps the position placed in
        // the scene.
        if (mainMenu.levelStart && logTracker.curChap == 4)
            player.transform.position = undergroundSpawnPoint.position;
        if (mainMenu.levelStart && logTracker.curChap == 5)
            player.transform.position = chasmSpawnPoint.position;
        if (mainMenu.levelStart && logTracker.curChap == 6)
            player.transform.position = powerSpawnPoint.position;
        inventory.hasArm = false;
    }

    public virtual void Update()
    {
        // event1Enabled starts true and startEvent1 clears it, so this fires exactly once, on the
        // first Update.
        if (!event1Active && event1Enabled)
            startEvent1();
        if (event1Active)
        {
            // First window, from start until the timeout: the rig keeps looking at the player and
            // sinks 1 unit per second until its y is 505 or lower.
            if (!(Time.time >= event1Time + event1Timeout))
            {
                mcCamera.transform.LookAt(player.transform.position);
                if (!(mcCamera.transform.position.y <= 505))
                {
                    {
                        float newY = mcCamera.transform.position.y - 1 * Time.deltaTime;
                        var cameraPosition = mcCamera.transform.position;
                        cameraPosition.y = newY;
                        mcCamera.transform.position = cameraPosition;
                    }
                }
            }
            // Second window, after 40% of the timeout (8 s at the default 20). Focal size grows 5
            // per second and focal point 2 per second. Vignetting drops 1 per second from 4.5 and
            // stops once at or below 1.25, about 3.25 s later.
            if (!(Time.time <= event1Time + event1Timeout * 0.4f))
            {
                camera1.GetComponent<DepthOfField34>().focalSize = camera1.GetComponent<DepthOfField34>().focalSize + 5 * Time.deltaTime;
                camera1.GetComponent<DepthOfField34>().focalPoint = camera1.GetComponent<DepthOfField34>().focalPoint + 2 * Time.deltaTime;
                if (!(camera1.GetComponent<Vignetting>().intensity <= 1.25f))
                    camera1.GetComponent<Vignetting>().intensity = camera1.GetComponent<Vignetting>().intensity - 1 * Time.deltaTime;
                if (stage == 0)
                    stage++;
            }
            // Final window, after the full timeout. With event1Timeout at 0 the three tests all
            // fail on the frame startEvent1 runs, because Time.time equals event1Time, and this
            // window starts on the next frame.
            if (!(Time.time <= event1Time + event1Timeout))
            {
                if (!(Vector3.Distance(mcCamera.transform.position, player.transform.position) <= 4))
                {
                    // Lerp with t = deltaTime × slewSpeed moves about 5% of the remaining distance
                    // per frame at 60 fps and slewSpeed 3. The snap below ends the approach at 4
                    // units.
                    mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
                    // Pitch and roll are eased toward zero while yaw is kept.
                    Vector3 targetAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
                    mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, targetAngles, Time.deltaTime * slewSpeed);
                }
                else
                {
                    // The handoff snaps the rig onto the player and re-enables the camera scripts
                    // and full movement. Clearing event1Active ends this script's per-frame work.
                    camera1.GetComponent<DepthOfField34>().enabled = false;
                    mcCamera.transform.position = player.transform.position;
                    mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
                    mcCamera.GetComponent<MasterCamera>().enabled = true;
                    mcCamera.GetComponent<MCScroll>().enabled = true;
                    player.GetComponent<LPThirdPersonController>().walkOnly = false;
                    LPSceneWillStartScript.DoSceneStartWhiteFlashForStartScript(this);
                    showHidePDA.disablePDA = false;
                    inventory.hasArm = false;
                    event1Active = false;
                }
            }
        }
    }

    public virtual void startEvent1()
    {
        event1Active = true;
        event1Time = Time.time;
        event1Enabled = false;
        // The cursor is locked here, after Start left it unlocked during setup.
        Screen.lockCursor = true;
        player.GetComponent<LPThirdPersonController>().enabled = true;
        camera1.GetComponent<DepthOfField34>().enabled = true;
        camera1.GetComponent<Vignetting>().intensity = 4.5f;
        if (mainMenu.sceneStart)
        {
            // The rig starts at cameraWaypoint0 and faces the player for the fly-in.
            mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
            mcCamera.transform.LookAt(player.transform.position);
        }
        else
            event1Timeout = 0;
        LPSceneWillStartScript.BeginMainFadeInForStartScript(this);
    }

    public virtual void Main()
    {
    }
}
