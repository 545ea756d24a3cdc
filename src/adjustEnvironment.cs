/*
 * Reconfigures scene lighting and atmosphere when the object named Player enters this trigger. It
 * toggles the listed objects, swaps the visor material and skybox, and sets fog, ambient light,
 * the suns, foot dust and the camera's GlobalFog. Start must run first, since it looks up by scene
 * path the player, visor, camera and suns that makeAdjustments and Update use. When fadeTime is
 * non-zero, makeAdjustments records the current fog density, the camera fog height and startTime,
 * then sets fadeFog. Update then moves both values toward their targets each frame until the fade
 * completes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class adjustEnvironment : MonoBehaviour {
	
	public Material visorMaterial;
	
	public Material newSky;
	
	private Light priSun;
	private Light secSun;
	
	private GameObject player;
	private GameObject mcCamera;
	private GameObject camera1;
	private GameObject rotationPoint;

	public float fogDensity = 0.004f;

	public Color fogColor = new Color(219/255f, 206/255f, 133/255f);

	public Color ambientLight = new Color(29/255f, 30/255f, 0);

	public bool setSunIntensity = true;

	public float priSunIntensity = 0.65f;
	public float secSunIntensity = 0.2f;
	

	public bool setPriSunColor;
	public Color priSunColor;
	public bool setSecSunColor;
	public Color secSunColor;

	public bool disableFlare;

	public bool enableFootDust = true;

	public float cameraFogStartDistance;
	public float cameraFogDensity;
	public Color cameraFogColor;
	public float cameraFogHeightScale;
	public float	cameraFogHeight;
	private float oldCamFogHeight;
	private float lerpCamFogHeight;
	
	public float fadeTime;
	private bool	fadeFog;
	private float		oldFogDensity;
	private float		startTime;
	private float lerpFog;
	
	private GameObject 		visor;
	private float				fadePercent;

	public bool	onlyTriggerOnce = true;
	
	public Transform[]		objectsToEnable;
	public Transform[]		objectsToDisable;

	private bool eventEnabled = true;

	public virtual void  Start (){
		
		player = GameObject.Find("/Player");
		visor = GameObject.Find("basicVisor");
		mcCamera = GameObject.Find("/MasterCameraRig");
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");
		rotationPoint = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint");
		// Each sun is optional; a missing one leaves its field null, and makeAdjustments then
		// skips every sun change for it.
		if (GameObject.Find("/SunPrimaryDay"))	priSun = GameObject.Find("/SunPrimaryDay").light;
		if (GameObject.Find("/SunSecondaryDay"))	secSun = GameObject.Find("/SunSecondaryDay").light;
	}

	public virtual void Update() {


		if (fadeFog) {

			// Fraction of fadeTime elapsed since startTime; with fadeTime 4 and 1 s elapsed this
			// is 0.25. Mathf.Lerp clamps it, so values past 1 hold the target.
			fadePercent = (Time.time - startTime) / fadeTime;
			lerpFog = Mathf.Lerp(oldFogDensity, fogDensity, fadePercent);
			// A fogDensity of 0 means leave the scene fog density alone, so in that case only the
			// camera fog height fades.
			if (fogDensity != 0) LPFogRenderSettings.SharedInstance().fogDensity	=	lerpFog;

			lerpCamFogHeight = Mathf.Lerp(oldCamFogHeight, cameraFogHeight, fadePercent);
			(camera1.GetComponent("GlobalFog") as GlobalFog).height	=	lerpCamFogHeight;

			// The last frame has already written the clamped end values, so stopping here leaves
			// fog exactly at its targets.
			if (fadePercent >= 1) {
				fadeFog = false;
				print("done fading");
			}
		}
	}
	
	public virtual void OnTriggerEnter ( Collider other  )  {
		// eventEnabled blocks a second run while the coroutine is still in progress.
		if (other.gameObject.name == "Player" && eventEnabled) StartCoroutine(makeAdjustments());
	}
	
	public virtual IEnumerator makeAdjustments() {
		// Cleared first so that entering the trigger again during the wait below cannot restart
		// the adjustments.
		eventEnabled = false;
		foreach (Transform t in objectsToEnable) {
			LPUnityUtilities.SetGameObjectActiveRecursively(t.gameObject, true);
		}

		foreach (Transform t in objectsToDisable) {
			LPUnityUtilities.SetGameObjectActiveRecursively(t.gameObject, false);
		}

		if (visorMaterial != null) visor.renderer.material = visorMaterial;
		
		// Checked once; fog density and colour writes are skipped when the shared fog settings
		// object is absent, but every other change still applies.
		bool fogRendererIsAvailable = LPFogRenderSettings.SharedInstance() != null;
		if (!fogRendererIsAvailable) {
			RenderSettings.fog = false; // just in case SETUP object was turned off
			Debug.LogWarning("LPFogRenderSettings.SharedInstance() is null!");
		}
		// With no fade the density is applied at once; otherwise the current value becomes the
		// start point for Update's interpolation.
		if (fogDensity != 0)
			if (fadeTime == 0) {
				if (fogRendererIsAvailable) LPFogRenderSettings.SharedInstance().fogDensity = fogDensity;
			}
			else {
				if (fogRendererIsAvailable) oldFogDensity = LPFogRenderSettings.SharedInstance().fogDensity;
				fadeFog = true;
			}

		if (fogRendererIsAvailable) LPFogRenderSettings.SharedInstance().fogColor	=	fogColor;
		RenderSettings.ambientLight	=	ambientLight;

		if (newSky) RenderSettings.skybox = newSky;
		
		// Either sun may be missing from the scene, as Start allows.
		if (setSunIntensity && priSun != null) {
				priSun.enabled = true;
		        priSun.intensity = priSunIntensity;
		
		          	// When the brighten-dark preference is on, its amount is added on top of the
		          	// configured intensity and the scene is marked as brightened.
		          	if (userPrefs.brightenDark) {
		        		priSun.intensity = priSun.intensity + userPrefs.BrightenDarkAreasAmount();
		        		userPrefs.isBright = true;
		          	}
		}
		if (setSunIntensity && secSun != null) {
				secSun.enabled = true;
				secSun.intensity = secSunIntensity;
		
		          	if (userPrefs.brightenDark) {
		        		secSun.intensity = secSun.intensity + userPrefs.BrightenDarkAreasAmount();
		        		userPrefs.isBright = true;
		          	}
		}
		
		if (setPriSunColor && priSun != null)	{															// set sun

			priSun.color	=	priSunColor;
		}
		if (setSecSunColor && secSun != null)	secSun.color	=	secSunColor;
		
		
		if (disableFlare && priSun != null)	priSun.flare	=	null;
		
		
		(player.GetComponent("LPThirdPersonController") as LPThirdPersonController).dustEnabled		=	enableFootDust;
		
		
		
		(camera1.GetComponent("GlobalFog") as GlobalFog).startDistance		=	cameraFogStartDistance;
		(camera1.GetComponent("GlobalFog") as GlobalFog).globalDensity		=	cameraFogDensity;
		(camera1.GetComponent("GlobalFog") as GlobalFog).heightScale			=	cameraFogHeightScale;

		// Same choice as for fog density: immediate when fadeTime is 0, otherwise the current
		// height becomes the fade start and Update moves it to cameraFogHeight.
		if (fadeTime == 0) (camera1.GetComponent("GlobalFog") as GlobalFog).height 	=	cameraFogHeight;
		else { oldCamFogHeight = (camera1.GetComponent("GlobalFog") as GlobalFog).height; fadeFog = true; }

		if (cameraFogColor != null)	(camera1.GetComponent("GlobalFog") as GlobalFog).globalFogColor		=	cameraFogColor;
		else (camera1.GetComponent("GlobalFog") as GlobalFog).globalFogColor		=	fogColor;
		
		// Set after both fade start values are recorded, so Update measures fadePercent from this
		// moment.
		startTime			=	Time.time;

		realTimeReflections.ForceTemporaryRealtimeMinimalUpdateForDuration(1);

		// One-shot triggers wait out the fade before removing this component, because destroying
		// it sooner would stop Update before the fog reaches its target; otherwise eventEnabled is
		// restored so the trigger can fire again.
		if (onlyTriggerOnce) {
			yield return new WaitForSeconds(fadeTime);
			Destroy(this);
		}
		eventEnabled = true;
	}
	
	public virtual void Main (){}
}
