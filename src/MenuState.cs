/*
 * Serializable set of menu stages, from none through loading to the main menu.
 */
using UnityEngine;

[System.Serializable]
public enum MenuState { 	
	None,
	PressAToBegin,
	LoadingUserAndData,
	MainMenu
}
