/*
 * Draws four bars near the bottom-left corner showing the last values sent to each controller
 * motor, only while some motor is active. From left to right they are left trigger, left main,
 * right main and right trigger.
 */
using UnityEngine;

public class LPTestingVibrationOnScreenIndicator : MonoBehaviour
{
	Texture2D _staticRectTexture;
	
	GUIStyle _staticRectStyle;
	
	void OnGUI ()
	{
		if (!LPForceFeedbackManager.AnyMotorIsActive ()) {
			return;
		}
		
		// Every size scales with screen width: at 1920 px a bar is about 59.5 px wide and 178.6 px
		// tall.
		var size = Screen.width * 0.031f;
		
		var height = size * 3;
		var horizSpacing = size / 5.0f;
			var barPadding = size / 10.0f;
		
		for (int i = 0; i < 4; i++) {
			Rect outsideRect;
				outsideRect = new Rect (size + (horizSpacing + size) * i, Screen.height - size - height, size, height);

			GUIDrawRect (outsideRect, new Color (0, 0, 0, bgAlpha));
			
			float trigAmountFilled = 0.0f;
			if (i == 0) {
				trigAmountFilled = LPForceFeedbackManager.LastUsedValueForMotor (LPForceFeedbackMotorType.LeftTrigger);
			} else if (i == 1) {
				trigAmountFilled = LPForceFeedbackManager.LastUsedValueForMotor (LPForceFeedbackMotorType.LeftMain);
			} else if (i == 2) {
				trigAmountFilled = LPForceFeedbackManager.LastUsedValueForMotor (LPForceFeedbackMotorType.RightMain);
			} else if (i == 3) {
				trigAmountFilled = LPForceFeedbackManager.LastUsedValueForMotor (LPForceFeedbackMotorType.RightTrigger);
			}
			
			// The fill rises from the bottom: at 0.5 the inner rect starts halfway down and keeps
			// half of the padded height.
			Rect inside = new Rect (outsideRect.x + barPadding, outsideRect.y + (1 - trigAmountFilled) * height + barPadding, 
					outsideRect.width - 2 * barPadding, outsideRect.height - 2 * barPadding - (1 - trigAmountFilled) * (height - 2 * barPadding));
			GUIDrawRect (inside, new Color (1, 1, 1, barAlpha));
		}
		
	}
	
	public float bgAlpha = 0.4f;
	public float barAlpha = 0.2f;
	
	/// <summary>
	/// Reuses one shared 1×1 texture that is recolored on each call before its box is drawn.
	/// </summary>
	public void GUIDrawRect (Rect position, Color color)
	{
		if (_staticRectTexture == null) {
			_staticRectTexture = new Texture2D (1, 1);
		}
		if (_staticRectStyle == null) {
			_staticRectStyle = new GUIStyle ();
		}
		
		_staticRectTexture.SetPixel (0, 0, color);
		_staticRectTexture.Apply ();
		
		_staticRectStyle.normal.background = _staticRectTexture;
		
		GUI.Box (position, GUIContent.none, _staticRectStyle);
	}
}
