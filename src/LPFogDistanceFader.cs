/*
 * Tints an object by its distance from the rig camera named MC.Camera, blending from a base color
 * toward the scene fog color with an exponential-squared falloff. Start picks a random frame
 * offset, and Update recomputes the color only on frames that match it, so many faders spread
 * their work across frames. Subclasses supply WillStart and UpdateToFogColor to apply the computed
 * color.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LPFogDistanceFader : MonoBehaviour
{
    protected GameObject cameraGameObj;
    public LPFogObjectFaderParameters fogParameters;
    private int frameUpdateValue;
    protected Color baseColor = Color.white;
    [NonSerialized]
    public static bool disableFader;
    public virtual void Start()
    {
        cameraGameObj = GameObject.Find("MC.Camera");
        if (cameraGameObj == null)
        {
            Debug.LogWarning(RuntimeServices.op_Addition("Disabling, couldn't find MC.Camera for ", gameObject.name), this);
            enabled = false;
        }
        else
        {
            // The offset falls in 0 to frameUpdateSkips-1, and frameUpdateSkips must be positive
            // because Update takes the frame count modulo it.
            frameUpdateValue = UnityEngine.Random.Range(0, fogParameters.frameUpdateSkips);
            WillStart();
        }
    }

    public virtual void Update()
    {
        if (Time.frameCount % fogParameters.frameUpdateSkips != frameUpdateValue) return;
        var fogColor = FogColorForCurrentDistance();
        // The static flag is shared by all instances and forces the base color.
        if (disableFader) fogColor = baseColor;
        UpdateToFogColor(fogColor);
    }

    protected virtual Color FogColorForCurrentDistance()
    {
        var addedColor = Color.Lerp(baseColor, LPFogRenderSettings.SharedInstance().fogColor,
            fogParameters.baseColorToFogPercentage);
        Color result;
        if (cameraGameObj == null)
            result = addedColor;
        else
        {
            // Squared distances are subtracted, not plain distances: at 60 units with
            // startDistance 50 and scalar 1 this gives 3600 - 2500 = 1100, clamped below at 0.
            var distanceToCamera = (transform.position - cameraGameObj.transform.position).sqrMagnitude *
                                   (fogParameters.distanceScalar * fogParameters.distanceScalar) -
                                   (fogParameters.startDistance * fogParameters.startDistance);
            if (!(distanceToCamera >= 0)) distanceToCamera = 0;
            var fogDensity = LPFogRenderSettings.SharedInstance().fogDensity;
            // With density 0.01, exp(-0.0001 * 1100) is about 0.9; 1 means no fog and values
            // toward 0 mean fully fogged.
            var fogPercent =
                Mathf.Clamp01(Mathf.Exp(-1 * fogDensity * fogDensity * distanceToCamera));
            var atDistAlpha = fogParameters.minAlphaAtDistance >= 1
                ? 1
                : Mathf.Clamp(fogPercent, fogParameters.minAlphaAtDistance, 1f);
            addedColor.a = baseColor.a * atDistAlpha;
            if (!(fogParameters.minColorAtDistance >= 1))
            {
                addedColor.r = addedColor.r * fogParameters.minColorAtDistance;
                addedColor.g = addedColor.g * fogParameters.minColorAtDistance;
                addedColor.b = addedColor.b * fogParameters.minColorAtDistance;
            }

            // A fogPercent of 1 returns baseColor unchanged, including its alpha; lower values
            // move toward the faded, darkened fog tint.
            result = Color.Lerp(addedColor, baseColor, fogPercent);
        }

        return result;
    }

    protected virtual void WillStart()
    {
    }

    protected virtual void UpdateToFogColor(Color fogColor)
    {
    }
}
