/*
 * Serializable set of character movement states, from idle through running and jumping.
 */
using UnityEngine;

[System.Serializable]
public enum CharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
