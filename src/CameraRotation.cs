/*
 * Serializable list of camera rotation modes, from following to mouse-driven looking.
 */
using UnityEngine;

[System.Serializable]
public enum CameraRotation {
	Follow,
	MouseHorizontal,
	MouseHorizontalAndVertical,
	MouseVertical,
	FollowWButtonLook
}
