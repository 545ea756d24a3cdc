/*
 * Holds an object at startPoint until FloatAway eases it back to its scene position, or FloatAway2
 * eases it toward secondPoint; Update applies both each frame.
 */
using UnityEngine;

[System.Serializable]
public class islandMovement : MonoBehaviour {
	
	public Transform startPoint;
	public Transform secondPoint;
	
	private Vector3 endPoint;
	
	private bool floating=false;
	private bool floating2=false;
	
	void Start () 
	{
		// The scene placement is captured before the jump to startPoint.
		endPoint = transform.position;
	
		if(startPoint)
			transform.position = startPoint.position;
	}
	
	void Update () 
	{
		if (floating)
			transform.position = Vector3.Slerp(transform.position, endPoint,Time.smoothDeltaTime * 0.5f); 
		
		if (floating2)
		if(secondPoint)
			transform.position = Vector3.Slerp(transform.position, secondPoint.position,Time.smoothDeltaTime * 2f);
	
	}
	
	public void FloatAway()
	{
		floating = true;
	}
	
	public void FloatAway2()
	{
		floating2=true;
	}
}
