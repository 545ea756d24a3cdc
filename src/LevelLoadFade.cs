/*
 * Empty component whose only member, Main, does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelLoadFade : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
