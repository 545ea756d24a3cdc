/*
 * Moves floatingHalfRing between two waypoints according to this switch's distance from switch2,
 * taken as a fraction of that distance at Start.
 */
using UnityEngine;

[System.Serializable]
public class halfRingMoverSwitch : MonoBehaviour
{

	public Transform floatingHalfRing;
	public Transform floatingRingWaypoint1;
	public Transform floatingRingWaypoint2;
	public Transform switch2;
	private float totalDistance;

	public void Start ()
	{
		totalDistance = Vector3.Distance (transform.position, switch2.transform.position);
	}
	
	public void Update ()
	{
		var thisDistance = Vector3.Distance (transform.position, switch2.transform.position);
		// Example: start distance 4 and current distance 1 give 0.25, a quarter of the way from
		// waypoint2 to waypoint1.
		var ringPos = thisDistance / totalDistance;
		floatingHalfRing.transform.position = Vector3.Lerp (floatingRingWaypoint2.transform.position, floatingRingWaypoint1.transform.position, ringPos);
	}

}
