/*
 * Switches occlusion and performance settings based on which trigger zone contains a reference
 * object that is found by name. Editor context-menu commands scan the scene for enabled mesh
 * renderers and hand that cache, plus optional particle objects, to each trigger set to
 * precompute. At runtime Update waits about 30 frames and then enables the zone colliders. After
 * that, each frame it activates the candidate set whose containing zone has the smallest volume,
 * and it restores every cached renderer when the reference leaves all zones. A static shared
 * instance lets other code query collider state or signal scene end, and pause callbacks briefly
 * advance time during long console pauses in one level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LPPerformanceZonesController : MonoBehaviour {
	public Transform 		triggerSetsHolderTransform;
	public List<LPPerformanceZoneTriggerSet>		performanceZoneTriggerSets;
	/// <summary>
	/// Filled by BuildMeshRendererCache. Start disables the controller when caching is needed but
	/// this is empty. EnableAllMeshRenderers turns every entry's renderer back on.
	/// </summary>
	public List<LPPerformanceZoneMeshObjectInfo> 	meshObjectInfoCache;
	/// <summary>
	/// Found by name in Start; its position is tested against every zone trigger each frame.
	/// </summary>
	GameObject						referenceGameObject;

	/// <summary>
	/// Null while the reference is in no zone; only ActivateTriggerZoneSet sets it and
	/// DisableCurrentTriggerSet clears it.
	/// </summary>
	LPPerformanceZoneTriggerSet		currentlyActivatedTriggerSet;

	public static LPPerformanceZonesController sharedInstance = null;

	bool haveActivated = false;
	/// <summary>
	/// Frame number at which Update first enables the zone colliders; Start sets it 30 frames
	/// ahead.
	/// </summary>
	int activateFrameVal = 0;
	
	bool[] allTerrainsPrevActiveStates;
	TerrainData[] allTerrainPrevData;
	
	/// <summary>
	/// Seconds of real time a pause must last before time is briefly advanced, compared against
	/// realtimeSinceStartup differences.
	/// </summary>
	const float kDelayToMoveZonesOnPause = 897f;
	/// <summary>
	/// -1 marks "not paused"; a real-time stamp marks the start of the pause.
	/// </summary>
	float gameplayPauseTime = -1;
	
	void Awake () {
		if (LPPerformanceZonesController.sharedInstance != null) {
			Debug.LogWarning("Duplicate LPPerformanceZonesController's found");
		}
		// The last controller to run Awake becomes the shared instance, even after the duplicate
		// warning.
		LPPerformanceZonesController.sharedInstance = this;
	}

	void Start () {
		if (performanceZoneTriggerSets == null) {
			Debug.LogWarning("this.performanceZoneTriggerSets is null");
			enabled = false;
			return;
		}
		referenceGameObject = GameObject.Find("MC.Camera");
		
		if (referenceGameObject == null) {
			Debug.LogWarning("this.referenceGameObject is null");
			enabled = false;
			return;
		}
				
		// Unlike the checks above, this disables the component without returning, so the zone loop
		// below still runs.
		if (MeshInfoCachingShouldBeEnabled()) {
			if (meshObjectInfoCache == null || (meshObjectInfoCache != null && meshObjectInfoCache.Count == 0)) {
				Debug.LogWarning("Main Performance Zone Controller isn't pre cached, disabling performance zones. ", gameObject);
				enabled = false;
			}
		}
		
		// Only the first enabled collider is reported, so the log gets one warning rather than one
		// per zone.
		bool shownColliderOnLog = false;
		foreach (LPPerformanceZoneTriggerSet triggerSet in performanceZoneTriggerSets) {
			foreach (LPPerformanceZone performanceZone in triggerSet.AllZones()) {
				if (performanceZone.collider.enabled && shownColliderOnLog == false) {
					shownColliderOnLog = true;
					Debug.LogWarning("Zone collider has been left enabled, should be disabled before playing to avoid messing with AI waypoints.", performanceZone.gameObject);
				}
				// Every zone object goes to layer 1 whether or not its collider was enabled.
				performanceZone.gameObject.layer = 1;
			}
		}
		
		activateFrameVal = Time.frameCount + 30;
	}
	
	bool gameplayIsPaused {
		get {
			return gameplayPauseTime > 0;
		}
	}
	
	public void PauseMenuWillPause() {
		// Only console targets in this one named level arm the delayed time advance.
		if (LPCoreServices.IsTargetConsole() && Application.loadedLevelName == "russianTown") {
			ResetPauseTimeMark();
		}
	}
	
	void ResetPauseTimeMark() {
		gameplayPauseTime = Time.realtimeSinceStartup;
	}
		
	public void PauseMenuWillUnpause() {
		if (LPCoreServices.IsTargetConsole() && Application.loadedLevelName == "russianTown") {
			gameplayPauseTime = -1;
			// Stops any running co_BreiflyAdvanceTime, so it cannot set timeScale back to 0 after
			// the game resumes.
			StopAllCoroutines();
		}
	}
	
	void UpdatePauseMenuChecks() {
		// Update runs even while timeScale is 0, so this is checked every frame during a pause.
		if (gameplayIsPaused && Time.realtimeSinceStartup - gameplayPauseTime > LPPerformanceZonesController.kDelayToMoveZonesOnPause) {
			Debug.Log("Advancing Time... at frame:" + Time.frameCount);
			StartCoroutine(co_BreiflyAdvanceTime());
		}
	}
	
	//we need to do this because iOS seems to be stuck to this caching issue, and Time.timescale isn't working in a putgame context.
	IEnumerator co_BreiflyAdvanceTime() {
		// This runs synchronously inside StartCoroutine, so the next frame's check sees a fresh
		// mark and waits another full delay before starting a second copy.
		ResetPauseTimeMark();
		// Time runs at a tenth of normal speed for two end-of-frame waits, then is frozen again.
		Time.timeScale = 0.1f;
		for (int i = 0; i < 2; i++) {
			yield return new WaitForEndOfFrame();
		}
		Time.timeScale = 0;
	}
	
	public static void SceneWillEnd() {
		// Does nothing when no controller has run Awake.
		if (LPPerformanceZonesController.sharedInstance != null) {
			sharedInstance.RespondToSceneWillEnd();
		}
	}
	
	public void RespondToSceneWillEnd() {
		// Passing true re-enables every cached renderer before the set is released, so nothing is
		// left hidden when the scene ends.
		DisableCurrentTriggerSet(true);
		enabled = false;
	}
	
	/// <summary>
	/// Returns true as soon as any zone has an enabled collider. Returns false when there is no
	/// shared instance.
	/// </summary>
	public static bool CollidersAreActive () {
		if (null == sharedInstance) {
			return false;
		}
		
		foreach (LPPerformanceZoneTriggerSet triggerSet in sharedInstance.performanceZoneTriggerSets) {
			foreach (LPPerformanceZone performanceZone in triggerSet.AllZones()) {
				if (performanceZone != null && performanceZone.collider != null && performanceZone.collider.enabled) {
					return true;
				}
			}
		}
		return false;
	}
	
	
	void BuildMeshRendererCache () {
		LPPerformanceZonesController.Log("Building Main Mesh Renderer Cache");
		// FindObjectsOfType returns only active objects, so anything inactive at build time is
		// never cached.
		Object[] allObjects = FindObjectsOfType(typeof(GameObject));
		
		meshObjectInfoCache = new List<LPPerformanceZoneMeshObjectInfo> ();
		
		// Matching is exact and case-sensitive, which is why both capitalisations of the terrain
		// name are listed.
		string[] forbiddenNames = new string[9] { "Terrain", "terrain", "Player", "reflectiveVisor", "basicVisor", "masterController", "AstronautMesh", "Body", "Eyes" }; //These objects will be included in the cache no matter what, we don't need to duplicate from editor. They are important to always have.
		
		foreach (Object obj in allObjects) {
            if (obj.GetType () == typeof (GameObject)) {
                GameObject existingGameObject = (GameObject)obj;
                bool isForbiddenObject = false;
                
                for (int i = 0; i < forbiddenNames.Length; i++) {
                    if (existingGameObject.name.Equals(forbiddenNames[i])) {
                        isForbiddenObject = true;
                    }
                }
                
                if (!isForbiddenObject) {
                    SkinnedMeshRenderer skinnedMeshRenderer = existingGameObject.GetComponent<SkinnedMeshRenderer>();
                    
                    MeshRenderer objectMeshRenderer = existingGameObject.GetComponent<MeshRenderer>();
                    MeshFilter objectMeshFilter = existingGameObject.GetComponent<MeshFilter>();
                    
                    // A mesh filter with an enabled MeshRenderer takes priority, so an object that
                    // also has a skinned renderer is cached only as the static mesh. Disabled
                    // renderers are skipped, so EnableAllMeshRenderers never turns on one that was
                    // off at build time.
                    if (objectMeshFilter != null && objectMeshRenderer != null && objectMeshRenderer.enabled) {
                        meshObjectInfoCache.Add(LPPerformanceZoneMeshObjectInfo.CreateNewMeshObjectInfo(objectMeshRenderer, objectMeshFilter));
                    }
                    else if (skinnedMeshRenderer != null && skinnedMeshRenderer.enabled) {
                        // Skinned renderers have no MeshFilter, so null is passed for the filter.
                        meshObjectInfoCache.Add(LPPerformanceZoneMeshObjectInfo.CreateNewMeshObjectInfo(skinnedMeshRenderer, null));                       
                    }
                }
            }
		}
	}
	
	List<GameObject> ParticleGameObjectsCache () {
		LPPerformanceZonesController.Log("Building Particle Cache");
		
		// A GameObject named "Player" must exist, because IsChildOf below dereferences its
		// transform.
		GameObject playerGameObject = GameObject.Find("Player");
		
		Object[] allObjects = FindObjectsOfType(typeof(GameObject));
		List<GameObject> allParticleGameObjects = new List<GameObject> ();
		foreach (Object obj in allObjects) {
            if (obj.GetType() == typeof(GameObject)) {
                GameObject existingGameObject = (GameObject)obj;
                
                if (existingGameObject.transform.IsChildOf(playerGameObject.transform)) { //don't screw with player game object, eh?
                    continue;
                }
                // Either the newer particleSystem or the legacy particleEmitter component
                // qualifies.
                if (existingGameObject.particleSystem != null || existingGameObject.particleEmitter != null) {
                	allParticleGameObjects.Add (existingGameObject);
                }
            }
		}
		return allParticleGameObjects;
	}
	
	void SetAllTriggerSetCollidersEnabled (bool enableColliders) {
		foreach (LPPerformanceZoneTriggerSet triggerSet in performanceZoneTriggerSets) {
			foreach (LPPerformanceZone performanceZone in triggerSet.AllZones()) {
				performanceZone.collider.enabled = enableColliders;
			}
		}
	}
	
	int NumberOfTriggerSetsWithOcclusionEnabled () {
		if (null == performanceZoneTriggerSets) {
			return 0;
		}
		int toReturn = 0;
		foreach (LPPerformanceZoneTriggerSet triggerSet in performanceZoneTriggerSets) {
			// Counts sets that still use occlusion. The flag is negative, so false means occlusion
			// is on.
			if (triggerSet.disableOcclusionOptimizations == false) {
				toReturn++;
			}
		}
		return toReturn;
	}
		
	public bool MeshInfoCachingShouldBeEnabled () { //if occlusion is disabled on every trigger set, we don't need to worry about the caching.
		// True when at least one set has occlusion enabled. An empty list gives 0, so it
		// returns false.
		return performanceZoneTriggerSets != null && (NumberOfTriggerSetsWithOcclusionEnabled() > 0);
	}
	
	void BuildAllTriggerSetCaches () {
		//need perfromance zone triggers to get cached
		SetAllTriggerSetCollidersEnabled (true);
		foreach (LPPerformanceZoneTriggerSet triggerSet in performanceZoneTriggerSets) {
			LPPerformanceZonesController.Log("Building TriggerSet Cache for " + triggerSet.gameObject.name);
			// Each set with particle occluding triggers its own full scene scan, so the particle
			// list is rebuilt once per such set.
			triggerSet.BuildCacheFromMeshObjectInfos(meshObjectInfoCache, triggerSet.enableParticleOccluding ? ParticleGameObjectsCache() : null);
		}
		// Colliders end disabled, the state Start expects; Update turns them back on at runtime.
		SetAllTriggerSetCollidersEnabled (false);
	}
	
	[ContextMenu ("Clear All Caches")]
	void ClearAllCaches () {
		// The list is replaced with a new one, not cleared.
		meshObjectInfoCache = new List<LPPerformanceZoneMeshObjectInfo>();
		if (performanceZoneTriggerSets != null) {
			foreach (LPPerformanceZoneTriggerSet triggerSet in performanceZoneTriggerSets) {
				if (triggerSet != null) {
					triggerSet.ClearCaches();
				}
			}
		}
		LPPerformanceZonesController.Log("Clear Cache Complete");
	}
	
	[ContextMenu ("ReBuild All Caches")]
	void RebuildAllCaches () {
		LPPerformanceZonesController.Log("-------------------------------- Build All Caches Starting...");
		
		// Without a holder transform, the existing serialized set list is used as it stands.
		if (triggerSetsHolderTransform != null) {
			LPPerformanceZoneTriggerSet[] triggerSets = triggerSetsHolderTransform.GetComponentsInChildren<LPPerformanceZoneTriggerSet>();
			performanceZoneTriggerSets = new List<LPPerformanceZoneTriggerSet> (triggerSets);
		}
		
		if (MeshInfoCachingShouldBeEnabled()) { //don't spend the time caching if there's no need.
			BuildMeshRendererCache();
			BuildAllTriggerSetCaches ();
		}
		else {
			LPPerformanceZonesController.Log("Occlusion disabled on all triggers, no mesh cacheing needed.");
		}
		
		LPPerformanceZonesController.Log("-------------------------------- Build All Caches Complete");
	}
	
	void Update () {
		// This one-time collider enable runs after a delay. Until activateFrameVal is reached,
		// nothing else in Update runs, pause checks included.
		if (haveActivated == false) {
			
			if (activateFrameVal > Time.frameCount) {
				return;
			}
			
			SetAllTriggerSetCollidersEnabled(true);
			haveActivated = true;
		}
		
		UpdatePauseMenuChecks(); //shifts time to reduce effect of large gaps between frame pauses
		
		UpdatePerformanceZoneChecks(); //check if we are inside any performance zones, and activate/deactivate appropriate ones.
				
		UpdateDebugCheckingLogic(); //this is debug stuff, reason: forced switching is disabled/enabled to ensure that it works as expected. Don't include in release builds.
	}
	
	
	
	void UpdatePerformanceZoneChecks () {
		// While the active set is mid-transition, zone switching waits for a later frame.
		if (currentlyActivatedTriggerSet != null && currentlyActivatedTriggerSet.isTransitioning == true) {
			return;
		}
		
		List<LPPerformanceZoneTriggerSet> candidateTriggerSets = new List<LPPerformanceZoneTriggerSet> ();
		List<LPPerformanceZone> candidatePerformanceZones = new List<LPPerformanceZone> ();
		foreach (LPPerformanceZoneTriggerSet triggerSet in performanceZoneTriggerSets) {
			
			if (triggerSet != null) {
				
				foreach (LPPerformanceZone triggerPerfZone in triggerSet.performanceZoneTriggers) {
				
					// Each set adds at most its first containing zone, which keeps the two
					// candidate lists index-aligned.
					if (triggerPerfZone != null && triggerPerfZone.ContainsPosition(referenceGameObject.transform.position) && !candidateTriggerSets.Contains(triggerSet)) {
						candidateTriggerSets.Add (triggerSet);
						candidatePerformanceZones.Add (triggerPerfZone);
					}			
				}
			}
		}
		
		if (isInForcedDisabledMode) { //debug shit - validate that nothing wrong happens with turning this on and off like crazy.
			candidateTriggerSets.Clear();
			candidatePerformanceZones.Clear();
		}
		
		// The smallest zone volume wins, and ties keep the earlier set. Example: candidate volumes
		// 500, 120 and 120 give index 1.
		if (candidateTriggerSets.Count > 0) {
			int finalPerfZoneSetIndex = 0;
			
			for (int i = 1; i < candidateTriggerSets.Count; i++) {
				if (candidatePerformanceZones[i].Volume() < candidatePerformanceZones[finalPerfZoneSetIndex].Volume()) {
					finalPerfZoneSetIndex = i;
				}
			}
			
			LPPerformanceZoneTriggerSet targetTriggerSet = candidateTriggerSets[finalPerfZoneSetIndex];
			
			if (targetTriggerSet != currentlyActivatedTriggerSet) {
				// The transition is spaced out only when switching from another set. With nothing
				// active, occlusion is applied all at once.
				bool spacedOutShutdown = (currentlyActivatedTriggerSet != null);
				// Passing false skips re-enabling every renderer between sets; the new set's
				// activation takes over.
				DisableCurrentTriggerSet(false);
				ActivateTriggerZoneSet(targetTriggerSet, spacedOutShutdown);
			}
		}
		else if (currentlyActivatedTriggerSet != null) {
			DisableCurrentTriggerSet(true);
		}
	}
	
	void DisableCurrentTriggerSet (bool andSetupForNoPerformanceZone) {
		LPPerformanceZonesController.VerboseLog ("Disabling Current Trigger Set");
		if (andSetupForNoPerformanceZone) {
			EnableAllMeshRenderers();
		}
		if (currentlyActivatedTriggerSet != null) {
			currentlyActivatedTriggerSet.SetGeneralPerformanceSettingsActivated(false);
			currentlyActivatedTriggerSet = null;
		}
	}
	
	void EnableAllMeshRenderers () {
		LPPerformanceZonesController.Log("Enabling All Renderers");
		if (meshObjectInfoCache != null) {
			foreach (LPPerformanceZoneMeshObjectInfo meshObjInfo in meshObjectInfoCache) {
				if (meshObjInfo.meshRenderer != null) {
					meshObjInfo.meshRenderer.enabled = true;
				}
			}
		}
	}
	
	void ActivateTriggerZoneSet (LPPerformanceZoneTriggerSet triggerSet, bool withSpacedOutTransition) {
		LPPerformanceZonesController.Log("Activating trigger set " + triggerSet.gameObject.name + " with transition: " + withSpacedOutTransition);
		// A set that occludes but has no cache gets one built on the spot from the shared mesh
		// cache, without particles.
		if (triggerSet.disableOcclusionOptimizations == false && triggerSet.IsCached() == false) {
			Debug.LogWarning("Performance Zone Set wasn't pre cached: " + triggerSet.gameObject.name, triggerSet.gameObject);
			triggerSet.BuildCacheFromMeshObjectInfos(meshObjectInfoCache, null);			
		}
		
		if (withSpacedOutTransition) {
			// Spaced-out activation passes a per-frame cap of 100.
			triggerSet.ActivateOcclusionWithMaxPerFrame(100);
		}
		else {
			triggerSet.ActivateOcclusion();
		}
		
		triggerSet.SetGeneralPerformanceSettingsActivated(true);
		currentlyActivatedTriggerSet = triggerSet;
	}
	
	public void SwitchPerformanceZonesEnabled () {
		LPPerformanceZonesController.VerboseLog("Switching Performance Zones Enabled");
		// Disabling passes false, so cached renderers are not re-enabled when zones are switched
		// off this way.
		if (enabled) {
			DisableCurrentTriggerSet (false);
			enabled = false;
		}
		else {
			enabled = true;
		}
	}
	
	
	public static void Log (string logString, GameObject gameObjRef = null) {
		Debug.Log ("[LPOC]: " + logString, gameObjRef);
	}
	
	public static void VerboseLog (string logString) {
	}
	
	public static Vector3 WorldPositionForLocalPositionInTransform (Vector3 localPosition, Transform transform) {
		return transform.TransformPoint(localPosition);
	}
	
	/// <summary>
	/// Static, so the setting is shared across controllers. Turning it off writes to
	/// sharedInstance, which must exist.
	/// </summary>
	static bool _enableDebugChecking = false;
	bool isInForcedDisabledMode = false;
	public static void SwitchDebugCheckingEnabled () {
		_enableDebugChecking = !_enableDebugChecking;
		LPDebugOnScreenLog.AddLog("Performance Zone Debug Checking Enabled: " + _enableDebugChecking);
		if (!_enableDebugChecking) {
			sharedInstance.isInForcedDisabledMode = false;
		}
	}
	
	void UpdateDebugCheckingLogic () {
		if (_enableDebugChecking) {	
			// While checking is on, candidates are cleared in frames 0 to 7 of every 16, and
			// frames 8 to 15 run normally.
			isInForcedDisabledMode = (Time.frameCount % 16) < 8;
		}
	}
	
	//debug stuff, for verifying that a pared mesh object is correct
	public MeshRenderer debugMeshRenderer;
	public MeshFilter debugMeshFilter;
	public LPPerformanceZone debugPerformanceZone;
	/// <summary>
	/// Each gizmo pass builds a fresh info from the debug mesh and draws its test points only when
	/// the debug zone contains that mesh.
	/// </summary>
	void OnDrawGizmos() {
		if (debugMeshFilter != null && debugPerformanceZone != null) {
			Gizmos.color = new Color (1, 0, 0, 0.5f);
			LPPerformanceZoneMeshObjectInfo meshObjectInfo = LPPerformanceZoneMeshObjectInfo.CreateNewMeshObjectInfo(debugMeshRenderer, debugMeshFilter);
			if (debugPerformanceZone.ContainsMeshObjectInfo(meshObjectInfo)) {
				foreach (Vector3 pointToCheck in meshObjectInfo.IntersectTestPoints()) {
					Gizmos.DrawCube(pointToCheck, new Vector3(0.2f, 0.2f, 0.2f));	
				}
			}
		}
	}
	
	void OnDrawGizmosSelected () {
	}
	
	[ContextMenu ("Print Current Position Info")]
	void DebugCheckCurrentPosition () {
		// referenceGameObject is set only in Start.
		Debug.Log("Current position: " + referenceGameObject.transform.position);
		foreach (LPPerformanceZoneTriggerSet triggerSet in performanceZoneTriggerSets) {
			foreach (LPPerformanceZone PerfZone	 in triggerSet.performanceZoneTriggers) {
				Debug.Log(PerfZone.gameObject.name + " bounds center: " + PerfZone.collider.bounds.center + " bounds extends: " + PerfZone.collider.bounds.extents);
				Debug.Log("Contains current pos: " + PerfZone.ContainsPosition(referenceGameObject.transform.position));
			}
		}
	}
}
