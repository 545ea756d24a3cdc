/*
 * Static profiling helpers that hide mesh renderers and rank objects by vertex count.
 * DisableAllNonTerrainMeshRenderersFartherThanDistance first restores the previous batch. It then
 * walks every GameObject hierarchy, disabling enabled MeshRenderers beyond a distance from the
 * player, and keeps them in one static list. ReenableDeactivatedMeshRenderers later turns that
 * list back on and clears it. FindHighestVertexMeshRenderers collects per-object or per-root
 * vertex totals, sorts them in descending order and logs the top entries. The recursive walker it
 * uses also prints or disables a single hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

public class LPTestingPerformance
{
	/// <summary>
	/// Holds only the latest batch; it is null before any disable run and after re-enabling.
	/// </summary>
	private static List<MeshRenderer> previouslyDeactivatedMeshRenderes;

	/// <summary>
	/// Toggles the owning GameObjects' active state rather than the renderer's enabled flag, and
	/// leaves the list in place.
	/// </summary>
	public static void SetActiveOnAllPreviousDeactivatedRendersGameObjects (bool shouldActivate)
	{
		if (previouslyDeactivatedMeshRenderes != null) {
			foreach (var meshRenderer in previouslyDeactivatedMeshRenderes) {
				meshRenderer.gameObject.SetActive (shouldActivate);
			}

			LPDebugOnScreenLog.AddLog ("Set all previously active (" + previouslyDeactivatedMeshRenderes.Count + ") to: " + shouldActivate);

		} else {
			LPDebugOnScreenLog.AddWarningLog ("previouslyDeactivatedMeshRenderes is null or empty!");
		}
	}
	
	public static void DisableAllNonTerrainMeshRenderers ()
	{
		// Distance 0 makes every renderer qualify, because the distance test is skipped.
		DisableAllNonTerrainMeshRenderersFartherThanDistance (0);
	}
	
	public static void DisableAllNonTerrainMeshRenderersFartherThanDistance (float distance)
	{
		if (!Application.isPlaying) {
			Debug.Log ("Could modify scene, must be playing");
			return;
		}

		// don't dupe from last attempt
		ReenableDeactivatedMeshRenderers ();

		// Stays at the origin when distance is 0; the player is looked up only when a radius is
		// given.
		Vector3 position = Vector3.zero;

		if (distance > 0) {
			GameObject playerGo = GameObject.Find ("Player");
			if (playerGo == null) {
				Debug.LogWarning ("Couldn't find player");
				return;
			}
			
			position = playerGo.transform.position;
		}

		// FindObjectsOfType returns active objects including children, so each child is visited
		// from its parent's recursion and again as its own entry; the enabled check keeps each
		// renderer from being listed twice.
		var allGameObject = GameObject.FindObjectsOfType (typeof(GameObject));
		var disabledMeshRenderers = new List<MeshRenderer> ();

		foreach (var go in allGameObject) {
			if (go.GetType () == typeof (GameObject)) {
				GameObject gameObj = (GameObject)go;
				// The name filter applies only to the entry itself: children of an excluded object
				// are still reached through their own entries.
				if (!gameObj.name.Contains ("errain") && !gameObj.name.Contains ("Player")
					&& !gameObj.name.Contains ("reflectiveVisor") && !gameObj.name.Contains ("masterController")) {
					DisableMeshRenderersWithinGameObject (gameObj, disabledMeshRenderers, distance, position);
				}
			}
		}

		previouslyDeactivatedMeshRenderes = disabledMeshRenderers;
	}

	public static void ReenableDeactivatedMeshRenderers ()
	{
		if (!Application.isPlaying) {
			Debug.Log ("Could modify scene, must be playing");
			return;
		}

		if (previouslyDeactivatedMeshRenderes != null) {
			foreach (var meshRenderer in previouslyDeactivatedMeshRenderes) {
				if (meshRenderer != null) {
					// Unity's null test is true for renderers destroyed since they were disabled,
					// so those are skipped.
					meshRenderer.enabled = true;
				}
			}

			previouslyDeactivatedMeshRenderes = null;
		}
	}

	private static void DisableMeshRenderersWithinGameObject (GameObject g, List<MeshRenderer> disabledMeshRenderers, float distance, Vector3 position)
	{
		MeshRenderer meshRenderer = g.GetComponent<MeshRenderer> ();
		if (meshRenderer != null && meshRenderer.enabled) {
			// Compares squared distances to avoid a square root: a radius of 50 compares against
			// 2500.
			if (distance <= 0 || Vector3.SqrMagnitude (meshRenderer.transform.position - position) > distance * distance) {
				meshRenderer.enabled = false;
				disabledMeshRenderers.Add (meshRenderer);
			}
		}
		
		foreach (Transform tr in g.transform) {
			DisableMeshRenderersWithinGameObject (tr.gameObject, disabledMeshRenderers, distance, position);
		}
	}
	
	
	/// <summary>
	/// Pairs an object with a vertex total; meshFilter stays null for summed hierarchy entries.
	/// </summary>
	private class MeshFilterComplexity {
		public GameObject gameObject;
		public MeshFilter meshFilter;
		public int complexityCount;
		
		public MeshFilterComplexity (GameObject gameObjectIn, MeshFilter meshFilterIn, int complexityCountIn)
		{
			this.gameObject = gameObjectIn;
			this.meshFilter = meshFilterIn;
			this.complexityCount = complexityCountIn;
		}
	}
	
	/// <summary>
	/// With sumChildrenVertexCounts, each root gets one entry holding its whole hierarchy's total;
	/// otherwise each object with a MeshFilter gets its own entry.
	/// </summary>
	public static void FindHighestVertexMeshRenderers (int searchResults = 100, float distance = 0, bool sumChildrenVertexCounts = false)
	{
		Vector3 position = Vector3.zero;

		if (distance > 0) {
			GameObject playerGo = GameObject.Find ("Player");
			if (playerGo == null) {
				Debug.LogWarning ("Couldn't find player");
				return;
			}
			
			position = playerGo.transform.position;
		}

		var allGameObject = GameObject.FindObjectsOfType (typeof(GameObject));

		var meshFilterComplexities = new List<MeshFilterComplexity> ();
		
		foreach (var go in allGameObject) {
			if (go.GetType () == typeof (GameObject)) {
				GameObject gameObj = (GameObject)go;

				if (!sumChildrenVertexCounts) {
					AddNewMeshRendererComplexity (gameObj, meshFilterComplexities, distance, position);
				}
				
				else if (gameObj.transform.parent == null) {
					// disableRenders false keeps this a pure count.
					meshFilterComplexities.Add (FindAndAddAllMeshRendererComplexityInGameObject (gameObj, position, distance, new MeshFilterComplexity (gameObj, null, 0), false));
				}
			}
		}

		// sort them
		meshFilterComplexities.Sort (delegate (MeshFilterComplexity meshFilterA, MeshFilterComplexity meshFilterB) {
			// Sorts in descending order of count; List.Sort is unstable, so ties have no set
			// order.
			if (meshFilterA.complexityCount > meshFilterB.complexityCount) {
				return -1;
			}
			else if (meshFilterA.complexityCount < meshFilterB.complexityCount) {
				return 1;
			}
			else {
				return 0;
			}
		}
		);

		var message = "Top " + searchResults + " Highest Vertex Counts of " + meshFilterComplexities.Count + ":\n";

		// show debug and collect the highest guys
		GameObject[] highestGameObjects = new GameObject[searchResults];

		// Indexes past the list end are skipped, so asking for 100 out of 30 logs 30 lines while
		// the header still reads Top 100 of 30.
		for (int i = 0; i < searchResults; i++) {
			if (i < meshFilterComplexities.Count) {
				message += meshFilterComplexities [i].gameObject.name + ": " + meshFilterComplexities [i].complexityCount + "\n";
				highestGameObjects [i] = meshFilterComplexities [i].gameObject;
			}
		}

		Debug.Log (message);

	}

	public static void PrintMeshFilterComplexityOfSelectedGameObject (GameObject gameObj)
	{
		if (gameObj == null) {
			Debug.LogWarning ("can't, gameObj null");
			return;
		}

		Debug.Log (gameObj.name + ": " + FindAndAddAllMeshRendererComplexityInGameObject (gameObj, Vector3.zero, 0).complexityCount, gameObj);
	}

	public static void DisableAllMeshRenderersInGameObject (GameObject gameObj)
	{
		if (gameObj == null) {
			Debug.LogWarning ("can't, gameObj null");
			return;
		}

		// Reuses the counting walk with disableRenders true; these renderers never enter the
		// static list, so ReenableDeactivatedMeshRenderers does not restore them.
		FindAndAddAllMeshRendererComplexityInGameObject (gameObj, Vector3.zero, 0, null, true);
	}

	private static void AddNewMeshRendererComplexity (GameObject g, List<MeshFilterComplexity> meshFilterComplexities, float distance, Vector3 position)
	{
		MeshFilter meshFilter = g.GetComponent<MeshFilter> ();
		if (meshFilter != null) {
			if (distance <= 0 || Vector3.SqrMagnitude (meshFilter.transform.position - position) > distance * distance) {
				meshFilterComplexities.Add (new MeshFilterComplexity (g, meshFilter, meshFilter.sharedMesh.vertexCount));
			}
		}	
	}

	/// <summary>
	/// Adds each shared mesh's vertex count into one accumulator passed down the tree, optionally
	/// disabling each MeshRenderer along the way; distance filters the counting but not the
	/// disabling.
	/// </summary>
	private static MeshFilterComplexity FindAndAddAllMeshRendererComplexityInGameObject (GameObject g, Vector3 position, float distance = 0, MeshFilterComplexity meshFilterComplexity = null, bool disableRenders = false)
	{
		// Disabling is only allowed while playing.
		if (disableRenders && !Application.isPlaying) {
			Debug.Log ("Could modify scene, must be playing");
			return meshFilterComplexity;
		}

		// A null accumulator starts a fresh total rooted at g.
		if (meshFilterComplexity == null) {
			meshFilterComplexity = new MeshFilterComplexity (g, null, 0);
		}

		MeshFilter meshFilter = g.GetComponent<MeshFilter> ();
		if (meshFilter != null) {
			if (distance <= 0 || Vector3.SqrMagnitude (meshFilter.transform.position - position) > distance * distance) {
				meshFilterComplexity.complexityCount += meshFilter.sharedMesh.vertexCount;
			}
		}	

		if (disableRenders && g.GetComponent<MeshRenderer> () != null) {
			g.GetComponent<MeshRenderer> ().enabled = false;
		}

		foreach (Transform tr in g.transform) {
			FindAndAddAllMeshRendererComplexityInGameObject (tr.gameObject, position, distance, meshFilterComplexity, disableRenders);
		}

		return meshFilterComplexity;
	}

}
