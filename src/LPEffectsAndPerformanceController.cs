/*
 * Static switches that decide whether SSAO depth cutoff, vsync and the reflective visor should be
 * on. Each checks an override or the platform first, otherwise it falls back to
 * userPrefs.highQuality; Start and Update do nothing.
 */
using UnityEngine;
[System.Serializable]
public class LPEffectsAndPerformanceController : MonoBehaviour
{
	/// <summary>
	/// Only read by VsyncShouldBeEnabled, and only when the target is Xbox One.
	/// </summary>
	public static bool vSyncShouldBeEnabledOnXbox = true;
	public LPEffectsAndPerformanceController() {}
	public  virtual  void  Start() {
		
	}
	public  virtual  void  Update() {
		
	}
	public static  bool  SSAOEffectDepthCutoffShouldBeEnabled() {
		return LPUnityEffectsOverrider.OverridesEnabled() ? LPUnityEffectsOverrider.SharedInstance.enableSSAOEffect : userPrefs.highQuality;
	}
	public static  bool  VsyncShouldBeEnabled() {
		return LPCoreServices.IsTargetXboxOne() ? vSyncShouldBeEnabledOnXbox : userPrefs.highQuality;
	}
	public static  bool  ReflectiveVisorShouldBeEnabled() {
		return LPUnityEffectsOverrider.OverridesEnabled() ? LPUnityEffectsOverrider.SharedInstance.enableReflectiveVisor : userPrefs.highQuality;
	}
}
