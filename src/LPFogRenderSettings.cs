/*
 * Central fog state for the scene, reached through a static shared instance that is set in Awake.
 * A static flag picks one of two modes: Unity's RenderSettings fog, or GlobalDistanceFog
 * components fed from the RenderSettings values and the global shader float _FogDensity. The fog,
 * fogColor and fogDensity setters record the value and, in the second mode, push the current
 * values to each enabled GlobalDistanceFog. SetupFogForSceneStart applies the chosen mode when a
 * scene starts, and SwapFogRenderMode flips the mode at runtime.
 */
using UnityEngine;
[System.Serializable]
public class LPFogRenderSettings : MonoBehaviour
{
	static  LPFogRenderSettings _sharedInstance;
	static  bool _useRenderSettingsFog = true;
	static  bool _enableLogging = false;
	bool _fogEnabled;
	/// <summary>
	/// Returns null when no instance has awoken yet; in that case it also turns RenderSettings fog
	/// off and logs a warning.
	/// </summary>
	public static  LPFogRenderSettings  SharedInstance() {
		if (_sharedInstance == null) {
			RenderSettings.fog = false;
			Debug.LogWarning((("_sharedInstance is null in LPFogRenderSettings. Very bad is starting from start scene!")));
		}
		return _sharedInstance;
	}
	/// <summary>
	/// The last instance to awake becomes the shared one; a second instance replaces the first and
	/// only a warning is logged.
	/// </summary>
	public virtual  void  Awake() {
		if (LPInputManager.HackForPEGI()) {
			_useRenderSettingsFog = true;
		}
		if (_sharedInstance != null) {
			Debug.LogWarning((("SharedInstance not null, there may be two LPFogRenderSettings in the scene!")));
		}
		_sharedInstance = this;
	}
	public virtual  bool  UseRenderSettingsFog() {
		return _useRenderSettingsFog;
	}
	public virtual bool fog {
		get {
			return _fogEnabled;
		}
		set {
			_fogEnabled = value;
			if (UseRenderSettingsFog()) {
				RenderSettings.fog = value;
			}
			else {
				UpdateGlobalFogValues();
			}
		}
	}
	public virtual UnityEngine.Color fogColor {
		get {
			return RenderSettings.fogColor;
		}
		set {
			RenderSettings.fogColor = value;
			if (!UseRenderSettingsFog()) {
				UpdateGlobalFogValues();
			}
		}
	}
	public virtual float fogDensity {
		get {
			return RenderSettings.fogDensity;
		}
		set {
			if (_enableLogging) {
				Debug.Log((("LPRenderSettigns setting fog to " + value)));
			}
			RenderSettings.fogDensity = value;
			if (!UseRenderSettingsFog()) {
				Shader.SetGlobalFloat("_FogDensity", value);
				UpdateGlobalFogValues();
			}
		}
	}
	public virtual  void  SetupFogForSceneStart() {
		var isCliffRoots = Application.loadedLevelName == "cliffs";
		if (UseRenderSettingsFog()) {
			Debug.Log((("Should use render settings fog")));
			if (isCliffRoots) {
				RenderSettings.fog = true;
			}
		}
		else {
			// Takes the scene's RenderSettings fog flag, forced on for cliffs, as the distance-fog
			// state before RenderSettings fog is switched off.
			_fogEnabled = RenderSettings.fog || isCliffRoots;
			SetRenderSettingsFogEnabled(false);
			UpdateGlobalFogValues();
			Debug.Log((("Should use non render settings fog, _fogEnabled: " + _fogEnabled)));
		}
	}
	/// <summary>
	/// With true, RenderSettings fog follows _fogEnabled and every distance fog is disabled. With
	/// false, RenderSettings fog is off and the distance fogs follow _fogEnabled.
	/// </summary>
	void SetRenderSettingsFogEnabled(bool renderSettingsFogEnabled) {
		RenderSettings.fog = renderSettingsFogEnabled ? _fogEnabled : false;
		var globalFogs = GlobalDistanceFog.AllEnabledGlobalDistanceFogs();
		if (globalFogs == null || globalFogs.Length == 0) {
			Debug.LogWarning((("No GlobalDistanceFog's found")));
		}
		else {
			foreach (GlobalDistanceFog distFog in globalFogs) {
				if (distFog != null) {
					if (renderSettingsFogEnabled) {
						distFog.enabled = false;
					}
					else {
						distFog.enabled = _fogEnabled;
					}
				}
			}
		}
	}
	void UpdateGlobalFogValues() {
		Shader.SetGlobalFloat("_FogDensity", RenderSettings.fogDensity);
		var globalFogs = GlobalDistanceFog.AllEnabledGlobalDistanceFogs();
		if (globalFogs == null || globalFogs.Length == 0) {
			Debug.LogWarning((("No GlobalDistanceFog's found")));
		}
		else {
			foreach (GlobalDistanceFog distFog in globalFogs) {
				if (distFog != null) {
					distFog.enabled = _fogEnabled;
					distFog.exp2Fog =  RenderSettings.fogMode == FogMode.ExponentialSquared ;
					distFog.SetFogDensityFromRenderSettings(RenderSettings.fogDensity);
					distFog.SetFogColorFromRenderSettings(RenderSettings.fogColor);
				}
				else {
					Debug.LogWarning((("Found null distFog in GlobalDistanceFog.AllEnabledGlobalDistanceFogs()")));
				}
			}
		}
	}
	/// <summary>
	/// _FogDensity is set to zero while RenderSettings fog is in use, and back to the
	/// RenderSettings density when distance fog takes over.
	/// </summary>
	public static  void  SwapFogRenderMode() {
		_useRenderSettingsFog = !_useRenderSettingsFog;
		SharedInstance().SetRenderSettingsFogEnabled(_useRenderSettingsFog);
		Shader.SetGlobalFloat("_FogDensity", !_useRenderSettingsFog ? RenderSettings.fogDensity : 0);
		LPDebug.LogOnScreen((("RenderSetting fog: " + _useRenderSettingsFog)));
	}
	public  virtual  void  Update() {
		
	}
}
