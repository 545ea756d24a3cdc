/*
 * Reports Xbox game progress and rich presence through static methods, and Update must be called
 * every frame. Presence keys are indexed by chapter, with slot 0 for the main menu. Setting
 * presence stores a key and a three-frame delay, and Update counts down and sends it once the
 * count reaches zero and a user is signed in.
 */
using UnityEngine;

public class LPStatTrackingManager {

	static string[] richPresenceStringKeys = new string[] {
		"AtMainMenu", // main menu present key
		"AtTheLandingSite",
		"AtTheFoothills",
		"AtTheTown",
		"AtTheResearchComplex",
		"AtTheChasm",
		"AtThePowerStation",
		"AtTheWasteland",
		"AtBadlands",
		"AtNightFall",
		"AtLastStand",
		"AtDeadForest",
		"AtThePortal",
		"AtTheCliffs",
		"AtTheHotsprings",
		"AtTheInferno",
		"AtTheCrater",
		"AtTheAncients",
		"AtTerraIncognita",
		"AtTheAbyss",
		"AtGreenLands"
	};


	static string richPresenceToSend;
	static int richPresenceSendFrameDelay;

	public static void Update () {
		UpdateRichPresenceSendCheck();
	}


	public static void UpdateGameCompletionPercentage(float completionPercentage) {
		if (LPCoreServices.IsTargetXboxOne()) {
			// Update Xbox game progress
			LPXboxServicesManager.dataPlatformController.SendGameProgressUpdate(completionPercentage);
		}
	}


	public static void PlayerIsAtMainMenu() {
		SetRichPresenceIfXbox(richPresenceStringKeys[0]);
	}

	/// <summary>
	/// Chapters map straight to slots, so chapter 1 sends "AtTheLandingSite"; with 21 keys, chapter
	/// numbers of 21 or more only log a warning.
	/// </summary>
	public static void PlayerEnteredCheckpointForChapter(int chapterNum) {
		if (chapterNum < richPresenceStringKeys.Length) {
			SetRichPresenceIfXbox(richPresenceStringKeys[chapterNum]);
		} else {
			LPDebug.LogWarning("Unknown chapter num for Rich Presence, " + chapterNum);
		}
	}

	private static void SetRichPresenceIfXbox(string richPresenceString) {
		if (LPCoreServices.IsTargetXboxOne()) {
			richPresenceToSend = richPresenceString;
			richPresenceSendFrameDelay = 3;
		}
	}


	static void UpdateRichPresenceSendCheck() {

		// Check to see if there is rich presence; if so, send it when we hit 0
		if (richPresenceToSend != null) {
			// The post-decrement compares 3, 2, 1 and then 0, so the send happens on the fourth
			// Update after the presence is set.
			if (richPresenceSendFrameDelay-- == 0) {
				if (LPXboxServicesManager.usersController.MainUserIsSignedIn()) {
					LPXboxServicesManager.dataPlatformController.SendRichPresenceStringUpdate(richPresenceToSend);
					richPresenceToSend = null;
				} else {
					Debug.Log("No user is signed in, can't send Rich Presence Update");
				}
			}
		}

	}

}
