// Stand-in of the NGUI UI library, its widgets and panels: components that keep their state (a label its text,
// a widget its colour and size, a panel its clip area); nothing is drawn. Written from the game's calls only.
// A widget covers width x height units centred on its transform; NGUITools.AddWidgetCollider and
// UIDraggablePanel measure the widgets under an object from that.
using UnityEngine;

/// <summary>Anything NGUI draws: a colour and a size in units (100 x 100 unless set).</summary>
public abstract class UIWidget : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
	public int width { get; set; } = 100;
	public int height { get; set; } = 100;
}

public class UISprite : UIWidget
{
}

public class UISlicedSprite : UISprite
{
}

/// <summary>
/// A text label. relativeSize is the printed size measured in line heights, with no font to measure:
/// each character is half a line height wide, so "Continue" is (4, 1); an empty label is (1, 1).
/// </summary>
public class UILabel : UIWidget
{
	public string text { get; set; } = "";

	public Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(text)) return new Vector2(1f, 1f);
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}

/// <summary>A panel of widgets; clipRange is the visible area (x, y centre, z width, w height) in the panel's own units.</summary>
public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
}

/// <summary>Base of NGUI components that keep running while the game is paused (time scale 0). Nothing of it is called.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
}

/// <summary>
/// A scroll view over the clipped UIPanel on the same object; it scrolls vertically. Moving the contents
/// moves this object and shifts the panel's clip area the other way, so the visible window stays put.
/// The contents are kept within the window: top edges aligned when they fit, otherwise no gap above or below.
/// A panel that doesn't clip (clip height 0) shows everything and doesn't scroll.
/// </summary>
public class UIDraggablePanel : IgnoreTimeScale
{
	/// <summary>Positive delta moves the contents down (shows what is above); 1 moves them one window height.</summary>
	public void Scroll(float delta)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (!enabled || !gameObject.activeInHierarchy || panel == null) return;
		MoveRelative(-delta * panel.clipRange.w);
		RestrictWithinBounds(false);
	}

	/// <summary>No scroll bars are modelled, so there is nothing to bring up to date.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	/// <summary>Back to the top: the contents' top edge at the window's top edge.</summary>
	public void ResetPosition()
	{
		RestrictWithinBounds(true);
	}

	void MoveRelative(float dy)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 position = transform.localPosition;
		position.y += dy;
		transform.localPosition = position;
		Vector4 clip = panel.clipRange;
		clip.y -= dy;
		panel.clipRange = clip;
	}

	void RestrictWithinBounds(bool toTop)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		Bounds contents;
		if (!NGUITools.WidgetBounds(transform, out contents)) return;
		Vector4 clip = panel.clipRange;
		if (clip.w <= 0f) return;
		float viewTop = clip.y + clip.w * 0.5f, viewBottom = clip.y - clip.w * 0.5f;
		float top = contents.max.y, bottom = contents.min.y;
		// In the panel's own units the contents stay put and the window moves by -dy.
		float dy = 0f;
		if (toTop || top - bottom <= clip.w) dy = viewTop - top;
		else if (top < viewTop) dy = viewTop - top;
		else if (bottom > viewBottom) dy = viewBottom - bottom;
		if (dy != 0f) MoveRelative(dy);
	}
}

public static class NGUITools
{
	/// <summary>
	/// Gives the object a box collider (replacing any other collider) that covers the widgets on it and under it,
	/// flat in z, and returns it. With no widgets the box is empty.
	/// </summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		Collider col = go.GetComponent<Collider>();
		BoxCollider box = col as BoxCollider;
		if (box == null)
		{
			if (col != null) Object.DestroyImmediate(col);
			box = go.AddComponent<BoxCollider>();
		}
		Bounds b;
		if (!WidgetBounds(go.transform, out b)) b = new Bounds(Vector3.zero, Vector3.zero);
		box.isTrigger = true;
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	/// <summary>The box around the active widgets on and under root, in root's own units; false if there are none.</summary>
	internal static bool WidgetBounds(Transform root, out Bounds bounds)
	{
		bounds = new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return false;
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			float hx = w.width * 0.5f, hy = w.height * 0.5f;
			Vector3[] corners = { new Vector3(-hx, -hy, 0f), new Vector3(hx, -hy, 0f), new Vector3(-hx, hy, 0f), new Vector3(hx, hy, 0f) };
			foreach (Vector3 corner in corners)
			{
				Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
		}
		bounds = new Bounds((min + max) * 0.5f, max - min);
		return true;
	}
}
