/*
 * Plays a short portal cutscene that moves the player to a waypoint and fades the music that
 * follows the camera. goPortal is a coroutine started either at level begin or when the object
 * named "Player" enters this trigger. It fades to white and freezes the player, then clears the
 * controller's motion state and optionally teleports the player. It then unfreezes the player and
 * fades back in. LateUpdate reacts to the stage value goPortal sets, so the coroutine's steps and
 * the per-frame music handling must stay in that order.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enterPortal : MonoBehaviour
{
    public bool goAtLevelBegin;
    
    public bool moveToStart = true;
    
    private GameObject player;
    private GameObject mcCamera;
    private GameObject camera1;
    private GameObject rotationObject;
    private GameObject scroller;
    private GameObject locationAdjustment;
    
    private float origNearClip;
    private Vector3 origLocationPoint;
    
    public Transform targetMusic;
    
    public Transform cameraWaypoint;
    public Transform cameraWaypoint2;
    public Transform cameraWaypoint3;
    public Transform cameraWaypoint4;
    public Transform cameraWaypoint5;
    public Transform cameraWaypoint6;
    public Transform cameraWaypoint7;
    
    public Transform playerWaypoint;
    
    private float slewSpeed = 1;
    
    private float event1Time;
    private bool event1Active = false;
    private bool event1Enabled = true;
    
    /// <summary>
    /// Never reset after goPortal, so from stage 1 onward the music keeps following the camera for
    /// the rest of the scene.
    /// </summary>
    private float stage = 0;
    private bool endingNow;
    
    private Transform lookTarget;
            
    public virtual void Start()
    {
        player = GameObject.Find("/Player");
        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
        scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
        locationAdjustment = GameObject.Find("MC.LocationAdjustment");

        if (goAtLevelBegin == true)
        {
            StartCoroutine(goPortal());
        }
    }

    public virtual void LateUpdate()
    {
        if (stage >= 1)
        {
            // From stage 1, the music source sits on the camera position after movement for the
            // frame is done.
            targetMusic.transform.position = camera1.transform.position;
        }
        
        if (stage == 2)
        {
            // Volume falls by 0.2 per second, so a full-volume source reaches silence in about 5
            // s. It stops once it is no longer above zero.
            if (targetMusic.audio.volume > 0)
                targetMusic.audio.volume = targetMusic.audio.volume - ((Time.deltaTime) / 5);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            // Turning off this collider keeps a second entry from starting the coroutine again.
            transform.gameObject.collider.enabled = false;
            StartCoroutine(goPortal());
        }
    }
    
    public virtual System.Collections.IEnumerator goPortal()
    {
        pauseMenu.SetPlayerIsInCutscene(true, RealtimeUpdateMode.VeryConservative, this);
        
        // Fall death is held off from here until ReenableDeathByFalling at the end, covering the
        // teleport.
        player.GetComponent<LPThirdPersonController>().PreventDeathByFall();
        
        FadeInOrOut.FadeAndLoadLevel(false, Color.white, 1.0f, 0.0f);
        
        // One second matches the fade-out length, so the changes below happen behind a white
        // screen.
        yield return new WaitForSeconds(1);
        
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;

        player.animation.CrossFade("AstronautFallingLoop");

        stage = 1;

        CharacterController controller = (CharacterController)player.gameObject.GetComponent(typeof(CharacterController));
        controller.SimpleMove(Vector3.zero); /// update the character controller with a zero motion - so it does not move at all, just to update character flags such as "is grounded"
        yield return null;

        // Input and every motion field are cleared, and characterDamage is turned off. The player
        // then arrives at the waypoint with no speed, slide or air velocity left over.
        LPInputManager.ResetInputAxes();
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveSpeed = 0;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).verticalSpeed = 0.0f;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).inAirVelocity = Vector3.zero;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).isSliding = false;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).slideTimeout = 0.0f;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController)._characterState = CharacterState.Idle;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkOnly = false;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).stumbleBackwards = false;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).walkTimeStart = Time.time;
        
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).targetSpeed = 0;  
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).movement = Vector3.zero;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).collisionFlags = controller.Move(Vector3.zero);
        (player.GetComponent("characterDamage") as characterDamage).enabled = false;
        
        yield return null;

        // The teleport runs a frame after the reset, so the cleared state is in effect before the
        // move.
        if (moveToStart == true)
        {
            player.transform.position = playerWaypoint.transform.position;
        }
        
        stage = 2;
        
        yield return null;
        
        // Faces the player along yaw 180 before the six-second hold.
        player.transform.rotation = Quaternion.Euler(0, 180, 0);
        
        yield return new WaitForSeconds(6);

        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = false;
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).moveDirection = player.transform.TransformDirection(Vector3.forward);
        (player.GetComponent("characterDamage") as characterDamage).enabled = true;
        
        // The 3 s fade-in and the matching 3 s wait keep the cutscene flag on until the screen is
        // clear.
        FadeInOrOut.FadeAndLoadLevel(true, Color.white, 3.0f, 0.0f);
        
        yield return new WaitForSeconds(3);
        
        pauseMenu.SetPlayerIsInCutscene(false, this);
        
        player.GetComponent<LPThirdPersonController>().ReenableDeathByFalling();

        yield return new WaitForSeconds(7);
    }
    
    public virtual void Main()
    {
    }
}
