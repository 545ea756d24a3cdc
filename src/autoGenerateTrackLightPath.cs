/*
 * When an object named Player first enters this trigger, places copies of the track light prefab
 * one unit above each child of the waypoint parent, in child order. It also adds two lights
 * between each pair of consecutive waypoints.
 */
using UnityEngine;

[System.Serializable]
public class autoGenerateTrackLightPath : MonoBehaviour {

	public Transform trackLightPrefab;
	public GameObject trackwayPointsParentGameObject;

	private bool event1Enabled = true;

	public void OnTriggerEnter (Collider other) {
		if (other.gameObject.name == "Player" && event1Enabled) {
			GenerateTrackPath();
			event1Enabled = false;
		}	
	}
	public void GenerateTrackPath () {
		Vector3 prevPos = Vector3.zero;
		int wpCount = trackwayPointsParentGameObject.transform.childCount;
		Vector3 hoverHeight = new Vector3(0,1,0);
		
		// for each wayPoint in the list
		for(int curWayPoint=0;curWayPoint<wpCount;curWayPoint++){
			Transform wayPoint = trackwayPointsParentGameObject.transform.GetChild(curWayPoint);
			Transform trackLight = Instantiate (trackLightPrefab, wayPoint.position + hoverHeight, Quaternion.identity) as Transform;
			// get intermediate points
			if (curWayPoint > 0) {
				// The Lerp runs from the current waypoint toward the previous one at 0.33 and
				// 0.67. For example, waypoints at x=0 and then x=3 give extra lights near x=2 and
				// x=1.
				trackLight = Instantiate (trackLightPrefab, Vector3.Lerp(wayPoint.position, prevPos, 0.33f) + hoverHeight, Quaternion.identity) as Transform;
				trackLight = Instantiate (trackLightPrefab, Vector3.Lerp(wayPoint.position, prevPos, 0.67f) + hoverHeight, Quaternion.identity) as Transform;
			}
			
			prevPos = wayPoint.position;
		}		
	}
}
