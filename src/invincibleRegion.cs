/*
 * Component with empty Start and Update, adding no behaviour itself.
 */
using UnityEngine;

public class invincibleRegion : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
}
