/*
 * A persistent testing object that, each frame, applies frame-rate and time-scale overrides,
 * animates a moving, fading star in a corner label, and toggles a group of debug display objects.
 * The toggle fires when the c, h and p keys are held for two seconds. Static helpers expose the
 * debug state and key-combo checks to other classes; LPDebugOnScreenLog, for one, polls
 * DidPressSecretDebugModeButtons2. While _kDebugModePrevented is true, every gated combo check
 * returns false, Awake forces debug mode off and the scene-specific logic is skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class LPTestingGeneralLogic : MonoBehaviour
{
	public GUIText debugScreenLabel;
	public GUIText upLeftDebugScreenLabel;
	public GUIText fpsDebugLabel;
	public LPDebugOnScreenLog onScreenDebugLogger;
	public int targetFrameRate = -1;
	public bool printTimeStepInfo;
	public float timeScale = -1f;
	public Object[] miscObjectReferences;
	/// <summary>
	/// Holds the current debug-mode state: SetDebugModeEnabled writes it and DebugModeIsEnabled
	/// returns it.
	/// </summary>
	private static bool _debugModeEnabledOnStart;
	private static bool _kDebugModePrevented = true;
	private static LPTestingGeneralLogic _sharedInstance;
	/// <summary>
	/// Cached after the first successful Find by name.
	/// </summary>
	private static GameObject _mcCamera;
	/// <summary>
	/// Seconds the combo has been held; it resets when any key is released or after a toggle.
	/// </summary>
	private float timeSpentPressingDebugModeButtons;

	private void Awake()
	{
		// A later instance overwrites this shared reference.
		_sharedInstance = this;
		_debugModeEnabledOnStart = false;
		if (_kDebugModePrevented)
		{
			SetDebugModeEnabled(false);
		}
		else
		{
			SetDebugModeEnabled(_debugModeEnabledOnStart);
		}
	}

	private void Start()
	{
		Object.DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		UpdateTimingRelatedLogic();
		UpdateHaveNotCrashedYetIndicator();
		UpdateCheckForEnableDebugMode();
		if (!_kDebugModePrevented)
		{
			UpdateSceneSpecificTestingLogic();
		}
	}

	private void UpdateSceneSpecificTestingLogic()
	{
		// Pressing J in that one scene moves the object named Player to a fixed position.
		if (Input.GetKeyDown(KeyCode.J) && Application.loadedLevelName == "russianTown_xboxexp")
		{
			GameObject player = GameObject.Find("Player");
			player.transform.position = new Vector3(35.51382f, 326.8344f, 1201.517f);
		}
	}

	private void PrintLogCounts()
	{
		int documentCount = 0;
		int missionCount = 0;
		int scienceCount = 0;
		Dictionary<string, int[]> logCounts = new Dictionary<string, int[]>();
		foreach (string key in logCounts.Keys)
		{
			documentCount += logCounts[key][0];
			missionCount += logCounts[key][1];
			scienceCount += logCounts[key][2];
			Debug.Log("[Log Counts for " + Application.loadedLevelName + "] -- Document:" + logCounts[key][0] + " Mission:" + logCounts[key][1] + " Science:" + logCounts[key][2]);
		}
		Debug.Log("[Total Log Counts] -- Document:" + documentCount + " Mission:" + missionCount + " Science:" + scienceCount);
	}

	private void SetDebugModeEnabled(bool enableTheDebug)
	{
		// Each of the four references must be assigned, as each is dereferenced here and all are
		// switched together.
		debugScreenLabel.gameObject.SetActive(enableTheDebug);
		upLeftDebugScreenLabel.gameObject.SetActive(enableTheDebug);
		fpsDebugLabel.gameObject.SetActive(enableTheDebug);
		onScreenDebugLogger.gameObject.SetActive(enableTheDebug);
		_debugModeEnabledOnStart = enableTheDebug;
	}

	/// <summary>
	/// Returns the resulting far plane truncated to int, or -1 when the camera object or its camera
	/// is missing; additive 500 on a plane of 1000 gives 1500.
	/// </summary>
	public static int SetMainCameraFarClippingPlaneTo(int newFarClippingPlaneValue, bool additive)
	{
		if (_mcCamera == null)
		{
			_mcCamera = GameObject.Find("MC.Camera");
			if (_mcCamera == null)
			{
				Debug.LogWarning("Can't, no MC.Camera");
				return -1;
			}
		}
		if (_mcCamera.camera == null)
		{
			Debug.LogWarning("Can't, MC.Camera.camera is null");
			return -1;
		}
		if (additive)
		{
			_mcCamera.camera.farClipPlane += newFarClippingPlaneValue;
		}
		else
		{
			_mcCamera.camera.farClipPlane = newFarClippingPlaneValue;
		}
		int newFarClipPlane = (int)_mcCamera.camera.farClipPlane;
		LPDebugOnScreenLog.AddLog("New Far Clipping Plane: " + newFarClipPlane, 3f);
		return newFarClipPlane;
	}

	private void UpdateCheckForEnableDebugMode()
	{
		if (IsPressingSecretDebugModeButtons())
		{
			timeSpentPressingDebugModeButtons += Time.deltaTime;
			// Once two seconds have passed the state flips and the timer restarts, so holding the
			// combo keeps toggling every two seconds.
			if (timeSpentPressingDebugModeButtons > 2f)
			{
				SetDebugModeEnabled(!DebugModeIsEnabled());
				timeSpentPressingDebugModeButtons = 0f;
			}
		}
		else
		{
			timeSpentPressingDebugModeButtons = 0f;
		}
	}

	private void UpdateTimingRelatedLogic()
	{
		if (targetFrameRate > 0)
		{
			// Unity ignores targetFrameRate while vSync is on; the rate is assigned and logged
			// only when it changes.
			QualitySettings.vSyncCount = 0;
			if (Application.targetFrameRate != targetFrameRate)
			{
				Application.targetFrameRate = targetFrameRate;
				Debug.Log("Set target fps to " + targetFrameRate);
			}
		}
		if (printTimeStepInfo && Time.frameCount % 5 == 0)
		{
			Debug.Log("Frame: " + Time.frameCount + " timeDelta: " + Time.deltaTime + " fixedTimeDelta: " + Time.fixedDeltaTime);
		}
		// The negative default leaves timeScale alone, while 0 or more is reapplied every frame; 0
		// makes IsInMenuMode return true.
		if (timeScale >= 0f)
		{
			Time.timeScale = timeScale;
		}
	}

	private void UpdateHaveNotCrashedYetIndicator()
	{
		if (!(upLeftDebugScreenLabel == null) && upLeftDebugScreenLabel.gameObject.activeSelf)
		{
			string text = string.Empty;
			// The star moves one column every 5 frames, sweeping columns 10 down to 1 in even
			// blocks of ten steps and 0 up to 9 in odd ones; frame 25 gives step 5 and column 5.
			int step = Time.frameCount / 5;
			int starColumn = step % 10;
			if (step / 10 % 2 == 0)
			{
				starColumn = 10 - starColumn;
			}
			for (int i = 0; i < starColumn; i++)
			{
				text += " ";
			}
			text += "*";
			upLeftDebugScreenLabel.text = text;
			int fadeFrames = 200;
			// Over 200-frame blocks the label fades white to black in even blocks and black to
			// white in odd ones; frame 50 gives a lerp of 0.75.
			if (Time.frameCount / fadeFrames % 2 == 0)
			{
				upLeftDebugScreenLabel.color = Color.Lerp(Color.black, Color.white, 1f - 1f / (float)fadeFrames * (float)(Time.frameCount % fadeFrames));
			}
			else
			{
				upLeftDebugScreenLabel.color = Color.Lerp(Color.black, Color.white, 1f / (float)fadeFrames * (float)(Time.frameCount % fadeFrames));
			}
		}
	}

	[ContextMenu("Print Application Details")]
	private void PrintApplicationDetails()
	{
		Debug.Log("Application.loadedLevelName is " + Application.loadedLevelName);
	}

	public static bool DebugModeIsEnabled()
	{
		return _debugModeEnabledOnStart;
	}

	public static GUIText DebugScreenGUIText()
	{
		if (_sharedInstance != null)
		{
			return _sharedInstance.debugScreenLabel;
		}
		return null;
	}

	public static bool GetKeyUpOnDebugButton()
	{
		if (_kDebugModePrevented)
		{
			return false;
		}
		// True on the frame backquote or joystick button 6 is released.
		return Input.GetKeyUp(KeyCode.BackQuote) || Input.GetKeyUp(KeyCode.JoystickButton6);
	}

	public static bool IsPressingSecretDebugModeButtons()
	{
		if (_kDebugModePrevented)
		{
			return false;
		}
		return IsPressingOriginalSecretDebugModeButtons();
	}

	public static bool IsPressingOriginalSecretDebugModeButtons()
	{
		// Not gated by _kDebugModePrevented, unlike IsPressingSecretDebugModeButtons.
		return Input.GetKey("c") && Input.GetKey("h") && Input.GetKey("p");
	}

	public static bool DidPressMainMenuSecretDebugModeButtons()
	{
		if (_kDebugModePrevented)
		{
			return false;
		}
		return Input.GetKey("c") && Input.GetKey("h") && Input.GetKeyUp("y");
	}

	public static bool DidPressSecretDebugModeButtons2()
	{
		if (_kDebugModePrevented)
		{
			return false;
		}
		// True when c and h are held and b is released on this frame.
		return Input.GetKey("c") && Input.GetKey("h") && Input.GetKeyUp("b");
	}

	public static bool IsInStartMenu()
	{
		return Application.loadedLevelName == "start_xb1test" || Application.loadedLevelName == "start" || Application.loadedLevelName == "startOver";
	}

	public static bool IsInMenuMode()
	{
		if (IsInStartMenu())
		{
			return true;
		}
		if (Time.timeScale == 0f)
		{
			return true;
		}
		return false;
	}
}
