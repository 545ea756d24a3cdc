/*
 * Renders a live reflection cubemap from this object's position and feeds it to the _Cube slot of
 * its renderer's shared material. Each LateUpdate renders either all six faces or, in the
 * conservative modes off desktop, one face in turn, counted by numRelectionUpdates.
 * ReflectionUpdatesAreUnnecessary decides when to skip, based on the mode, the frames since the
 * last render, how far the object has moved and the angle between the master camera and this
 * object. The camera and render texture are created lazily and destroyed on disable. A static
 * shared instance lets static calls reach the last component to wake.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class realTimeReflections : MonoBehaviour
{
    /// <summary>
    /// Edge length in pixels of each cubemap face. A change takes effect only when the render
    /// texture is next created.
    /// </summary>
    public int cubemapSize = 128;
    Camera cam;
    RenderTexture rtex;
    public LayerMask customCullingMask;
    public bool pauseCubemapUpdates = false;
    [NonSerialized]
    public static RealtimeUpdateMode realtimeUpdateMode = RealtimeUpdateMode.VeryConservative;
    [NonSerialized]
    static RealtimeUpdateMode defaultRealtimeUpdateMode = RealtimeUpdateMode.VeryConservative;
    /// <summary>
    /// 0 lets LateUpdate run every frame; a value N runs it only on frames whose count divides by
    /// N.
    /// </summary>
    int skipUpdateModuloValue = 0;
    GameObject masterCam;
    /// <summary>
    /// Bits 0 to 5 select the six cube faces, so 63 renders all of them.
    /// </summary>
    const int updateMaskWhenMoving = 63;
    const int minimumFrameDeltaForFullUpdate = 15;

    /// <summary>
    /// About 0.0345 s; a smoothed frame time above this counts as running below 30 fps.
    /// </summary>
    const float deltaFrameTimeFor30fps = 1f/29f;
    bool logReflectionUpdates = false;
    int lastCubemapUpdateFrameCount = 0;
    /// <summary>
    /// Time.time until which the skip checks are bypassed.
    /// </summary>
    float forceMinimalUpdateToTime;

    [NonSerialized]
    static realTimeReflections sharedInstance;

    public virtual void Awake()
    {
        if (sharedInstance != null)
            Debug.LogWarning("Duplicate realTimeReflections found!");
        // The last instance to wake becomes the one that static calls reach.
        sharedInstance = this;
    }

    int numRelectionUpdates = 0;
    float lastReflectionUpdateTime = 0;
    const float minimumDistanceMoved = 0.04f;					// sqrMagnitude
    /// <summary>
    /// Position at the last render. It is compared with the current position against a squared
    /// threshold of 0.04, which is a distance of 0.2.
    /// </summary>
    Vector3 lastReflectionPosition;

    /// <summary>
    /// In degrees: relative angles strictly between 35 and 145 skip an update.
    /// </summary>
    const float mustBeAtLeastThisMuchToNotUpdate = 35f;

    public virtual void Start()
    {
        defaultRealtimeUpdateMode = RealtimeUpdateMode.VeryConservative;
        realtimeUpdateMode = RealtimeUpdateMode.VeryConservative;
        masterCam = GameObject.Find("MC.Camera");
        // Renders all six faces once so the cubemap is filled before the face-by-face updates
        // begin; the counter is left at 1.
        UpdateCubemap(updateMaskWhenMoving);
    }

    public static void  ForceTemporaryRealtimeMinimalUpdate()
    {
        ForceTemporaryRealtimeMinimalUpdateForDuration(2);
    }

    public static void ForceTemporaryRealtimeMinimalUpdateForDuration(float duration)
    {
        // Needs an awakened instance, because sharedInstance is dereferenced. The parameterless
        // call gives 2 seconds.
        sharedInstance.forceMinimalUpdateToTime = Time.time + duration;
    }

    public static RealtimeUpdateMode DefaultRealtimeUpdateMode()
    {
        return defaultRealtimeUpdateMode;
    }

    float lastTimeValueFellBelow30fps;

    bool ReflectionUpdatesAreUnnecessary()
    {

        // Returning false means render. On desktop, and in both realtime modes, updates are never
        // skipped.
        if (LPCoreServices.IsTargetDesktop()) {
            return false;
        }
        if (realtimeUpdateMode == RealtimeUpdateMode.RealtimeMinimal || realtimeUpdateMode == RealtimeUpdateMode.RealtimeFull) {
            return false;
        }
        // Counts between checkpoints always render their face, so a started round of six faces
        // always completes.
        if (numRelectionUpdates == 0 || (numRelectionUpdates % 6) != 0) { // we only consider doing anything about every six frames
            return false;
        }
        if (forceMinimalUpdateToTime > Time.time) {
            return false;
        }

        // since the camera moves a fair amount, we do a full update if it's been at least fifteen frames since the last full update.
        if (Time.frameCount - lastCubemapUpdateFrameCount >= minimumFrameDeltaForFullUpdate) {
            // Stale case: rounding the count down to a multiple of six and subtracting one makes
            // this frame render face 5. A count of 12 becomes 11, face 11 % 6 = 5 is drawn, and
            // UpdateCubemap brings the count back to 12, so the next frame reaches this checkpoint
            // again.
            numRelectionUpdates -= numRelectionUpdates % 6;
            numRelectionUpdates--;
            return false;
        }

        // if we've barely moved since the last reflection update, skip it
        if (Vector3.SqrMagnitude(transform.position - lastReflectionPosition) < minimumDistanceMoved) {
            return true;
        }

        if (masterCam != null) {
            float relativeAngle = CurrentRelativeAngleBetweenCamAndPlayer();
            // Skips when the relative angle lies between 35 and 145 degrees. For example 90 skips,
            // while 20 or 270 render. A NaN angle, from a forward vector pointing straight up or
            // down, also skips, because both comparisons are false.
            if (!(relativeAngle <= mustBeAtLeastThisMuchToNotUpdate || relativeAngle >= 180 - mustBeAtLeastThisMuchToNotUpdate)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// LateUpdate runs after the Update calls of other objects, so the cubemap is drawn from this
    /// frame's final position.
    /// </summary>
    public virtual void LateUpdate()
    {
        // The modulo gate comes first, so a frame it rejects also misses the 30 fps bookkeeping
        // below.
        if ((skipUpdateModuloValue > 0) && (Time.frameCount % skipUpdateModuloValue) != 0) {
            return;
        }

        if (!(Time.smoothDeltaTime <= deltaFrameTimeFor30fps)) {
            // Records when the smoothed frame time last went over the 30 fps budget.
            lastTimeValueFellBelow30fps = Time.time;
        }
        if (ReflectionUpdatesAreUnnecessary()) {
            return;
        }


        // On desktop, all faces are rendered on every allowed frame, whatever the mode.
        if (realtimeUpdateMode == RealtimeUpdateMode.RealtimeFull || LPCoreServices.IsTargetDesktop()) {
            RenderAllFaces();
        } else {
            RenderOnlyNextFace();
        }
    }


    public virtual void RenderOnlyNextFace()
    {
        // The count picks the face: a count of 8 gives face 2 and mask 1 << 2 = 4. UpdateCubemap
        // then increments the count, so consecutive calls step through faces 0 to 5.
        int faceNumber = (numRelectionUpdates % 6);
        int faceMask = 1 << (faceNumber & 0x1F);
        UpdateCubemap(faceMask);
    }

    public virtual void RenderAllFaces()
    {
        UpdateCubemap(updateMaskWhenMoving);
    }

    public virtual void UpdateCubemap(int faceMask)
    {
        // A skipped call leaves every counter and the saved position untouched, so the face
        // rotation resumes where it stopped.
        if ((pauseCubemapUpdates == true) || (Time.timeScale == 0) || pauseMenu.IsShowingMenu()) {
            return;
        }


        // These values feed the skip checks in ReflectionUpdatesAreUnnecessary.
        lastCubemapUpdateFrameCount = Time.frameCount;
        numRelectionUpdates++;
        lastReflectionUpdateTime = Time.time;
        lastReflectionPosition = transform.position;
        Log("Reflection Update: " + numRelectionUpdates + " mask: " + faceMask);
        // Uses Unity's null test, so a camera destroyed in OnDisable or by the debug resize is
        // rebuilt here.
        if (!cam) {
            Log("Creating Cam");
            GameObject go = new GameObject("CubemapCamera", typeof(Camera));
            // Hidden in the hierarchy and not saved with the scene.
            go.hideFlags = HideFlags.HideAndDontSave;
            go.transform.position = transform.position;
            go.transform.rotation = Quaternion.identity;
            cam = go.camera;
            // The far clip limits what appears in the reflection: 30 units on Xbox One, 100
            // elsewhere.
            cam.farClipPlane = LPCoreServices.IsTargetXboxOne() ? 30 : 100;
            cam.nearClipPlane = 0.1f;
            cam.cullingMask = customCullingMask;
            // Disabled so it never renders on its own; it draws only through RenderToCubemap.
            cam.enabled = false;
        }
        if (!rtex) {
            Log("Creating Render Texture");
            // Uses a 16-bit depth buffer, and the size comes from cubemapSize at the moment of
            // creation.
            rtex = new RenderTexture(cubemapSize, cubemapSize, 16);
            rtex.isCubemap = true;
            rtex.hideFlags = HideFlags.HideAndDontSave;
            // The texture is bound to the shared material only once, at creation, so every
            // renderer using that material shows this cubemap.
            renderer.sharedMaterial.SetTexture("_Cube", rtex);
        }
        cam.transform.position = transform.position;
        // Only the faces whose bits are set in faceMask are redrawn; the other faces keep their
        // last image.
        cam.RenderToCubemap(rtex, faceMask);
    }

    public virtual void Log(string logString)
    {
        if (logReflectionUpdates) {
            LPDebugOnScreenLog.AddLog("[Visor] " + logString, 1.0f);

        }
    }

    public virtual void OnDisable()
    {
        // UpdateCubemap rebuilds both the next time the component updates.
        DestroyImmediate(cam);
        DestroyImmediate(rtex);
    }

    public virtual void SetPauseCubeMapUpdates(bool toPause)
    {
        pauseCubemapUpdates = toPause;
    }

    public static void SetCameraToClearToSkybox()
    {
        // Affects only the current camera. A camera created later starts with the Camera defaults.
        if (sharedInstance != null && sharedInstance.cam != null) {
            sharedInstance.cam.clearFlags = CameraClearFlags.Skybox;
        }
    }

    public static void SetCameraToClearToBlack()
    {
        if (sharedInstance != null && sharedInstance.cam != null) {
            sharedInstance.cam.clearFlags = CameraClearFlags.SolidColor;
            sharedInstance.cam.backgroundColor = Color.black;
        }
    }

    public virtual float CurrentRelativeAngleBetweenCamAndPlayer()
    {
        // Headings of both forward vectors, projected onto the horizontal XZ plane.
        float angle1 = AngleInDegreesForVector(new Vector2(masterCam.transform.forward.x, masterCam.transform.forward.z));
        float angle2 = AngleInDegreesForVector(new Vector2(transform.forward.x, transform.forward.z));
        float retval = angle1 - angle2;
        // Wraps the difference into the range 0 to 360: headings of 100 and 300 give -200, which
        // becomes 160.
        if (retval < 0) retval += 360;
        return retval;
    }

    public virtual float AngleInDegreesBetweenVectors(Vector2 vec1, Vector2 vec2, bool clockwiseNegative)
    {
        // Heading of the vector from vec2 to vec1, between -90 and 270 and not wrapped. For vec1
        // (0,0) and vec2 (1,1) it gives 45 + 180 = 225.
        Vector2 VAB = vec1 - vec2;

        float angle = Mathf.Rad2Deg * Mathf.Atan(VAB.y / VAB.x);

        if (vec1.x <= vec2.x)
            angle += 180;

        return angle;
    }

    public virtual float AngleInDegreesForVector(Vector2 vec)
    {
        // Atan covers only -90 to 90, so vectors with a negative x get 180 added, and negative
        // results are wrapped upward: (-1,-1) gives 225 and (1,-1) gives 315. An x of 0 makes y/x
        // infinite, which gives 90 or 270.
        var angle = Mathf.Rad2Deg * Mathf.Atan(vec.y / vec.x);
        if (vec.x < 0) angle += 180;
        while (angle < 0) angle += 360;
        return angle;
    }

    public virtual void DoDebugTest(string testName)
    {
        if (testName == "Change Realtime Mode") {
            // Cycles VeryConservative, Conservative, RealtimeMinimal, RealtimeFull and back to the
            // start.
            if (realtimeUpdateMode == RealtimeUpdateMode.VeryConservative) {
                realtimeUpdateMode = RealtimeUpdateMode.Conservative;
            } else if (realtimeUpdateMode == RealtimeUpdateMode.Conservative) {
                realtimeUpdateMode = RealtimeUpdateMode.RealtimeMinimal;
            } else if (realtimeUpdateMode == RealtimeUpdateMode.RealtimeMinimal) {
                realtimeUpdateMode = RealtimeUpdateMode.RealtimeFull;
            } else if (realtimeUpdateMode == RealtimeUpdateMode.RealtimeFull) {
                realtimeUpdateMode = RealtimeUpdateMode.VeryConservative;
            }
            LPDebugOnScreenLog.AddLog("Visor - realtimeUpdateMode is now: " + realtimeUpdateMode);
        } else if (testName == "Pause") {
            pauseCubemapUpdates = !pauseCubemapUpdates;
            LPDebugOnScreenLog.AddLog("Visor - paused: " + pauseCubemapUpdates);

        } else if (testName.Contains("Far Clip")) {
            bool increase = testName.Contains("+");
            if (cam == null) {
                LPDebugOnScreenLog.AddWarningLog("Visor - cam is null");
            } else {
                cam.farClipPlane = increase == true ? cam.farClipPlane + 5 : cam.farClipPlane - 5;
                LPDebugOnScreenLog.AddLog("Visor - far clip is: " + cam.farClipPlane);
            }
        } else if (testName.Contains("Cubemap Size")) {
            bool increase = testName.Contains("+");
            if (increase) {
                // Doubling or halving takes effect only when the texture is rebuilt, which is why
                // both objects are destroyed below.
                cubemapSize *= 2;
            } else {
                cubemapSize /= 2;
            }
            // Destroyed and nulled so that UpdateCubemap recreates both at the new size and binds
            // the new texture to the material.
            if (cam != null) {
                Destroy(cam);
                cam = null;
            }
            if (rtex != null) {
                Destroy(rtex);
                rtex = null;
            }

            LPDebugOnScreenLog.AddLog("Visor - cubemapSize is: " + cubemapSize);

        } else if (testName == "Change Modulo") {
            // Cycles from 0 to 20, where 0 turns the frame gate off.
            skipUpdateModuloValue = (skipUpdateModuloValue + 1) % 21;
            LPDebugOnScreenLog.AddLog("Visor - skipUpdateModuloValue is: " + skipUpdateModuloValue);
        } else if (testName == "Switch Logging") {
            logReflectionUpdates = !logReflectionUpdates;
            LPDebugOnScreenLog.AddLog("Visor - logging enabled: " + logReflectionUpdates);
        } else {
            LPDebugOnScreenLog.AddLog("Visor - Unknown debug test: " + testName);
        }
    }

    public realTimeReflections()
    {
        // Serialized inspector values are applied after construction, so this value is only the
        // default.
        cubemapSize = 128;
    }
}
