/*
 * Scrolls the main texture offset along U, or along V when flipDirection is set, at scrollSpeed
 * per second.
 */
using UnityEngine;

[System.Serializable]
public class animateTextureUVs : MonoBehaviour
{
	public float scrollSpeed = 0.5f;
	public bool flipDirection;
	
	public void  Update()
	{
		float offset = Time.time * scrollSpeed;
		
		if (!flipDirection)
		{
			renderer.material.mainTextureOffset = new Vector2(offset, 0);
		}
		else
		{
			renderer.material.mainTextureOffset = new Vector2(0, offset);
		}
	}
}
