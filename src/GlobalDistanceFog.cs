using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Distance fog drawn by a camera as an image effect, used in place of RenderSettings fog when
/// LPFogRenderSettings switches to it. It keeps the mode, density and colour that
/// LPFogRenderSettings copies from RenderSettings.
/// </summary>
[Serializable]
public class GlobalDistanceFog : MonoBehaviour
{
    private static List<GlobalDistanceFog> allFogs = new List<GlobalDistanceFog>();
    public bool  exp2Fog;
    public float fogDensity;
    public Color fogColor;

    public virtual void Awake()
    {
        allFogs.Add(this);
    }

    public virtual void OnDestroy()
    {
        allFogs.Remove(this);
    }

    /// <summary>
    /// The fogs on active objects, whether or not the component itself is enabled, since
    /// LPFogRenderSettings turns the components on and off through this list.
    /// </summary>
    public static GlobalDistanceFog[] AllEnabledGlobalDistanceFogs()
    {
        return allFogs.FindAll(fog => fog != null && fog.gameObject.activeInHierarchy).ToArray();
    }

    public virtual void SetFogDensityFromRenderSettings(float density)
    {
        fogDensity = density;
    }

    public virtual void SetFogColorFromRenderSettings(Color color)
    {
        fogColor = color;
    }
}
