/*
 * When the object named Player enters this trigger, the floating bed is hidden and destroyed, and
 * a brief translucent white fade plays. Half a second later this component removes itself, so the
 * trigger cannot start the sequence again.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class cutsceneHideBed : MonoBehaviour
{
	public Transform floatingBed;
	private Renderer[] renderers;
	public virtual void Start() 
	{
	}
	public virtual void Update() 
	{
	}
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Player")
		{
			StartCoroutine(hideBed());
		}
	}
	public virtual System.Collections.IEnumerator hideBed() {
		// The bed's child renderers are switched off first, so it vanishes at once.
		renderers = floatingBed.gameObject.GetComponentsInChildren<Renderer>();
		var index = 0;
		Renderer[] bedRenderers = renderers;
		var count = bedRenderers.Length;
		while (index < count)
		{
			bedRenderers[index].enabled = false;
			index++;
		}
		Destroy(floatingBed.gameObject);
		FadeInOrOut.FadeAndLoadLevel(true, new Color(1, 1, 1, 0.2f), 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		Destroy(this);
	}
}
