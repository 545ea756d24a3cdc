using System;
using UnityEngine;

/// <summary>
/// A point on the companion's path. AI walks to the waypoint nearest to it, marks it visited, and
/// goes on to the nearest unvisited waypoint among its connected ones.
/// </summary>
[Serializable]
public class AutoWayPoint : MonoBehaviour
{
    /// <summary>
    /// Neighbour waypoints, set in the level. AI reads each entry as an AutoWayPoint and skips
    /// null entries.
    /// </summary>
    public UnityScript.Lang.Array connected = new UnityScript.Lang.Array();
    [HideInInspector]
    public bool visited;
    public bool stopHere;
    public bool standPose;
    public bool kneelPose;

    /// <summary>
    /// Null when the scene has no active waypoint.
    /// </summary>
    public static AutoWayPoint FindClosest(Vector3 pos)
    {
        AutoWayPoint closest = null;
        float closestDist = float.MaxValue;
        foreach (AutoWayPoint point in FindObjectsOfType(typeof(AutoWayPoint)))
        {
            float dist = Vector3.Distance(point.transform.position, pos);
            if (dist < closestDist)
            {
                closestDist = dist;
                closest = point;
            }
        }
        return closest;
    }

    /// <summary>
    /// Measured from current. When every other waypoint has been visited, current is returned, so
    /// the companion stays at the end of the path.
    /// </summary>
    public static AutoWayPoint FindClosestUnvistedOtherWaypoint(AutoWayPoint current)
    {
        AutoWayPoint closest = current;
        float closestDist = float.MaxValue;
        foreach (AutoWayPoint point in FindObjectsOfType(typeof(AutoWayPoint)))
        {
            if (point == current || point.visited)
                continue;
            float dist = Vector3.Distance(point.transform.position, current.transform.position);
            if (dist < closestDist)
            {
                closestDist = dist;
                closest = point;
            }
        }
        return closest;
    }
}
