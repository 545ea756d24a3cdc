/*
 * Groups trigger zones with the renderers, particles and objects to switch when the set becomes
 * active. BuildCacheFromMeshObjectInfos sorts the given meshes once into those to keep on, inside
 * an enable-only zone, and those to turn off, plus particle objects to turn off; ActivateOcclusion
 * or its per-frame variant then applies the mesh caches through a coroutine.
 * SetGeneralPerformanceSettingsActivated separately toggles listed GameObjects and cached
 * particles and forwards the flag to an LPPerformanceZoneAttributes on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Object = UnityEngine.Object;    

public class LPPerformanceZoneTriggerSet : MonoBehaviour {

    public bool disableOcclusionOptimizations = false;

    /// <summary>
    /// In this class these zones only feed AllZones and the gizmo colors; the caches depend on
    /// occlusionZonesToOnlyBeEnabled alone.
    /// </summary>
    public List<LPPerformanceZone> performanceZoneTriggers;
    public List<LPPerformanceZone> occlusionZonesToOnlyBeEnabled;

    public List<GameObject> gameObjectsToEnableOnActivate;
    public List<GameObject> gameObjectsToDisableOnActivate;

    public List<MeshRenderer> meshRenderersExcludedFromOcclusion;

    public bool enableParticleOccluding;
    public List<GameObject> particleGameObjectsExcludedFromOcclusion; 


    /// <summary>
    /// Meshes inside an enable-only zone, turned on by the occlusion coroutine;
    /// occlusionToDisableCache holds the rest, turned off.
    /// </summary>
    public List<LPPerformanceZoneMeshObjectInfo> occlusionToEnableCache;
    public List<LPPerformanceZoneMeshObjectInfo> occlusionToDisableCache;
    public List<GameObject> occlusionParticlesToDisableCache;

    /// <summary>
    /// Concatenates both lists, so a zone in both appears twice.
    /// </summary>
    public List<LPPerformanceZone> AllZones()
    {
        List<LPPerformanceZone> performanceZones = new List<LPPerformanceZone>(performanceZoneTriggers.ToArray());
        performanceZones.AddRange(occlusionZonesToOnlyBeEnabled);
        return performanceZones;
    }

    #region CacheBuilding
    /// <summary>
    /// Needs both mesh caches non-empty, so a build that put every mesh into one cache still reads
    /// as not cached.
    /// </summary>
    public bool IsCached()
    {
        return (occlusionToEnableCache != null && occlusionToEnableCache.Count > 0 && occlusionToDisableCache != null && occlusionToDisableCache.Count > 0);
    }


    public void ClearCaches()
    {
        LPPerformanceZonesController.VerboseLog("Performance Zone Clearing Cache");
        this.occlusionToEnableCache = new List<LPPerformanceZoneMeshObjectInfo>();
        this.occlusionToDisableCache = new List<LPPerformanceZoneMeshObjectInfo>();
        this.occlusionParticlesToDisableCache = new List<GameObject>();
    }

	public void BuildCacheFromMeshObjectInfos(List<LPPerformanceZoneMeshObjectInfo> meshObjectInfos, List<GameObject> particleGameObjects = null)
	{
        LPPerformanceZonesController.VerboseLog("Performance Zone Building Cache");

        this.occlusionToEnableCache = new List<LPPerformanceZoneMeshObjectInfo>();
        this.occlusionToDisableCache = new List<LPPerformanceZoneMeshObjectInfo>();
        this.occlusionParticlesToDisableCache = new List<GameObject>();

        foreach (LPPerformanceZone zone in AllZones())
        {
            // Bakes each zone's transform scale into its box size before any containment test
            // runs.
            zone.NormalizeScale();
        }

        bool usesMeshesExcludedFromOcclusion = (this.meshRenderersExcludedFromOcclusion != null && this.meshRenderersExcludedFromOcclusion.Count > 0);
        // Only the first entry is checked for null; later null entries are skipped inside the loop
        // below.
        if (usesMeshesExcludedFromOcclusion && this.meshRenderersExcludedFromOcclusion[0] == null) 
        {
            Debug.LogWarning("Null do not occlude object found in trigger set " + this.gameObject.name, this.gameObject);

        }


        foreach (LPPerformanceZoneMeshObjectInfo meshObjInfo in meshObjectInfos)
        {
            bool addedToZone = false;

            // An excluded renderer is marked as handled so it lands in neither cache;
            // co_ActivateOcclusion turns it on separately.
            if (usesMeshesExcludedFromOcclusion)
            {
                foreach (MeshRenderer excludedRenderer in meshRenderersExcludedFromOcclusion)
                {
                    if (excludedRenderer != null && excludedRenderer == meshObjInfo.meshRenderer)
                    {
                        addedToZone = true;
                    }

                }

            }

            if (!addedToZone)
            {
                // The first enable-only zone that contains the mesh claims it, so each mesh is
                // added at most once.
                foreach (LPPerformanceZone zone in this.occlusionZonesToOnlyBeEnabled)
                {
                    if (zone.ContainsMeshObjectInfo(meshObjInfo))
                    {
                        this.occlusionToEnableCache.Add(meshObjInfo);
                        addedToZone = true;
                        break;
                    }
                }
            }
            //I was considering if bounds were outside of the zone, the mesh could still be visible, so disabling it 
            //ahead of time might cause an model to pop in, but meh, I don't think it will be an issue.
            if (!addedToZone)
            {
                this.occlusionToDisableCache.Add(meshObjInfo);
            }
        }

        if (enableParticleOccluding)
        {
            if (particleGameObjects != null)
            {
                foreach (GameObject particleGameObject in particleGameObjects)
                {
                    bool addToDisable = true;

                    // A particle object stays on if it is excluded or its position lies inside any
                    // enable-only zone; otherwise it goes into the disable cache.
                    foreach (GameObject goExcluded in this.particleGameObjectsExcludedFromOcclusion)
                    {
                        if (particleGameObject == goExcluded)
                        {
                            addToDisable = false;
                        }
                    }

                    foreach (LPPerformanceZone zone in this.occlusionZonesToOnlyBeEnabled)
                    {
                        if (zone.ContainsPosition(particleGameObject.transform.position))
                        {
                            addToDisable = false;
                        }
                    }

                    if (addToDisable)
                    {
                        this.occlusionParticlesToDisableCache.Add(particleGameObject);
                    }

                }
            }else
            {
                Debug.LogWarning ("enableParticleOccluding is true, but particleGameObjects is null");
            }
        }

        LPPerformanceZonesController.Log("Built cache for zone: " + this.gameObject.name + " toEnable: " + this.occlusionToEnableCache.Count + " toDisable: " + this.occlusionToDisableCache.Count, null);


        // Expects each input mesh to land in exactly one place: 10 meshes with 4 to disable, 3 to
        // enable and 2 excluded sum to 9, so a warning is logged. Excluded renderers count here
        // whether or not they were among the inputs.
        if (meshObjectInfos.Count != this.occlusionToDisableCache.Count + this.occlusionToEnableCache.Count + meshRenderersExcludedFromOcclusion.Count)
        {
            Debug.LogWarning("Miscount in BuildCacheFromMeshObjectInfos between meshObjectInfos and stored caches, doesn't add up. " +
                             meshObjectInfos.Count + " != " + this.occlusionToDisableCache.Count + " + " + this.occlusionToEnableCache.Count );
        }
	}

    #endregion CacheBuilding

    #region Activate
    /// <summary>
    /// Set true only by ActivateOcclusionWithMaxPerFrame and cleared when the coroutine finishes.
    /// </summary>
    public bool isTransitioning{get; private set;}

    public void ActivateOcclusion()
    {
        StartCoroutine(co_ActivateOcclusion());
    }

    /// <summary>
    /// Activates the occlusion with max per frame. to prevent flicker
    /// </summary>
    /// <param name="maxToSwitchPerFrame">Max to switch per frame.</param>
    public void ActivateOcclusionWithMaxPerFrame(int maxToSwitchPerFrame)
    {
        isTransitioning = true;
        StartCoroutine(co_ActivateOcclusion(maxToSwitchPerFrame));
    }
    /// <summary>
    /// Enables the cached renderers to keep and disables the cached renderers to occlude.
    /// </summary>
    /// <returns>The activate occlusion.</returns>
    /// <param name="numToSwitchPerFrame">Max to switch per frame, use 0 here for all.</param>
    System.Collections.IEnumerator co_ActivateOcclusion(int numToSwitchPerFrame = 0)
    {
        LPPerformanceZonesController.VerboseLog("Performance Activating Occlusion");

        // Without enable-only zones nothing is switched, even when the disable cache is filled.
        if (this.occlusionZonesToOnlyBeEnabled != null && this.occlusionZonesToOnlyBeEnabled.Count > 0)
        {   
            foreach (MeshRenderer excludedMeshRenderer in meshRenderersExcludedFromOcclusion)
            {
                if (excludedMeshRenderer != null)
                {
                    excludedMeshRenderer.enabled = true;
                }

            }

            // Shared by both loops and counting only non-null renderers: with 50 per frame, 120
            // enables and 80 disables, the coroutine waits for frame end after 50, 100, 150 and
            // 200 switches. With 0 it never yields and completes inside StartCoroutine.
            int numSwitched = 0;

            foreach (LPPerformanceZoneMeshObjectInfo meshObjInfo in this.occlusionToEnableCache)
            {
                if (meshObjInfo.meshRenderer != null)
                {
                    meshObjInfo.meshRenderer.enabled = true;

                    if (numToSwitchPerFrame > 0)
                    {
                        if (++numSwitched % numToSwitchPerFrame == 0)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }

                }

            }

            // Runs after the enable loop, so kept meshes are on before the others go off.
            foreach (LPPerformanceZoneMeshObjectInfo meshObjInfo in this.occlusionToDisableCache)
            {

                if (meshObjInfo.meshRenderer != null)
                {
                    meshObjInfo.meshRenderer.enabled = false;
                    if (numToSwitchPerFrame > 0)
                    {
                        if (++numSwitched % numToSwitchPerFrame == 0)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }


                }

            }
		}

        isTransitioning = false;

	}

    /// <summary>
    /// Activating deactivates the disable-list objects and cached particles and activates the
    /// enable list; deactivating reverses each of them.
    /// </summary>
    public void SetGeneralPerformanceSettingsActivated(bool toActivate)
    {
        LPPerformanceZonesController.VerboseLog("Performance Activating Occlusion");
        if (this.gameObjectsToDisableOnActivate != null)
        {
            foreach (GameObject obj in this.gameObjectsToDisableOnActivate)
            {
                obj.SetActive(!toActivate);
            }
        }
        if (this.gameObjectsToEnableOnActivate != null)
        {
            foreach (GameObject obj in this.gameObjectsToEnableOnActivate)
            {
                obj.SetActive(toActivate);
            }
        }

        if(this.enableParticleOccluding)
        {
            // An empty or null particle cache only logs a warning, leaving particles as they are.
            if (this.occlusionParticlesToDisableCache == null || (this.occlusionParticlesToDisableCache != null && this.occlusionParticlesToDisableCache.Count == 0))
            {
                Debug.LogWarning ("can't occlude particles, this.occlusionParticlesToDisableCache is null or count zero");
            }else
            {
                foreach (GameObject go in this.occlusionParticlesToDisableCache)
                {
                    go.SetActive(!toActivate);
                }
            }
        }

        // The attributes component keeps its own captured values, so each activate here needs one
        // matching deactivate.
        LPPerformanceZoneAttributes attribs = this.gameObject.GetComponent<LPPerformanceZoneAttributes>();
        if (attribs != null)
        {
            attribs.SetAttributesEnabled(toActivate);
        }
    }
    #endregion Activate

    #region Debugging

	/// <summary>
	/// Resets the caches and the zone and object lists but leaves both exclusion lists as they are.
	/// </summary>
	[ContextMenu("Clear All")] 
    void ClearAll()
	{
        LPPerformanceZonesController.VerboseLog("Performance Activating Clearing");

        this.occlusionToEnableCache = new List<LPPerformanceZoneMeshObjectInfo>();
        this.occlusionToDisableCache = new List<LPPerformanceZoneMeshObjectInfo>();
        this.occlusionParticlesToDisableCache = new List<GameObject>();

		performanceZoneTriggers = new List<LPPerformanceZone>();
		occlusionZonesToOnlyBeEnabled = new List<LPPerformanceZone>();
		gameObjectsToEnableOnActivate = new List<GameObject>();
		gameObjectsToDisableOnActivate = new List<GameObject>();
	}
    void OnDrawGizmosSelected()
    {
        // Sorts zones into yellow for trigger-only, blue for enable-only and green for zones held
        // by both lists.
        List<LPPerformanceZone> performanceAndOccludeZones = new List<LPPerformanceZone>();
        List<LPPerformanceZone> occlusionZones = new List<LPPerformanceZone>();
        List<LPPerformanceZone> performacnceZones = new List<LPPerformanceZone>();

        foreach (LPPerformanceZone zone in AllZones()) 
        {
            bool performanceContains = performanceZoneTriggers.Contains(zone);
            bool occlusionContains = occlusionZonesToOnlyBeEnabled.Contains(zone);

            if (performanceContains && occlusionContains)
            {
                performanceAndOccludeZones.Add(zone);
            }else if (performanceContains)
            {
                performacnceZones.Add(zone);
            }else if (occlusionContains)
            {
                occlusionZones.Add(zone);    
            }

        }

        DrawZonesWithColor(performacnceZones, Color.yellow);
        DrawZonesWithColor(occlusionZones, Color.blue);
        DrawZonesWithColor(performanceAndOccludeZones, Color.green);


    }
	void DrawZonesWithColor(List<LPPerformanceZone> performanceZones, Color c) 
	{ 
		foreach (LPPerformanceZone zone in performanceZones)
		{
			Gizmos.color = c;
			// Builds bounds around the origin from the box size so the zone transform alone
			// places, rotates and scales them; non-box colliders use the collider's world bounds
			// size instead.
			Bounds localBounds = new Bounds(Vector3.zero, zone.collider.GetType() == typeof(BoxCollider) ?  ((BoxCollider)zone.collider).size : zone.collider.bounds.size); 
			Vector3[] pointsToDraw = LPPerformanceZoneMeshObjectInfo.WorldCornerPointsAndCenterForBounds(localBounds, zone.transform);
			// Starts at 1 to skip the center and mark only the eight corners.
			for (int i = 1; i < pointsToDraw.Length; i++)
			{
				Vector3 point = pointsToDraw [i];
				Gizmos.DrawCube (point, Vector3.one * 0.2f);
			}
			Gizmos.color = new Color (c.r, c.g, c.b, c.a / 4f);
			for (int i = 1; i < pointsToDraw.Length; i++)
			{ 
				for (int j = 1; j < pointsToDraw.Length; j++)
				{
					if (i != j)
					{
						// Joins corner pairs that share any world coordinate, at quarter alpha;
						// with no rotation this is every pair but the four opposite-corner pairs,
						// so edges and face diagonals are drawn, each twice.
						if (pointsToDraw [i].x == pointsToDraw [j].x || pointsToDraw [i].y == pointsToDraw [j].y || pointsToDraw [i].z == pointsToDraw [j].z)
						{
							Gizmos.DrawLine (pointsToDraw [i], pointsToDraw [j]);
						}
                
					}
            
				}
			}

		}
 
	}

    #endregion
}
