/*
 * Holds the tuning values the distance fader reads: start distance, update spacing, alpha and
 * color floors, and how far the base color leans toward the fog color. Each constructor first
 * writes the defaults and then overwrites only the fields it takes. The Setup methods apply
 * presets to an existing instance and return it, so calls can be chained after construction.
 */
using System;

[Serializable]
public class LPFogObjectFaderParameters
{
    public float startDistance;
    public int frameUpdateSkips;
    public bool updateColorImmediately;
    public float minAlphaAtDistance;
    public float minColorAtDistance;
    public float baseColorToFogPercentage;
    public bool setColorOnStart;
    public float densityScalar;
    public float distanceScalar;
    /// <summary>
    /// This is false on every new instance, so each constructor's default block runs.
    /// </summary>
    private bool initialized;

    public LPFogObjectFaderParameters()
    {
        if (initialized) return;
        // Defaults are a start of 50 units, a recompute every 10th frame, an alpha floor of 0.3, a
        // color multiplier of 0.89, the base color fully replaced by the fog color, and both
        // scalars at 1.
        startDistance = 50f;
        frameUpdateSkips = 10;
        minAlphaAtDistance = 0.3f;
        minColorAtDistance = 0.89f;
        baseColorToFogPercentage = 1;
        densityScalar = 1;
        distanceScalar = 1;
        initialized = true;
    }

    public LPFogObjectFaderParameters(float startDistanceIn, int frameUpdateSkipsIn, bool updateColorImmediatelyIn,
        float minAlphaAtDistanceIn, float minColorAtDistanceIn)
    {
        if (initialized)
        {
        }
        else
        {
            startDistance = 50f;
            frameUpdateSkips = 10;
            minAlphaAtDistance = 0.3f;
            minColorAtDistance = 0.89f;
            baseColorToFogPercentage = 1;
            densityScalar = 1;
            distanceScalar = 1;
            initialized = true;
        }

        // Given values override the defaults just written; fields that are not passed, such as
        // baseColorToFogPercentage, keep their defaults.
        startDistance = startDistanceIn;
        frameUpdateSkips = frameUpdateSkipsIn;
        updateColorImmediately = updateColorImmediatelyIn;
        minAlphaAtDistance = minAlphaAtDistanceIn;
        minColorAtDistance = minColorAtDistanceIn;
    }

    public LPFogObjectFaderParameters(int frameUpdateSkipsIn, bool updateColorImmediatelyIn)
    {
        if (initialized)
        {
        }
        else
        {
            startDistance = 50f;
            frameUpdateSkips = 10;
            minAlphaAtDistance = 0.3f;
            minColorAtDistance = 0.89f;
            baseColorToFogPercentage = 1;
            densityScalar = 1;
            distanceScalar = 1;
            initialized = true;
        }

        // Only the update spacing and the immediate-update flag change; the distance and both
        // floors keep their defaults.
        frameUpdateSkips = frameUpdateSkipsIn;
        updateColorImmediately = updateColorImmediatelyIn;
    }

    public LPFogObjectFaderParameters(float minAlphaAtDistanceIn, float minColorAtDistanceIn)
    {
        if (initialized)
        {
        }
        else
        {
            startDistance = 50f;
            frameUpdateSkips = 10;
            minAlphaAtDistance = 0.3f;
            minColorAtDistance = 0.89f;
            baseColorToFogPercentage = 1;
            densityScalar = 1;
            distanceScalar = 1;
            initialized = true;
        }

        minAlphaAtDistance = minAlphaAtDistanceIn;
        minColorAtDistance = minColorAtDistanceIn;
    }

    public virtual LPFogObjectFaderParameters SetColorOnStart()
    {
        setColorOnStart = true;
        return this;
    }

    public virtual LPFogObjectFaderParameters SetupForLargeSmoke()
    {
        setColorOnStart = true;
        // A floor of 1 or more makes the fader skip the alpha clamp and keep the base alpha at any
        // distance.
        minAlphaAtDistance = 1f;
        return this;
    }

    public virtual LPFogObjectFaderParameters SetupForDistanceLargeSmoke()
    {
        // A start of 0 fades from the camera itself, and 0.75 keeps a quarter of the base color
        // before the distance blending.
        startDistance = 0;
        minAlphaAtDistance = 0.15f;
        minColorAtDistance = 0.89f;
        baseColorToFogPercentage = 0.75f;
        return this;
    }

    public virtual LPFogObjectFaderParameters SetupForRollingDust(bool setOnStart)
    {
        setColorOnStart = setOnStart;
        // A value of 0 keeps the starting tint equal to the base color, and an alpha floor of 0
        // lets distant dust fade out completely.
        baseColorToFogPercentage = 0f;
        minAlphaAtDistance = 0f;
        return this;
    }

    public virtual LPFogObjectFaderParameters SetupForBigRollingFog(bool setOnStart)
    {
        setColorOnStart = setOnStart;
        startDistance = 30;
        densityScalar = 0.5f;
        baseColorToFogPercentage = 0f;
        // A color multiplier of 1 skips the darkening step, so distant fog changes only in alpha.
        minColorAtDistance = 1;
        minAlphaAtDistance = 0;
        return this;
    }

    public virtual LPFogObjectFaderParameters SetupForBigRollingFog2(bool setOnStart)
    {
        setColorOnStart = setOnStart;
        // This matches SetupForBigRollingFog except that fading starts at 100 units.
        startDistance = 100;
        densityScalar = 0.5f;
        baseColorToFogPercentage = 0f;
        minColorAtDistance = 1;
        minAlphaAtDistance = 0;
        return this;
    }

    public virtual LPFogObjectFaderParameters SetupForSmallTransparentMesh()
    {
        setColorOnStart = true;
        minAlphaAtDistance = 0f;
        // Alpha can reach 0, and fading begins beyond 20 units instead of 50.
        startDistance = 20f;
        return this;
    }
}
