/*
 * Handles clicks, hovers and checkbox toggles for menu, pause, options and PDA buttons, choosing
 * what to do by the name of the GameObject it is attached to. Start caches the player, the
 * mainMenu and pauseMenu components on masterController, and the mainMenuGUI camera. It then waits
 * one frame, gathers UILabels under masterController and localizes them through SetLabelText.
 * Update stamps lastJoyMove whenever the vertical stick moves while the PDA is open, and OnHover
 * reads that stamp so only hovers caused by recent stick movement move the panel.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class gameButtons : MonoBehaviour
{
	private GameObject masterC;
	private mainMenu mainMenu;
	private GameObject mainMenuGUI;
	private pauseMenu pauseMenu;
	/// <summary>
	/// Time.time of the last nonzero "Vertical" input while the PDA was open; OnHover acts only
	/// within 0.1 s of it.
	/// </summary>
	private float lastJoyMove;
	private GameObject player;
	private UILabel[] textLabels;
	
	public virtual void TestForXboxHangBug(string logString, int index)
	{
	}
	
	public virtual IEnumerator Start()
	{
		TestForXboxHangBug("gameButtons - Start", 1);
		player = GameObject.Find("Player");
		masterC = GameObject.Find("masterController");
		if (masterC != null)
		{
			mainMenu = masterC.GetComponent("mainMenu") as mainMenu;
			pauseMenu = masterC.GetComponent("pauseMenu") as pauseMenu;
		}
		else
		{
			Debug.LogWarning("gameButtons couldn't find mainMenu or pauseMenu");
		}
		mainMenuGUI = GameObject.Find("mainMenuGUI/Camera");
		TestForXboxHangBug("gameButtons - Start, about to yeild", 1);
		// Puts off label collection until the next frame, after the Start calls of this frame have
		// run.
		yield return null;
		// Without the includeInactive argument this gathers only active labels; SetLabelText(true)
		// later gathers inactive ones as well.
		textLabels = GameObject.Find("masterController").transform.gameObject.GetComponentsInChildren<UILabel>();
		SetLabelText(false);
		TestForXboxHangBug("gameButtons - Start Done", 1);
	}
	
	public virtual void Update()
	{
		// Only the object named "SubPanel" scrolls with the right stick. The axis value is negated
		// and scaled by Time.deltaTime so the scroll speed does not depend on frame rate.
		float rightStickScroll = LPInputManager.GetAxis("Right Vertical");
		if (rightStickScroll != 0 && showHidePDA.pdaIsOpen && gameObject.name == "SubPanel")
		{
			(transform.gameObject.GetComponent("UIDraggablePanel") as UIDraggablePanel).Scroll(-rightStickScroll * Time.deltaTime);
		}
		float verticalScroll = LPInputManager.GetAxis("Vertical");
		if (verticalScroll != 0 && showHidePDA.pdaIsOpen)
		{
			lastJoyMove = Time.time;
		}
	}
	
	public virtual void HideMainMenu()
	{
		mainMenuGUI.SetActive(false);
	}
	
	public virtual void OnClick()
	{
		TestForXboxHangBug("gameButtons - OnClick", 2);
		// Every menu button below works only while the main or pause menu is shown; the PDA
		// buttons further down are checked separately from this.
		if (global::mainMenu.showMainMenu || global::pauseMenu.showMenu)
		{
			if (gameObject.name == "newGame")
			{
				StartCoroutine(mainMenu.ShowChapters());
			}
			// Chapter buttons are named "1" to "20". Each passes its number and three flags to
			// startNewChapter, then hides the main menu GUI.
			if (gameObject.name == "1")
			{
				mainMenu.startNewChapter(1, true, true, true);
				HideMainMenu();
			}
			if (gameObject.name == "2")
			{
				mainMenu.startNewChapter(2, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "3")
			{
				mainMenu.startNewChapter(3, true, true, false);
				HideMainMenu();
			}
			if (gameObject.name == "4")
			{
				mainMenu.startNewChapter(4, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "5")
			{
				mainMenu.startNewChapter(5, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "6")
			{
				mainMenu.startNewChapter(6, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "7")
			{
				mainMenu.startNewChapter(7, true, true, false);
				HideMainMenu();
			}
			if (gameObject.name == "8")
			{
				mainMenu.startNewChapter(8, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "9")
			{
				mainMenu.startNewChapter(9, true, true, false);
				HideMainMenu();
			}
			if (gameObject.name == "10")
			{
				mainMenu.startNewChapter(10, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "11")
			{
				mainMenu.startNewChapter(11, true, true, false);
				HideMainMenu();
			}
			if (gameObject.name == "12")
			{
				mainMenu.startNewChapter(12, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "13")
			{
				mainMenu.startNewChapter(13, true, true, false);
				HideMainMenu();
			}
			if (gameObject.name == "14")
			{
				mainMenu.startNewChapter(14, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "15")
			{
				mainMenu.startNewChapter(15, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "16")
			{
				mainMenu.startNewChapter(16, true, true, false);
				HideMainMenu();
			}
			if (gameObject.name == "17")
			{
				mainMenu.startNewChapter(17, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "18")
			{
				mainMenu.startNewChapter(18, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "19")
			{
				mainMenu.startNewChapter(19, true, false, false);
				HideMainMenu();
			}
			if (gameObject.name == "20")
			{
				mainMenu.startNewChapter(20, true, true, false);
				HideMainMenu();
			}
			if (gameObject.name == "resumeGame")
			{
				mainMenu.ResumeSavedGame();
				HideMainMenu();
			}
			// Writes preferences, collected logs and achievement values, then commits the save
			// before Application.Quit is called.
			if (gameObject.name == "quit")
			{
				userPrefs.SaveAllPreferences(true);
				logTracker.SaveAllCollectedLogs(false);
				logTracker.SaveAchievementVars(false);
				LPDataSaveController.CommitSave();
				Debug.Log("Selected Quit");
				Application.Quit();
				
			}
			if (gameObject.name == "lastCheckpoint")
			{
				// Re-finds Player, hides the pause menu and sets hitPoints to 0 with silentDeath
				// and isLastCheckpointDeath set. The restart is requested through
				// characterDamage's state rather than by a direct call.
				player = GameObject.Find("Player");
				pauseMenu.doHideMenu();
				(player.GetComponent("characterDamage") as characterDamage).hitPoints = 0;
				(player.GetComponent("characterDamage") as characterDamage).silentDeath = true;
				(player.GetComponent("characterDamage") as characterDamage).isLastCheckpointDeath = true;
			}
			// Each language button switches the Language table and stores the choice in userPrefs.
			// SetLabelText(true) then re-collects labels, inactive ones included, and refreshes
			// the PDA entries.
			if (gameObject.name == "EN")
			{
				Language.SwitchLanguage("EN");
				userPrefs.langChoice = "EN";
				SetLabelText(true);
			}
			if (gameObject.name == "FR")
			{
				Language.SwitchLanguage("FR");
				userPrefs.langChoice = "FR";
				SetLabelText(true);
			}
			if (gameObject.name == "ES")
			{
				Language.SwitchLanguage("ES");
				userPrefs.langChoice = "ES";
				SetLabelText(true);
			}
			if (gameObject.name == "DE")
			{
				Language.SwitchLanguage("DE");
				userPrefs.langChoice = "DE";
				SetLabelText(true);
			}
			if (gameObject.name == "RU")
			{
				Language.SwitchLanguage("RU");
				userPrefs.langChoice = "RU";
				SetLabelText(true);
			}
			if (gameObject.name == "IT")
			{
				Language.SwitchLanguage("IT");
				userPrefs.langChoice = "IT";
				SetLabelText(true);
			}
			// signIn, switchProfile and help are checked only on console targets.
			if (LPCoreServices.IsTargetConsole())
			{
				if (gameObject.name == "signIn")
				{
					global::mainMenu.BeginSignIn();
				}
				else
				{
					if (gameObject.name == "switchProfile")
					{
						global::mainMenu.SelectedSwitchProfile();
					}
					else
					{
						if (gameObject.name == "help")
						{
							LPXboxServicesManager.ShowHelpSnapMenu();
						}
					}
				}
			}
		}
		// Tab buttons open the matching window on masterController's showHidePDA component while
		// the PDA is open, whatever the menu state.
		if (showHidePDA.pdaIsOpen)
		{
			if (gameObject.name == "DocButton")
			{
				(masterC.GetComponent("showHidePDA") as showHidePDA).showDocWindow();
			}
			if (gameObject.name == "LogButton")
			{
				(masterC.GetComponent("showHidePDA") as showHidePDA).showLogWindow();
			}
			if (gameObject.name == "SciButton")
			{
				(masterC.GetComponent("showHidePDA") as showHidePDA).showSciWindow();
			}
		}
		TestForXboxHangBug("gameButtons - OnClick did end", 2);
	}
	
	public virtual void OnHover()
	{
		
		// Only "ExpandBtn" reacts, and only within 0.1 s of the last stick move, so hovers not
		// caused by stick navigation are ignored.
		if (gameObject.name == "ExpandBtn" && !(Time.time >= lastJoyMove + 0.1f))
		{
			// The panel three levels up is moved to the negated y of the button's parent row, and
			// the clip range centre is set to the row's y. For example, a row at y = -120 gives
			// panel y = 120 and clipRange.y = -120, so the clip window shifts by the same amount
			// the panel moved. UpdateScrollbars(true) then brings the scrollbars in line.
			float yOffset = -transform.parent.transform.localPosition.y;
			Transform panelTransform = transform.parent.parent.parent.transform;
			Vector3 panelPosition = panelTransform.localPosition;
			panelPosition.y = yOffset;
			panelTransform.localPosition = panelPosition;
			float clipY = transform.parent.transform.localPosition.y;
			Vector4 clipRange = (panelTransform.gameObject.GetComponent("UIPanel") as UIPanel).clipRange;
			clipRange.y = clipY;
			(panelTransform.gameObject.GetComponent("UIPanel") as UIPanel).clipRange = clipRange;
			(panelTransform.gameObject.GetComponent("UIDraggablePanel") as UIDraggablePanel).UpdateScrollbars(true);
		}
	}
	
	public virtual void OnActivate(bool boxChecked)
	{
		TestForXboxHangBug("gameButtons - OnActivate", 3);
		// This is cleared only when the checkbox name matches none of the known preferences.
		bool shouldMarkPrefsDirty = true;
		if (gameObject.name == "invertLook")
		{
			userPrefs.invertY = boxChecked;
		}
		else
		{
			if (gameObject.name == "cameraAutoCenter")
			{
				userPrefs.camAutoCenter = boxChecked;
			}
			else
			{
				if (gameObject.name == "highQuality")
				{
					userPrefs.highQuality = boxChecked;
				}
				else
				{
					if (gameObject.name == "enableVibration")
					{
						userPrefs.enableVibration = boxChecked;
					}
					else
					{
						if (gameObject.name == "brightenDark")
						{
							userPrefs.brightenDark = boxChecked;
							// Brightness is applied at once instead of waiting for a later read.
							userPrefs.UpdateBrightnessSettings();
						}
						else
						{
							LPDebug.LogWarning("Unexpected OnActivate called on checkbox that isn't a userPref...");
							shouldMarkPrefsDirty = false;
						}
					}
				}
			}
		}
		// Marks preferences for saving only from frame 3 on, only when usersController exists and
		// only when the main user is signed in. RuntimeServices.EqualityOperator is the Boo
		// runtime's equality test.
		if (shouldMarkPrefsDirty && Time.frameCount > 2 && !RuntimeServices.EqualityOperator(LPXboxServicesManager.usersController, null) && LPXboxServicesManager.usersController.MainUserIsSignedIn())
		{
			userPrefs.MarkSavingPrefsDirty();
		}
		TestForXboxHangBug("gameButtons - OnActivate did end", 3);
	}
	
	public virtual IEnumerator MakeButtonActive()
	{
		// After 0.1 s this button becomes NGUI's selected object.
		yield return new WaitForSeconds(0.1f);
		print("button is active " + transform.gameObject.name);
		UICamera.selectedObject = transform.gameObject;
	}
	
	public virtual void SetLabelText(bool refreshTextLabels)
	{
		// The list is rebuilt when a refresh is asked for or when textLabels is still null, for
		// example if this runs before Start's second frame.
		if (refreshTextLabels || RuntimeServices.EqualityOperator(textLabels, null))
		{
			textLabels = GameObject.Find("masterController").transform.gameObject.GetComponentsInChildren<UILabel>(true);
		}
		foreach (UILabel label in this.textLabels)
		{
			// A label whose grandparent is named "CloseButton" always gets the "CloseButton" menus
			// string.
			if (label.transform.parent != null && label.transform.parent.parent != null && label.transform.parent.parent.name == "CloseButton")
			{
				label.GetComponent<UILabel>().text = Language.Get("CloseButton", "menus");
			}
			else
			{
				// The profile name label keeps its text and is not localized.
				if (label.transform.parent != null && label.transform.parent.parent != null && label.gameObject.name == "xboxProfileNameLabel")
				{
					continue;
				}
				// The label's parent name is the key in the "menus" section, and the result
				// "empty" means there is no entry.
				if (Language.Get(label.transform.parent.gameObject.name, "menus") != "empty")
				{
					string localizedString = Language.Get(label.transform.parent.gameObject.name, "menus");
					// On Xbox One the "Controls" key is swapped for "XboxControls".
					if (LPCoreServices.IsTargetXboxOne() && label.transform.parent.gameObject.name == "Controls")
					{
						localizedString = Language.Get("Xbox" + label.transform.parent.gameObject.name, "menus");
					}
					if (localizedString != null)
					{
						(label.gameObject.GetComponent("UILabel") as UILabel).text = localizedString;
					}
					else
					{
						Debug.LogWarning("localizedString is null for " + label.transform.parent.gameObject.name, label.transform.parent.gameObject);
					}
					// AddWidgetCollider fits the parent's collider to the widget. The box is then
					// moved up by 1 and made 10 taller, so a height of 30 becomes 40 for a larger
					// click area.
					NGUITools.AddWidgetCollider(label.transform.parent.gameObject);
					BoxCollider collider = label.transform.parent.gameObject.collider as BoxCollider;
					Vector3 center = collider.center;
					center.y = center.y + 1;
					collider.center = center;
					Vector3 size = collider.size;
					size.y = size.y + 10;
					collider.size = size;
				}
				else
				{
					string parentName = label.transform.parent.gameObject.name;
					// Missing-key warnings are skipped for the Tween, TweenChapter and
					// TweenSubtitles parents, and whenever ShowWarningsForUnlocalizedButtons
					// returns false.
					if (parentName != "Tween" && parentName != "TweenChapter" && parentName != "TweenSubtitles" && LPUnityUtilities.ShowWarningsForUnlocalizedButtons())
					{
						Debug.LogWarning("Unable to find localization for " + label.transform.parent.gameObject.name, label.transform.parent.gameObject);
					}
				}
			}
		}
		// PDA entries are re-localized only on a refresh, that is, after a language change.
		if (refreshTextLabels)
		{
			GameObject master = GameObject.Find("masterController");
			if (master != null)
			{
				showHidePDA showHide = master.GetComponent<showHidePDA>();
				if (showHide != null)
				{
					showHide.RefreshLanguageOnAllPDAEntries();
				}
			}
		}
	}
}
