/*
 * Single-instance controller for the in-game PDA tablet: it opens and closes the tablet, switches
 * among its document, mission-log and science tabs, and builds the entry lists shown in them.
 * Other code asks for a toggle through static flags (openPDA, closePDA, set by showPDA and
 * hidePDA), or the player presses Tablet; Update turns either into the activatePDA coroutine or
 * deactivatePDA, and canInteract blocks new toggles until that transition ends. While open, the
 * player is frozen, the master camera is off and the cursor unlocked; closing restores them.
 * Entries are instantiated from a prefab into per-type tables and also kept in logEntriesArray,
 * which lookups, language refresh and gamepad links read.
 */
using System;
using UnityEngine;

[Serializable]
public class showHidePDA : MonoBehaviour
{
    /// <summary>
    /// Set at the start of opening and of closing, not when the animation ends, so it already reads
    /// true during the opening transition.
    /// </summary>
    public static  bool                pdaIsOpen                         = false;
    /// <summary>
    /// Holds the first instance to wake; any later instance logs an error and leaves it unchanged.
    /// </summary>
    public static  showHidePDA         pdaInstance                       = null;
    public         GameObject          pdaGuiCam                         = null;
    public         GameObject          pdaMeshCam                        = null;
    public         GameObject          pdaMesh                           = null;
    public         GameObject          docWindow                         = null;
    public         GameObject          logWindow                         = null;
    public         GameObject          sciWindow                         = null;
    /// <summary>
    /// The three tables are found in Start under each window's SubPanel/Table child, and new
    /// entries are parented to them.
    /// </summary>
    [HideInInspector]
    public         Transform           docTable                          = null;
    [HideInInspector]
    public         Transform           logTable                          = null;
    [HideInInspector]
    public         Transform           sciTable                          = null;
    public         GameObject          closeButton                       = null;
    public         GameObject          gamepadBButton                    = null;
    public         UILabel[]           closeButtonLabels                 = null;

    /// <summary>
    /// Tab shown last; reopening the PDA returns to it through ShowWindowForLogType.
    /// </summary>
    private        LogEntryType        logWindowTypeToShow               = LogEntryType.Document;

    [SerializeField]
    private        PDALogEntryController logEntryPrefab                  = null;
    /// <summary>
    /// Records that opening disabled the master camera, so closing re-enables it only in that case.
    /// </summary>
    private        bool                camEnabled                        = false;
    private        bool                moveEnabled                       = false;
    private        GameObject          mcCamera                          = null;
    private        GameObject          player                            = null;

    /// <summary>
    /// Either openPDA or closePDA triggers the same toggle as the Tablet button, and the direction
    /// depends on whether pdaGuiCam is active. A request that fails Update's gates stays set and is
    /// retried each frame. disablePDA starts true, so no toggle happens until something clears it.
    /// </summary>
    public static  bool                openPDA                           = false;
    public static  bool                closePDA                          = false;
    public static  bool                playAlertSound                    = false;
    public static  bool                disablePDA                        = true;

    /// <summary>
    /// Cleared when a toggle starts and set again at the end of activatePDA or co_deactivatePDA, so
    /// a button held across frames cannot start a second transition while one is running.
    /// </summary>
    private        bool                canInteract                       = true;
    public         AudioClip           pdaAlertSound                     = null;
    public         AudioClip           pdaOpenSound                      = null;
    public         AudioClip           pdaCloseSound                     = null;
    /// <summary>
    /// Time of the last tab switch; Update ignores switches within 0.2 seconds of it, so a held
    /// direction steps one tab every 0.2 seconds.
    /// </summary>
    private        float               lastTabTime                       = 0f;
    private        bool                playerFrozen                      = false;

    // Scrolling
    private        float               lastQuickScrollTime               = 0;
    private        bool                canDoQuickScroll                   = true;
    /// <summary>
    /// Every entry made by AddNewLogEntry, in creation order and across all three types; only
    /// RemoveAllLogEntries empties it.
    /// </summary>
    private        UnityScript.Lang.Array logEntriesArray                = new UnityScript.Lang.Array();

    public virtual void Awake()
    {
        if (pdaInstance == null)
        {
            pdaInstance = this;
        }
        else
        {
            Debug.LogError("Duplicate awake of showHidePDA!");
        }
    }

