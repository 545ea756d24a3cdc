/*
 * Runs the in-game pause menu: Update polls pause input and toggles between the doShowMenu
 * coroutine and doHideMenu. Showing freezes time, mutes the audio listener, unlocks the cursor and
 * disables the camera scripts and player controller, noting in camEnabled and moveEnabled what it
 * switched off so hiding turns back on only those. Static entry points reach the one instance
 * registered in Awake to raise textual prompts or a sign-out dialog over the menu, and these block
 * pause toggling until dismissed or the main menu loads. A static cutscene flag, set through
 * SetPlayerIsInCutscene, picks the reflection update mode and keeps the menu from touching the
 * camera and controller.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class pauseMenu : MonoBehaviour
{
	/// <summary>
	/// Shared pause state: written by doShowMenu, doHideMenu and EnsureUnpaused, and read by
	/// IsShowingMenu.
	/// </summary>
	[System.NonSerialized]
	public static bool showMenu;
	
	
	/// <summary>
	/// True only when doShowMenu itself disabled the camera scripts, so doHideMenu turns back on
	/// only a camera that was running before the pause.
	/// </summary>
	private bool camEnabled;
	
	
	/// <summary>
	/// True only when doShowMenu itself disabled the player controller, so doHideMenu does not turn
	/// on a controller that was already off.
	/// </summary>
	private bool moveEnabled;
	
	
	private GameObject mcCamera;
	
	
	private GameObject player;
	
	
	private GameObject aelita;
	
	
	private GameObject masterC;
	
	
	private GameObject mainMenuGUI;
	
	
	private GameObject backgroundBlend;
	
	
	public GameObject lastCheckpointBtn;
	
	
	public GameObject resumeBtn;
	
	
	/// <summary>
	/// Set by the first Awake; every static entry point below calls through it, so calling them
	/// before any instance has awoken throws a NullReferenceException.
	/// </summary>
	[System.NonSerialized]
	private static pauseMenu pauseMenuInstance;
	
	
	public LPTextualPromptController textualPromptController;
	
	
	/// <summary>
	/// Set by Xbox pause and unpause events, read by PauseInputIsOccuring on the next Update, and
	/// cleared again by both show and hide.
	/// </summary>
	private bool shouldRespondToPauseEvent;
	
	
	private bool shouldRespondToUnPauseEvent;
	
	
	/// <summary>
	/// Static, so it is shared with cutscene scripts through SetPlayerIsInCutscene and
	/// PlayerIsInCutscene.
	/// </summary>
	[System.NonSerialized]
	private static bool playerIsInCutscene;
	
	
	/// <summary>
	/// While this or isShowSomeTextualPrompt is true, PauseInputIsOccuring returns false, so the
	/// player cannot toggle the menu out from under the dialog.
	/// </summary>
	private bool isShowingDidSignOutDialog;
	
	
	private bool isShowSomeTextualPrompt;
	
	
	/// <summary>
	/// Controller state captured when the first prompt of a run is shown, and restored when the
	/// prompt is dismissed.
	/// </summary>
	private bool playerWasEnabledPriorToShowingTextualPrompt;
	
	
	public void  Awake (){
		// The first instance to wake wins; a later duplicate only logs an error and leaves the
		// stored reference unchanged.
		if ( pauseMenuInstance == null)
		{
			pauseMenuInstance = this;
		}
		else
		{
			Debug.LogError ( "Duplicate awake of pauseMenu!" );
		}
	}
	
	
	public void  Start (){
		// Statics outlive scene loads, so they are reset here for each new scene.
		showMenu = false;
		playerIsInCutscene = false;
		isShowingDidSignOutDialog = false;
		isShowSomeTextualPrompt = false;
		mcCamera = GameObject.Find ( "/MasterCameraRig" );
		player = GameObject.Find ( "Player" );
		aelita = GameObject.Find ( "/Aelita" );
		masterC = GameObject.Find ( "/masterController" );
		mainMenuGUI = GameObject.Find ( "mainMenuGUI/Camera" );
		backgroundBlend = GameObject.Find ( "mainMenuGUI/Camera/Anchor/mainPanel/backgroundBlend" );
		if ( LPCoreServices.IsTargetXboxOne (  ))
		{
			// Plain assignment replaces any handler held by an earlier instance instead of adding
			// to it.
			LPXboxServicesManager.onXboxReceivedPauseEvent = new OnXboxEventDelegate ( this.ConsoleReceivedShouldPause );
			LPXboxServicesManager.onXboxReceivedUnPauseEvent = new OnXboxEventDelegate ( this.ConsoleReceivedShouldUnPause );
		}
	}
	
	
	public void  Update (){
		if ( this.PauseInputIsOccuring ( ) )
		{
			if ( !( showMenu ) )
			{
				// Showing is a coroutine because it waits a frame partway through; hiding runs at
				// once.
				StartCoroutine ( doShowMenu (  ) );
			}
			else
			{
				this.doHideMenu (  );
			}
		}
	}
	
	
	
	public void  ConsoleReceivedShouldPause (){
		// Events arriving while in the main menu are ignored; repeated events before the next
		// Update only set the same flag.
		if ( mainMenu.PlayerIsInMainMenu (  ) )
		{
			return;
		}
		if ( !( pauseMenu.IsShowingMenu ( ) ) )
		{
			this.shouldRespondToPauseEvent = true;
		}
	}
	
	
	
	public void  ConsoleReceivedShouldUnPause (){
		if ( mainMenu.PlayerIsInMainMenu (  ) )
		{
			return;
		}
		if ( pauseMenu.IsShowingMenu ( ) )
		{
			this.shouldRespondToUnPauseEvent = true;
		}
	}
	
	
	
	private bool PauseInputIsOccuring (){
		if ( mainMenu.PlayerIsInMainMenu (  ) )
		{
			return false;
		}
		if ( this.isShowSomeTextualPrompt || this.isShowingDidSignOutDialog )
		{
			return false;
		}
		// && binds tighter than ||, so on console the released Tablet button counts only while the
		// menu is open; there it closes the menu, while Escape and Start toggle it both ways.
		return ( LPCoreServices.IsTargetConsole (  ) && pauseMenu.showMenu && LPInputManager.GetButtonUp ( "Tablet" ) )
			|| LPInputManager.GetKeyDown ( "escape" )
			|| LPInputManager.GetButtonDown ( "Start" )
			|| ( pauseMenu.IsShowingMenu (  ) && this.shouldRespondToUnPauseEvent )
			|| ( !( pauseMenu.IsShowingMenu (  ) ) && this.shouldRespondToPauseEvent );
	}
	
	
	
	public static bool IsShowingMenu (){
		return  pauseMenu.showMenu;
	}
	
	
	
	public static bool PlayerIsInCutscene (){
		return  pauseMenu.playerIsInCutscene;
	}
	
	
	
	/// <summary>
	/// Picks a reflection update mode from the calling object's name; any name not listed gets
	/// RealtimeFull.
	/// </summary>
	public static void  SetPlayerIsInCutscene ( bool isInCutscene , MonoBehaviour callingScript ){
		if ( callingScript.gameObject.name == "cutscenePortalPhoto" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "cutsceneStrangeDiscovery" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.RealtimeFull, callingScript );
		}
		else if ( callingScript.gameObject.name == "cutsceneAelitaOnTower" || callingScript.gameObject.name == "cutsceneAelitaSaysDontFollow" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "cutsceneRobotArm" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.VeryConservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "cutsceneStormComing" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "cutsceneWifeInGrass" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "enterTerraIncognita" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "cutsceneAelitaCaptive" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "enterAbyss" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "CutsceneAelitaSaysBroken" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.Conservative, callingScript );
		}
		else if ( callingScript.gameObject.name == "cameraWaypoint7ringCutscene" )
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.VeryConservative, callingScript );
		}
		else
		{
			pauseMenu.SetPlayerIsInCutscene ( isInCutscene, RealtimeUpdateMode.RealtimeFull, callingScript );
		}
	}
	
	
	
	public static void  SetPlayerIsInCutscene ( bool isInCutscene , RealtimeUpdateMode visorUpdateMode , MonoBehaviour callingScript ){
		if ( isInCutscene == pauseMenu.playerIsInCutscene )
		{
			// A repeated value is only logged: the update below still runs, and entering again
			// adds another audio pauser.
			LPDebugOnScreenLog.AddWarningLog ( "Received SetPlayerIsInCutscene when value was already set, playerIsInCutscene is " + pauseMenu.playerIsInCutscene );
		}
		pauseMenu.playerIsInCutscene = isInCutscene;
		if ( isInCutscene )
		{
			// Each entry adds a fresh LPCutsceneAudioPauser to the caller's object and points it
			// at the calling script.
			LPCutsceneAudioPauser cutsceneAudioPauser = callingScript.gameObject.AddComponent<LPCutsceneAudioPauser>();
			cutsceneAudioPauser.SetCutsceneScriptToObserve ( callingScript );
		}
		// Entering uses the mode passed in; leaving restores the default and then forces a short
		// minimal realtime update.
		realTimeReflections.realtimeUpdateMode = ( !( isInCutscene ) ? realTimeReflections.DefaultRealtimeUpdateMode (  ) : visorUpdateMode );
		if ( !( isInCutscene ) )
		{
			realTimeReflections.ForceTemporaryRealtimeMinimalUpdateForDuration ( 1 );
		}
		LPDebugOnScreenLog.AddLog ( ( !( isInCutscene ) ? "Exited Cutscene" : "Entering Cutscene [" + callingScript.ToString (  ) + "]..." ), 5f );
	}
	
	
	
	public IEnumerator  doShowMenu (){
		// Flags are set before the yield, so during the waiting frame the menu already counts as
		// showing and a pause press there goes to doHideMenu.
		pauseMenu.showMenu = true;
		this.shouldRespondToPauseEvent = false;
		this.shouldRespondToUnPauseEvent = false;
		if ( LPPerformanceZonesController.sharedInstance != null )
		{
			LPPerformanceZonesController.sharedInstance.PauseMenuWillPause (  );
		}
		mainMenu.ForceHideNewGameAndOptionsPanel (  );
		if ( mainMenuGUI )
		{
			mainMenuGUI.SetActive ( true );
		}
		// The remaining steps run one frame later.
		yield return null;
		LPUnityUtilities.SetGameObjectActiveRecursively ( this.resumeBtn, false );
		if ( backgroundBlend )
		{
			( backgroundBlend.GetComponent ( "UISlicedSprite" ) as UISlicedSprite ).enabled = true;
		}
		// With timeScale 0 the coroutine still resumes, since yield return null waits for a
		// rendered frame, not for scaled time.
		Time.timeScale = 0;
		pauseMenu.SetAudioListeningToPaused ( true );
		if ( Screen.lockCursor )
		{
			Screen.lockCursor = false;
		}
		if ( !( pauseMenu.playerIsInCutscene ) )
		{
			mcCamera = GameObject.Find ( "/MasterCameraRig" );
			// Records camEnabled only if the camera was running, so a camera that was already off
			// stays off after unpausing.
			if ( ( mcCamera.GetComponent ( "MasterCamera" ) as MasterCamera ).enabled )
			{
				( mcCamera.GetComponent ( "MasterCamera" ) as MasterCamera ).enabled = false;
				( mcCamera.GetComponent ( "MCScroll" ) as MCScroll ).enabled = false;
				this.camEnabled = true;
			}
		}
		this.player = GameObject.Find ( "Player" );
		GameObject newGameBtn = GameObject.Find ( "/masterController/mainMenuGUI/Camera/Anchor/mainPanel/newGame" );
		GameObject optionsBtn = GameObject.Find ( "/masterController/mainMenuGUI/Camera/Anchor/mainPanel/options" );
		// Last checkpoint is hidden in cutscenes, in the start and startOver scenes, and whenever
		// the player controller is already off; the newGame and options buttons are then linked to
		// each other for up/down navigation.
		if ( pauseMenu.playerIsInCutscene || Application.loadedLevelName == "start" || Application.loadedLevelName == "startOver" || !( ( this.player.GetComponent ( "LPThirdPersonController" ) as LPThirdPersonController ).enabled ) )
		{
			LPUnityUtilities.SetGameObjectActiveRecursively ( this.lastCheckpointBtn, false );
			if ( newGameBtn != null && optionsBtn != null )
			{
				( newGameBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys ).selectOnDown = optionsBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys;
				( optionsBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys ).selectOnUp = newGameBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys;
			}
		}
		else
		{
			// Otherwise the checkpoint button sits between newGame and options in the navigation
			// order.
			LPUnityUtilities.SetGameObjectActiveRecursively ( this.lastCheckpointBtn, true );
			if ( newGameBtn != null && optionsBtn != null )
			{
				( newGameBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys ).selectOnDown = this.lastCheckpointBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys;
				( optionsBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys ).selectOnUp = this.lastCheckpointBtn.GetComponent ( "UIButtonKeys" ) as UIButtonKeys;
			}
			// When localized text exists, the label is reset from the button's own name, a widget
			// collider is added, and the collider centre is raised 8 units, e.g. a centre y of 10
			// becomes 18.
			if ( Language.Get ( "lastCheckpoint", "menus" ) != "empty" )
			{
				Transform thisLabel = this.lastCheckpointBtn.transform.Find ( "Label" );
				( thisLabel.gameObject.GetComponent ( "UILabel" ) as UILabel ).text = Language.Get ( thisLabel.transform.parent.gameObject.name, "menus" );
				NGUITools.AddWidgetCollider ( thisLabel.transform.parent.gameObject );
				BoxCollider collider = this.lastCheckpointBtn.gameObject.collider as BoxCollider;
				float newY = collider.center.y + 8;
				Vector3 temp = collider.center;
				temp.y = newY;
				collider.center = temp;
			}
		}
		// Same pattern as the camera: the controller is disabled and moveEnabled recorded only if
		// it was running.
		if ( !( pauseMenu.playerIsInCutscene ) && ( this.player.GetComponent ( "LPThirdPersonController" ) as LPThirdPersonController ).enabled )
		{
			( this.player.GetComponent ( "LPThirdPersonController" ) as LPThirdPersonController ).enabled = false;
			this.moveEnabled = true;
		}
	}
	
	
	
	/// <summary>
	/// Clears the pause flag and restores volume, but leaves timeScale, cursor, camera and
	/// controller as they are.
	/// </summary>
	public static void  EnsureUnpaused (){
		pauseMenu.SetAudioListeningToPaused ( false );
		if ( pauseMenu.showMenu )
		{
			Debug.LogWarning ( "showMenu was true" );
			pauseMenu.showMenu = false;
		}
	}
	
	
	
	public static void  SetAudioListeningToPaused ( bool pauseAudio  ){
		// Pausing mutes all audio through the listener volume (0); unpausing restores full volume
		// (1).
		float listenerVolume = ( ( pauseAudio ) ? 0 : 1 );
		AudioListener.volume = listenerVolume;
	}
	
	
	
	public void  doHideMenu (){
		pauseMenu.showMenu = false;
		this.shouldRespondToPauseEvent = false;
		this.shouldRespondToUnPauseEvent = false;
		mainMenu.ForceHideNewGameAndOptionsPanel (  );
		if ( LPPerformanceZonesController.sharedInstance != null )
		{
			LPPerformanceZonesController.sharedInstance.PauseMenuWillUnpause (  );
		}
		if ( mainMenuGUI )
		{
			mainMenuGUI.SetActive ( false );
		}
		if ( backgroundBlend )
		{
			( backgroundBlend.GetComponent ( "UISlicedSprite" ) as UISlicedSprite ).enabled = false;
		}
		Time.timeScale = 1;
		pauseMenu.SetAudioListeningToPaused ( false );
		// The cursor is locked again only if the PDA is not open.
		if ( !( Screen.lockCursor ) && !( showHidePDA.pdaIsOpen ) )
		{
			Screen.lockCursor = true;
		}
		// Inside a cutscene the camera and controller are left alone and camEnabled and
		// moveEnabled are kept, so they are handled by a later hide outside a cutscene.
		if ( !( pauseMenu.playerIsInCutscene ) )
		{
			mcCamera = GameObject.Find ( "/MasterCameraRig" );
			if ( this.camEnabled )
			{
				( mcCamera.GetComponent ( "MasterCamera" ) as MasterCamera ).enabled = true;
				( mcCamera.GetComponent ( "MCScroll" ) as MCScroll ).enabled = true;
			}
		}
		if ( !( pauseMenu.playerIsInCutscene ) )
		{
			this.player = GameObject.Find ( "Player" );
			// A dead character is not given its controller back.
			if ( this.moveEnabled && !( characterDamage.isDead ) )
			{
				( this.player.GetComponent ( "LPThirdPersonController" ) as LPThirdPersonController ).enabled = true;
			}
			this.camEnabled = false;
			this.moveEnabled = false;
		}
	}
	
	
	
	/// <summary>
	/// Puts the controller back to its state before the prompt, hides the prompt, then unpauses
	/// through the shared instance.
	/// </summary>
	private void  ResumeGameplayUponTextualPromptDismissal (){
		this.isShowSomeTextualPrompt = false;
		GameObject playerSharedGameObject = characterDamage.PlayerSharedGameObject (  );
		if ( playerSharedGameObject != null )
		{
			playerSharedGameObject.GetComponent<LPThirdPersonController>().enabled = this.playerWasEnabledPriorToShowingTextualPrompt;
		}
		this.textualPromptController.Hide (  );
		pauseMenu.pauseMenuInstance.doHideMenu (  );
	}
	
	
	
	private bool ShowCurrentTextualPrompt (){
		// Refused while the sign-out dialog is up; the false result reaches callers such as
		// ShowMainControllerDidDisconnect.
		if ( this.isShowingDidSignOutDialog )
		{
			return false;
		}
		bool wasShowingSomeTextualPrompt = this.isShowSomeTextualPrompt;
		this.isShowSomeTextualPrompt = true;
		GameObject playerSharedGameObject = characterDamage.PlayerSharedGameObject (  );
		if ( playerSharedGameObject != null )
		{
			// Only the first prompt of a run saves the controller state; a later stacked prompt
			// would otherwise save the false set just below.
			if ( !( wasShowingSomeTextualPrompt ) )
			{
				this.playerWasEnabledPriorToShowingTextualPrompt = playerSharedGameObject.GetComponent<LPThirdPersonController>().enabled;
			}
			playerSharedGameObject.GetComponent<LPThirdPersonController>().enabled = false;
		}
		if ( !( pauseMenu.IsShowingMenu (  ) ) )
		{
			StartCoroutine ( doShowMenu (  ) );
		}
		// Hidden here as well as in doShowMenu, because the menu may already be open and so
		// doShowMenu may not run.
		if ( this.lastCheckpointBtn != null )
		{
			this.lastCheckpointBtn.SetActive ( false );
		}
		return true;
	}
	
	
	
	/// <summary>
	/// Static route from outside code to the sign-out dialog on the registered instance.
	/// </summary>
	public static void  MainUserDidSignOut (){
		pauseMenu.pauseMenuInstance.ShowUserSignedOutDialog (  );
	}
	
	
	
	public void  ShowUserSignedOutDialog (){
		// Set first, so pause toggling and further textual prompts are blocked from here until
		// LoadMainMenu clears it.
		this.isShowingDidSignOutDialog = true;
		if ( showHidePDA.pdaIsOpen )
		{
			showHidePDA.pdaInstance.deactivatePDA ( false );
		}
		GameObject playerSharedGameObject = characterDamage.PlayerSharedGameObject (  );
		if ( playerSharedGameObject != null )
		{
			// Unlike the textual prompt, the controller's earlier state is not saved here; the
			// dialog ends with a scene load.
			playerSharedGameObject.GetComponent<LPThirdPersonController>().enabled = false;
		}
		if ( !( pauseMenu.IsShowingMenu (  ) ) )
		{
			StartCoroutine ( doShowMenu (  ) );
		}
	}
	
	
	
	public static void  SelectedContinueFromSignInChangePrompt (){
		pauseMenu.pauseMenuInstance.LoadMainMenu (  );
	}
	
	
	
	/// <summary>
	/// Clears both dialog flags and hides the prompt; if the menu is open, doHideMenu restores
	/// timeScale and audio, and then the startOver scene is loaded.
	/// </summary>
	public void  LoadMainMenu (){
		this.isShowingDidSignOutDialog = false;
		this.isShowSomeTextualPrompt = false;
		this.textualPromptController.Hide (  );
		if ( pauseMenu.IsShowingMenu (  ) )
		{
			this.doHideMenu (  );
		}
		LPSceneWillStartScript.SceneWillUnload (  );
		Application.LoadLevel ( "startOver" );
	}
	
	
	
	/// <summary>
	/// Returns false when the sign-out dialog blocked the prompt.
	/// </summary>
	public static bool ShowMainControllerDidDisconnect (){
		return pauseMenu.pauseMenuInstance.ShowCurrentTextualPrompt (  );
	}
	
	
	
	/// <summary>
	/// Dismisses the prompt through the same path as a cancelled profile switch or an
	/// unable-to-save prompt.
	/// </summary>
	public static void  ControllerWasReconnected (){
		pauseMenu.pauseMenuInstance.ResumeGameplayUponTextualPromptDismissal (  );
	}
	
	
	
	public static void  ShowCurrentlyLoadedTextualPrompt (){
		pauseMenu.pauseMenuInstance.ShowCurrentTextualPrompt (  );
	}
	
	
	
	public static void  SwitchProfileCancelled (){
		pauseMenu.pauseMenuInstance.ResumeGameplayUponTextualPromptDismissal (  );
	}
	
	
	
	public static void  SwitchProfileConfirmed (){
		// The PDA is closed before going to the main menu, as in ShowUserSignedOutDialog.
		if ( showHidePDA.pdaIsOpen )
		{
			showHidePDA.pdaInstance.deactivatePDA ( false );
		}
		pauseMenu.pauseMenuInstance.LoadMainMenu (  );
	}
	
	
	
	/// <summary>
	/// Returns false when the sign-out dialog blocked the prompt.
	/// </summary>
	public static bool ShowUnableToSaveGameplayData (){
		return pauseMenu.pauseMenuInstance.ShowCurrentTextualPrompt (  );
	}
	
	
	
	public static void  PlayerChoseToContinueFromUnableToSave (){
		pauseMenu.pauseMenuInstance.ResumeGameplayUponTextualPromptDismissal (  );
	}
	
}
