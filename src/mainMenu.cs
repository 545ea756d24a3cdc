/*
 * Runs the title menu as a persistent singleton that survives scene loads. It chooses which of the
 * resume, new game, options, sign-in, switch-profile and help buttons are shown, and it rewires
 * their UIButtonKeys up and down links to match. To start or resume play it fades out, then
 * asynchronously loads the scene mapped from a chapter number and rebuilds the PDA log entries;
 * new chapters also show the loading camera first. On desktop Start reads saved data directly. On
 * console Start registers callbacks with LPXboxServicesManager, so sign-in, load errors, save
 * errors, controller disconnects and sign-outs each lead to a localized textual prompt whose
 * buttons call back here through ActionCallable wrappers. The static flags, instance and loading
 * camera are shared with other scripts, and StartOverLoadDidOccur reapplies the menu state
 * whenever the menu scene is loaded again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mainMenu : MonoBehaviour {
	
	//refs to other objects
	private GameObject player;
	private GameObject aelita;
	/// <summary>
	/// Start and StartOverLoadDidOccur look this up by different paths ("mainMenuGUI/Camera" and
	/// "/masterController/mainMenuGUI"). The chapter searches in ShowAllChapters and ShowChapters
	/// work under whichever object was assigned last.
	/// </summary>
	private GameObject mainMenuGUI;
	public GameObject mainMenuGUICamera;
	
	/// <summary>
	/// Indexed by the chapter number passed to loadChapter. Slot 0 is null, so chapter 1 maps to
	/// index 1 ("landingSite"). Runs of chapters share a scene: chapters 3 to 6 all load
	/// "russianTown". With 21 entries, the chapters that resolve to a scene are 1 through 20.
	/// </summary>
	public UnityScript.Lang.Array sceneNames = new UnityScript.Lang.Array(new object[] {null, "landingSite", "landingSite", "russianTown", "russianTown", "russianTown", "russianTown", "wasteland", "wasteland", "nightfall", "nightfall", "deadForest", "deadForest", "cliffs", "cliffs", "cliffs", "crater", "crater", "crater", "crater", "greenland"});
 	
	/// <summary>
	/// Assigned in the Inspector. loadChapter clears all of its log entries and repopulates them
	/// after every chapter load.
	/// </summary>
	[SerializeField]
	private showHidePDA pdaController;
	
	/// <summary>
	/// Set from the caller by _startNewChapter and cleared by _ResumeSavedGame. loadChapter reads
	/// it to decide whether only the intro document is added to the PDA.
	/// </summary>
	private bool newGame;
	private string sceneName;
	
	// Resume button
	private UILabel[] chapLabels;
	private Component[] chapButtons;
	
	/// <summary>
	/// Hidden recursively in Start and StartOverLoadDidOccur, and hidden by
	/// ShowPauseMenuLabelButtons(false). No code here shows it again.
	/// </summary>
	public GameObject lastCheckpointBtn;
	/// <summary>
	/// The chapter buttons whose four directional links are cleared by ShowAllChapters and
	/// ShowChapters.
	/// </summary>
	public UIButtonKeys[] chapBtnKeys;
	
	// Main Button Objects
	public GameObject resumeBtn;  //visible by default
	/// <summary>
	/// Only the first Awake assigns this. The static helpers ForceHideNewGameAndOptionsPanel,
	/// BeginSignIn and SelectedSwitchProfile dereference it, so they may only be called after that
	/// Awake has run.
	/// </summary>
	[System.NonSerialized]
  public static mainMenu mainMenuInstance;
  
  public GameObject newGameBtn;
  public GameObject optionsBtn;
  public GameObject signInBtn;
  public GameObject switchProfileBtn;
  public GameObject helpBtn;
  
  /// <summary>
  /// A single modal prompt shared by every console message. Each ShowWithTextLabels call supplies
  /// its own callbacks. LoadMainMenu, ReSetupMainMenuForNewUser and UserChoseToGoBackToSignIn hide
  /// it.
  /// </summary>
  public LPTextualPromptController textualPromptController;
  /// <summary>
  /// Code toggles the label's parent object rather than the label, so the whole name display
  /// appears and disappears together.
  /// </summary>
  public UILabel userNameLabel;
  
  public UIPanel newGamePanel;
  public UIPanel optionsPanel;
  /// <summary>
  /// The OnHoverTrue tweens found under newGameBtn and optionsBtn by SetupPanelTweenReferences.
  /// Each stays null if no such tween exists, and ForceHideNewGameAndOptionsPanel skips null ones.
  /// </summary>
  [HideInInspector]
  public UIButtonTween newGamePanelTween;
  [HideInInspector]
  public UIButtonTween optionsPanelTween;
  
	/// <summary>
	/// Cleared at the start of every chapter load or resume, and set back to true by
	/// StartOverLoadDidOccur.
	/// </summary>
	[System.NonSerialized]
	public static bool showMainMenu = true;
	
	// Demo mode
	public int enableDemoChapter = 8;
	/// <summary>
	/// Copied from enableDemoChapter by SetupForDemoingLevel and read through DemoChapterNumber,
	/// which returns 0 if demo setup never ran. Any enableDemoChapter above zero switches on demo
	/// behaviour: consoles disable saving and skip sign-in, and resume is hidden.
	/// </summary>
	[System.NonSerialized]
	static int demoChapterNumber;
	
  // Chapter start and loader stuff
  [System.NonSerialized]
  [HideInInspector]
  public static bool levelStart = true;
  /// <summary>
  /// These static flags and levelStart above keep their values across scene loads. Resume sets both
  /// to false, and _startNewChapter copies them from its caller. loadChapter reads levelStart to
  /// choose how logs are reloaded when the game is not new.
  /// </summary>
  [System.NonSerialized]
  [HideInInspector]
  public static bool sceneStart = true;
  
  // Loader stuff
	public GameObject loadingCamera;
  /// <summary>
  /// A static copy of loadingCamera, set once in Start, so that the static ShowLoader and
  /// HideLoader can reach it. The object needs camera, animation and audio components.
  /// </summary>
  [System.NonSerialized]
  public static GameObject LC;
  
  /// <summary>
  /// Both values stay zero until K and L are first held together in Update. At that point the
  /// current screen size is captured, so Alpha0 can restore it later.
  /// </summary>
  private int gameLaunchResolutionWidth;
  private int gameLaunchResolutionHeight;
  
  /// <summary>
  /// The edge state for the jump input. It is set while jump is held, and the first fully released
  /// frame afterwards triggers the click emulation.
  /// </summary>
  private bool isPressingJump;
    
  /// <summary>
  /// Tracks the console flow: PressAToBegin after SetupForConsoleNeedSignIn, LoadingUserAndData
  /// while the sign-in dialog is open, and MainMenu once LoadMainMenu runs. The disconnect handling
  /// in the menu acts only in MainMenu.
  /// </summary>
  private MenuState currentMenuState = MenuState.None;
  /// <summary>
  /// Raised by a mid-game sign-in change or a confirmed profile switch. The next
  /// StartOverLoadDidOccur consumes it by rebuilding the menu for sign-in, and
  /// ReSetupMainMenuForNewUser clears it.
  /// </summary>
  private bool needToSetupForNewUser;
  
  //////////////////////////////////////////////////
	/// Overrides
	//////////////////////////////////////////////////
  public virtual void Awake() {
    // A second instance keeps the first as the singleton and only logs an error. It still marks
    // itself DontDestroyOnLoad below.
    if (mainMenuInstance == null) {
      mainMenuInstance = this;
    }
    else {
      Debug.LogError("Duplicate awake of mainMenu!");
    }
    // Keeps the object alive across loads. The chapter coroutines started on this MonoBehaviour
    // span LoadLevelAsync and would stop if it were destroyed.
    DontDestroyOnLoad(transform.gameObject);
    Screen.lockCursor = false;
  }
  
  public virtual void Start() {
		// Each reference is only filled in when empty, so a later Start does not overwrite an
		// existing GUI root or loading camera.
		if (mainMenuGUI == null) {
			mainMenuGUI = GameObject.Find("mainMenuGUI/Camera");
		}
		if (LC == null) {
			LC = loadingCamera;
		}
    
    // Must run before anything calls ForceHideNewGameAndOptionsPanel, because that reads the tween
    // references resolved here.
    SetupPanelTweenReferences();
    
    LPSceneWillStartScript.SceneDidLoad();
    
		LPUnityUtilities.SetGameObjectActiveRecursively(lastCheckpointBtn, false);
    // On desktop, saved prefs and logs are loaded, resume is shown if a current chapter was saved,
    // and focus starts on new game.
    if (!LPCoreServices.IsTargetConsole()) {
      LoadSavedData();
      UICamera.selectedObject = newGameBtn;
    }
    else {
      // In a console demo, saving is disabled entirely and the sign-in flow is skipped. The same
      // buttons are hidden or relabelled as in the normal console path.
      if (enableDemoChapter > 0) {
        LPDataSaveController.SetupForSavingEntirelyDisabled();
        
        HideLanguageFlags();
        HideSaveAndQuitButton();
        SetupOptionsForXboxOne();
        
        SetResumeButtonToVisible(false);
      }
      else {
        //setup for XBox and show sign in app
        LPXboxServicesManager.onXboxUserSignedIn = UserDidSignIn;
        // Both Live failures on load below share one handler. Every load error ends in
        // DisplayTextualPromptForDataLoadError, which offers retry or offline play.
        LPXboxServicesManager.onXboxUserDeclinedSignedIn = UserDeclinedSignIn;
        LPXboxServicesManager.onXboxUserNewSignInWillBeNeeded = UserNewSignInNeeded;
        LPXboxServicesManager.onXboxControllerDisconnected = UserControllerDidDisconnect;
        LPXboxServicesManager.onXboxUnableToSaveToXboxLive = EncounteredErrorWhileTryingToSave;
        
        LPXboxServicesManager.onXboxUnableToLoadFromXboxLive = EncounteredUnableToConnectToXboxLiveWhileTryingToLoad;
        LPXboxServicesManager.onXboxDataLoadErrorNoXboxLiveInfo = EncounteredUnableToConnectToXboxLiveWhileTryingToLoad;
        LPXboxServicesManager.onXboxDataLoadErrorOutOfLocalStorage = EncounteredOutOfLocalStorageErrorWhileTryingToLoad;
        LPXboxServicesManager.onXboxDataLoadErrorUnknown = EncounteredSomeErrorWhileTryingToLoad;
        
        HideLanguageFlags();
        HideSaveAndQuitButton();
        SetupOptionsForXboxOne();
        // Leaves only sign-in visible. The main buttons come back through UserDidSignIn, then
        // UserDataLoaded, then LoadMainMenu, or through an offline choice.
        SetupForConsoleNeedSignIn();
        SetResumeButtonToVisible(false);
        signInBtn.gameObject.SetActive(true);
      }
    }
    
    // Runs after LoadSavedData, so in demo mode resume ends up hidden even when a save exists.
    if (enableDemoChapter > 0) {
      SetupForDemoingLevel(enableDemoChapter);
    }
	}
  
  /// <summary>
  /// Called when the menu scene is loaded again after play. The "was" value is captured first
  /// because ReSetupMainMenuForNewUser clears needToSetupForNewUser, and the resume decision before
  /// the demo setup needs the value from before that call.
  /// </summary>
  public virtual void StartOverLoadDidOccur() {
    bool resetMouseLock = true;
    bool wasNeedToSetupForNewUser = needToSetupForNewUser;
    
    // The GUI root and its camera are set active explicitly each time the menu scene is loaded
    // again.
    mainMenuGUI = GameObject.Find("/masterController/mainMenuGUI");
    mainMenuGUI.SetActive(true);
    mainMenuGUICamera.SetActive(true);
    
    showMainMenu = true;
    // The cursor is unlocked only if it is currently locked.
    if (Screen.lockCursor == resetMouseLock) {
      Screen.lockCursor = false;
    }
    
    LPUnityUtilities.SetGameObjectActiveRecursively(lastCheckpointBtn, false);
    
    // A pending new user gets the sign-in layout, with focus on the sign-in button. Otherwise
    // focus returns to new game.
    if (needToSetupForNewUser) {
      ReSetupMainMenuForNewUser();
    }
    else {
      UICamera.selectedObject = newGameBtn;
    }
    
    // Collapses both hover panels so neither is left open when the menu reappears.
    ForceHideNewGameAndOptionsPanel();
    
    LPCoreServices.DidFinishLoadingLevel();
    if (wasNeedToSetupForNewUser) {
      SetResumeButtonToVisible(false);
    }
    else {
      // Resume appears only when a current-chapter save exists.
      SetResumeButtonToVisible(LPDataSaveController.GameplayDataExists("lpSave.txt?tag=curChap"));
    }
    
    // Applied last, as in Start, so the demo setup overrides the resume decision above.
    if (enableDemoChapter > 0) {
      SetupForDemoingLevel(enableDemoChapter);
    }
  }
  
  /// <summary>
  /// Writes the three strings under the MiscSave tag through LPDataSaveController.
  /// </summary>
  public virtual void TestSaveThing() {
    LPDataSaveController.DoSaveThing("MiscSave.txt?tag=someValues", new string[] {"A", "B", "C"});
  }
  
  /// <summary>
  /// Loads log tracking and preferences, then shows resume when a current chapter was saved. It
  /// never hides resume, so a missing save leaves the button as it was.
  /// </summary>
  public virtual void LoadSavedData() {
    Debug.Log("Loading Saved Data...");
    logTracker.LoadSavedData();
    userPrefs.LoadSavedData();
    
    if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=curChap")) {
      SetResumeButtonToVisible(true);
    }
  }
  
  /// <summary>
  /// Swaps the new-game label for the demo chapter's label, and always hides resume.
  /// </summary>
  public virtual void SetupForDemoingLevel(int demoChapterNumberIn) {
    demoChapterNumber = demoChapterNumberIn;
    
    GameObject newGameButtonObj = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/newGame");
		// Labels under newGamePanel are named by chapter number and the path uses the
		// enableDemoChapter field. For example, 8 finds ".../newGamePanel/8", while
		// ".../newGamePanel/1" is hidden.
		GameObject newGameLabelObj = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/newGamePanel/" + enableDemoChapter);
    GameObject oldNewGameLabelObj = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/newGamePanel/" + 1);
    
    // If any of the three objects is missing, nothing changes here and only resume is hidden.
    if (newGameButtonObj != null && newGameLabelObj != null && oldNewGameLabelObj != null) {
      UIButtonKeys newGameButtonBtnKeys = newGameButtonObj.GetComponentInChildren<UIButtonKeys>();
      // With no selectOnClick target, activating new game no longer moves focus to another object
      // through the jump emulation.
      newGameButtonBtnKeys.selectOnClick = null;
      
      oldNewGameLabelObj.GetComponentInChildren<UILabel>().enabled = false;
      newGameLabelObj.GetComponentInChildren<UILabel>().enabled = true;
    }
    
    SetResumeButtonToVisible(false);
  }
  
  // If shouldBeVisible is true, resume element will be visible, new game and options cascade down below it.
  // If shouldBeVisible is false, new game will be the top dog.
	public virtual void SetResumeButtonToVisible(bool shouldBeVisible) {
		if (newGameBtn != null && optionsBtn != null) {
			UIButtonKeys newGameBtnKeys = newGameBtn.GetComponent<UIButtonKeys>();
			UIButtonKeys optionsBtnKeys = optionsBtn.GetComponent<UIButtonKeys>();
      UIButtonKeys resumeBtnKeys = resumeBtn.GetComponent<UIButtonKeys>();
      
      if (newGameBtnKeys != null && optionsBtnKeys != null) {
        if (shouldBeVisible) {
          LPUnityUtilities.SetGameObjectActiveRecursively(resumeBtn, true);
          
          newGameBtnKeys.selectOnDown = resumeBtnKeys;
          optionsBtnKeys.selectOnUp = resumeBtnKeys;
        }
        else {
          LPUnityUtilities.SetGameObjectActiveRecursively(resumeBtn, false);
          
          newGameBtnKeys.selectOnDown = optionsBtnKeys;
          optionsBtnKeys.selectOnUp = newGameBtnKeys;
        }
      }
      else {
        LPDebugOnScreenLog.AddWarningLog("Couldn't SetResumeButtonToVisible, \tnewGameBtnKeys: " + newGameBtnKeys + " optionsBtnKeys: " + optionsBtnKeys);
      }
    }
    else {
      LPDebugOnScreenLog.AddWarningLog("Couldn't SetResumeButtonToVisible, \tnewGameBtn: " + newGameBtn + " optionsBtn: " + optionsBtn);
    }
  }
  
  /// <summary>
  /// Resolves both hover tweens once, from Start. A missing tween only logs a warning and leaves
  /// that reference null.
  /// </summary>
  private void SetupPanelTweenReferences() {
    newGamePanelTween = OnHoverPanelButtonTweenForGameObject(newGameBtn);
    optionsPanelTween = OnHoverPanelButtonTweenForGameObject(optionsBtn);
    
    if (newGamePanelTween == null) {
      LPDebug.LogWarning("Couldn't find OnHover UIButtonTween for newGamePanelTween");
    }
    if (optionsPanelTween == null) {
      LPDebug.LogWarning("Couldn't find OnHover UIButtonTween for optionsPanelTween");
    }
  }
  
  /// <summary>
  /// Returns the first UIButtonTween on the object or its children whose trigger is OnHoverTrue.
  /// Tweens with other triggers are skipped, and null is returned when none match.
  /// </summary>
  private UIButtonTween OnHoverPanelButtonTweenForGameObject(GameObject gameObj) {
    UIButtonTween[] tweens = gameObj.GetComponentsInChildren<UIButtonTween>();
    for (int i = 0; i < tweens.Length; ++i) {
      if (tweens[i].trigger == AnimationOrTween.Trigger.OnHoverTrue) {
        return tweens[i];
      }
    }
    return null;
  }
  
  /// <summary>
  /// Plays each resolved hover tween with Play(true). Null references are skipped, so a menu
  /// without one of the panels is tolerated.
  /// </summary>
  public static void ForceHideNewGameAndOptionsPanel() {
    if (mainMenuInstance.newGamePanelTween != null) {
      mainMenuInstance.newGamePanelTween.Play(true);
    }
    if (mainMenuInstance.optionsPanelTween != null) {
      mainMenuInstance.optionsPanelTween.Play(true);
    }
  }
  
	/// <summary>
	/// Returns 0 until SetupForDemoingLevel has stored a chapter.
	/// </summary>
	public static int DemoChapterNumber() {
		return demoChapterNumber;
	}
	
	/// <summary>
	/// True only in the scenes named "start" or "startOver". The console callbacks use this to
	/// choose between menu prompts and pause-menu prompts.
	/// </summary>
	public static bool PlayerIsInMainMenu() {
    bool playerIsInMainMenu = (Application.loadedLevelName == "start");
    if (!playerIsInMainMenu) {
      playerIsInMainMenu = (Application.loadedLevelName == "startOver");
    }
    return playerIsInMainMenu;
  }
  
  public virtual void Update() {
    // Holding K and L together enables resolution presets. Alpha1 to Alpha7 pick fixed sizes, and
    // Alpha0 restores the size captured on the first chord. GetKeyDown means one change per key
    // press.
    if (Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.L)) {
      if (gameLaunchResolutionWidth == 0) {  
        gameLaunchResolutionWidth = Screen.width;
        gameLaunchResolutionHeight = Screen.height;
      }
      
      var newWidth = 0;
      var newHeight = 0;
      if (Input.GetKeyDown(KeyCode.Alpha1)) { // 2560 x 1080  -- 
        newWidth = 2560;
        newHeight = 1080;
      }
      else if (Input.GetKeyDown(KeyCode.Alpha2)) { // 5760 x 1200
        newWidth = 5760;
        newHeight = 1200;
      }
      else if (Input.GetKeyDown(KeyCode.Alpha3)) { // 5760 x 1080
        newWidth = 5760;
        newHeight = 1080;
      }
      else if (Input.GetKeyDown(KeyCode.Alpha4)) { // 4960 x 1600
        newWidth = 4960;
        newHeight = 1600;
      }
      else if (Input.GetKeyDown(KeyCode.Alpha5)) { // 3240 x 1920
        newWidth = 3240;
        newHeight = 1920;
      }
      else if (Input.GetKeyDown(KeyCode.Alpha6)) { // 3600 x 1920
        newWidth = 3600;
        newHeight = 1920;
      }
      else if (Input.GetKeyDown(KeyCode.Alpha7)) { //5040 x 1050
        newWidth = 5040;
        newHeight = 1050;
      }
      else if (Input.GetKeyDown(KeyCode.Alpha0)) { // Revert to original
        newWidth = gameLaunchResolutionWidth;
        newHeight = gameLaunchResolutionHeight;
      }
      
      // A size of 0 x 0 means no preset key was pressed this frame, so nothing changes. Every
      // preset is applied windowed, because the last argument is false.
      if (newWidth > 0 && newHeight > 0) {
        Debug.Log("Setting new resolution to: " + newWidth + " x " + newHeight);
        Screen.SetResolution(newWidth, newHeight, false);
      }
    }
    
    // A new ShowAllChapters coroutine is started on every frame this check returns true.
    if (LPTestingGeneralLogic.IsPressingOriginalSecretDebugModeButtons()) {
      StartCoroutine(ShowAllChapters());
    }
    
    // On consoles the UI selection is checked every frame and restored if it was lost.
    if (LPCoreServices.IsTargetConsole()) {
      CheckForNoLabelSelected();
    }
    
    // The jump-release click emulation runs only in the two menu scenes or while the pause menu is
    // shown.
    if (Application.loadedLevelName == "start" || Application.loadedLevelName == "startOver" || pauseMenu.showMenu) {
      CheckForPressedJumpForEnterOnMac();
    }
		
    // When the PEGI hack flag is on, holding Q in those same menu contexts quits the application.
    if (LPInputManager.HackForPEGI()) {
      if (Application.loadedLevelName == "start" || Application.loadedLevelName == "startOver" || pauseMenu.showMenu) {
        if (Input.GetKey(KeyCode.Q)) {
          Debug.Log("Quiting for PEGI build for Q press");
          Application.Quit();
        }
      }
    }
	}
  
  /// <summary>
  /// If nothing is selected, or the selection is inactive, focus goes to new game when it is
  /// active, otherwise to sign in. If neither is active, the selection is left as it is.
  /// </summary>
  private void CheckForNoLabelSelected() {
    if (PlayerIsInMainMenu()) {
      //in principle, UICamera.selectedObject should never be null when caught in controller support mode, except for the rare case when we are before the load sign in screen and there is no controller connected
      if (UICamera.selectedObject == null || !UICamera.selectedObject.activeInHierarchy)
      {
        if (newGameBtn.gameObject.activeInHierarchy) {
          UICamera.selectedObject = newGameBtn.gameObject;
          LPDebugOnScreenLog.AddLog("Reset UICamera.selectedGameObject to newGameBtn");
        }
        else if (signInBtn.gameObject.activeInHierarchy) {
          UICamera.selectedObject = signInBtn.gameObject;
          LPDebugOnScreenLog.AddLog("Reset UICamera.selectedGameObject to signInBtn");
        }
      }
    }
  }
  
  /// <summary>
  /// Turns a release of the jump input into a click on the selected UI object. Acting only on the
  /// release frame means one press fires once, even though Update calls this every frame.
  /// </summary>
  private void CheckForPressedJumpForEnterOnMac()
  {
    // This is always false, so the JoystickButton16 terms never count. Only the Jump axis and the
    // Jump button decide pressed or released.
    bool shouldIncludeWinSpace = false;
    
    if (LPInputManager.GetAxis("Jump") != 0 || LPInputManager.GetButton("Jump") || (shouldIncludeWinSpace && Input.GetKey(KeyCode.JoystickButton16))) {
      if (!isPressingJump) {
        isPressingJump = true;
      }
    }
    // Runs the click on the first frame where jump is fully released after having been held.
    if (LPInputManager.GetAxis("Jump") == 0 && !LPInputManager.GetButton("Jump") && (!shouldIncludeWinSpace || !Input.GetKey(KeyCode.JoystickButton16))) {
      if (isPressingJump) {
        isPressingJump = false;
        
        GameObject selectedGameObject = UICamera.selectedObject;
        if (selectedGameObject == null) {
          return;
        }
        
        // Focus may move to selectOnClick here, but the tweens and gameButtons below still act on
        // selectedGameObject, which was captured before the move.
        UIButtonKeys buttonKeys = (selectedGameObject.GetComponent("UIButtonKeys") as UIButtonKeys);
        
        if (buttonKeys != null) {
          if (buttonKeys.selectOnClick != null) {
            UICamera.selectedObject = buttonKeys.selectOnClick.gameObject;
          }
        }
        
        // Only tweens on the selected object itself are considered, not its children, and only
        // those with a Forward play direction are played.
        var tweens = selectedGameObject.GetComponents<UIButtonTween>();
        for (int x = 0; x < tweens.Length; ++x) {
          var tween = tweens[x];
          if (tween != null && tween.playDirection == AnimationOrTween.Direction.Forward) {
            tween.Play(true);
          }
        }
        
        gameButtons gameBtns = (selectedGameObject.GetComponent("gameButtons") as gameButtons);
        if (gameBtns != null) {
          // A checkbox is toggled through its OnClick message first, so OnActivate receives the
          // state after the toggle. gameButtons.OnClick then runs for every gameButtons object,
          // checkbox or not.
          var checkbox = (selectedGameObject.GetComponent("UICheckbox") as UICheckbox);
          if (checkbox != null) {
            checkbox.SendMessage("OnClick");
            gameBtns.OnActivate(checkbox.isChecked);
          }
          gameBtns.OnClick();
        }
      }
    }
  }
  
  /// <summary>
  /// Notifies core services that a load is starting before the coroutine begins.
  /// </summary>
  public virtual void ResumeSavedGame() {
    LPCoreServices.WillBeginLoadingLevel();
		StartCoroutine(_ResumeSavedGame());
	}
  
  /// <summary>
  /// Resumes from the save: it clears flags, fades for one second, reads the saved values, loads
  /// the chapter, and then restores positions.
  /// </summary>
  IEnumerator _ResumeSavedGame() {
    // A constant true, so the environment adjustment below applies only when the saved doAdjustEnv
    // flag is true.
    bool restartFromCheckpoint = true;
    
		// Restores normal time and clears the menu flags. With levelStart false, loadChapter
		// reloads logs with the flag set to true instead of hiding the chapter's collected logs.
		Time.timeScale = 1;
		pauseMenu.showMenu = false;
		
		levelStart = false;
		sceneStart = false;
		newGame = false;
		showMainMenu = false;
	
		// The fade starts, and the save is only read after a one-second wait.
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(1);
		
		// Without a saved chapter, logTracker.curChap keeps whatever value it already had, and
		// that chapter is loaded.
		if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=curChap")) {
      logTracker.curChap = LPDataSaveController.LoadGameplayData<int>("lpSave.txt?tag=curChap");
    }
    
    // Both positions default to Vector3.zero when nothing was saved.
    var playerLocation = new Vector3();
    var aelitaLocation = new Vector3();
    
    if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=playerPosition")) {
      playerLocation = LPDataSaveController.LoadGameplayData<Vector3>("lpSave.txt?tag=playerPosition");
    }
    if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=aelitaPosition")) {
      aelitaLocation = LPDataSaveController.LoadGameplayData<Vector3>("lpSave.txt?tag=aelitaPosition");
    }
    
    // The trigger name is read before the load, but it is resolved under "triggers/" only after
    // the new scene exists.
    string adjustEnvironmentObjName = null;
    if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=adjustEnvironment") && LPDataSaveController.GameplayDataExists("lpSave.txt?tag=doAdjustEnv") && LPDataSaveController.LoadGameplayData<bool>("lpSave.txt?tag=doAdjustEnv") == restartFromCheckpoint) {
      adjustEnvironmentObjName = LPDataSaveController.LoadGameplayData<string>("lpSave.txt?tag=adjustEnvironment");
    }
    
		yield return StartCoroutine(loadChapter(logTracker.curChap));
		
		player = GameObject.Find("/Player");
		aelita = GameObject.Find("/Aelita");
		
    // The player position is applied whenever one was saved, even if it is zero. Aelita's position
    // is applied only when it is non-zero, so a saved zero counts as absent.
    if (LPDataSaveController.GameplayDataExists("lpSave.txt?tag=playerPosition")) {
		  player.transform.position = playerLocation;
    }
    
		if (aelitaLocation != Vector3.zero) {
			aelita.transform.position = aelitaLocation;
		}
    
    if (adjustEnvironmentObjName != null) {
      var adjustEnvironmentObj = GameObject.Find("triggers/" + adjustEnvironmentObjName);
      if (adjustEnvironmentObj != null) {
        // Moves the named trigger onto the player's restored position. A missing trigger only logs
        // a warning.
        adjustEnvironmentObj.transform.position = player.transform.position;
      } else {
        Debug.LogWarning("Supposed to be an adjustEnvironmentObj on resume, couldn't find one named " + adjustEnvironmentObjName);
      }
    }
  }
  
  /// <summary>
  /// Signals the scene unload before starting the coroutine that performs the chapter load.
  /// </summary>
  public virtual void startNewChapter(int level, bool lStart, bool sStart, bool nGame) {
    LPSceneWillStartScript.SceneWillUnload();
    StartCoroutine(_startNewChapter(level, lStart, sStart, nGame));
  }
  
  /// <summary>
  /// The timeline is: fade, wait one second, show the loading camera, remove the fade object, wait
  /// four seconds, notify logTracker, then load. LoadLevelAsync therefore starts about five seconds
  /// after the call.
  /// </summary>
  IEnumerator _startNewChapter(int level, bool lStart, bool sStart, bool nGame) {
    
		Time.timeScale = 1;
		pauseMenu.showMenu = false;
		
		levelStart = lStart;
		sceneStart = sStart;
		newGame = nGame;
		showMainMenu = false;
	
		FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0);
		yield return new WaitForSeconds(1);
    ShowLoader();
    
		// The fade object is located by name twice and destroyed when present.
		if (GameObject.Find("/FadeInOut")) {
			Destroy(GameObject.Find("/FadeInOut"));
		}
		yield return new WaitForSeconds(4);
    
    // Tells logTracker whether the game starts from the intro or from a mid-game chapter before
    // the scene load begins.
    if (nGame) {
      logTracker.PlayerWillStartNewGameFromIntro();
    }
    else
    {
      logTracker.PlayerWillStartMidGameChapter();
    }
    
		yield return StartCoroutine(loadChapter(level));
	} 
  
	/// <summary>
	/// Shared by new chapters and resume. It locks checkpoint saving, maps level through
	/// sceneNames, loads that scene asynchronously, rebuilds the PDA logs and always calls
	/// HideLoader at the end. HideLoader runs on resume too, although resume never calls
	/// ShowLoader.
	/// </summary>
	public virtual IEnumerator loadChapter(int level) {
		checkPoint.TemporarilyLockCheckPointSaving();
		showMainMenu = false;
		logTracker.curChap = level;
		
		// For example, level 9 gives "nightfall" and level 16 gives "crater".
		sceneName = sceneNames[level].ToString();
		var async = Application.LoadLevelAsync(sceneName);
		yield return async;
		
		// Waits one extra frame after the load completes before resetting log state.
		yield return null;
		// itemNo is reset to 900 on every chapter load.
		logTracker.itemNo = 900;
		
		// Remove log entries before populating them again
		pdaController.RemoveAllLogEntries();
		
    yield return null;
    
    // Populate all needed logs
    if (newGame) {
      pdaController.AddNewLogEntry(LogEntryType.Document, "pda_intro");
      logTracker.AddNewLogData("pda_intro", 1, 0);
    }
    else {
      if (levelStart) {
        logTracker.HideAllCollectedLogsForChapter(logTracker.curChap);
        if (level == 1) {
          pdaController.AddNewLogEntry(LogEntryType.Document, "pda_intro");
          logTracker.AddNewLogData("pda_intro", 1, 0);
        }
        logTracker.LoadAllLogEntriesIntoPDAUpToChapter(pdaController, logTracker.curChap, false);
      }
      else {
        logTracker.LoadAllLogEntriesIntoPDAUpToChapter(pdaController, logTracker.curChap, true);
      }
    }
		HideLoader();
	}
	
  /// <summary>
  /// Reveals every chapter entry. It clears chapter navigation, hides the chapter labels while
  /// remembering their alpha, widens each chapter frame and its border, stretches the hide padding,
  /// and then fades the labels back in one at a time.
  /// </summary>
  public virtual IEnumerator ShowAllChapters() {
    var labelToAlpha = new Hashtable(15);
    var animationDelay = 0.2f;
    
    // Frame and border widths are multiplied by 8. The hide padding's x scale and its tween
    // endpoints are set to 8 × 2 = 16.
    var widthInTimesMainMenu = 8; 
    var widthInTimesHidePadding = 2;
    
    foreach (UIButtonKeys buttonKeys in chapBtnKeys) {
      // For Original Button
      buttonKeys.selectOnRight = null;
      buttonKeys.selectOnLeft = null;
      buttonKeys.selectOnDown = null;
      buttonKeys.selectOnUp = null;
    }
    
    // Only labels whose name contains "chapter" are handled, and each is expected to carry a
    // TweenToggle.
    var chapLabels = mainMenuGUI.GetComponentsInChildren<UILabel>();
    for (var l = 0; l < chapLabels.Length; ++l) {
      if (chapLabels[l].name.Contains("chapter")) {
        labelToAlpha[chapLabels[l]] = chapLabels[l].color.a;
        Color hiddenColor = chapLabels[l].color;
        hiddenColor.a = 0;
        chapLabels[l].color = hiddenColor;
        chapLabels[l].GetComponent<TweenToggle>().enabled = true;
      }
    }
    // Looks for children chapter1 to chapter19 of mainMenuGUI. A missing frame, widget or hide
    // padding only logs a warning.
    for (var i = 1; i < 20; ++i) {
      var chapFrame = mainMenuGUI.transform.Find("chapter" + i);
      if (chapFrame != null) {
        var chapWidget = chapFrame.GetComponentInChildren<UIWidget>();
        if (chapWidget != null) {
          chapWidget.width = widthInTimesMainMenu * chapWidget.width;
        } else {
          Debug.LogWarning("No UIWidget for chapter: " + i);
        }
        
        var chapBorderWidget = chapFrame.Find("border" + i);
        chapBorderWidget.GetComponentInChildren<UIWidget>().width = widthInTimesMainMenu * chapBorderWidget.GetComponentInChildren<UIWidget>().width;
        
        var hidePadding = chapFrame.transform.Find("hidePadding" + i);
        if (hidePadding != null) {
          hidePadding.GetComponentInChildren<TweenToggle>().enabled = true;
          Vector3 hidePaddingScale = hidePadding.transform.localScale;
          hidePaddingScale.x = widthInTimesMainMenu * widthInTimesHidePadding;
          hidePadding.transform.localScale = hidePaddingScale;
          var hidePaddingUIButtonTween = hidePadding.GetComponentInChildren<UIButtonTween>();
          if (hidePaddingUIButtonTween != null) {
            hidePaddingUIButtonTween.from.x = widthInTimesMainMenu * widthInTimesHidePadding;
            hidePaddingUIButtonTween.to.x = widthInTimesMainMenu * widthInTimesHidePadding;
          }
        }
        else {
          Debug.LogWarning("No hidePadding for chapter: " + i);
        }
      }
      else {
        Debug.LogWarning("Didn't find game object for: " + ("chapter" + i));
      }
    }
    
    // Restores each label's saved alpha with a 0.2-second gap between labels. Hashtable
    // enumeration order is unspecified, so labels do not necessarily appear in chapter order.
    foreach (UILabel label in labelToAlpha.Keys) {
      Color labelColor = label.color;
      labelColor.a = (float)labelToAlpha[label];
      label.color = labelColor;
      yield return new WaitForSeconds(animationDelay);
    }
  } 
  
  /// <summary>
  /// Finishes within its first step, because of the yield break. It forces every chapter label
  /// fully opaque, sizes the demo chapter frames and clears chapter navigation.
  /// </summary>
  public virtual IEnumerator ShowChapters()
  {
    var chapLabels = mainMenuGUI.GetComponentsInChildren<UILabel>();
    for (var l = 0; l < chapLabels.Length; ++l) {
      if (chapLabels[l].name.Contains("chapter")) {
        chapLabels[l].GetComponent<TweenToggle>().enabled = true;
        Color shownColor = chapLabels[l].color;
        shownColor.a = 1;
        chapLabels[l].color = shownColor;
      }
    }
    // Covers frames chapter0 to chapter(enableDemoChapter−1) under resume/resumeMenu, so the
    // default of 8 sizes chapter0 to chapter7 to 800 × 300.
    for (var i = 0; i < enableDemoChapter; ++i) {
      var chapFrame = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/resume/resumeMenu/chapter" + i);
      if (chapFrame != null) {
        var chapWidget = chapFrame.GetComponentInChildren<UIWidget>();
        if (chapWidget != null) {
          chapWidget.width = 800;
          chapWidget.height = 300;
        } else {
          Debug.LogWarning("No UIWidget for chapter: " + i);
        }
      }
    }
    
    foreach (UIButtonKeys buttonKeys in chapBtnKeys) {
      // For Original Button
      buttonKeys.selectOnRight = null;
      buttonKeys.selectOnLeft = null;
      buttonKeys.selectOnDown = null;
      buttonKeys.selectOnUp = null;
    }
    
    yield break;
  }
  
	public virtual void ShowResumeButton() {
		
	}
  
  /// <summary>
  /// Requires LC to have been assigned in Start. HideLoader reverses each of these three steps.
  /// </summary>
  public static void ShowLoader() {
		LC.camera.enabled = true;
		LC.animation.Play();
		LC.audio.Play();
	}
  
	public static void HideLoader() {
		LC.camera.enabled = false;
		LC.animation.Stop();
		LC.audio.Stop();
	}
  
  /// <summary>
  /// Closes the PDA if it is open, enters PressAToBegin, and leaves only the sign-in button active.
  /// </summary>
  public virtual void SetupForConsoleNeedSignIn() {
    if (showHidePDA.pdaIsOpen) {
      showHidePDA.pdaInstance.deactivatePDA(false);
    }
    
    currentMenuState = MenuState.PressAToBegin;
    
    newGameBtn.gameObject.SetActive(false);
    optionsBtn.gameObject.SetActive(false);
    switchProfileBtn.gameObject.SetActive(false);
    helpBtn.gameObject.SetActive(false);
    
    signInBtn.gameObject.SetActive(true);
  }
  
  /// <summary>
  /// A static entry point that forwards to the singleton, so mainMenuInstance must already be set.
  /// </summary>
  public static void BeginSignIn() {
    mainMenuInstance.SetupForShowSignInDialog();
  }
  
  /// <summary>
  /// Makes the last active controller the active one before opening the sign-in dialog. The outcome
  /// arrives through the callbacks registered in Start.
  /// </summary>
  public virtual void SetupForShowSignInDialog() {
    currentMenuState = MenuState.LoadingUserAndData;
    LPXboxInputManager.SetActiveControllerIdToLastActive();
    LPXboxServicesManager.usersController.ShowSignInDialog();
  }
  
  /// <summary>
  /// In the menu, the menu is reset and sign-in reopens immediately. Mid-game, only a warning
  /// prompt appears, and the switch waits for UserPressedConfrimMidGameProfileSwitch.
  /// </summary>
  public static void SelectedSwitchProfile() {
    if (PlayerIsInMainMenu()) {
      mainMenuInstance.ReSetupMainMenuForNewUser();
      BeginSignIn();
    }
    else {
      mainMenuInstance.ShowSwitchProfileMidGameWarning();
      pauseMenu.ShowCurrentlyLoadedTextualPrompt();
    }
  }
  
  /// <summary>
  /// Shows a loading prompt and clears focus while the save files load.
  /// </summary>
  public virtual void UserDidSignIn() {
    signInBtn.gameObject.SetActive(false);
    UICamera.selectedObject = null;
    var stringLoadingSavedData = LPUnityUtilities.LocalizedString("Loading saved game data...", "LoadingSavedData", "xboxmenus");
    textualPromptController.ShowWithMainTextOnly(stringLoadingSavedData);
    
    // The success callback is set just before the load starts, so a successful initial load of
    // both files leads to LoadMainMenu.
    LPXboxServicesManager.onXboxDataLoadSuccessful = UserDataLoaded;
    LPXboxServicesManager.dataStorageController.PerformInitialLoadSavedData(new string[] {"lpSave.txt", "lpPrefs.txt"});
  }
  
  /// <summary>
  /// Continue switches to offline mode and opens the menu. Sign In reopens the sign-in dialog.
  /// </summary>
  public virtual void UserDeclinedSignIn() {
    signInBtn.gameObject.SetActive(false);
    UICamera.selectedObject = null;
    
    var stringNeedSignInForSaving = LPUnityUtilities.LocalizedString("You are not signed into a gamer profile. You will be unable to save or load game progress.", "ContinueWithoutSavingPrompt", "xboxmenus");
    var stringContinue = LPUnityUtilities.LocalizedString("Continue", "Continue", "xboxmenus");
    var stringSignIn = LPUnityUtilities.LocalizedString("Sign In", "ConfirmSignIn", "xboxmenus");
    textualPromptController.ShowWithTextLabels(stringNeedSignInForSaving, stringContinue, stringSignIn, new ActionCallable(UserChoseToContinueWithoutSaving), new ActionCallable(UserChoseToGoBackToSignIn));
  }
  
  /// <summary>
  /// In the menu, the menu is rebuilt for sign-in right away. Mid-game, the buttons and name are
  /// hidden and the pause menu is told. The flag lets StartOverLoadDidOccur finish the rebuild
  /// later.
  /// </summary>
  public virtual void UserNewSignInNeeded() {
    if (PlayerIsInMainMenu()) {
      ReSetupMainMenuForNewUser();
    }
    else {
      userNameLabel.gameObject.transform.parent.gameObject.SetActive(false);
      ShowPauseMenuLabelButtons(false);
      pauseMenu.MainUserDidSignOut();
      
      var signInChange = LPUnityUtilities.LocalizedString("A sign-in change has been made. Returning to the title screen.", "SignInChangeOccured", "xboxmenus");
      var stringContinue = LPUnityUtilities.LocalizedString("Continue", "Continue", "xboxmenus");
      textualPromptController.ShowWithTextLabels(signInChange, stringContinue, null, new ActionCallable(UserSelectedContinueFromSignInChange), null);
      needToSetupForNewUser = true;
    }
  }
  
  /// <summary>
  /// In the menu, a prompt appears only in the MainMenu state, so disconnects during sign-in or
  /// loading are ignored here. In game, the pause menu's return value decides.
  /// </summary>
  public virtual void UserControllerDidDisconnect() {
    if (PlayerIsInMainMenu()) {
      if (currentMenuState == MenuState.MainMenu) {
        ShowReconnectControllerPrompt();
      }
    }
    else {
      if (pauseMenu.ShowMainControllerDidDisconnect()) {
        ShowReconnectControllerPrompt();
      }
    }
  }
  
  public virtual void UserDataLoaded() {
    LoadMainMenu();
  }
  
  /// <summary>
  /// Shows a prompt only during gameplay and only when the pause menu agrees. A save error in the
  /// menu shows nothing.
  /// </summary>
  public virtual void EncounteredErrorWhileTryingToSave() {
    if (!PlayerIsInMainMenu()) {
      if (pauseMenu.ShowUnableToSaveGameplayData()) {
        var stringSaveError = LPUnityUtilities.LocalizedString("Unable to connect to Xbox Live to save your game data.", "UnableToSaveData", "xboxmenus");
        var stringSaveErrorContinue = LPUnityUtilities.LocalizedString("Continue", "Continue", "xboxmenus");
        string stringOptional = null;
        textualPromptController.ShowWithTextLabels(stringSaveError, stringSaveErrorContinue, stringOptional, new ActionCallable(UserSelectedContinueFromUnableToSave), null);
        ShowPauseMenuLabelButtons(false);
      }
    }
  }
  
  public virtual void EncounteredUnableToConnectToXboxLiveWhileTryingToLoad() {
    var stringLoadDataError = LPUnityUtilities.LocalizedString("Unable to connect to Xbox Live to load your saved data.", "UnableToLoadData", "xboxmenus");
    DisplayTextualPromptForDataLoadError(stringLoadDataError);
  }
  
  public virtual void EncounteredOutOfLocalStorageErrorWhileTryingToLoad() {
    var stringLoadDataError = LPUnityUtilities.LocalizedString("Unable to load your saved data due to insufficent local storage. Please clear up space and try again.", "UnableToLoadDataNoLocalStorage", "xboxmenus");
    DisplayTextualPromptForDataLoadError(stringLoadDataError);
  }
  
  public virtual void EncounteredSomeErrorWhileTryingToLoad() {
    var stringLoadDataError = LPUnityUtilities.LocalizedString("Sorry, we're unable to load your saved data.", "UnableToLoadDataError", "xboxmenus");
    DisplayTextualPromptForDataLoadError(stringLoadDataError);
  }
  
  /// <summary>
  /// Try Again returns to the sign-in dialog. Continue Offline switches to offline mode and opens
  /// the main menu.
  /// </summary>
  public virtual void DisplayTextualPromptForDataLoadError(string displayStringText) {
    signInBtn.gameObject.SetActive(false);
    UICamera.selectedObject = null;
    
    var stringDataError = displayStringText;
    var stringTryAgain = LPUnityUtilities.LocalizedString("Try Again", "TryAgain", "xboxmenus");
    var stringContinueOffline = LPUnityUtilities.LocalizedString("Continue Offline", "ContinueOffline", "xboxmenus");
    textualPromptController.ShowWithTextLabels(stringDataError, stringTryAgain, stringContinueOffline, new ActionCallable(UserChoseToGoBackToSignIn), new ActionCallable(UserChoseToContinueWithoutSaving));
  }
  
  /// <summary>
  /// Shows or hides the main buttons and both panels together. Hiding also hides resume and last
  /// checkpoint, but showing does not bring those two back.
  /// </summary>
  public virtual void ShowPauseMenuLabelButtons(bool showButtons) {
    newGameBtn.gameObject.SetActive(showButtons);
    newGamePanel.gameObject.SetActive(showButtons);
    optionsBtn.gameObject.SetActive(showButtons);
    optionsPanel.gameObject.SetActive(showButtons);
    switchProfileBtn.gameObject.SetActive(showButtons);
    helpBtn.gameObject.SetActive(showButtons);
    
    if (!showButtons) {
      resumeBtn.gameObject.SetActive(false);
      lastCheckpointBtn.gameObject.SetActive(false);
    }
  }
  
  /// <summary>
  /// Reached after data loads, after an offline choice, or after a controller reconnect in the
  /// menu. The user name is shown only when the main user is signed in.
  /// </summary>
  public virtual void LoadMainMenu() {
    currentMenuState = MenuState.MainMenu;
    
    var hasSignedInUsers = LPXboxServicesManager.usersController.MainUserIsSignedIn();
    
    textualPromptController.Hide();
    
    if (hasSignedInUsers) {
      var userInfo = LPXboxServicesManager.usersController.MainUserInfo();
      userNameLabel.text = userInfo.displayName;
      userNameLabel.gameObject.transform.parent.gameObject.SetActive(true);
    }
    
    newGameBtn.gameObject.SetActive(true);
    newGamePanel.gameObject.SetActive(true);
    optionsBtn.gameObject.SetActive(true);
    optionsPanel.gameObject.SetActive(true);
    ShowSwitchProfileAndHelpButtons();
    signInBtn.gameObject.SetActive(false);
    
    LPStatTrackingManager.PlayerIsAtMainMenu();
    
    LoadSavedData();
    // With no active controller assigned, the menu just built is immediately covered by the
    // reconnect prompt.
    if (!LPXboxInputManager.ActiveControllerIsAssigned()) {
      ShowReconnectControllerPrompt();
    }
  }
  
  /// <summary>
  /// Returns the menu to the sign-in screen for a different user. Resume is hidden and focus moves
  /// to sign in.
  /// </summary>
  public virtual void ReSetupMainMenuForNewUser() {
    textualPromptController.Hide();
    if (LPCoreServices.IsTargetXboxOne()) {
      LPXboxServicesManager.SetupForNewUser();
    }
    SetupForConsoleNeedSignIn();
    SetResumeButtonToVisible(false);
    signInBtn.gameObject.SetActive(true);
    UICamera.selectedObject = signInBtn.gameObject;
    userNameLabel.gameObject.transform.parent.gameObject.SetActive(false);
    ForceHideNewGameAndOptionsPanel();
    
    // Records the current frame in userPrefs before its defaults are restored and brightness is
    // reapplied.
    userPrefs.disablePreferenceSavingOnFrameCount = Time.frameCount;
    userPrefs.ResetSavedDataToDefaults();
    userPrefs.UpdateBrightnessSettings();
    
    // Cleared last, which marks the pending new-user setup as done.
    needToSetupForNewUser = false;
  }
  
  /// <summary>
  /// Hides the menu buttons while the prompt is up. Continue reassigns the controller and restores
  /// the screen.
  /// </summary>
  public virtual void ShowReconnectControllerPrompt() {
    ShowPauseMenuLabelButtons(false);
    var stringReconnect = LPUnityUtilities.LocalizedString("Please reconnect your controller.", "ReconnectController", "xboxmenus");
    var stringContinue = LPUnityUtilities.LocalizedString("Continue", "Continue", "xboxmenus");
    textualPromptController.ShowWithTextLabels(stringReconnect, stringContinue, null, new ActionCallable(UserPressedContinueFromControllerDisconnect), null);
  }
  
  public virtual void ShowSwitchProfileMidGameWarning() {
    ShowPauseMenuLabelButtons(false);
    var stringProfileWarning = LPUnityUtilities.LocalizedString("Switching Profiles will return you to the main title screen.", "SwitchProfileWarning", "xboxmenus");
    var stringContinue = LPUnityUtilities.LocalizedString("Continue", "Continue", "xboxmenus");
    var stringCancel = LPUnityUtilities.LocalizedString("Cancel", "Cancel", "xboxmenus");
    textualPromptController.ShowWithTextLabels(stringProfileWarning, stringContinue, stringCancel, new ActionCallable(UserPressedConfrimMidGameProfileSwitch), new ActionCallable(UserPressedCancelMidGameProfileSwitch));
  }
  
  /// <summary>
  /// Passes the acknowledgement on to the pause menu.
  /// </summary>
  public virtual void UserSelectedContinueFromSignInChange() {
    pauseMenu.SelectedContinueFromSignInChangePrompt();
  }
  
  public virtual void UserPressedContinueFromControllerDisconnect() {
    // We need to use the disconnected controller to click the continue option to dismiss the warning prompt.
    LPXboxInputManager.SetActiveControllerIdToLastActive();
    
    if (!PlayerIsInMainMenu()) {
      ShowPauseMenuLabelButtons(true);
      pauseMenu.ControllerWasReconnected();
    }
    else {
      if (currentMenuState == MenuState.MainMenu) {
        LoadMainMenu();
      }
      else {
        LPDebugOnScreenLog.AddWarningLog("UserPressedContinueFromControllerDisconnect, not sure what to do in state + " + currentMenuState);
      }
    }
  }
  
  public virtual void UserPressedCancelMidGameProfileSwitch() {
    if (!PlayerIsInMainMenu()) {
      ShowPauseMenuLabelButtons(true);
      pauseMenu.SwitchProfileCancelled();
    }
    else {
      LPDebugOnScreenLog.AddWarningLog("UserPressedCancelMidGameProfileSwitch, not sure what to do in state + " + currentMenuState);
    }
  }
  
  /// <summary>
  /// Sets the flag first, so the menu is rebuilt for sign-in once the pause menu returns to the
  /// menu scene.
  /// </summary>
  public virtual void UserPressedConfrimMidGameProfileSwitch() {
    needToSetupForNewUser = true;
    pauseMenu.SwitchProfileConfirmed();
  }
  
  public virtual void UserSelectedContinueFromUnableToSave() {
    if (!PlayerIsInMainMenu()) {
      ShowPauseMenuLabelButtons(true);
      pauseMenu.PlayerChoseToContinueFromUnableToSave();
    }
  }
  
  /// <summary>
  /// Offline mode is set up before the menu loads its saved data.
  /// </summary>
  public virtual void UserChoseToContinueWithoutSaving() {
    LPXboxServicesManager.SetupForOfflineMode();
    LoadMainMenu();
  }
  
  /// <summary>
  /// Hides the prompt, shows the sign-in button with focus on it, and reopens the system dialog.
  /// </summary>
  public virtual void UserChoseToGoBackToSignIn() {
    textualPromptController.Hide();
    signInBtn.gameObject.SetActive(true);
    UICamera.selectedObject = signInBtn.gameObject;
    LPXboxServicesManager.usersController.ShowSignInDialog();
  }
  
  /// <summary>
  /// Clears the options button's down link, so downward navigation stops at options once quit is
  /// hidden. Nothing changes if either object is missing.
  /// </summary>
  public virtual void HideSaveAndQuitButton() {
    var optionsBtn = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/options");
    var saveAndQuitBtn = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/quit");
    var optionsBtnKeys = optionsBtn != null ? optionsBtn.GetComponent<UIButtonKeys>() : null;
    if (optionsBtnKeys != null && saveAndQuitBtn != null) {
      optionsBtnKeys.selectOnDown = null;
      saveAndQuitBtn.SetActive(false);
    }
    else {
      Debug.LogWarning("Couldn't find optionsBtn || saveAndQuitBtn, optionsBtn = " + optionsBtn + ", saveAndQuitBtn = " + saveAndQuitBtn);
    }
  }
  
  /// <summary>
  /// Shows both buttons and links options downward to switch profile, but only if both buttons
  /// carry UIButtonKeys.
  /// </summary>
  public virtual void ShowSwitchProfileAndHelpButtons() {
    var optionsBtn = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/options");
    var optionsBtnKeys = optionsBtn != null ? optionsBtn.GetComponent<UIButtonKeys>() : null;
    if (switchProfileBtn != null && helpBtn != null && optionsBtnKeys != null) {
      switchProfileBtn.SetActive(true);
      helpBtn.SetActive(true);
      var switchBtnKeys = switchProfileBtn != null ? switchProfileBtn.GetComponent<UIButtonKeys>() : null;
      var helpBtnKeys = helpBtn != null ? helpBtn.GetComponent<UIButtonKeys>() : null;
      if (switchBtnKeys != null && helpBtnKeys != null && optionsBtnKeys != null) {
        optionsBtnKeys.selectOnDown = switchBtnKeys;
      }
    }
    else {
      Debug.LogWarning("Couldn't find helpBtn || swtichProfile button (or the UIButtonKeys), helpBtn = " + helpBtn + ", switchProfileBtn = " + switchProfileBtn);
    }
  }
  
  /// <summary>
  /// Reuses the high-quality checkbox as a vibration option by renaming it and relabelling it.
  /// </summary>
  public virtual void SetupOptionsForXboxOne() {
    var highQualityBtn = GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/highQuality");
    
    if (highQualityBtn != null) {
      // After the rename, a lookup by the old ".../optionsPanel/highQuality" path no longer finds
      // this object.
      highQualityBtn.name = "enableVibration";
      var highQualityBtnLabel = highQualityBtn.GetComponentInChildren<UILabel>();
      if (highQualityBtnLabel != null) {
        highQualityBtnLabel.text = LPUnityUtilities.LocalizedString("Enable Vibration", "enableVibration", "menus");
      }
      else {
        Debug.LogWarning("no label found on masterController/mainMenuGUI/Camera/Anchor/optionsPanel/highQuality");
      }
    }
    else {
      Debug.LogWarning("Unable to find high quality checkbox at masterController/mainMenuGUI/Camera/Anchor/optionsPanel/highQuality");
    }
  }
  
  public virtual void HideLanguageFlags() {
    var langFlags = new GameObject[] {
      GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/DE"),
      GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/EN"),
      GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/ES"),
      GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/FR"),
      GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/IT"),
      GameObject.Find("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/RU"),
    };
    
    for (var i = 0; i < langFlags.Length; ++i) {
      // Unity's bool conversion skips flags that were not found.
      if (langFlags[i]) {
        langFlags[i].SetActive(false);
      }
    }
    
    // Clears the up links of new game and invert look, so upward navigation from them stops.
    var newGameBtnKeys = ButtonKeysForGameObjectPath("/masterController/mainMenuGUI/Camera/Anchor/mainPanel/newGame");
    if (newGameBtnKeys) {
      newGameBtnKeys.selectOnUp = null;
    }
    
    var invertBtnKeys = ButtonKeysForGameObjectPath("/masterController/mainMenuGUI/Camera/Anchor/optionsPanel/invertLook");
    if (invertBtnKeys) {
      invertBtnKeys.selectOnUp = null;
    }
  }
  
  /// <summary>
  /// Checks the object itself first, then its children. It returns null with a warning when either
  /// the object or its UIButtonKeys is missing.
  /// </summary>
  public virtual UIButtonKeys ButtonKeysForGameObjectPath(string gameObjPath) {
    var gameObj = GameObject.Find(gameObjPath);
    if (gameObj) {
      var btnKeys = gameObj.GetComponent<UIButtonKeys>();
      
      if (!btnKeys) {
        btnKeys = gameObj.GetComponentInChildren<UIButtonKeys>();
      }
      
      if (btnKeys) {
        return btnKeys;
      }
      else {
        Debug.LogWarning("Unable to find buttonKeys for game object at path " + gameObjPath);
        return null;
      }
    }
    else {
      Debug.LogWarning("Unable to find gameObject for path " + gameObjPath);
      return null;
    }
  }
  
  /// <summary>
  /// Wraps a System.Action as a Boo ICallable for the prompt callbacks.
  /// </summary>
  private sealed class ActionCallable : Boo.Lang.ICallable {
    private readonly System.Action action;
    
    public ActionCallable(System.Action action) {
      this.action = action;
    }
    
    /// <summary>
    /// Ignores the arguments, runs the action and always returns null.
    /// </summary>
    public object Call(object[] args) {
      action();
      return null;
    }
  }
}
