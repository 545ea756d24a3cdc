/*
 * Empty component; its constructor and Main method do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class playVideo : MonoBehaviour
{
	public playVideo()
	{
	}

	public virtual void Main()
	{
	}
}
