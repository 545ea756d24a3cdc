/*
 * Holds no behavior beyond an empty Main method.
 */
using UnityEngine;

[System.Serializable]
public class triggerVideo : MonoBehaviour {
	
	
	public virtual void Main ()  {
	}
	
}
