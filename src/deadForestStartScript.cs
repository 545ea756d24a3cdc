/*
 * Runs the scene's opening camera sequence, then hands control back to the normal camera rig and
 * the player. Start caches the rig, camera, player and waypoint objects and turns off the player
 * controller. When mainMenu.sceneStart is set, it also turns off the rig scripts and may move the
 * player to the portal spawn point. On the first Update, startEvent1 arms a timed sequence. Update
 * then drives it each frame, off event1Time: it lowers the camera and slews it onto the player.
 * Once the camera is close enough, it restores the rig scripts and clears event1Active so the
 * sequence stops.
 */
using UnityEngine;

[System.Serializable]
public class deadForestStartScript : MonoBehaviour
{
    private GameObject mcCamera;
    private GameObject camera1;
    private GameObject player;
    private GameObject robotArm;
    private GameObject waypoint;
    private GameObject pauseMenu;
    
    private object origWalkSpeed;
    private object origTrotSpeed;
    private object origRunSpeed;
    private object origRotateSpeed;
    private object origWalkMaxAnimationSpeed;
    private object origTrotMaxAnimationSpeed;
    private object origRunMaxAnimationSpeed;
    
    private object origJetState;
    
    private int stage = 0;
    
    public float slewSpeed = 3;
    
    public float event1Timeout = 20;
    /// <summary>
    /// Time.time when startEvent1 ran; every phase in Update is measured from this value.
    /// </summary>
    private float event1Time = 0.0f;
    private bool event1Active = false;
    /// <summary>
    /// Cleared by startEvent1, so the sequence is armed only once even though startScene stays
    /// true.
    /// </summary>
    private bool event1Enabled = true;
    
    private bool startScene = true;
            
    public Texture2D theTexture;
        
    public Transform thePortalSpawnPoint;
         
    public virtual void Start()
    {
        LPSceneWillStartScript.StartScriptWillRun(this);
        Screen.lockCursor = false;
        
        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        player = GameObject.Find("/Player");
        waypoint = GameObject.Find("/cameraWaypoint0");
        
        // Kept off until startEvent1 re-enables it on the first Update.
        player.GetComponent<LPThirdPersonController>().enabled = false;
        
        if (mainMenu.sceneStart == true)
        {
            mcCamera.GetComponent<MasterCamera>().enabled = false;
            mcCamera.GetComponent<MCScroll>().enabled = false;
        }
        
        // Only on a level start in chapter 12 is the player moved to thePortalSpawnPoint;
        // otherwise the scene's own placement stands.
        if ((mainMenu.levelStart == true) && (logTracker.curChap == 12))
        {
            player.transform.position = thePortalSpawnPoint.position;
        }
    }

    public virtual void Update()
    {
        // startScene is never cleared, so event1Enabled is what limits this call to the first
        // frame.
        if ((startScene == true) && (event1Enabled == true))
        {
            startEvent1();
        }

        if (event1Active == true)
        {
            // Phase one, with the default 20 s timeout, runs for the first 20 s: the camera keeps
            // facing the player and sinks 1 unit per second until it is no higher than 505.
            if (Time.time < event1Time + event1Timeout)
            {
                mcCamera.transform.LookAt(player.transform.position);
               
                if (mcCamera.transform.position.y > 505)
                {
                    mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, (mcCamera.transform.position.y - (1 * Time.deltaTime)), mcCamera.transform.position.z);
                }
            }
            
            // Phase two starts at 40% of the timeout, 8 s with the default, and overlaps the end
            // of phase one. Focal size grows 5 per second and focal point 2 per second, while
            // vignetting drops 1 per second from the 4.5 set in startEvent1. It stops once it is
            // no longer above 4, after about 0.5 s.
            if (Time.time > event1Time + (event1Timeout * 0.4f))
            {
                camera1.GetComponent<DepthOfField34>().focalSize = camera1.GetComponent<DepthOfField34>().focalSize + (5 * Time.deltaTime);
                camera1.GetComponent<DepthOfField34>().focalPoint = camera1.GetComponent<DepthOfField34>().focalPoint + (2 * Time.deltaTime);
                
                if (camera1.GetComponent<Vignetting>().intensity > 4)
                {
                camera1.GetComponent<Vignetting>().intensity = camera1.GetComponent<Vignetting>().intensity - (1 * Time.deltaTime);
                }
                
                if (stage == 0)
                {
                    stage = stage + 1;
                }
            }
            
            if (Time.time > event1Time + event1Timeout)
            {   
                // Each frame the camera moves a fraction deltaTime*slewSpeed of the remaining
                // distance. At 60 fps with slewSpeed 3, that is 0.05, or 5% per frame, so it
                // closes in ever more slowly and hands over once within 4 units.
                if (Vector3.Distance(mcCamera.transform.position, player.transform.position) > 4)
                {
                    mcCamera.transform.position = Vector3.Lerp(mcCamera.transform.position, player.transform.position, Time.deltaTime * slewSpeed);
                    
                    var newAngle = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
                    
                    mcCamera.transform.localEulerAngles = Vector3.Lerp(mcCamera.transform.localEulerAngles, newAngle, Time.deltaTime * slewSpeed);
                }
                
                else
                {
                    // Handover: snap onto the player, keep only the yaw, restore the rig scripts,
                    // lift walkOnly and the PDA block, and clear event1Active so none of these
                    // phases run again.
                    camera1.GetComponent<DepthOfField34>().enabled = false;
                    
                    mcCamera.transform.position = player.transform.position;
                    mcCamera.transform.localEulerAngles = new Vector3(0, mcCamera.transform.localEulerAngles.y, 0);
                    
                    mcCamera.GetComponent<MasterCamera>().enabled = true;
                    mcCamera.GetComponent<MCScroll>().enabled = true;
                    
                    player.GetComponent<LPThirdPersonController>().walkOnly = false;
                    FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.5f, 0.0f);
                    showHidePDA.disablePDA = false;
                    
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
        Screen.lockCursor = true;
        
        // The player regains control at once; the camera sequence runs around them.
        player.GetComponent<LPThirdPersonController>().enabled = true;
        
        camera1.GetComponent<DepthOfField34>().enabled = true;
        camera1.GetComponent<Vignetting>().intensity = 4.5f;
        
        // Only a fresh scene start places the camera at the waypoint for the fly-in. Otherwise a
        // timeout of 0 makes both timed checks pass from the next frame, so the camera goes
        // straight to the slew-and-handover phase.
        if (mainMenu.sceneStart == true)
        {
            mcCamera.transform.position = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y, waypoint.transform.position.z);
            mcCamera.transform.LookAt(player.transform.position);
        }
        
        else
        {
            event1Timeout = 0.0f;
        }
        
        // Fades in from black over one second while the sequence begins.
        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1.0f + 0.0f, 0.0f);
    }
    
    public virtual void Main()
    {
    }
}
