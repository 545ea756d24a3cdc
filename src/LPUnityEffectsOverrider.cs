/*
 * While overridesEnabled is set, it forces several image-effect components on the object named
 * MC.Camera on or off every frame from the Inspector flags. Components are looked up by type name,
 * and missing ones are skipped. An instance enabled at Awake registers itself in a static field,
 * which OverridesEnabled reads.
 */
using UnityEngine;

public class LPUnityEffectsOverrider : MonoBehaviour
{
	public static LPUnityEffectsOverrider SharedInstance;
	
	public bool overridesEnabled;
	
	/// <summary>
	/// Update here applies no value for the first two flags.
	/// </summary>
	public bool enableSSAOEffect;
	public bool enableReflectiveVisor;
	public bool enableBloomAndLensFlare;
	public bool enableVignetting;
	public bool enableGlobalFog;
	public bool enablePostAntiAliasing;
	public bool enableNoiseEffect;

	public LPUnityEffectsOverrider ()
	{
	}
	
	void Awake ()
	{
		// Only an instance enabled at Awake registers; a later one replaces an earlier one.
		if (this.enabled) {
			LPUnityEffectsOverrider.SharedInstance = this; // share the instance with all
		}
	}
	
	public static bool OverridesEnabled ()
	{
		// Returns false until some enabled instance has run Awake.
		if (LPUnityEffectsOverrider.SharedInstance == null) {
			return false;
		}
		
		return LPUnityEffectsOverrider.SharedInstance.overridesEnabled;
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (overridesEnabled) {
			// Searched by name each frame, so a camera that appears later is still picked up.
			GameObject mainCameraGame = GameObject.Find ("MC.Camera");
			if (mainCameraGame == null) {
				return;
			}
			
			MonoBehaviour bloomAndLensFlare = (MonoBehaviour)mainCameraGame.GetComponent ("BloomAndLensFlares");
			if (bloomAndLensFlare != null) {
				bloomAndLensFlare.enabled = enableBloomAndLensFlare;
			}
			
			MonoBehaviour vignetting = (MonoBehaviour)mainCameraGame.GetComponent ("Vignetting");
			if (vignetting != null) {
				vignetting.enabled = enableVignetting;
			}
			
			MonoBehaviour globalFog = (MonoBehaviour)mainCameraGame.GetComponent ("GlobalFog");
			if (globalFog != null) {
				globalFog.enabled = enableGlobalFog;
			}
			
			MonoBehaviour postAntiAliasing = (MonoBehaviour)mainCameraGame.GetComponent ("AntialiasingAsPostEffect");
			if (postAntiAliasing != null) {
				postAntiAliasing.enabled = enablePostAntiAliasing;
			}
			
			MonoBehaviour noiseEffect = (MonoBehaviour)mainCameraGame.GetComponent ("NoiseEffect");
			if (noiseEffect != null) {
				noiseEffect.enabled = enableNoiseEffect;
			}
		}
	
	}
}
