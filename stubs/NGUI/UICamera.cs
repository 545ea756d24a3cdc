// Stand-in of the NGUI UI library, its input side: the selection, clicks and hovers sent to the pressed object as
// NGUI sends them (the "OnClick", "OnHover", "OnKey" messages), key navigation between buttons, button tweens and
// checkboxes (which notify with "OnActivate"). There is no screen or ray casting: a click or hover on a button is
// made with UICamera.Press / UICamera.Hover. Written from the game's calls only.
using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>Which message plays a UIButtonTween.</summary>
	public enum Trigger { OnClick, OnHover, OnHoverTrue, OnHoverFalse }

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

/// <summary>
/// The UI's event source. selectedObject is the button that has the keyboard/pad focus. While a UICamera is in
/// the scene and enabled, each frame an arrow key pressed goes to the selected object as "OnKey" (UIButtonKeys
/// moves the selection) and Return clicks it.
/// </summary>
public class UICamera : MonoBehaviour
{
	static int lastHandledFrame = -1;

	public static GameObject selectedObject { get; set; }

	/// <summary>A click on go, as a mouse click on its collider: go becomes the selection and gets "OnClick". An inactive object can't be clicked.</summary>
	public static void Press(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return;
		selectedObject = go;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The pointer moving onto (true) or off (false) go: it gets "OnHover" with that value.</summary>
	public static void Hover(GameObject go, bool isOver)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		// One UI camera handles the keys per frame, however many there are.
		if (lastHandledFrame == Time.frameCount) return;
		lastHandledFrame = Time.frameCount;
		GameObject go = selectedObject;
		if (go == null || !go.activeInHierarchy) return;
		if (Input.GetKeyDown(KeyCode.Return))
		{
			Press(go);
			return;
		}
		foreach (KeyCode key in new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow })
		{
			if (Input.GetKeyDown(key))
			{
				go.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
	}
}

/// <summary>Key navigation: an arrow key moves the selection to the linked button; a click moves it to selectOnClick if set.</summary>
public class UIButtonKeys : MonoBehaviour
{
	public UIButtonKeys selectOnClick;
	public UIButtonKeys selectOnUp;
	public UIButtonKeys selectOnDown;
	public UIButtonKeys selectOnLeft;
	public UIButtonKeys selectOnRight;

	void OnKey(KeyCode key)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		UIButtonKeys next = null;
		if (key == KeyCode.UpArrow) next = selectOnUp;
		else if (key == KeyCode.DownArrow) next = selectOnDown;
		else if (key == KeyCode.LeftArrow) next = selectOnLeft;
		else if (key == KeyCode.RightArrow) next = selectOnRight;
		if (next != null) UICamera.selectedObject = next.gameObject;
	}

	void OnClick()
	{
		if (enabled && selectOnClick != null) UICamera.selectedObject = selectOnClick.gameObject;
	}
}

/// <summary>
/// A scale tween started by a button: played forward it sets the target's scale to "to", reversed to "from"
/// (at once: no animation is modelled). playDirection says which way a forward play goes; Toggle flips the
/// last direction each play. The target is tweenTarget, or this object if unset. trigger picks the message that
/// plays it: a click plays it forward; a hover plays it forward on entering and in reverse on leaving.
/// </summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	/// <summary>The way it last played (Reverse before the first play).</summary>
	public AnimationOrTween.Direction direction { get; private set; } = AnimationOrTween.Direction.Reverse;

	public void Play(bool forward)
	{
		var dir = forward ? playDirection : (AnimationOrTween.Direction)(-(int)playDirection);
		if (dir == AnimationOrTween.Direction.Toggle)
			dir = direction == AnimationOrTween.Direction.Forward ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;
		direction = dir;
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		target.transform.localScale = dir == AnimationOrTween.Direction.Forward ? to : from;
	}

	void OnClick()
	{
		if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true);
	}

	void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnHover
			|| (trigger == AnimationOrTween.Trigger.OnHoverTrue && isOver)
			|| (trigger == AnimationOrTween.Trigger.OnHoverFalse && !isOver))
			Play(isOver);
	}
}

/// <summary>A checkbox: a click toggles isChecked; every change of isChecked sends "OnActivate" with the new state to its object.</summary>
public class UICheckbox : MonoBehaviour
{
	bool isCheckedNow;

	public bool isChecked
	{
		get { return isCheckedNow; }
		set
		{
			if (isCheckedNow == value) return;
			isCheckedNow = value;
			gameObject.SendMessage("OnActivate", value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}
