/*
 * Holds Inspector state for object searches: a radius and the last results.
 */
using UnityEngine;

public class LPTestingSearchResults : MonoBehaviour {

	public float nearbySearchRadius = 100f;

	public GameObject[] lastSearchedGameObjectArray = null;
}
