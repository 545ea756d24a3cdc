/*
 * Each frame resets this object's world rotation and local position to zero, keeping it upright at
 * its parent's origin.
 */
using UnityEngine;

[System.Serializable]
public class fireOrientUp : MonoBehaviour {

	public virtual void Start ()  {
	}
	
	public virtual void Update ()  {
		transform.eulerAngles = Vector3.zero;
		transform.localPosition = Vector3.zero;
	}
	
	public virtual void Main ()  {
	}
	
}
