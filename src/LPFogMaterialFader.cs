/*
 * Fog fader for renderer-based objects. On start it records the material colour as baseColor and,
 * if asked, applies the current fog colour at once; each later fog colour is then written onto
 * every material of the renderer.
 */
using UnityEngine;

[System.Serializable]
public class LPFogMaterialFader : LPFogDistanceFader
{
	public LPFogMaterialFader() {}
	protected override void WillStart() {
		if (renderer == null || renderer.material == null) {
			Debug.LogWarning((("Disabling, couldn't find renderer on " + gameObject.name)), this);
			enabled = false;
		}
		else {
			baseColor = renderer.material.color;
			if (fogParameters.setColorOnStart) {
				var fogColor = FogColorForCurrentDistance();
				UpdateToFogColor(fogColor);
			}
		}
	}
	protected override void UpdateToFogColor(Color fogColor) {
		if (renderer == null || renderer.material == null) {
			return;
		}
		foreach (Material material in renderer.materials) {
			material.color = fogColor;
		}
	}
}
