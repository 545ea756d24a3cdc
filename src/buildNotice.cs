/*
 * Draws hudMessage on every GUI pass using hudSkin, in a box starting 1% in from the top-left that
 * is 95% of screen width and 40% of its height; at 1920x1080 that is 1824 by 432.
 */
using UnityEngine;

[System.Serializable]
public class buildNotice : MonoBehaviour
{
	static public bool showHUD;
	public GUISkin hudSkin;
	public string hudMessage;
	GameObject camera1;

	void Start ()
	{
		camera1 = GameObject.Find("/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera");

	}

	void OnGUI ()
	{

		GUI.skin = hudSkin;

		int x = Screen.width / 2;
		int y = Screen.height / 2;


		GUI.Label (new Rect (Screen.width * 0.01f, Screen.height * 0.01f, Screen.width * 0.95f, Screen.height * 0.4f), hudMessage);
	}



}
