/*
 * Drives a third-person camera rig of nested objects found by name. The root follows the player,
 * MC.RotationPoint takes yaw and pitch from mouse, stick or movement input, MC.Scroller holds the
 * distance that MCScroll manages, and MC.Camera renders. Update also applies per-frame render
 * settings (heat-haze plane, SSAO component, vsync). It moves the rig to the ragdoll when
 * externally set flags report death, moves it back on respawn, and toggles a restricted robot-arm
 * view. The small serializable classes group inspector settings that the camera reads.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CameraColliders
{
    public GameObject castUpLocation;
    public GameObject castDownLocation;
    public GameObject castLeftLocation;
    public GameObject castRightLocation;
}
[Serializable]
public class Smooth
{
    /// <summary>
    /// This is the lerp rate toward the player: at 15 and dt 0.02, the root covers 30% of the gap
    /// each frame.
    /// </summary>
    public float Location = 15;
    /// <summary>
    /// Degrees of yaw per frame at full horizontal input in the movement-driven modes.
    /// </summary>
    public float Rotation = 15;
}
[Serializable]
public class MouseHorizontal
{
    public float sensitivity = 15;
    /// <summary>
    /// Yaw limits used by AngleClamp; the robot-arm view narrows them to a 40-degree window and
    /// afterward resets them to -360 and 360.
    /// </summary>
    public float minimum = -360;
    public float maximum = 360;
}
[Serializable]
public class MouseVertical
{
    public float sensitivity = 15;
    /// <summary>
    /// Pitch limits; death raises the minimum, and respawn restores -60 and 60.
    /// </summary>
    public float minimum = -60;
    public float maximum = 60;
}

[Serializable]
public class Buttons
{
    /// <summary>
    /// Input button that enables free look in FollowWButtonLook mode.
    /// </summary>
    public string ButtonLook = "Fire1";
}
[Serializable]
public class ToggleDistance
{
    /// <summary>
    /// Distance that MCScroll forces while its activateFPS is set.
    /// </summary>
    public float FPSDistance;
}

[Serializable]
public class MasterCamera : MonoBehaviour
{
    public GameObject player;
    public GameObject playerMesh;
    [HideInInspector]
    public GameObject locationAdjustment;
    [HideInInspector]
    public GameObject scroller;
    [HideInInspector]
    public GameObject cam;
    [HideInInspector]
    public GameObject rotationObject;
    [HideInInspector]
    public GameObject straferObject;
    /// <summary>
    /// The four rig points that MCScroll raycasts toward to detect obstacles between the rotation
    /// point and the camera.
    /// </summary>
    [HideInInspector]
    public GameObject[] cameraColliders;
    [HideInInspector]
    public CameraColliders camColliders = new CameraColliders();
    private GameObject masterC;
    private GameObject heatHazePlane;
    [NonSerialized]
    public static bool heatHaze = false;
    [NonSerialized]
    public static float xJoystickSensitivityFrameRate = 50;
    [NonSerialized]
    public static float yJoystickSensitivityFrameRate = 80;
    /// <summary>
    /// Set from outside; Update consumes each flag once and clears it.
    /// </summary>
    public bool playerDied;
    public bool playerRespawned;
    /// <summary>
    /// True between death and respawn; it stops input yaw and pitch and makes the camera look at
    /// the ragdoll.
    /// </summary>
    private bool playerIsDead;
    public GameObject ragdollBody;
    [HideInInspector]
    public bool toggleArm;
    /// <summary>
    /// Whether the arm view is active; each handled toggleArm request flips it.
    /// </summary>
    private bool robotArm;
    public float fpsSensitivity = 2;
    private bool doShake;
    private float shakeAmountX;
    private float shakeAmountY;
    private float shakeAmountZ;
    private float origMouseHorizSpeed;
    private float origMouseVertSpeed;
    private float origMouseVerticalRange;
    public LayerMask collisionLayerMask;
    public CameraRotation cameraRotationMode = CameraRotation.Follow;
    public Buttons buttons = new Buttons();
    public Smooth smooth = new Smooth();
    public MouseHorizontal mouseHorizontal = new MouseHorizontal();
    public MouseVertical mouseVertical = new MouseVertical();
    /// <summary>
    /// The wanted camera distance, changed by MCScroll's wheel and zoom input.
    /// </summary>
    public float preferredDistance = 5f;
    /// <summary>
    /// Roll written back after yaw rotations; it is stored as an int, so fractions are dropped.
    /// </summary>
    private int localRotationZ;
    [HideInInspector]
    public float vRotation;
    [HideInInspector]
    public float hRotation;
    [HideInInspector]
    public float vjRotation;
    [HideInInspector]
    public float hjRotation;
    /// <summary>
    /// Yaw target for AdjustHorizontal, kept in step with the rotation point when auto-centering.
    /// </summary>
    private float totalRotation;
    private float lasthjR;
    private float lasthR;
    /// <summary>
    /// Set from outside; while it is true, the pitch is fixed at 45 degrees.
    /// </summary>
    [HideInInspector]
    public bool inCorner;
    private bool cameraCollisionCheck;
    private bool activateFPS;
    private Vector3 origLocationPoint;
    private float prevJoy;
    private float prevMouse;
    private bool autoRotating;
    private float rOffset;
    private float h;
    private float lastLook;
    private bool didLogSSAOWarning;
    public virtual void Awake()
    {
        // Each rig part is looked up by name or path; a part that is not found leaves its field
        // null.
        masterC = GameObject.Find("/triggers/masterController");
        heatHazePlane = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera/heatHaze/heatPlane");
        straferObject = GameObject.Find("MC.StraferPoint");
        locationAdjustment = GameObject.Find("MC.LocationAdjustment");
        scroller = GameObject.Find("MC.Scroller");
        cam = GameObject.Find("MC.Camera");
        rotationObject = GameObject.Find("MC.RotationPoint");
        cameraColliders = new GameObject[4];
        cameraColliders[0] = GameObject.Find("MC.Collider0");
        cameraColliders[1] = GameObject.Find("MC.Collider1");
        cameraColliders[2] = GameObject.Find("MC.Collider2");
        cameraColliders[3] = GameObject.Find("MC.Collider3");
        // Both input accumulators start from the rotation point's current world angles.
        vRotation = rotationObject.transform.eulerAngles.x;
        hRotation = rotationObject.transform.eulerAngles.y;
        vjRotation = rotationObject.transform.eulerAngles.x;
        hjRotation = rotationObject.transform.eulerAngles.y;
        // The rig starts at the middle of the pitch range, which is 0 for the default -60 to 60.
        var midPitch = (mouseVertical.minimum + mouseVertical.maximum) / 2;
        var rot = rotationObject.transform.localEulerAngles;
        rot.x = midPitch;
        rotationObject.transform.localEulerAngles = rot;
        // Remembered so Update can restore the rig height when it drops below 1 or after respawn.
        origLocationPoint = locationAdjustment.transform.localPosition;
    }

    public virtual void Start()
    {
        Screen.lockCursor = true;
    }

    public virtual void ResetRotationToPlayer()
    {
        // Aligns the rig with the player's facing and zeroes both pitch accumulators and their
        // history, so AdjustVertical sees no change as new input. It also sets the yaw target, so
        // the next mouse turn continues from the player's heading.
        if (player != null)
        {
            totalRotation = player.transform.rotation.eulerAngles.y;
            vjRotation = 0;
            vRotation = 0;
            prevJoy = 0;
            prevMouse = 0;
            rotationObject.transform.rotation = player.transform.rotation;
        }
    }

    public virtual void Update()
    {
        Vector3 camAngles = default(Vector3);
        if (heatHazePlane == null)
        {
            if (heatHaze) LPDebug.LogWarning("heatHazePlane disabled, heatHaze is true");
        }
        else if (heatHaze) heatHazePlane.renderer.enabled = true;
        else heatHazePlane.renderer.enabled = false;
        //update depth textures according to SSAO settings
        MonoBehaviour ssaoEffect = cam.GetComponent<SSAOEffectDepthCutoff>();
        // Prefers the depth-cutoff SSAO component and falls back to the plain one.
        if (ssaoEffect == null) ssaoEffect = cam.GetComponent<SSAOEffect>();
        if (LPEffectsAndPerformanceController.SSAOEffectDepthCutoffShouldBeEnabled())
        {
            if (ssaoEffect != null) ssaoEffect.enabled = true;
        }
        else
        {
            if (ssaoEffect != null) ssaoEffect.enabled = false;
            // With SSAO off, the camera still renders a depth texture.
            cam.camera.depthTextureMode = DepthTextureMode.Depth;
        }

        // Vsync is off while paused (timeScale 0); Xbox One waits two vertical blanks per frame,
        // and other targets wait one.
        if (LPEffectsAndPerformanceController.VsyncShouldBeEnabled() && !(Time.timeScale <= 0))
            QualitySettings.vSyncCount = !LPCoreServices.IsTargetXboxOne() ? 1 : 2;
        else
            QualitySettings.vSyncCount = 0;

        // Any local height below 1 snaps the rig back to the stored point.
        if (!(locationAdjustment.transform.localPosition.y >= 1))
            locationAdjustment.transform.localPosition = origLocationPoint;

        // The death flag takes effect only if characterDamage reports the player dead; otherwise
        // it is dropped.
        if (playerDied)
            if (characterDamage.isDead)
            {
                player = ragdollBody;
                // The lower pitch bound starts at the current mouse pitch, at least 0, and
                // AdjustVertical then raises it over time.
                mouseVertical.minimum = vRotation;
                if (!(mouseVertical.minimum >= 0)) mouseVertical.minimum = 0;
                // Stored before the 2-unit lift so that respawn restores the height from before
                // death.
                origLocationPoint = locationAdjustment.transform.localPosition;
                var raisedY = locationAdjustment.transform.localPosition.y + 2f;
                var loc = locationAdjustment.transform.localPosition;
                loc.y = raisedY;
                locationAdjustment.transform.localPosition = loc;
                // camAngles is a local variable, so the respawn branch below sees these angles
                // only when both flags are handled in the same call; otherwise it writes zero
                // angles.
                camAngles = cam.transform.localEulerAngles;
                playerDied = false;
                playerIsDead = true;
            }
            else
            {
                playerDied = false;
                playerIsDead = false;
            }

        if (playerRespawned)
        {
            player = characterDamage.PlayerSharedGameObject();
            cam.transform.localEulerAngles = camAngles;
            mouseVertical.minimum = -60;
            mouseVertical.maximum = 60;
            locationAdjustment.transform.localPosition = origLocationPoint;
            playerRespawned = false;
            playerIsDead = false;
        }

        // While the player is alive, the rig root eases toward the player; while dead, the root
        // stays put and the camera turns to track the ragdoll.
        if (!playerIsDead)
            transform.position = Vector3.Lerp(transform.position, player.transform.position, Time.deltaTime * smooth.Location);
        else
            cam.transform.LookAt(player.transform.position);

        float horizontalInput;
        var state = cameraRotationMode;
        // Follow resets pitch to mid-range, turns yaw with the horizontal movement axis and forces
        // roll to localRotationZ; AdjustVertical then sets pitch from mouse and stick.
        if (state == CameraRotation.Follow)
        {
            horizontalInput = LPInputManager.GetAxisRaw("Horizontal");
            var midPitch = (mouseVertical.minimum + mouseVertical.maximum) / 2;
            var rot = rotationObject.transform.localEulerAngles;
            rot.x = midPitch;
            rotationObject.transform.localEulerAngles = rot;
            // The z argument applies vRotation as roll, which the next lines overwrite with
            // localRotationZ.
            rotationObject.transform.Rotate(0, horizontalInput * smooth.Rotation, vRotation);
            var rotation = rotationObject.transform.localEulerAngles;
            rotation.z = localRotationZ;
            rotationObject.transform.localEulerAngles = rotation;
            AdjustVertical();
        }
        else if (state == CameraRotation.MouseHorizontalAndVertical)
        {
            AdjustVertical();
            AdjustHorizontal();
        }
        else if (state == CameraRotation.MouseHorizontal)
        {
            AdjustHorizontal();
        }
        else if (state == CameraRotation.MouseVertical)
        {
            AdjustVertical();
        }
        else if (state == CameraRotation.FollowWButtonLook)
        {
            // With the look button held, mouse and stick control both axes; when it is released,
            // this behaves like Follow but without mouse pitch.
            if (LPInputManager.GetButton(buttons.ButtonLook))
            {
                AdjustHorizontal();
                AdjustVertical();
            }
            else
            {
                var midPitch = (mouseVertical.minimum + mouseVertical.maximum) / 2;
                var rot = rotationObject.transform.localEulerAngles;
                rot.x = midPitch;
                rotationObject.transform.localEulerAngles = rot;
                horizontalInput = LPInputManager.GetAxis("Horizontal");
                rotationObject.transform.Rotate(0, horizontalInput * smooth.Rotation, 0);
                rot = rotationObject.transform.localEulerAngles;
                rot.z = localRotationZ;
                rotationObject.transform.localEulerAngles = rot;
            }
        }

        // toggleArm stays pending until the inventory has a usable arm; it is then applied once
        // and cleared.
        if (toggleArm && inventory.hasArm && inventory.canUseArm)
        {
            if (robotArm == false)
            {
                // Entering the arm view lowers the rig by 0.6 units and turns the root to yaw 180.
                var armY = locationAdjustment.transform.position.y - 0.6f;
                var pos = locationAdjustment.transform.position;
                pos.y = armY;
                locationAdjustment.transform.position = pos;
                var yAngle = 180;
                var eulerAngles = transform.eulerAngles;
                eulerAngles.y = yAngle;
                transform.eulerAngles = eulerAngles;
                // Yaw is confined to player yaw +160 to +200; for example, player yaw 250 gives
                // 410 to 450, which wraps to 50 to 90.
                mouseHorizontal.minimum = player.transform.eulerAngles.y + 160;
                mouseHorizontal.maximum = player.transform.eulerAngles.y + 200;
                // The previous upper pitch bound and both sensitivities are saved so that leaving
                // the arm view can restore them.
                origMouseVerticalRange = mouseVertical.maximum;
                mouseVertical.maximum = 40;
                if (mouseHorizontal.maximum > 360)
                {
                    mouseHorizontal.maximum = mouseHorizontal.maximum - 360;
                    mouseHorizontal.minimum = mouseHorizontal.maximum - 40;
                }

                origMouseHorizSpeed = mouseHorizontal.sensitivity;
                origMouseVertSpeed = mouseVertical.sensitivity;
                mouseHorizontal.sensitivity = fpsSensitivity;
                mouseVertical.sensitivity = fpsSensitivity;
                robotArm = true;
            }
            else
            {
                var armY = locationAdjustment.transform.position.y + 0.6f;
                var pos = locationAdjustment.transform.position;
                pos.y = armY;
                locationAdjustment.transform.position = pos;
                // The yaw limits return to the full -360 to 360 range rather than to saved values.
                mouseHorizontal.minimum = -360;
                mouseHorizontal.maximum = 360;
                mouseVertical.maximum = origMouseVerticalRange;
                mouseHorizontal.sensitivity = origMouseHorizSpeed;
                mouseVertical.sensitivity = origMouseVertSpeed;
                robotArm = false;
            }

            toggleArm = false;
        }
    }

    /// <summary>
    /// Mouse or right-stick input sets yaw directly from the clamped totalRotation. With neither,
    /// and with the player moving faster than 0.3 and auto-center enabled, yaw follows the movement
    /// axis as in Follow mode. Nothing changes while the player is dead.
    /// </summary>
    public virtual void AdjustHorizontal()
    {
        if (!playerIsDead)
        {
            float num, roundNum, degrees;
            Vector3 val;
            if (LPInputManager.GetAxis("Right Horizontal") != 0 || Input.GetAxis("Mouse X") != 0)
            {
                // Stick input is scaled by the frame-rate factor; the mouse input below is not,
                // since mouse axes already report per-frame movement.
                num = xJoystickSensitivityFrameRate * Time.deltaTime;
                totalRotation = totalRotation + LPInputManager.GetAxis("Right Horizontal") *
                                mouseHorizontal.sensitivity * num;
                totalRotation = totalRotation + Input.GetAxis("Mouse X") * mouseHorizontal.sensitivity;
                totalRotation = AngleClamp(totalRotation, mouseHorizontal.minimum, mouseHorizontal.maximum);
                degrees = totalRotation;
                val = rotationObject.transform.localEulerAngles;
                val.y = degrees;
                rotationObject.transform.localEulerAngles = val;
            }
            else if (!(LPThirdPersonController.curSpeed <= 0.3f) && userPrefs.camAutoCenter)
            {
                h = LPInputManager.GetAxis("Horizontal");
                rotationObject.transform.Rotate(0, h * smooth.Rotation,
                    rotationObject.transform.localEulerAngles.x);
                roundNum = localRotationZ;
                val = rotationObject.transform.localEulerAngles;
                val.z = roundNum;
                rotationObject.transform.localEulerAngles = val;
                // Keeps the yaw target in step, so the next mouse or stick turn starts from the
                // auto-centered heading.
                totalRotation = rotationObject.transform.localEulerAngles.y;
            }
        }
    }

    /// <summary>
    /// While alive, mouse and stick each accumulate pitch clamped to the vertical range, and the
    /// applied pitch is their sum unless inCorner pins it at 45. While dead, the lower bound rises
    /// 10 degrees per second up to 60, and the mouse pitch is clamped up with it.
    /// </summary>
    public virtual void AdjustVertical()
    {
        float num;
        int deg;
        Vector3 val;
        float degree;
        float pitch;
        Vector3 r;
        if (!playerIsDead)
        {
            num = yJoystickSensitivityFrameRate * Time.deltaTime;
            // The stick pitch step is 0.5 * sensitivity * 80 * dt, about 9.6 degrees per frame at
            // full stick with sensitivity 15 and dt 0.016; invertY flips the sign.
            if (userPrefs.invertY)
                vjRotation = vjRotation - LPInputManager.GetAxis("Right Vertical") * (mouseVertical.sensitivity * num * 0.5f);
            else
                vjRotation = vjRotation - LPInputManager.GetAxis("Right Vertical") * (mouseVertical.sensitivity * num * -0.5f);

            if (userPrefs.invertY) vRotation = vRotation - Input.GetAxis("Mouse Y") * mouseVertical.sensitivity * -1;
            else vRotation = vRotation - Input.GetAxis("Mouse Y") * mouseVertical.sensitivity;

            vjRotation = AngleClamp(vjRotation, mouseVertical.minimum, mouseVertical.maximum);
            vRotation = AngleClamp(vRotation, mouseVertical.minimum, mouseVertical.maximum);
            // When one source changes, the other's accumulation is zeroed, so switching devices
            // doesn't stack the two pitches.
            if (vjRotation != prevJoy) vRotation = 0;
            if (vRotation != prevMouse) vjRotation = 0;

            // History for the next frame's change detection.
            prevJoy = vjRotation;
            prevMouse = vRotation;

            if (inCorner && !playerIsDead)
            {
                deg = 45;
                val = rotationObject.transform.localEulerAngles;
                val.x = deg;
                rotationObject.transform.localEulerAngles = val;
            }
            else
            {
                pitch = vRotation + vjRotation;
                r = rotationObject.transform.localEulerAngles;
                r.x = pitch;
                rotationObject.transform.localEulerAngles = r;
            }
        }
        else
        {
            if (!(mouseVertical.minimum >= 60)) mouseVertical.minimum = mouseVertical.minimum + 10 * Time.deltaTime;

            vRotation = AngleClamp(vRotation, mouseVertical.minimum, mouseVertical.maximum);
            degree = vRotation;
            val = rotationObject.transform.localEulerAngles;
            val.x = degree;
            rotationObject.transform.localEulerAngles = val;
        }
    }

    /// <summary>
    /// Wraps once by 360 if the angle is outside -360 to 360, then clamps. For example, 370 becomes
    /// 10 and stays 10 within -60 to 60, while -400 becomes -40.
    /// </summary>
    public virtual float AngleClamp(float rotation, float min, float max)
    {
        if (!(rotation >= -360)) rotation += 360;
        if (!(rotation <= 360)) rotation -= 360;
        rotation = Mathf.Clamp(rotation, min, max);
        return rotation;
    }

    public virtual bool TestLOS(LayerMask LOSLayer)
    {
        // Does a line of sight check from the camera to the rotation point
        var direction = rotationObject.transform.position - cam.transform.position;
        // Returns true when something on LOSLayer lies between the camera and the rotation point.
        var checkLOS = Physics.Raycast(cam.transform.position, direction, direction.magnitude, LOSLayer) ? 1 : 0;
        return checkLOS != 0;
    }

    public virtual int GetLocalRotationZ()
    {
        return localRotationZ;
    }

    public virtual void SetLocalRotationZ(float rotation)
    {
        // The cast truncates toward zero: 12.7 stores 12, and -3.9 stores -3.
        localRotationZ = (int) rotation;
    }
}
