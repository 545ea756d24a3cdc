/*
 * On Start, picks a platform index (0 for desktop, 1 for Xbox One, or 0 with a warning for any
 * other target). It then assigns the matching entry from each texture array to its material, so
 * both arrays must follow that order and hold at least two textures.
 */
using System;
using UnityEngine;

public class LPPlatformModifiersController : MonoBehaviour {
	const int kDesktopPlatformIndex = 0;
	const int kXboxOnePlatformIndex = 1;

	public UnityEngine.Object[] XboxRequiredReferences;

	public Material PushableIconMaterial;
	public Texture[] PlatformPushableIconTextures;

	public Material RobotArmIconMaterial;
	public Texture[] PlatformRobotArmIconTextures;

	// Use this for initialization
	void Start () {

		int targetIndex = kDesktopPlatformIndex;
		if (LPCoreServices.IsTargetDesktop()) {
			targetIndex = kDesktopPlatformIndex;
		} else if (LPCoreServices.IsTargetXboxOne()) {
			targetIndex = kXboxOnePlatformIndex;
		} else {
			Debug.LogWarning("Unknown platform in LPPlatformModifiersController");
		}


		// Material assets are shared, so every renderer using these materials shows the new icon.
		PushableIconMaterial.mainTexture = PlatformPushableIconTextures[targetIndex];
		RobotArmIconMaterial.mainTexture = PlatformRobotArmIconTextures[targetIndex];


	}

}