    public virtual void Start()
    {
        // Expects docWindow, logWindow and sciWindow to be assigned and to contain SubPanel/Table.
        docTable = docWindow.transform.Find("SubPanel/Table");
        logTable = logWindow.transform.Find("SubPanel/Table");
        sciTable = sciWindow.transform.Find("SubPanel/Table");

        // Console builds keep the gamepad B button and remove the close button's sprite; PC builds
        // destroy the gamepad button.
        if ( LPCoreServices.IsTargetConsole() )
        {
            // Console close button cleanup
            SetupCloseButtonForConsole();
        }
        else
        {
            // PC close button cleanup
            SetupCloseButtonForPC();
        }
    }

    // Helper functions for console/PC versions
    public virtual bool DisableExpandButtons()
    {
        // True on console targets, where entries lose their expand buttons and tab switches clear
        // the selection instead of selecting an entry.
        return (LPCoreServices.IsTargetConsole()) ? (true) : (false);
    }

    public virtual void SetupCloseButtonForConsole()
    {
        // Expects gamepadBButton and closeButton to be assigned; only the sprite lookup is checked
        // for null.
        gamepadBButton.SetActive(true);
        Transform closeBtnSprite = closeButton.transform.Find("Animation/SlicedSprite");
        if (closeBtnSprite != null)
        {
            Destroy(closeBtnSprite.gameObject);
        }
        if (closeButtonLabels!=null && closeButtonLabels.Length>0)
        {
            UILabel label = closeButtonLabels[0];
            gamepadBButton.transform.parent = label.transform.parent;
            // Places the B icon left of the first label, scaled by its width: with relativeSize.x
            // of 4, x = -(4 × 12.7) - 22 = -72.8, keeping the label's y and z.
            gamepadBButton.transform.localPosition = new Vector3(-(label.relativeSize.x*12.7f)-22, label.transform.localPosition.y, label.transform.localPosition.z);
            // Shifts the close button 11 units right to make room for the icon.
            closeButton.transform.localPosition = new Vector3(closeButton.transform.localPosition.x+11, closeButton.transform.localPosition.y, closeButton.transform.localPosition.z);
        }
    }

    public virtual void SetupCloseButtonForPC()
    {
        if (gamepadBButton != null)
        {
            Destroy(gamepadBButton);
        }
    }

