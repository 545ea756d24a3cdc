/*
 * Attaches distance-based fog fading to scene objects chosen by name. An object gets either a
 * fader component or, for particle emitters, a copy of its material switched to a fog shader.
 * Objects are looked up with GameObject.Find or by scanning every loaded GameObject. A name with
 * no match is logged as a warning and skipped, so the rest of the batch still gets processed.
 * Every public entry point ends in AddFogFaderScriptsToGameObject or AddFogFadeShaderToGameObject,
 * passing the one parameters value it was given to every object in that call.
 */
using UnityEngine;
using System;
[System.Serializable]
public class LPFogObjectFaderUtility
{
    public static void AddFogFaderScriptsForGameObjects(string[] gameObjNames)
    {
        // Uses a default-constructed parameters object when the caller supplies none.
        AddFogFaderScriptsForGameObjects(gameObjNames, new LPFogObjectFaderParameters());
    }

    public static void AddFogFaderScriptsForGameObjects(string[] gameObjNames, LPFogObjectFaderParameters fogParams)
    {
        foreach (var objName in gameObjNames)
        {
            // GameObject.Find returns only active objects, and only the first match for a name, so
            // duplicates past the first are not reached here.
            var obj = GameObject.Find(objName);
            if (obj != null)
            {
                AddFogFaderScriptsToGameObject(obj, fogParams);
            }
            else
            {
                Debug.LogWarning("Unable to find GameObject to add fader script to for: " + objName);
            }
        }
    }

    public static void AddFogFaderScriptsForChildrenOfGameObjects(
        string[] gameObjNames,
        LPFogObjectFaderParameters fogParams)
    {
        foreach (var objName in gameObjNames)
        {
            var obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.LogWarning("Unable to find GameObject to add fader script to for: " + objName);
                continue;
            }
            // A parent with no children is warned about, and the parent itself never gets a fader
            // from this method.
            if (obj.transform.childCount == 0)
            {
                Debug.LogWarning("childCount == 0 for: " + objName, obj);
                continue;
            }
            // Enumerating a Transform yields only its direct children, so grandchildren are left
            // without faders.
            foreach (Transform childTransform in obj.transform)
            {
                var childObj = childTransform.gameObject;
                AddFogFaderScriptsToGameObject(childObj, fogParams);
            }
        }
    }

    public static void AddFogFadersToAllGameObjectsWithName(
        string gameObjName,
        LPFogObjectFaderParameters fogParams,
        int expectedNumber,
        bool useShader)
    {
        // The match below is an exact, case-sensitive string comparison against each active loaded
        // object's name.
        var gObjs = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];

        int foundNum = 0;
        foreach (var gameObj in gObjs)
        {
            if (gameObj.name == gameObjName)
            {
                if (useShader)
                {
                    AddFogFadeShaderToGameObject(gameObj, fogParams);
                }
                else
                {
                    AddFogFaderScriptsToGameObject(gameObj, fogParams);
                }
                foundNum++;
            }
        }
        // The count check only warns, after the work is done. For example, expecting 3 and finding
        // 2 still applies faders to those 2 and then logs the mismatch.
        if (foundNum != expectedNumber)
        {
            Debug.LogWarning("Did not find expected number of game objects, found " + foundNum + " instead of expected " + expectedNumber);
        }
    }

    public static void AddFogFadeShaderToGameObjectsNamed(string[] gameObjNames, LPFogObjectFaderParameters fogParams)
    {
        foreach (var objName in gameObjNames)
        {
            var obj = GameObject.Find(objName);
            if (obj == null)
            {
                Debug.LogWarning("Unable to find GameObject to add fader shader to for: " + objName);
                continue;
            }
            else
            {
                AddFogFadeShaderToGameObject(obj, fogParams);
            }
        }
    }

    public static void AddFogFadeShaderToGameObject(GameObject gameObj, LPFogObjectFaderParameters fogParams)
    {
        // The shader path is for particle emitters only; any other object is left unchanged apart
        // from the warning.
        if (gameObj.particleSystem == null)
        {
            Debug.LogWarning("Unable to find particleSystem on GameObject: " + gameObj.name);
            return;
        }
        // Works on an instantiated copy of the renderer's material, sets the shader and fog
        // properties on that copy, then assigns the copy back to the renderer.
        var newMat = UnityEngine.Object.Instantiate(gameObj.renderer.material) as Material;
        newMat.shader = Shader.Find("Manual Fog/Particles/Alpha Blended");
        newMat.SetFloat("_BaseFogLerp", fogParams.baseColorToFogPercentage);
        newMat.SetFloat("_FogRGBPercentage", fogParams.minColorAtDistance);
        newMat.SetFloat("_FogAlphaPercentage", fogParams.minAlphaAtDistance);
        newMat.SetFloat("_DensityScalar", fogParams.densityScalar);
        newMat.SetFloat("_StartDistance", fogParams.startDistance);
        newMat.SetFloat("_DistScalar", fogParams.distanceScalar);
        gameObj.renderer.material = newMat;
        // The emitter position is sampled once, when this method runs; later movement of the
        // object is not pushed to the material here.
        newMat.SetVector("_WorldPositionForEmitter", (Vector4)gameObj.transform.position);
    }

    public static void AddFogFaderScriptsToGameObject(GameObject gameObj, LPFogObjectFaderParameters fogParams)
    {
        LPFogDistanceFader fader = null;
        // Objects with a particle system get the particle fader and all others get the material
        // fader. Both are held through the LPFogDistanceFader type so the parameters can be
        // assigned in one place.
        if (gameObj.particleSystem != null)
        {
            fader = gameObj.AddComponent<LPFogParticleSystemFader>();
        }
        else
        {
            fader = gameObj.AddComponent<LPFogMaterialFader>();
        }
        fader.fogParameters = fogParams;
    }
}
