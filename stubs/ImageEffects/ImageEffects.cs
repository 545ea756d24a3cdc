// Stand-in of the camera image effects (Unity's standard post effects and a derived SSAO): part of the renderer,
// which isn't modelled, so each is a plain component that keeps the settings the scripts set and read, and can be
// switched on and off. Only the fields the game uses; the starting values are plain settings of their own.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}

public class GlobalFog : PostEffectsBase
{
	public float startDistance = 200f;
	public float globalDensity = 1f;
	public float heightScale = 100f;
	public float height = 0f;
	public Color globalFogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
}

public class DepthOfField34 : PostEffectsBase
{
	public bool simpleTweakMode = true;
	public float focalPoint = 1f;
	public float focalSize = 0f;
	public Transform objectFocus;
	public float foregroundBlurExtrude = 1f;
}

public class Vignetting : PostEffectsBase
{
	public float intensity = 0f;
}

public class SunShafts : PostEffectsBase
{
	public float sunShaftIntensity = 1f;
}

public class BloomAndLensFlares : PostEffectsBase
{
	public float bloomIntensity = 1f;
}

public class AntialiasingAsPostEffect : PostEffectsBase
{
}

public class NoiseEffect : MonoBehaviour
{
	public float grainSize = 1f;
}

public class SSAOEffect : MonoBehaviour
{
	public Shader m_SSAOShader;
	public Texture2D m_RandomTexture;
	public int m_Downsampling = 1;
	public float m_MinZ = 0f;
}

public class SSAOEffectDepthCutoff : MonoBehaviour
{
	public Shader m_SSAOShader;
	public Texture2D m_RandomTexture;
}