    public virtual void Update()
    {
        // The toggle runs on the Tablet button or on a pending openPDA or closePDA request.
        if ( LPInputManager.GetButton("Tablet") || true==openPDA || true==closePDA )
        {
            // A toggle needs no textual prompt showing, disablePDA clear, the robot arm idle and
            // the pause menu closed.
            if ( true==canInteract && false==LPTextualPromptController.ATextualPromptIsShowing() && false==disablePDA && false==robotArmControl.ArmIsCurrentlyOrAboutToBeUsed() && false==pauseMenu.IsShowingMenu() )
            {
                player = GameObject.Find("Player");
                playerFrozen = ((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen;

                // A frozen player may only close a PDA that is already open; opening needs an
                // unfrozen player.
                if ( false==playerFrozen || showHidePDA.pdaIsOpen )
                {
                    // Keep player from entering or exiting the PDA while in a cutscene
                    if ( false==pauseMenu.PlayerIsInCutscene() )
                    {
                        canInteract = false;
                        
                        // The direction comes from whether pdaGuiCam is active, which is true only
                        // from the last step of activatePDA until co_deactivatePDA starts.
                        if (LPUnityUtilities.GameObjectIsActive(pdaGuiCam) == false)
                        {         
                            StartCoroutine(activatePDA());
                        }

                        else
                        {
                            deactivatePDA(true);
                        }

                    }
               
                }
            }
        }

        // Handle PDA gamepad input and gain control over selections while the tablet is open
        if (pdaIsOpen==true && pauseMenu.IsShowingMenu()==false)
        {
            // Left (Walk or negative Horizontal) moves one tab toward documents; right (Headlamp
            // or positive Horizontal) moves one tab toward science. The tab order is document,
            // mission log, science.
            float input = LPInputManager.GetAxis("Horizontal");

            if (LPInputManager.GetButton("Walk") || input < 0)
            {
                if ((pdaIsOpen && Time.time > lastTabTime + 0.2F))
                {
                    // The two checks run in sequence, but the first switch deactivates the other
                    // windows, so the second never fires in the same pass. From the document tab,
                    // moving left does nothing.
                    if (LPUnityUtilities.GameObjectIsActive(logWindow.gameObject)) 
                    {
                        showDocWindow();
                    }
                    
                    if (LPUnityUtilities.GameObjectIsActive(sciWindow.gameObject))
                    {
                        showLogWindow();
                    }

                    lastTabTime = Time.time;

                    if (DisableExpandButtons())
                    {
                        // On console nothing stays selected, since entries there have no expand
                        // buttons.
                        UICamera.selectedObject=null;
                    }
                    else
                    {
                        SetAllPDAEntriesExceptFirstToCollaspedForType(logWindowTypeToShow);
                    }

                }
            }

            if (LPInputManager.GetButton("Headlamp") || input > 0)
            {

                if ((pdaIsOpen && Time.time > lastTabTime + 0.2F))
                {
                    // Same one-step rule going right: log goes to science and document goes to
                    // log, and from science nothing happens.
                    if (LPUnityUtilities.GameObjectIsActive(logWindow.gameObject))
                    {
                        showSciWindow();
                    }

                    if (LPUnityUtilities.GameObjectIsActive(docWindow.gameObject))
                    {
                        showLogWindow();
                    }

                    lastTabTime = Time.time;

                    if (DisableExpandButtons())
                    {
                        UICamera.selectedObject=null;
                    }
                    else
                    {
                        SetAllPDAEntriesExceptFirstToCollaspedForType(logWindowTypeToShow);
                    }

                }
            }

            // Quick scroll through PDA entries
            float screenCenterY     = 549f;
            // Labels are only ever enabled here, never disabled again.
            float centerAreaHeight  = 5f;

            for ( int i=0; i<logEntriesArray.length; i++ )
            {
                PDALogEntryController logEntry = logEntriesArray[i] as PDALogEntryController;
                if ( null!=logEntry && null!=logEntry.logTextLabel )
                {
                    // A label whose world y lies within centerAreaHeight of screenCenterY is
                    // enabled: at y 546, |546 - 549| = 3 < 5, so it is shown; at y 555 the
                    // difference of 6 leaves it unchanged.
                    bool shouldShow = (Mathf.Abs(logEntry.logTextLabel.transform.position.y-screenCenterY) < centerAreaHeight);
                    if ( shouldShow )
                    {
                        logEntry.logTextLabel.enabled  = true;
                    }
                }
            }
        }
    }
        
    public virtual void showPDA()
    {
        // Only sets flags; Update performs the toggle on a later frame once its gates pass, and
        // the alert clip plays as the PDA opens.
        openPDA   = true;
        playAlertSound = true;
    }
        
    public virtual void hidePDA()
    {
        // Request only; Update acts on it under the same gates as opening.
        closePDA= true;
    }
        
    public virtual void showDocWindow()
    {
        // Records the tab first, so the PDA reopens on it, then leaves only the document window
        // active.
        logWindowTypeToShow = LogEntryType.Document;
        LPUnityUtilities.SetGameObjectActiveRecursively( docWindow, true );
        LPUnityUtilities.SetGameObjectActiveRecursively( logWindow, false );
        LPUnityUtilities.SetGameObjectActiveRecursively( sciWindow, false );

        // Select first PDA Entry Button
        if (DisableExpandButtons()==false)
        {
            bool selectedFirstPDAEntry=false;
            // The loop selects only the first child, which must have an ExpandBtn child; an empty
            // table selects nothing.
            for ( int i=0; i<docTable.transform.childCount; i++ )
            {
                if ( selectedFirstPDAEntry==false )
                {
                    UICamera.selectedObject=docTable.transform.GetChild(i).Find("ExpandBtn").gameObject;
                    selectedFirstPDAEntry=true;
                }
            }
        }

        // Always put scroller at top when switching tabs
        ScrollWindowToTopForLogType(logWindowTypeToShow);
    }

    public virtual void showLogWindow()
    {
        // Same steps as showDocWindow, for the mission-log table.
        logWindowTypeToShow = LogEntryType.MissionLog;
        LPUnityUtilities.SetGameObjectActiveRecursively( docWindow, false );
        LPUnityUtilities.SetGameObjectActiveRecursively( logWindow, true );
        LPUnityUtilities.SetGameObjectActiveRecursively( sciWindow, false );

        // Select first PDA Entry Button
        if (DisableExpandButtons()==false)
        {
            bool selectedFirstPDAEntry=false;
            for ( int i=0; i<logTable.transform.childCount; i++ )
            {
                if ( selectedFirstPDAEntry==false )
                {
                    UICamera.selectedObject=logTable.transform.GetChild(i).Find("ExpandBtn").gameObject;
                    selectedFirstPDAEntry=true;
                }
            }
        }

        // Always put scroller at top when switching tabs
        ScrollWindowToTopForLogType(logWindowTypeToShow);
    }
        
    public virtual void showSciWindow()
    {
        // Same steps as showDocWindow, for the science table, and also logs the name of the entry
        // it selects.
        logWindowTypeToShow = LogEntryType.Science;
        LPUnityUtilities.SetGameObjectActiveRecursively( docWindow, false );
        LPUnityUtilities.SetGameObjectActiveRecursively( logWindow, false );
        LPUnityUtilities.SetGameObjectActiveRecursively( sciWindow, true );

        // Select first PDA Entry Button
        if (DisableExpandButtons()==false)
        {
            bool selectedFirstPDAEntry=false;
            for ( int i=0; i<sciTable.transform.childCount; i++ )
            {
                if ( selectedFirstPDAEntry==false )
                {
                    UICamera.selectedObject=sciTable.transform.GetChild(i).Find("ExpandBtn").gameObject;
                    selectedFirstPDAEntry=true;
                    Debug.Log("Selected " + UICamera.selectedObject.transform.parent.gameObject.name);
                }
            }
        }

        // Always put scroller at top when switching tabs
        ScrollWindowToTopForLogType(logWindowTypeToShow);
    }

    public virtual System.Collections.IEnumerator activatePDA()
    {
        // Cleared first so Update does not act on the same request again.
        openPDA     = false;   //Clear stale variable
        pdaIsOpen   = true;
        // Open PDA quickly
        FadeInOrOut.FadeAndLoadLevel(false, Color.black, 0.5f, 0, 0.4f);

        // The alert clip plays only when the opening came through showPDA, and the flag is
        // consumed here.
        if ( playAlertSound )
        {
            AudioSource.PlayClipAtPoint(pdaAlertSound, transform.position, 0.7f );
            playAlertSound = false;
        }

        mcCamera = GameObject.Find("/MasterCameraRig");
        // The master camera and its scroller are switched off only if the camera was on, and
        // camEnabled remembers this for closing.
        if (((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled)
        {
            ((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = false;
            ((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = false;
            camEnabled = true;
        }

        // Freezes the player in the Standing pose, stops boot dust and disables the arm while the
        // PDA is up.
        player = GameObject.Find("Player");
        ((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = true;
        player.animation.Play("Standing");
        GameObject.Find("BootDust").particleEmitter.emit=false;
        inventory.disableArm = true;

        // Timeline: the fade and freeze happen at once; at 0.4 s the open sound plays, the cursor
        // unlocks and the mesh flips open; at 0.8 s the GUI camera, the saved tab and the lights
        // come on, and toggling is allowed again.
        yield return new WaitForSeconds(0.4f);
        AudioSource.PlayClipAtPoint(pdaOpenSound, transform.position, 0.7f );

        if (Screen.lockCursor)
        {
            Screen.lockCursor = false;
        }

        LPUnityUtilities.SetGameObjectActive( pdaMeshCam, true );
        pdaMesh.animation["FlipOpen"].speed = 1;
        pdaMesh.animation.Play("FlipOpen");
        yield return new WaitForSeconds(0.4f);

        LPUnityUtilities.SetGameObjectActiveRecursively( pdaGuiCam, true );
        ShowWindowForLogType(logWindowTypeToShow);    //Show log window after PDA gui cam is on
        GameObject.Find("pdaLights/topLight").light.enabled = true;
        GameObject.Find("pdaLights/baseLight").light.enabled = true;
        ((ParticleSystem)GameObject.Find("pdaLights/topParticles").GetComponent("ParticleSystem")).Play();
        ((ParticleSystem)GameObject.Find("pdaLights/baseParticles").GetComponent("ParticleSystem")).Play();

        // Restore player ability to exit and enter PDA
        canInteract = true;
    }

    public virtual void deactivatePDA( bool animated )
    {
        // Returns at once. When not animated, the coroutine has no yields and finishes inside
        // StartCoroutine; when animated, the camera and player come back about 0.8 seconds later.
        StartCoroutine(co_deactivatePDA(animated));
    }

    private System.Collections.IEnumerator co_deactivatePDA( bool animated )
    {

        // pdaIsOpen drops at once, which stops Update's tab and scroll handling for the rest of
        // the close.
        closePDA = false;
        pdaIsOpen = false;
        AudioSource.PlayClipAtPoint( pdaCloseSound, transform.position, 0.7f );
        LPUnityUtilities.SetGameObjectActive( pdaGuiCam, false );
        LPUnityUtilities.SetGameObjectActiveRecursively( docWindow, true );
        LPUnityUtilities.SetGameObjectActiveRecursively( logWindow, true );
        LPUnityUtilities.SetGameObjectActiveRecursively( sciWindow, true );

        if ( false==Screen.lockCursor )
        {
            Screen.lockCursor = true;
        }

        if (animated)
        {
            // Plays FlipOpen backwards from its last frame, reversing the opening flip.
            pdaMesh.animation["FlipOpen"].speed = -1;
            pdaMesh.animation["FlipOpen"].time = pdaMesh.animation["FlipOpen"].length;
            pdaMesh.animation.Play("FlipOpen");
        }

        GameObject.Find("pdaLights/topLight").light.enabled = false;
        GameObject.Find("pdaLights/baseLight").light.enabled = false;
        ((ParticleSystem)GameObject.Find("pdaLights/topParticles").GetComponent("ParticleSystem")).Stop();
        ((ParticleSystem)GameObject.Find("pdaLights/topParticles").GetComponent("ParticleSystem")).Clear();
        ((ParticleSystem)GameObject.Find("pdaLights/baseParticles").GetComponent("ParticleSystem")).Stop();
        ((ParticleSystem)GameObject.Find("pdaLights/baseParticles").GetComponent("ParticleSystem")).Clear();

        // Animated timeline: lights off at once, the mesh camera goes off after 0.4 s, then a
        // fade-in and another 0.4 s pass before control returns.
        if (animated)
        {
            yield return new WaitForSeconds(0.4f);
        }

        LPUnityUtilities.SetGameObjectActive( pdaMeshCam, false );

        if (animated)
        {
            FadeInOrOut.FadeAndLoadLevel(true, Color.black, 0.5f, 0, 0.4f);
            yield return new WaitForSeconds(0.4f);
        }

        mcCamera = GameObject.Find("/MasterCameraRig");
        // The camera is re-enabled only if opening disabled it and the rig still exists.
        if (camEnabled && mcCamera != null)
        {
            ((MasterCamera)mcCamera.GetComponent("MasterCamera")).enabled = true;
            ((MCScroll)mcCamera.GetComponent("MCScroll")).enabled = true;
        }

        player = GameObject.Find("Player");

        // Seg fault when exiting to map screen
        if (player && player != null)
        {
            ((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).Frozen = false;
            ((LPThirdPersonController)player.GetComponent("LPThirdPersonController")).moveDirection = player.transform.TransformDirection(Vector3.forward);
        }
        // These resets run on every close, so the next opening starts from a cleared camEnabled.
        inventory.disableArm = false;
        camEnabled = false;
        moveEnabled = false;

        // Restore player ability to exit and enter PDA
        canInteract = true;
    }

    /// <summary>
    /// Maps Document, MissionLog and Science to 0, 1 and 2; any other value logs a warning and maps
    /// to 0.
    /// </summary>
    public static int IntValueForLogEntryType( LogEntryType logType )
    {
        int logTypeInt;
        if ( logType == LogEntryType.Document )
        {
            logTypeInt = 0;
        }
        else if ( logType == LogEntryType.MissionLog )
        {
            logTypeInt = 1;
        }
        else if ( logType == LogEntryType.Science )
        {
            logTypeInt = 2;
        }
        else
        {
            Debug.LogWarning( "Unknown logType " + logType );
            logTypeInt = 0;
        }
        return logTypeInt;
    }

    public virtual LogEntryType LogEntryTypeForValue( System.Object logTypeValue )
    {
        int logTypeInt;
        // Object.Equals matches only a boxed int, so a long 1 or the string "1" falls through to
        // the warning and gives 0.
        if ( System.Object.Equals( logTypeValue, 0 ) )
        {
            logTypeInt = 0;
        }
        else if ( System.Object.Equals( logTypeValue, 1 ) )
        {
            logTypeInt = 1;
        }
        else if ( System.Object.Equals( logTypeValue, 2 ) )
        {
            logTypeInt = 2;
        }
        else
        {
            Debug.LogWarning( "Unknown logTypeValue " + logTypeValue );
            logTypeInt = 0;
        }
        // Returns the enum cast of 0, 1 or 2.
        return (LogEntryType)logTypeInt;
    }

    // Script-driven log addition

    public virtual GameObject PDATableGameObjectForType( LogEntryType logType )
    {
        // Returns null for an unknown type; ScrollWindowToTopForLogType survives that through its
        // catch, but AddNewLogEntry needs a known type.
        GameObject tableObject;
        if ( logType == LogEntryType.Document )
        {
            tableObject = docTable.gameObject;
        }
        else if ( logType == LogEntryType.MissionLog )
        {
            tableObject = logTable.gameObject;
        }
        else if ( logType == LogEntryType.Science )
        {
            tableObject = sciTable.gameObject;
        }
        else
        {
            Debug.LogWarning( "Unknown logType " + logType );
            tableObject = null;
        }
        return tableObject;
    }

    // Make it easier to show the proper window
    public virtual void ShowWindowForLogType( LogEntryType logType )
    {
        // An unknown type only logs a warning and leaves the windows as they are.
        if ( logType == LogEntryType.Document )
        {
            showDocWindow();
        }
        else if ( logType == LogEntryType.MissionLog )
        {
            showLogWindow();
        }
        else if ( logType == LogEntryType.Science )
        {
            showSciWindow();
        }
        else
        {
            Debug.LogWarning( "Unknown logType " + logType );
        }

    }

    // Make it easier to reset window positions (for language change or PDA close/open)
    public virtual void ScrollWindowToTopForLogType( LogEntryType logType )
    {
        GameObject tableObject = PDATableGameObjectForType( logType );
        // The table's parent must carry a UIDraggablePanel; a missing panel, a null table or any
        // error in ResetPosition is logged as a warning instead of thrown.
        try
        {
            UIDraggablePanel scrollWindow = tableObject.transform.parent.GetComponent<UIDraggablePanel>();
            scrollWindow.ResetPosition();
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning( "Couldn't scroll table, received error: " + ex.ToString() );
        }
    }

    public virtual PDALogEntryController AddNewLogEntry( LogEntryType logType, string logBodyId )
    {
        // The entry takes the current logTracker.itemNo, which is decremented below, so entries
        // are numbered downward: with itemNo 10 the entry gets 10, its object is named 10log, and
        // itemNo becomes 9.
        int logNumber = logTracker.itemNo;
        // The title uses the key logBodyId followed by _title, and the body uses logBodyId itself,
        // both in the documents set.
        string title = Language.Get( logBodyId + "_title", "documents" );
        string desc = Language.Get( logBodyId, "documents" );
        GameObject table = PDATableGameObjectForType( logType );

        PDALogEntryController newLogEntryController = Instantiate( logEntryPrefab ,table.transform.position, table.transform.rotation) as PDALogEntryController;
        newLogEntryController.gameObject.name = logTracker.itemNo + "log";
        newLogEntryController.gameObject.transform.parent = table.transform;
        // Setting parent keeps the world scale, so the local scale is reset to 1 to match the
        // table.
        newLogEntryController.gameObject.transform.localScale = new Vector3(1f,1f,1f);
        newLogEntryController.SetLogEntryData( logNumber, logBodyId, title, desc, logType );

        logEntriesArray.Add( newLogEntryController );

        // Put correct item number in PDA Log items
        logTracker.itemNo--;

        // On console the new entry loses its expand button; elsewhere the gamepad links for its
        // type are rebuilt to include it.
        if (DisableExpandButtons())
        {
            newLogEntryController.RemoveExpandButton();
        }
        else
        {
            ReconnectExpandButtonsForType(logType);
        }

        return newLogEntryController;
    }

    public virtual void RemoveAllLogEntries()
    {
        // Child counts are read before destroying. Destroy takes effect at the end of the frame,
        // so GetChild(i) still indexes the original children inside the loops.
        int docChildCount = docTable.transform.childCount;
        int logChildCount = logTable.transform.childCount;
        int sciChildCount = sciTable.transform.childCount;
        for ( int i=0; i<docChildCount; i++ )
        {
            Destroy( docTable.transform.GetChild(i).gameObject );
        }
        for ( int i=0; i<logChildCount; i++ )
        {
            Destroy( logTable.transform.GetChild(i).gameObject );
        }
        for ( int i=0; i<sciChildCount; i++ )
        {
            Destroy( sciTable.transform.GetChild(i).gameObject );
        }

        // Clearing the list also drops entries whose objects were destroyed above, so later
        // lookups and the language refresh no longer see them.
        logEntriesArray.Clear();
    }
    
    public virtual PDALogEntryController LastPDALogForType( LogEntryType logType )
    {
        PDALogEntryController lastLog = null;
        // Scans from the newest entry back and returns the most recent of the given type, or null
        // if there is none.
        for ( int i = logEntriesArray.length - 1; i >= 0; i-- )
        {
            PDALogEntryController logEntry = logEntriesArray[ i ] as PDALogEntryController;

            if ( logEntry.logEntryType == logType )
            {
                lastLog = logEntry;
                break;
            }
        }
        return lastLog;
    }

    // Enable controller support by linking buttons together
    private void ReconnectExpandButtonsForType( LogEntryType logType )
    {
        // Collects the expand-button keys of that type's entries in creation order.
        UnityScript.Lang.Array expandButtonsArray = new UnityScript.Lang.Array();

        for ( int i=0; i<logEntriesArray.length; i++ )
        {
            PDALogEntryController logEntry = logEntriesArray[i] as PDALogEntryController;

            if (logEntry.logEntryType == logType)
            {
                expandButtonsArray.Add( logEntry.expandButtonKeys );
            }
        }

        for ( int i=0; i<expandButtonsArray.length; i++ )
        {
            UIButtonKeys currentButton = expandButtonsArray[i] as UIButtonKeys;

            UIButtonKeys previousButton = (i>0) ? ( expandButtonsArray[i-1] as UIButtonKeys ) : null;
            UIButtonKeys nextButton = (i<expandButtonsArray.length-1) ? ( expandButtonsArray[i+1] as UIButtonKeys ) : null;

            // Up leads to the next-created entry and down to the previous one. With entries A, B
            // and C, B goes up to C and down to A, A has no down and C has no up.
            currentButton.selectOnUp = nextButton;
            currentButton.selectOnDown = previousButton;
        }
    }

    private void SetAllPDAEntriesExceptFirstToCollaspedForType( LogEntryType logType )
    {
    }

    public virtual PDALogEntryController PDALogForItemNumber( int itemNo )
    {
        // Returns the first entry with a matching logNumber, or null when none matches.
        foreach ( object logEntry in logEntriesArray )
        {
            if ( null!=logEntry )
            {
                PDALogEntryController logEntryController = logEntry as PDALogEntryController;
                if ( logEntryController.logNumber==itemNo )
                {
                    return logEntryController;
                }
            }
        }
        return null;
    }

    public virtual void RefreshLanguageOnAllPDAEntries()
    {
        // Reloads the title and body of each entry under its stored body id, so the entry shows
        // the strings Language currently returns.
        if ( null!=logEntriesArray )
        {
            foreach ( object logEntry in logEntriesArray )
            {
                if ( null!=logEntry )
                {
                    PDALogEntryController logEntryController = logEntry as PDALogEntryController;
                    String                title              = Language.Get(logEntryController.LogBodyId() + "_title", "documents");
                    String                desc               = Language.Get(logEntryController.LogBodyId(), "documents");

                    logEntryController.SetTitleAndDescription( title, desc );
                }
            }
        }
    }
}
