/*
 * Each frame resets the object's up axis to world up, keeping it upright.
 */
using UnityEngine;

[System.Serializable]
public class alwaysPointUp : MonoBehaviour
{
	public void  Start()
	{
	
	}
	
	public void  Update()
	{
		this.transform.up = Vector3.up;
	}
}
