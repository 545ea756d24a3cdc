/*
 * Sets how far the rig camera sits behind its rotation point each frame. The mouse wheel and a
 * three-step zoom button move MasterCamera.preferredDistance between LimitInner and LimitOuter.
 * Raycasts toward the four MasterCamera colliders pull the camera closer when geometry is in the
 * way, and the result is eased onto the scroller's local z, which holds the negated distance. The
 * playerDied and playerRespawned flags, set from outside, switch the target mesh between the
 * ragdoll and the astronaut and start or stop a slow death zoom-out.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MCScroll : MonoBehaviour
{
    public float Speed = 0.5f;
    public float LimitInner;
    /// <summary>
    /// This is the extra margin above LimitInner where wheel zoom-in and the closest button step
    /// stop.
    /// </summary>
    private float LimitInnerScroll = 3f;
    public float LimitOuter = 15f;
    public float CollisionBuffer = 5f;
    public float MeshHideDistance = 0.5f;
    public GameObject targetMesh;
    public ToggleDistance toggleDistance = new ToggleDistance();
    /// <summary>
    /// This is the zoom button step: at 3 the next press goes to the middle step, at 2 to the
    /// closest step, and at 1 back to LimitOuter.
    /// </summary>
    private int zoomPoint = 3;
    [HideInInspector]
    public GameObject cam;
    public bool playerDied;
    private bool deathZoom;
    public bool playerRespawned;
    public GameObject ragdollBodyMesh;
    [HideInInspector]
    public bool activateFPS;
    private float setDistance;
    private MasterCamera mc;
    private float origMinAngle;
    private float origMaxAngle;
    private float origAngle;
    private bool restrictingAngle;
    private bool moveClose;
    private float bufferDistance;
    public float scrollResetDelay = 1.5f;
    /// <summary>
    /// Holds the time of the last frame in which a collision shortened the distance; outward easing
    /// stays slow for scrollResetDelay after it.
    /// </summary>
    private float lastScroll;
    public virtual void Awake()
    {
        mc = GetComponent("MasterCamera") as MasterCamera;
        cam = GameObject.Find("MC.Camera");
    }

    public virtual void Update()
    {
        if (playerDied)
            if (characterDamage.isDead)
            {
                targetMesh = GameObject.Find(ragdollBodyMesh.name);
                deathZoom = true;
                // The death view starts at the smaller of last frame's collision distance and the
                // preferred distance, but never nearer than 5.
                setDistance = bufferDistance >= mc.preferredDistance ? mc.preferredDistance : bufferDistance;
                if (!(setDistance >= 5)) setDistance = 5;
                playerDied = false;
            }
            else playerDied = false;

        if (playerRespawned)
        {
            targetMesh = GameObject.Find("Player/AstronautMesh");
            deathZoom = false;
            setDistance = 10;
            mc.preferredDistance = 10;
            playerRespawned = false;
        }

        if (!deathZoom)
        {
            // Wheel up moves in by Speed only while the distance is at least LimitInnerScroll
            // above LimitInner; wheel down moves out until LimitOuter.
            if (!(Input.GetAxis("Mouse ScrollWheel") <= 0) && (mc.preferredDistance >= LimitInner + LimitInnerScroll))
                mc.preferredDistance = mc.preferredDistance - Speed;
            else if (!(Input.GetAxis("Mouse ScrollWheel") >= 0) && !(mc.preferredDistance >= LimitOuter))
                mc.preferredDistance = mc.preferredDistance + Speed;

            if (LPInputManager.GetButtonDown("Zoom"))
                if (zoomPoint == 3)
                {
                    // With the default limits of 0 and 15 this is 7.5.
                    mc.preferredDistance = (LimitOuter - LimitInner) * 0.5f;
                    zoomPoint--;
                }
                else if (zoomPoint == 2)
                {
                    mc.preferredDistance = LimitInner + LimitInnerScroll;
                    zoomPoint--;
                }
                else
                {
                    mc.preferredDistance = LimitOuter;
                    zoomPoint = 3;
                }

            if (!(mc.preferredDistance >= LimitInner)) mc.preferredDistance = LimitInner;
        }
        else if (deathZoom) mc.preferredDistance = mc.preferredDistance + 0.05f;

        var hit = false;
        float distance = default(float);
        Vector3 direction = default(Vector3);
        RaycastHit info = default(RaycastHit);
        // Resetting to the farthest allowed distance means only this frame's nearest hit can
        // shorten it.
        bufferDistance = LimitOuter;
        for (var x = 0; x < (mc.cameraColliders).Length; x++)
        {
            distance = Vector3.Distance(mc.rotationObject.transform.position, mc.cameraColliders[x].transform.position);
            direction = mc.cameraColliders[x].transform.position - mc.rotationObject.transform.position;
            Debug.DrawRay(mc.rotationObject.transform.position, direction, Color.red);
            // Casts from the rotation point toward each collider, up to LimitOuter, on the
            // camera's collision layers.
            if (Physics.Raycast(mc.rotationObject.transform.position, direction, out info, LimitOuter, mc.collisionLayerMask))
            {
                if (!(bufferDistance <= info.distance)) bufferDistance = info.distance;
                hit = true;
            }
        }

        // A collision takes over only when the obstacle is nearer than the preferred distance.
        if (hit == true && !(bufferDistance >= mc.preferredDistance))
        {
            setDistance = bufferDistance;
            lastScroll = Time.time;
        }
        else
        {
            setDistance = mc.preferredDistance;
        }

        if (!(setDistance >= LimitInner)) setDistance = LimitInner;
        if (activateFPS) setDistance = toggleDistance.FPSDistance;
        // A z above -setDistance means the camera is nearer than wanted and eases outward;
        // otherwise it jumps straight to the target, so pulling in is immediate.
        if (!(mc.scroller.transform.localPosition.z <= setDistance * -1))
        {
            if (!(Time.time <= lastScroll + scrollResetDelay))
            {
                // Lerps on the positive distance and then negates: at z -6, a target of 10 and dt
                // 0.016, 6 + 4 * 0.064 = 6.256, so z becomes -6.256.
                var lerpNum = Mathf.Lerp(Mathf.Abs(mc.scroller.transform.localPosition.z), setDistance,
                              4*Time.deltaTime) * -1;
                var pos = mc.scroller.transform.localPosition;
                pos.z = lerpNum;
                mc.scroller.transform.localPosition = pos;
            }
            else
            {
                // Within scrollResetDelay of a collision the rate drops to 0.2 per second, so the
                // camera creeps back out.
                var lerpNum = Mathf.Lerp(Mathf.Abs(mc.scroller.transform.localPosition.z), setDistance,
                              0.2f*Time.deltaTime) * -1;
                var pos = mc.scroller.transform.localPosition;
                pos.z = lerpNum;
                mc.scroller.transform.localPosition = pos;
            }
        }
        else
        {
            var zDist = setDistance * -1;
            var pos = mc.scroller.transform.localPosition;
            pos.z = zDist;
            mc.scroller.transform.localPosition = pos;
        }

        // When the camera is closer than MeshHideDistance the target mesh is deactivated; farther
        // out it is reactivated.
        if (!playerDied)
            if (!(mc.scroller.transform.localPosition.z <= MeshHideDistance * -1))
            {
                LPUnityUtilities.SetGameObjectActive(targetMesh, false);
                return;
            }

        if (!playerDied) LPUnityUtilities.SetGameObjectActive(targetMesh, true);
    }
}
