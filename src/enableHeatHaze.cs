/*
 * Turns MasterCamera's static heatHaze flag on while the object named Player is inside this
 * trigger and off again when it leaves.
 */
using UnityEngine;

[System.Serializable]
public class enableHeatHaze : MonoBehaviour {
	
	public virtual void Start (){}
	public virtual void Update (){}
	
	public virtual void OnTriggerEnter ( Collider other  )  {
		if (other.gameObject.name == "Player")	MasterCamera.heatHaze	=	true;
	}

	public virtual void OnTriggerExit ( Collider other  )  {
		if (other.gameObject.name == "Player")	MasterCamera.heatHaze	=	false;
	}
	
	public virtual void Main (){}
}
