/*
 * Scrolls the main texture horizontally, with the offset growing with game time at scrollSpeed per
 * second.
 */
using UnityEngine;

[System.Serializable]
public class textureAnimation : MonoBehaviour {

	public float scrollSpeed = 0.5f;

	public virtual void Start ()  {
	}
	
	public virtual void Update ()  {
		float offset = Time.time * scrollSpeed;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
	}
	
	public virtual void Main ()  {
	}
	
}
