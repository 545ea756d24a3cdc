using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The environment of a chapter scene, run through the frame loop on the chapter objects the start
// example builds, with the suns, the environment trigger and the performance zones added as the scene file
// would hold them.
public class EnvironmentTests : IDisposable
{
    readonly Color fogColor = RenderSettings.fogColor, ambientLight = RenderSettings.ambientLight;
    readonly float fogDensity = RenderSettings.fogDensity, shadowDistance = QualitySettings.shadowDistance;

    public EnvironmentTests()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        RenderSettings.fogColor = fogColor;
        RenderSettings.ambientLight = ambientLight;
        RenderSettings.fogDensity = fogDensity;
        QualitySettings.shadowDistance = shadowDistance;
    }

    /// <summary>A set of one box zone (its collider off, as the scene is saved) with the settings it switches.</summary>
    static LPPerformanceZoneTriggerSet ZoneSet(string name, Vector3 center, float size, float farClipPlane, float shadowDistance, params GameObject[] toDisable)
    {
        var zone = new GameObject(name + "Zone").AddComponent<BoxCollider>();
        zone.size = new Vector3(size, 40f, size);
        zone.transform.position = center;
        zone.enabled = false;
        var set = new GameObject(name).AddComponent<LPPerformanceZoneTriggerSet>();
        set.disableOcclusionOptimizations = true;
        set.performanceZoneTriggers = new List<LPPerformanceZone> { zone.gameObject.AddComponent<LPPerformanceZone>() };
        set.occlusionZonesToOnlyBeEnabled = new List<LPPerformanceZone>();
        set.gameObjectsToDisableOnActivate = new List<GameObject>(toDisable);
        var attributes = set.gameObject.AddComponent<LPPerformanceZoneAttributes>();
        attributes.farClipPlaneOverride = farClipPlane;
        attributes.shadowDistanceOverride = shadowDistance;
        return set;
    }

    // The trigger sets the fog colour, ambient light, suns and camera fog at once and fades the fog density
    // over its fade time; the performance zone around the camera switches its settings, the smallest of two
    // that hold it winning, and leaving every zone puts the settings back.
    [Fact]
    public void EnvironmentTriggerSetsFogAndLightsAndZonesSwitchWithTheCamera()
    {
        adjustEnvironment trigger = null;
        GameObject city = null;
        EngineHost.OnLoadLevel = name =>
        {
            new GameObject("LPFogRenderSettings").AddComponent<LPFogRenderSettings>();
            StartScene.Build(name);
            GameObject.Find("MC.Camera").AddComponent<GlobalFog>();
            new GameObject("SunPrimaryDay").AddComponent<Light>();
            new GameObject("SunSecondaryDay").AddComponent<Light>();
            trigger = new GameObject("adjustEnvironment").AddComponent<adjustEnvironment>();
            trigger.fogDensity = 0.02f;
            trigger.fadeTime = 2f;
            trigger.cameraFogHeight = 50f;
            trigger.cameraFogColor = Color.blue;
            trigger.setPriSunColor = true;
            trigger.priSunColor = Color.red;
            trigger.objectsToEnable = trigger.objectsToDisable = new Transform[0];

            city = new GameObject("distantCity");
            var zones = new GameObject("performanceZones").AddComponent<LPPerformanceZonesController>();
            zones.performanceZoneTriggerSets = new List<LPPerformanceZoneTriggerSet>
            {
                ZoneSet("crater", Vector3.zero, 100f, 300f, 0f),
                ZoneSet("cave", new Vector3(30f, 0f, 30f), 20f, 150f, 10f, city),
            };
        };
        RenderSettings.fogDensity = 0.01f;
        EngineHost.LoadLevelNow("crater");
        GameObject player = GameObject.Find("/Player");
        Camera camera = GameObject.Find("MC.Camera").camera;
        EngineHost.RunFrames(2);

        trigger.SendMessage("OnTriggerEnter", player.collider);
        Assert.Equal(trigger.fogColor, RenderSettings.fogColor);
        Assert.Equal(trigger.ambientLight, RenderSettings.ambientLight);
        Light sun = GameObject.Find("SunPrimaryDay").light;
        Assert.Equal(0.65f, sun.intensity);
        Assert.Equal(Color.red, sun.color);
        Assert.Equal(0.2f, GameObject.Find("SunSecondaryDay").light.intensity);
        Assert.Equal(Color.blue, camera.GetComponent<GlobalFog>().globalFogColor);
        EngineHost.RunSeconds(1f);
        Assert.Equal(0.015f, RenderSettings.fogDensity, 0.001f);
        EngineHost.RunSeconds(1.1f);
        Assert.Equal(0.02f, RenderSettings.fogDensity, 1e-6f);
        Assert.Equal(50f, camera.GetComponent<GlobalFog>().height, 1e-4f);
        Assert.False(trigger);

        // The camera has been in the crater's zone since the start; it moves into the cave inside it, then out.
        Assert.Equal(300f, camera.farClipPlane);
        Assert.True(city.activeSelf);
        player.transform.position = new Vector3(30f, 0f, 30f);
        EngineHost.RunSeconds(3f);
        Assert.Equal(150f, camera.farClipPlane);
        Assert.Equal(10f, QualitySettings.shadowDistance);
        Assert.False(city.activeSelf);
        player.transform.position = new Vector3(200f, 0f, 0f);
        EngineHost.RunSeconds(3f);
        Assert.Equal(1000f, camera.farClipPlane);
        Assert.Equal(shadowDistance, QualitySettings.shadowDistance);
        Assert.True(city.activeSelf);
    }
}
