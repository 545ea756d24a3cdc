/*
 * Scrolls the object down its local Y at speed units per second and snaps it back to its starting
 * height once it has dropped cookieSize units, repeating endlessly.
 */
using UnityEngine;

[System.Serializable]
public class cloudMovement : MonoBehaviour {
	private float origPosition;
	public float cookieSize = 100;
	public float speed = 10;
	
	public virtual void Start() {
		origPosition = transform.localPosition.y;
	}

	public virtual void Update() {
		if (!(transform.localPosition.y <= origPosition-cookieSize)) {
			Vector3 pos = transform.localPosition;
			pos.y = transform.localPosition.y - Time.deltaTime * speed;
			transform.localPosition = pos;
		}
		else {
			Vector3 pos = transform.localPosition;
			pos.y = origPosition;
			transform.localPosition = pos;
		}
	}
	
	public virtual void Main (){}
}
