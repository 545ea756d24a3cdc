/*
 * Plays the end-of-game credits and a closing shot, then loads the "startOver" level. goCredits is
 * a timed coroutine that starts either at level begin or when the object named "Player" enters
 * this trigger. It records completion, fades out, freezes the player and stops the rig scripts,
 * then shows the scrolling credits label. Afterwards it swaps fog, skybox, sun lights and ambient
 * light, and fades in on a camera shot. Update performs the continuous motion the coroutine
 * switches on through scrollCredits and stage. From the start of the coroutine, the waits add up
 * to about 148 s before the level loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class endCredits : MonoBehaviour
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
    /// Set only by goCredits. At 1 or above, Update lowers the camera and keeps it aimed at
    /// cameraWaypoint2; at exactly 2, Update also spins the dish.
    /// </summary>
    private float stage = 0;
    private bool endingNow;
    
    private Transform lookTarget;
    
    private bool scrollCredits;
    
    public GameObject creditsLabel;
    public GameObject blackBox;
    public GameObject tween;
    public GameObject satDish;
    
    /// <summary>
    /// These stay null when the named sun objects are absent, and goCredits skips their color and
    /// intensity changes in that case.
    /// </summary>
    private Light priSun;
    private Light secSun;
    
    public Material newSky;
    
    public Color priSunColor;
    public Color secSunColor;
    public float fogDensity;
    public Color fogColor;
    public float priSunIntensity = 0.5f;
    public float secSunIntensity = 0.2f;
    public Color ambientLight;
    
    public virtual void Start()
    {
        player = GameObject.Find("/Player");
        mcCamera = GameObject.Find("/MasterCameraRig");
        camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
        rotationObject = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
        scroller = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller");
        locationAdjustment = GameObject.Find("MC.LocationAdjustment");
        
        if (GameObject.Find("/SunPrimaryDay"))
        priSun = GameObject.Find("/SunPrimaryDay").light;
        
        if (GameObject.Find("/SunSecondaryDay"))
        secSun = GameObject.Find("/SunSecondaryDay").light;
        
        if (goAtLevelBegin == true)
        {
            StartCoroutine(goCredits());
        }
    }

    public virtual void Update()
    {
        if (scrollCredits == true)
        {
            // Raises the label 0.26 units per second; over the 117 s the credits are shown, that
            // is about 30.4 units.
            creditsLabel.transform.position = new Vector3(creditsLabel.transform.position.x, creditsLabel.transform.position.y + (0.26f * Time.deltaTime), creditsLabel.transform.position.z);
        }
        
        if (stage >= 1)
        {
            mcCamera.transform.position = new Vector3(mcCamera.transform.position.x, (mcCamera.transform.position.y - (1 * Time.deltaTime)), mcCamera.transform.position.z);
            mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
        }
        
        if (stage == 2)
        {
            // Turns the dish 5 degrees per second about its local z axis.
            satDish.transform.Rotate((new Vector3(0, 0, 5)) * Time.deltaTime);
        }
    }
        
    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            // Disabling the collider keeps a second entry from starting another copy of the
            // coroutine.
            transform.gameObject.collider.enabled = false;
            StartCoroutine(goCredits());
        }
    }

    public virtual System.Collections.IEnumerator goCredits()
    {
        logTracker.PlayerCompletedGame();
        
        audio.Play();
        
        showHidePDA.disablePDA = true;
        
        // The 9 s wait and then the 6.5 s after the 3 s white fade-out let the fade finish before
        // the view is rearranged behind it.
        yield return new WaitForSeconds(9);

        FadeInOrOut.FadeAndLoadLevel(false, Color.white, 3.0f, 0.0f);

        yield return new WaitForSeconds(6.5f);

#pragma warning disable 3014
        (player.GetComponent("LPThirdPersonController") as LPThirdPersonController).Frozen = true;
        (mcCamera.GetComponent("MasterCamera") as MasterCamera).enabled = false;
        (mcCamera.GetComponent("MCScroll") as MCScroll).enabled = false;
#pragma warning restore 3014

        // Zeroing the rotation point's rotation and the scroller's local z puts the camera in a
        // fixed, centred pose for the credits, since the rig scripts that would move it are now
        // off.
        rotationObject.transform.localRotation = Quaternion.Euler(Vector3.zero);

        var scrollerPosition = scroller.transform.localPosition;

        scrollerPosition.z = 0;
        
        scroller.transform.localPosition = scrollerPosition;

        LPUnityUtilities.SetGameObjectActive(blackBox, true);
        LPUnityUtilities.SetGameObjectActive(creditsLabel, true);
        
        scrollCredits = true;

        // Both branches fill the same label from the "endCredits" language table; the key differs
        // by target platform.
        if(LPCoreServices.IsTargetXboxOne()) {
#pragma warning disable 3014
            (creditsLabel.GetComponent("UILabel") as UILabel).text = Language.Get("endCredits", "XBcredits");
#pragma warning restore 3014        
        } else {
#pragma warning disable 3014
            (creditsLabel.GetComponent("UILabel") as UILabel).text = Language.Get("endCredits", "credits");
#pragma warning restore 3014
        }

        yield return new WaitForSeconds(117);

        LPUnityUtilities.SetGameObjectActive(blackBox, false);
        LPUnityUtilities.SetGameObjectActive(creditsLabel, false);

        // The fade object is removed only if one exists, before the lighting is changed and a new
        // fade-in is started.
        if (GameObject.Find("/FadeInOut"))
            UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
        
        LPFogRenderSettings.SharedInstance().fogDensity = fogDensity;
        LPFogRenderSettings.SharedInstance().fogColor = fogColor;
        
        RenderSettings.skybox = newSky;
        
        // Each sun is changed only if Start found it.
        if (priSun != null) priSun.light.color = priSunColor;
        if (secSun != null) secSun.light.color = secSunColor;
        
        if (priSun != null) priSun.light.intensity = priSunIntensity;
        if (secSun != null) secSun.light.intensity = secSunIntensity;
        
        RenderSettings.ambientLight = ambientLight;
        
        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 3.0f, 0.0f);
        
        // Sets the closing shot: the camera starts at cameraWaypoint, and stage 1 makes Update
        // lower it from there while it stays aimed at cameraWaypoint2.
        mcCamera.transform.position = cameraWaypoint.transform.position;
        mcCamera.transform.LookAt(cameraWaypoint2.transform.position);
        
        stage = 1;
        
        yield return new WaitForSeconds(6);

        // Six seconds into the shot the dish sound plays; one second later stage 2 starts the dish
        // turning.
        satDish.audio.Play();

        yield return new WaitForSeconds(1);

        stage = 2;
        
        // This rumble is timed to the 3.5 s wait that follows; a second one of 3 s runs alongside
        // the final fade-out.
        LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.RadioButtonActivate,0.1f,0.1f,3.5f);
		
        yield return new WaitForSeconds(3.5f);

        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 3.0f, 0.0f);
		
        LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.RadioButtonActivate, 0.1f,0.0f,3.0f);
		
        yield return new WaitForSeconds(5);

        // Announces the unload before the level change, after a 5 s wait that covers the 3 s fade
        // to black.
        LPSceneWillStartScript.SceneWillUnload();
        Application.LoadLevel("startOver");
    }
    
    public virtual void Main()
    {
    }
}
