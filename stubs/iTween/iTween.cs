// Stand-in of the iTween animation library: a component added to the target that moves it or fades it over the
// frames (linearly, by Time.deltaTime), then sends the "oncomplete" message to the target and removes itself.
// Only the calls the game makes: MoveTo(GameObject, Vector3, float) and FadeTo(GameObject, Hashtable) with the
// keys "alpha", "time" and "oncomplete" (keys in any letter case). A new tween of the same kind on an object
// replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Move, Fade }

	Kind kind;
	float duration;
	float elapsed;
	Vector3 startPosition, endPosition;
	Renderer[] fadeRenderers;
	float[] startAlphas;
	float endAlpha;
	string onComplete;
	bool done;

	/// <summary>Moves the object to a world position over time seconds.</summary>
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		iTween tween = Launch(target, Kind.Move, time);
		tween.startPosition = target.transform.position;
		tween.endPosition = position;
	}

	/// <summary>Fades the material colour alpha of the object's renderers and its children's to "alpha" over "time" seconds (1 if not given).</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.Fade, Convert.ToSingle(Arg(args, "time") ?? 1f));
		tween.endAlpha = Convert.ToSingle(Arg(args, "alpha") ?? 0f);
		tween.onComplete = Arg(args, "oncomplete") as string;
		tween.fadeRenderers = target.GetComponentsInChildren<Renderer>();
		tween.startAlphas = new float[tween.fadeRenderers.Length];
		for (int i = 0; i < tween.fadeRenderers.Length; i++) tween.startAlphas[i] = tween.fadeRenderers[i].material.color.a;
	}

	static object Arg(Hashtable args, string key)
	{
		foreach (DictionaryEntry entry in args)
			if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase)) return entry.Value;
		return null;
	}

	static iTween Launch(GameObject target, Kind kind, float time)
	{
		foreach (iTween running in target.GetComponents<iTween>())
			if (running.kind == kind) { running.done = true; Destroy(running); }
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.duration = time;
		return tween;
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		if (kind == Kind.Move)
		{
			transform.position = Vector3.Lerp(startPosition, endPosition, t);
		}
		else
		{
			for (int i = 0; i < fadeRenderers.Length; i++)
			{
				if (fadeRenderers[i] == null) continue;
				Color c = fadeRenderers[i].material.color;
				c.a = Mathf.Lerp(startAlphas[i], endAlpha, t);
				fadeRenderers[i].material.color = c;
			}
		}
		if (t < 1f) return;
		done = true;
		if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		Destroy(this);
	}
}
