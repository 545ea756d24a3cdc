/*
 * While the left mouse button is held, spawns a copy of the prefab where a ray from this camera
 * hits a collider, at most once per rate seconds, with its up axis turned onto the surface normal.
 */
using UnityEngine;

[System.Serializable]
public class PrefabAtPoint : MonoBehaviour
{
	public Transform @object;
	public float rate;
	private float nextCopy;
	
	public virtual void  Update (){
		if (Input.GetKey("mouse 0")){
			if (Time.time > nextCopy){
			nextCopy = Time.time + rate;
			Ray ray = GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			Quaternion surfaceRotation;
			if (Physics.Raycast (ray, out hit)){
		  		surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
		  		Instantiate(@object, hit.point, surfaceRotation);
		 		}
			}
		}
	}
}
