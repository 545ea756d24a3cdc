/*
 * Builds and runs an in-game debug menu from UI buttons, opened from the main or pause menu by a
 * debug button or a secret button combination. On first opening, BuildDebugMenu clones a template
 * button into a column of main entries, each with a hidden column of sub entries keyed by the main
 * entry's name. Each cloned button gets a click component that calls back into
 * ClickedDebugMenuItem. That method either reveals a sub column or, going by the clicked button's
 * parent column and a substring of its name, runs one debug action on rendering, quality,
 * performance zones, storage, achievements, vibration or the player. Toggle buttons carry their
 * state as "ON" or "OFF" inside their own name and label.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the controller focus (UICamera.selectedObject) inside the debug menu while it is open and
/// returns it to the main menu when it closes.
/// </summary>
public class LPTestingMainMenuDebugMenu : MonoBehaviour {
	public GameObject mainDebugMenu;
	public UIButtonKeys debugButtonTemplate;
	/// <summary>
	/// Main column buttons in build order, top to bottom; each new entry is cloned from the last
	/// one in this list.
	/// </summary>
	private List<UIButtonKeys>mainMenuButtons=new List<UIButtonKeys>();
	/// <summary>
	/// Sub columns keyed by the name of the main button that opens them; ClickedDebugMenuItem also
	/// uses these keys to tell which column a clicked button belongs to.
	/// </summary>
	private Dictionary<string, GameObject>subDebugMenus=new Dictionary<string, GameObject>();
	/// <summary>
	/// Button that regains focus when the debug menu closes.
	/// </summary>
	public UIButtonKeys mainMenuFirstResponder;
	/// <summary>
	/// Button focused when the menu opens: the first main entry at first, then whichever menu
	/// button was selected when the menu last closed.
	/// </summary>
	private UIButtonKeys debugFirstResponder;
	/// <summary>
	/// Always the first main entry; used as the fallback focus when the selection is lost, and as
	/// the focus after the secret combination.
	/// </summary>
	private UIButtonKeys debugGuarenteedResponder;
	/// <summary>
	/// Guards BuildDebugMenu so buttons are cloned only once, however often the menu is toggled.
	/// </summary>
	private bool debugMenuHasBeenBuilt=false;
	/// <summary>
	/// Null means terrains are showing; a list means "Switch Terrain Enabled" hid these and will
	/// show them again on the next press.
	/// </summary>
	private List<Terrain>previouslyDeactivatedTerrains;
	/// <summary>
	/// Distance in world units for the "Disable Farther than Distance" action, moved in steps of 50
	/// by the Distance buttons, e.g. 400 -&gt; 450 -&gt; 500.
	/// </summary>
	private int meshPerformanceDistanceValue=400;
	/// <summary>
	/// Particle objects hidden by "Disable Particles"; emptied once "Reenable Particles" shows them
	/// again.
	/// </summary>
	private List<GameObject>disableParticleSystems=new List<GameObject>();
	/// <summary>
	/// Step for the clip plane buttons; "Change Clip Change Delta" cycles it through 200, 100, 25
	/// and 10.
	/// </summary>
	private int clipChangeDelta=200;
	/// <summary>
	/// Vibration test settings edited by the Vibration sub menu; these starting values equal the
	/// ones its Reset button restores.
	/// </summary>
	private LPForceFeedbackType testVibrationType;
	private float testVibrationDuration=1.0f;
	private float testVibrationStart=1.0f;
	private float testVibrationEnd=0.0f;

	void Start(){
	}

	void Update () {
		// The secret combination skips the menu-mode check below but still needs debug mode to be
		// enabled.
		if(LPTestingGeneralLogic.GetKeyUpOnDebugButton()||LPTestingGeneralLogic.DidPressMainMenuSecretDebugModeButtons()){
			//General Case - Watch For Pause On Debug Button
			if(!LPTestingGeneralLogic.DidPressMainMenuSecretDebugModeButtons()){
				// A plain debug button press only acts in a menu that is not the start menu.
				if(!LPTestingGeneralLogic.IsInMenuMode()||LPTestingGeneralLogic.IsInStartMenu()){
					return;
				}
			}
			if(!LPTestingGeneralLogic.DebugModeIsEnabled()){
				return;
			}
			SwitchMenuEnabled();
		}
		//Sanity Check for the Main Menu
		if(mainDebugMenu.activeSelf){
			// The menu is only usable while the game is paused, so the repair runs only at a time
			// scale of zero.
			if(Time.timeScale==0.0f){//If not paused, we can't be in this menu proper
				if(UICamera.selectedObject==null){
					LPDebugOnScreenLog.AddLog("Debug Menu: UICamrea.selectedObject was null");
					UICamera.selectedObject=debugGuarenteedResponder.gameObject;
				}else if(!UICamera.selectedObject.activeInHierarchy){
					LPDebugOnScreenLog.AddLog("Debug Menu: UICamrea.selectedObject was not active in hierarchy, named: "+UICamera.selectedObject.name);
					UICamera.selectedObject=debugGuarenteedResponder.gameObject;
				}
				// If even the fallback button is gone or inactive, focus can't be placed, so the
				// menu is hidden.
				if(debugGuarenteedResponder==null){
					LPDebugOnScreenLog.AddLog("Agh! this.debugGuarenteedResponder is null!");
					mainDebugMenu.SetActive(false);
				}else if(!debugGuarenteedResponder.gameObject.activeInHierarchy){
					LPDebugOnScreenLog.AddLog("Agh! this.debugGuarenteedResponder is not activeInHierarchy!");
					mainDebugMenu.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Toggles the debug menu; closing keeps the current selection for the next opening, opening
	/// builds the buttons once and restores the focus.
	/// </summary>
	void SwitchMenuEnabled(){
		if(mainDebugMenu.activeSelf){
			mainDebugMenu.SetActive(false);
			if(debugMenuHasBeenBuilt){
				// Only a selection inside the debug menu is kept, so a stray selection elsewhere
				// can't become the focus on reopening.
				if(UICamera.selectedObject!=null&&UICamera.selectedObject.transform.IsChildOf(mainDebugMenu.transform)){
					this.debugFirstResponder=UICamera.selectedObject.GetComponent<UIButtonKeys>();
				}
			}
			UICamera.selectedObject=this.mainMenuFirstResponder.gameObject;
		}else{
			mainDebugMenu.SetActive(true);
			// Building must happen after the menu is active and before the focus is set, since
			// debugFirstResponder is assigned inside BuildDebugMenu.
			if(!debugMenuHasBeenBuilt){
				BuildDebugMenu();
				debugMenuHasBeenBuilt=true;
			}
			UICamera.selectedObject=this.debugFirstResponder.gameObject;
			// With the secret combination the focus goes to the first main entry, not the one
			// remembered from last time.
			if(LPTestingGeneralLogic.DidPressMainMenuSecretDebugModeButtons()){
				UICamera.selectedObject=this.debugGuarenteedResponder.gameObject;
			}
		}
	}

	/// <summary>
	/// Creates the main column in order, each entry chained under the one before, and gives each
	/// its sub column right after it is made.
	/// </summary>
	void BuildDebugMenu(){
		//Build Main Menu Buttons
		this.debugGuarenteedResponder=this.debugFirstResponder=AddNewDebugMenuButton("Achievement Stuff");
		mainMenuButtons.Add(this.debugFirstResponder);
		// Sub entry names double as the action keys matched by substring in ClickedDebugMenuItem,
		// so renaming a button here changes which action it runs.
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Print Achievement States", "Print All Logs","Print Playthrough Stats", "Show Snap Menu", "Nearest Mineral", "Nearest Document", "Die all the ways", "Impatient Colonist","Clear All Steam Achievements");
		// Passing the last list entry as previousButton places the new entry one step below it and
		// links up/down navigation between the two.
		mainMenuButtons.Add(AddNewDebugMenuButton("Performance",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Vsync: ON","Frame Lock: OFF","Overrides: OFF","SSAO: OFF","Reflective Visor: OFF","BloomAndLensFlares: OFF","Vignetting: OFF","GlobalFog: OFF","AntialiasingAsPostEffect: OFF","NoiseEffect: OFF","Terrain Rendering: ON", "Visor Updates: ON");
		mainMenuButtons.Add(AddNewDebugMenuButton("Mesh Performance",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Switch Performance Zones Debug Checks","Switch Enable Performance Zones","Switch Performance Zones Active","Kill Performance Zones","Move Performance Zones","Switch Terrain Enabled","Disable All Non Terrain","Distance +","Distance -","Disable Farther than Distance","Disable GameObj Farther than Distance","Reenable All Disabled","Disable Particles","Reenable Particles");
		mainMenuButtons.Add(AddNewDebugMenuButton("Quality Settings",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Pixel Light Count","Anisotropic","Shadow Cascades","Shadow Distance +","Shadow Distance -","Shadow Projection");
		mainMenuButtons.Add(AddNewDebugMenuButton("Tests",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"SSAO Test: OFF","Force RenderSettings Fog: OFF","Send Achievement","Read Achievement","Add PDA Entries");
		mainMenuButtons.Add(AddNewDebugMenuButton("Experiments",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Clip plane -","Clip plane +","Change Clip Change Delta","Trigger Vibration","Remove Half Tube Scaffolding","Remove All Tube Scaffolding","Reenable Scaffolding","Scaffolding Shadows");
		mainMenuButtons.Add(AddNewDebugMenuButton("Controller",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Controller Sensitivity Vertical +","Controller Sensitivity Vertical -","Controller Sensitivity Horizontal +","Controller Sensitivity Horizontal -");
		mainMenuButtons.Add(AddNewDebugMenuButton("Storage",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Test Load","Test Save");
		mainMenuButtons.Add(AddNewDebugMenuButton("Vibration",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Next Type","Previous Type","Duration More","Duration Less","Start More","Start Less","End More","End Less","Set End to Start","Reset","Test");
		mainMenuButtons.Add(AddNewDebugMenuButton("Visor",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Change Realtime Mode","Pause","Far Clip +","Far Clip -","Cubemap Size +","Cubemap Size -","Change Modulo","Switch Logging");
		//Go To Menu
		mainMenuButtons.Add(AddNewDebugMenuButton("Go To",mainMenuButtons[mainMenuButtons.Count-1]));
		AddSubDebugMenu(mainMenuButtons[mainMenuButtons.Count-1],"Floating Islands");
	}

	/// <summary>
	/// Clones previousButton, or the template when none is given, names and labels the clone,
	/// stacks it one row below the source and makes it report clicks here.
	/// </summary>
	UIButtonKeys AddNewDebugMenuButton(string buttonName,UIButtonKeys previousButton=null,float horizontalTranslation=0){
		bool isFirstButton=false;
		if(previousButton==null){
			previousButton=debugButtonTemplate;
			isFirstButton=true;
		}
		// Cloning the previous button rather than the template carries its position and rotation
		// over, so each call only has to move one row down from there.
		UIButtonKeys newButton=(UIButtonKeys)UnityEngine.Object.Instantiate(previousButton,previousButton.transform.position,previousButton.transform.rotation);
		// Parenting keeps world position, so the clone stays where Instantiate put it, under the
		// same parent as its source.
		newButton.transform.parent=previousButton.transform.parent;//should be same as debugButtonTemplate
		// The template may be inactive, so each clone is switched on explicitly.
		newButton.gameObject.SetActive(true);
		newButton.gameObject.name=buttonName;
		newButton.GetComponentInChildren<UILabel>().text=buttonName;
		if(!isFirstButton){
			// Each row sits 0.143 units below its source in the source's local space;
			// horizontalTranslation is 0 in every call here.
			newButton.transform.Translate(horizontalTranslation,-0.143f,0.0f);
			previousButton.selectOnDown=newButton;
			newButton.selectOnUp=previousButton;
		}
		LPTestingMainMenuDebugItem menuDebugItem=newButton.gameObject.GetComponent<LPTestingMainMenuDebugItem>();
		// Clones of clones already carry the click component copied from their source, so one is
		// only added when the source lacked it.
		if(menuDebugItem==null){
			menuDebugItem=newButton.gameObject.AddComponent<LPTestingMainMenuDebugItem>();
		}
		// Every button, main or sub, routes its clicks to ClickedDebugMenuItem on this component.
		menuDebugItem.SetOnClickHandler(this);
		return newButton;
	}

	/// <summary>
	/// Makes a hidden column of buttons for fromButton, stored under fromButton's name, with Left
	/// on any entry going back to fromButton.
	/// </summary>
	void AddSubDebugMenu(UIButtonKeys fromButton,params string[] subButtonNames){
		GameObject subMenuObj=new GameObject(fromButton.gameObject.name+" Sub Menu");
		subMenuObj.transform.parent=this.mainDebugMenu.transform;
		UIButtonKeys previousButton=null;
		// The first sub button has no previous button, so it is cloned from the template and lands
		// at the template's position before being moved into the column.
		for(int i=0;i<subButtonNames.Length;i++){
			UIButtonKeys newButton=AddNewDebugMenuButton(subButtonNames[i],previousButton);
			// Parenting to the column makes each button a child, which is what
			// ClickedDebugMenuItem checks to find a button's column.
			newButton.transform.parent=subMenuObj.transform;
			// Clones inherit the source rotation; identity local rotation lines the sub buttons up
			// with the column.
			newButton.transform.localRotation=new Quaternion(0.0f,0.0f,0.0f,1.0f);
			newButton.selectOnLeft=fromButton;
			previousButton=newButton;
		}
		this.subDebugMenus.Add(fromButton.gameObject.name,subMenuObj);
		// Moving the column after its buttons are added shifts all of them together 1.2 units to
		// the right of the main column.
		subMenuObj.transform.Translate(1.2f,0.0f,0.0f);
		// Columns stay hidden until their main entry is clicked.
		subMenuObj.SetActive(false);
	}

	/// <summary>
	/// Click handler for every debug button: a main entry reveals its sub column, a sub entry runs
	/// the action matched by its column and name.
	/// </summary>
	public void ClickedDebugMenuItem(GameObject menuItem){
		// Clicks count only in the "start" or "startOver" scenes or while the game is paused;
		// otherwise nothing happens.
		if(Application.loadedLevelName=="start"||Application.loadedLevelName=="startOver"||Time.timeScale==0.0f){
			//only move forwards
		}else{
			return;
		}
		Debug.Log("ClickedDebugMenuItem for "+menuItem.gameObject.name);
		//Can We Set A SubMenu?
		bool didSet=false;
		// A button whose name is a dictionary key is a main entry; showing its column first hides
		// every other one, so at most one column is open.
		foreach(string subMenuName in subDebugMenus.Keys){
			if(menuItem.gameObject.name==subMenuName){
				foreach(GameObject menu in subDebugMenus.Values){
					menu.SetActive(false);
				}
				subDebugMenus[menuItem.gameObject.name].SetActive(true);
				// Focus moves to the first button of the opened column, its child at index 0.
				UICamera.selectedObject=subDebugMenus[menuItem.gameObject.name].transform.GetChild(0).gameObject;
				didSet=true;
				break;
			}
		}
		if(!didSet){
			//Real Button, Not A Submenu, Do Action
			string objName=menuItem.gameObject.name;
			// Actions are chosen by parent column first, then by substring; inside a column the
			// first matching test wins, so a new name must not contain an earlier tested phrase.
			if(menuItem.transform.parent==subDebugMenus["Mesh Performance"].transform){
				if(objName.Contains("Switch Performance Zones Debug Checks")){
					LPPerformanceZonesController.SwitchDebugCheckingEnabled();
				}else if(objName.Contains("Switch Enable Performance Zones")){
					LPPerformanceZonesController.sharedInstance.SwitchPerformanceZonesEnabled();
					LPDebugOnScreenLog.AddLog("Called PerformanceZones.SwitchPerformanceZonesEnabled()");
				}else if(objName.Contains("Switch Performance Zones Active")){
					if(LPPerformanceZonesController.sharedInstance.enabled){
						LPPerformanceZonesController.sharedInstance.enabled=false;
					}else{
						LPPerformanceZonesController.sharedInstance.enabled=true;
					}
					LPDebugOnScreenLog.AddLog("Performance Zones Controller.enabled: "+LPPerformanceZonesController.sharedInstance.enabled,5.0f);
				}else if(objName.Contains("Kill Performance Zones")){
					GameObject.Destroy(LPPerformanceZonesController.sharedInstance.gameObject);
					LPDebugOnScreenLog.AddLog("Performance Zones GameObject Destroyed",5.0f);
				}else if(objName.Contains("Move Performance Zones")){
					// Toggles between the origin and 10000 units up; any other position counts as
					// moved and goes back to the origin.
					if(LPPerformanceZonesController.sharedInstance.gameObject.transform.position==Vector3.zero){
						LPPerformanceZonesController.sharedInstance.gameObject.transform.position=new Vector3(0.0f,10000.0f,0.0f);
					}else{
						LPPerformanceZonesController.sharedInstance.gameObject.transform.position=Vector3.zero;
					}
					LPDebugOnScreenLog.AddLog("Performance Zones moved to "+LPPerformanceZonesController.sharedInstance.gameObject.transform.position,5.0f);
				}else if(objName.Contains("Switch Terrain Enabled")){
					// The list doubles as the toggle state: non-null means terrains were hidden by
					// the last press.
					if(previouslyDeactivatedTerrains!=null){
						foreach(Terrain terrain in previouslyDeactivatedTerrains){
							terrain.gameObject.SetActive(true);
						}
						LPDebugOnScreenLog.AddLog("Num terrains re-enabled: "+previouslyDeactivatedTerrains.Count);
						previouslyDeactivatedTerrains=null;
					}else{
						previouslyDeactivatedTerrains=new List<Terrain>();
						// Only active objects are found here, so terrains that are already
						// inactive are not recorded and won't be reactivated later.
						object[] objects=GameObject.FindObjectsOfType(typeof(GameObject));
						foreach(object obj in objects){
							if(obj.GetType()==typeof(GameObject)){
								GameObject temp=(GameObject)obj;
								if(temp.GetComponent<Terrain>()!=null){
									temp.SetActive(false);
									LPDebugOnScreenLog.AddLog("Terrain named: "+temp.gameObject.name+" deactived");
									previouslyDeactivatedTerrains.Add(temp.GetComponent<Terrain>());
								}
							}
						}
					}
				}else if(objName.Contains("Disable All Non Terrain")){
					LPTestingPerformance.DisableAllNonTerrainMeshRenderers();
				}else if(objName.Contains("Distance +")){
					// Nothing bounds this value, so repeated presses of "Distance -" take it below
					// zero.
					meshPerformanceDistanceValue+=50;
					LPDebugOnScreenLog.AddLog("Distance Value is "+meshPerformanceDistanceValue,2.0f);
				}else if(objName.Contains("Distance -")){
					meshPerformanceDistanceValue-=50;
					LPDebugOnScreenLog.AddLog("Distance Value is "+meshPerformanceDistanceValue,2.0f);
				}else if(objName.Contains("Disable Farther than ")){
					float dist=(float)meshPerformanceDistanceValue;
					LPTestingPerformance.DisableAllNonTerrainMeshRenderersFartherThanDistance(dist);
				}else if(objName.Contains("Disable GameObj Farther than Distance")){
					LPTestingPerformance.SetActiveOnAllPreviousDeactivatedRendersGameObjects(false);
				}else if(objName.Contains("Reenable All Disabled")){
					LPTestingPerformance.SetActiveOnAllPreviousDeactivatedRendersGameObjects(true);
					LPTestingPerformance.ReenableDeactivatedMeshRenderers();
				}else if(objName.Contains("Disable Particles")){
					// Hidden objects are not returned by this search, so a second press only adds
					// newly active particle objects to the list.
					object[] objects=GameObject.FindObjectsOfType(typeof(GameObject));
					foreach(object obj in objects){
						if(obj.GetType()==typeof(GameObject)){
							GameObject temp=(GameObject)obj;
							if(temp.particleSystem!=null||temp.particleEmitter!=null||temp.GetComponent<ParticleAnimator>()!=null){
								temp.SetActive(false);
								this.disableParticleSystems.Add(temp);
							}
						}
					}
				}else if(objName.Contains("Reenable Particles")){
					foreach(GameObject particleSystemObj in disableParticleSystems){
						particleSystemObj.SetActive(true);
					}
					disableParticleSystems.Clear();
				}
			}else if(menuItem.transform.parent==subDebugMenus["Performance"].transform){
				if(objName.Contains("Frame Lock:")){
					// Any value below zero means unlocked and switches to 30; zero or above
					// switches to unlocked (-1), and the label shows ON only for a positive rate.
					if(Application.targetFrameRate<0){
						Application.targetFrameRate=30;
					}else{
						Application.targetFrameRate=-1;
					}
					SetButtonToBool(menuItem,Application.targetFrameRate>0);
					LPDebugOnScreenLog.AddLog("Target Frame Rate is now: "+Application.targetFrameRate);
				}
				if(objName.Contains("Vsync:")){
					LPDebugOnScreenLog.AddLog("Vsync was: "+QualitySettings.vSyncCount);
					// The label is set from the count before the message is sent: a count of 0
					// shows ON, any other count shows OFF.
					SetButtonToBool(menuItem,QualitySettings.vSyncCount==0);
					SendMessageToMainTestingGameObject("SwitchXboxVSync");
				}
				if(objName.Contains("Overrides:")){
					if(LPUnityEffectsOverrider.SharedInstance==null){
						Debug.LogError("Can't, no LPUnityEffectsOverrider found",this);
						return;
					}
					// This branch returns so the override toggle never reaches the effect switches
					// below it.
					LPUnityEffectsOverrider.SharedInstance.overridesEnabled=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.overridesEnabled);
					return;
				}
				if(objName.Contains("Terrain Rendering:")){
					GameObject terrain=GameObject.Find("Terrain");
					if(terrain!=null){
						Terrain terrainMesh=terrain.GetComponent<Terrain>();
						if(terrainMesh!=null){
							// A label with neither ON nor OFF leaves the terrain unchanged and
							// only logs a warning.
							if(ButtonTitleContainsOnOrOff(menuItem)){
								if(ButtonTitleIsSetToOn(menuItem)){
									terrainMesh.enabled=false;
									SetButtonToBool(menuItem,false);
									Debug.Log("Setting to false");
								}else{
									terrainMesh.enabled=true;
									SetButtonToBool(menuItem,true);
									Debug.Log("Setting to true");
								}
							}else{
								Debug.LogWarning("Button not on or off");
							}
						}else{
							Debug.LogWarning("No mesh renderer on terrain game obj");
						}
					}else{
						Debug.LogWarning("No Terrain Found");
					}
				}
				if(objName.Contains("Visor Updates:")){
					// The visor is looked up by its full scene path under the player's head.
					GameObject visorGameObj=GameObject.Find("Player/Armature_001/master/spine_base/spine_middle/spine_top/head/reflectiveVisor");
					if(visorGameObj==null){
						LPDebug.LogOnScreen("Can't, visorGameObj null");
						return;
					}
					if(ButtonTitleContainsOnOrOff(menuItem)){
						if(ButtonTitleIsSetToOn(menuItem)){
							visorGameObj.SendMessage("SetPauseCubeMapUpdates",true);
							SetButtonToBool(menuItem,false);
						}else{
							visorGameObj.SendMessage("SetPauseCubeMapUpdates",false);
							SetButtonToBool(menuItem,true);
						}
					}

				}
				// Every Performance button except Overrides reaches this chain, so with overrides
				// on, Frame Lock, Vsync, Terrain Rendering and Visor Updates end in its final
				// warning branch.
				if(LPUnityEffectsOverrider.OverridesEnabled()){
					if(objName.Contains("SSAO:")){
						// FlipAndSetButtonBool inverts the stored flag, relabels the button to
						// match and returns the new value to store.
						LPUnityEffectsOverrider.SharedInstance.enableSSAOEffect=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.enableSSAOEffect);
					}else if(objName.Contains("Reflective Visor:")){
						LPUnityEffectsOverrider.SharedInstance.enableReflectiveVisor=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.enableReflectiveVisor);
					}else if(objName.Contains("BloomAndLensFlares:")){
						LPUnityEffectsOverrider.SharedInstance.enableBloomAndLensFlare=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.enableBloomAndLensFlare);
					}else if(objName.Contains("Vignetting:")){
						LPUnityEffectsOverrider.SharedInstance.enableVignetting=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.enableVignetting);
					}else if(objName.Contains("GlobalFog:")){
						LPUnityEffectsOverrider.SharedInstance.enableGlobalFog=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.enableGlobalFog);
					}else if(objName.Contains("AntialiasingAsPostEffect:")){
						LPUnityEffectsOverrider.SharedInstance.enablePostAntiAliasing=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.enablePostAntiAliasing);
					}else if(objName.Contains("NoiseEffect:")){
						LPUnityEffectsOverrider.SharedInstance.enableNoiseEffect=FlipAndSetButtonBool(menuItem,LPUnityEffectsOverrider.SharedInstance.enableNoiseEffect);
					}else{
						Debug.LogWarning("Unknown performance button: "+menuItem.gameObject.name,this);
					}
				}
			}else if(menuItem.transform.parent==subDebugMenus["Tests"].transform){
				if(objName.Contains("SSAO Test:")){
					// The label only changes when the swap succeeds, so a failed swap leaves the
					// button showing its old state.
					if(objName.Contains("ON")){
						if(SetSSAOToDistanceMode(true)){
							SetButtonToBool(menuItem,false);
							LPDebug.LogOnScreen("SSAOEffectDepthCutoff enabled");
						}
					}else if(objName.Contains("OFF")){
						if(SetSSAOToDistanceMode(false)){
							SetButtonToBool(menuItem,true);
							LPDebug.LogOnScreen("SSAOEffect enabled");
						}
					}else{
						Debug.LogError("Unexpected, button had neither ON nor OFF");
					}
				}else if(objName.Contains("Force RenderSettings Fog:")){
					// The label, not RenderSettings, is read for the current state: a label
					// showing OFF turns fog on and relabels to ON.
					if(objName.Contains("OFF")){
						RenderSettings.fog=true;
						SetButtonToBool(menuItem,true);
					}else{
						RenderSettings.fog=false;
						SetButtonToBool(menuItem,false);
					}
				}else if(objName.Contains("Send Achievement")){
					LPXboxServicesManager.dataPlatformController.SendAchievementsTest();
				}else if(objName.Contains("Read Achievement")){
					LPXboxServicesManager.dataPlatformController.ReadStatisticsTest();
				}else if(objName.Contains("Add PDA Entries")){
					SendMessageToMainTestingGameObject("AddRandomDataToPDA");
				}
			}else if(menuItem.transform.parent==subDebugMenus["Experiments"].transform){
				if(objName.Contains("Clip plane")){
					// A name with "+" raises the far plane by the current delta, otherwise lowers
					// it, e.g. with delta 25 "Clip plane -" passes -25.
					int clipChange=objName.Contains("+")?clipChangeDelta:-clipChangeDelta;
					LPTestingGeneralLogic.SetMainCameraFarClippingPlaneTo(clipChange,true);
				}else if(objName.Contains("Change Clip Change Delta")){
					// Only the four listed steps move the cycle; any other value would stay as it
					// is.
					if(clipChangeDelta==200){
						clipChangeDelta=100;
					}else if(clipChangeDelta==100){
						clipChangeDelta=25;
					}else if(clipChangeDelta==25){
						clipChangeDelta=10;
					}else if(clipChangeDelta==10){
						clipChangeDelta=200;
					}
					LPDebugOnScreenLog.AddLog("clip change delta: "+clipChangeDelta,2.0f);
				}else if(objName.Contains("Trigger Vibration")){
					// Fixed test pulse on the main motors, using the same argument order as the
					// Vibration Test button: start 0.5, end 1.0, duration 2.0.
					LPForceFeedbackManager.BeginForceFeedback(LPForceFeedbackType.MainMotors,0.5f,1.0f,2.0f);
				}else if(objName.Contains("Remove Half Tube Scaffolding")||objName.Contains("Remove All Tube Scaffolding")||objName.Contains("Reenable Scaffolding")){
					// removeHalf touches every other match; onOrOff is true only for Reenable, so
					// both Remove buttons turn renderers off.
					bool removeHalf=objName.Contains("Remove Half Tube Scaffolding");
					bool onOrOff=objName.Contains("Reenable Scaffolding");
					object[] objects=GameObject.FindObjectsOfType(typeof(GameObject));
					int numRemoved=0;
					foreach(object obj in objects){
						if(obj.GetType()==typeof(GameObject)){
							GameObject temp=(GameObject)obj;
							// Only the three named cylinders that are direct children of an object
							// named "scaffolding2" count as pieces.
							if(temp.transform.parent!=null&&temp.transform.parent.name=="scaffolding2"){
								if(temp.name=="Cylinder_001"||temp.name=="Cylinder_002"||temp.name=="Cylinder_006"){
									if(temp.GetComponent<MeshRenderer>()!=null){
										// numRemoved counts every matching piece, so with
										// removeHalf the pieces at counts 0, 2, 4 change; with 6
										// pieces, 3 change and the log reports 6/2 = 3.
										if(!removeHalf||numRemoved%2==0){
											temp.GetComponent<MeshRenderer>().enabled=onOrOff;
										}
										numRemoved++;
									}
								}
							}
						}
					}
					LPDebugOnScreenLog.AddLog("Remove scaffolding peices: "+(removeHalf?numRemoved/2:numRemoved));
				}else if(objName.Contains("Scaffolding Shadows")){
					object[] objects=GameObject.FindObjectsOfType(typeof(GameObject));
					int numChanged=0;
					foreach(object obj in objects){
						if(obj.GetType()==typeof(GameObject)){
							GameObject temp=(GameObject)obj;
							// The name test is case sensitive and matches any object whose name
							// contains "scaffolding".
							if(temp.name.Contains("scaffolding")){
								// Renderers are handled down to three levels below each match;
								// numChanged counts only those that were still casting shadows.
								foreach(Transform child in temp.transform){
									MeshRenderer mr=child.gameObject.GetComponent<MeshRenderer>();
									if(mr!=null){
										if(mr.castShadows){
											numChanged++;
										}
										mr.castShadows=false;
										mr.receiveShadows=false;
									}
									foreach(Transform child2 in child){
										mr=child2.gameObject.GetComponent<MeshRenderer>();
										if(mr!=null){
											if(mr.castShadows){
												numChanged++;
											}
											mr.castShadows=false;
											mr.receiveShadows=false;
										}
										foreach(Transform child3 in child2){
											mr=child3.gameObject.GetComponent<MeshRenderer>();
											if(mr!=null){
												if(mr.castShadows){
													numChanged++;
												}
												mr.castShadows=false;
												mr.receiveShadows=false;
											}
										}
									}
								}
							}
						}
					}
					LPDebugOnScreenLog.AddLog("Disabled shadows: "+numChanged);
				}
			}else if(menuItem.transform.parent==subDebugMenus["Storage"].transform){
				if(objName.Contains("Test Load")){
					LPXboxServicesManager.dataStorageController.TestInitialLoadStorage();
				}else if(objName.Contains("Test Save")){
					LPXboxServicesManager.dataStorageController.TestSaveOfData();
				}
			}else if(menuItem.transform.parent==subDebugMenus["Vibration"].transform){
				PressedVibrationMenuButton(objName);
			}else if(menuItem.transform.parent==subDebugMenus["Achievement Stuff"].transform){
				if(objName.Contains("Print Achievement States")){
					// Achievement state printing only exists on Xbox One; other targets just log a
					// notice.
					if(LPCoreServices.IsTargetXboxOne()){
						LPXboxServicesManager.dataPlatformController.PrintAchievementsStateStates();
					}else{
						LPDebugOnScreenLog.AddLog("Only available on Xbox");
					}
				}else if(objName.Contains("Print All Logs")){
					LPDebugOnScreenLog.AddLog("Print Log Entries to Console");
					SendMessageToMainTestingGameObject("PrintAllLogEntries");
				}else if(objName.Contains("Print Playthrough Stats")){
					SendMessageToMainTestingGameObject("PrintPlaythroughStats");
				}else if(objName.Contains("Show Snap Menu")){
					LPXboxServicesManager.dataPlatformController.ShowAchievementsSnapMenu();
				}else if(objName.Contains("Nearest Mineral")){
					SendMessageToMainTestingGameObject("MovePlayerToClosestScienceLog");
					// After moving the player the menu is closed, so the new position is visible
					// right away.
					SwitchMenuEnabled();
				}else if(objName.Contains("Nearest Document")){
					SendMessageToMainTestingGameObject("MovePlayerToClosestDocumentLog");
					SwitchMenuEnabled();
				}else if(objName.Contains("Die all the ways")){
					SendMessageToMainTestingGameObject("SendDieAllTheWays");
				}else if(objName.Contains("Impatient Colonist")){
					SendMessageToMainTestingGameObject("BeAColonistQuicker");
				}else if(objName.Contains("Send Progress 1.0")){
					SendMessageToMainTestingGameObject("SendProgress1dot0");
				}else if(objName.Contains("Send Progress 10.0")){
					SendMessageToMainTestingGameObject("SendProgress10dot0");
				}else if(objName.Contains("Clear All Steam Achievements")){
					// Each listed achievement id is reset to locked in turn and appended to one
					// log line.
					string[] achievements={"whatWasThat","gravityKills","burned","jetPacker","survivalist","lifelessAstronaut","colonist","ambidextrous","adventurer","explorer","rockHound","geologist","planetaryHistorian","rocketeer","expeditionLeader"};
					string resultStr="Clearing achievements, ";
					foreach(string achievementName in achievements){
						SteamworksInterface.ClearAchievementBackToLocked(achievementName);
						resultStr=resultStr+achievementName+", ";
					}
					LPDebugOnScreenLog.AddLog(resultStr);
				}
			}else if(menuItem.transform.parent==subDebugMenus["Controller"].transform){
				if(objName.Contains("Controller Sensitivity")){
					// "+" or not picks increase or decrease, and "Vertical" or not picks which of
					// the two axis messages is sent.
					if(objName.Contains("+")){
						if(objName.Contains("Vertical")){
							SendMessageToMainTestingGameObject("IncreaseJoystickXSensitivityFrameRate");
						}else{
							SendMessageToMainTestingGameObject("IncreaseJoystickYSensitivityFrameRate");
						}
					}else{
						if(objName.Contains("Vertical")){
							SendMessageToMainTestingGameObject("DecreaseJoystickXSensitivityFrameRate");
						}else{
							SendMessageToMainTestingGameObject("DecreaseJoystickYSensitivityFrameRate");
						}
					}
				}
			}else if(menuItem.transform.parent==subDebugMenus["Quality Settings"].transform){
				if(objName.Contains("Pixel Light Count")){
					// Cycles the pixel light count through 0 to 4, e.g. 4 becomes (4+1)%5 = 0.
					QualitySettings.pixelLightCount=(QualitySettings.pixelLightCount+1)%5;
					LPDebugOnScreenLog.AddLog("Pixel Light Count is now: "+QualitySettings.pixelLightCount,2.0f);
				}else if(objName.Contains("Anisotropic")){
					// Cycles ForceEnable -> Disable -> Enable -> ForceEnable.
					if(QualitySettings.anisotropicFiltering==AnisotropicFiltering.ForceEnable){
						QualitySettings.anisotropicFiltering=AnisotropicFiltering.Disable;
					}else if(QualitySettings.anisotropicFiltering==AnisotropicFiltering.Disable){
						QualitySettings.anisotropicFiltering=AnisotropicFiltering.Enable;
					}else if(QualitySettings.anisotropicFiltering==AnisotropicFiltering.Enable){
						QualitySettings.anisotropicFiltering=AnisotropicFiltering.ForceEnable;
					}
					LPDebugOnScreenLog.AddLog("AnisotropicFiltering is now: "+QualitySettings.anisotropicFiltering,2.0f);
				}else if(objName.Contains("Shadow Cascades")){
					// Cycles 0 or 1 -> 2 -> 4 -> 0; a count of 3 matches no branch and stays.
					if(QualitySettings.shadowCascades==4){
						QualitySettings.shadowCascades=0;
					}else if(QualitySettings.shadowCascades<=1){
						QualitySettings.shadowCascades=2;
					}else if(QualitySettings.shadowCascades==2){
						QualitySettings.shadowCascades=4;
					}
					LPDebugOnScreenLog.AddLog("QualitySettings.shadowCascades is now: "+QualitySettings.shadowCascades,2.0f);
				}else if(objName.Contains("Shadow Distance")){
					int shadowMultiplier=objName.Contains("+")?1:-1;
					// The step doubles from 10 to 20 once the distance reaches 70, e.g. 60 "+"
					// gives 70, then "+" gives 90, and 70 "-" gives 50.
					int shadowStepSize=QualitySettings.shadowDistance>=70f?20:10;
					QualitySettings.shadowDistance+=(shadowMultiplier*shadowStepSize);
					LPDebugOnScreenLog.AddLog("QualitySettings.shadowDistance = "+QualitySettings.shadowDistance,2.0f);
				}else if(objName.Contains("Shadow Projection")){
					QualitySettings.shadowProjection=(QualitySettings.shadowProjection==ShadowProjection.CloseFit?ShadowProjection.StableFit:ShadowProjection.CloseFit);
					LPDebugOnScreenLog.AddLog("Shadow Projection is "+QualitySettings.shadowProjection,2.0f);
				}
			}else if(menuItem.transform.parent==subDebugMenus["Visor"].transform){
				// Every Visor button is handled by the visor object itself, which receives the
				// button's name as the test to run.
				GameObject reflectiveVisorGameObj=GameObject.Find("reflectiveVisor");
				if(reflectiveVisorGameObj==null){
					LPDebugOnScreenLog.AddLog("No reflectiveVisor found");
				}else{
					reflectiveVisorGameObj.SendMessage("DoDebugTest",objName);
				}
			}else if(menuItem.transform.parent==subDebugMenus["Go To"].transform){
				GameObject player=GameObject.Find("Player");
				if(player!=null){
					if(objName.Contains("Floating Islands")){
						// Teleports the player to fixed world coordinates for the Floating Islands
						// area.
						player.transform.position=new Vector3(2126.307F,5.42671F,-7655.778F);
					}
				}else{
					LPDebugOnScreenLog.AddWarningLog("No player found!");
				}
			}
		}
	}

	/// <summary>
	/// Finds the testing object by name on each call and sends it a no-argument message; a missing
	/// object only logs a notice.
	/// </summary>
	void SendMessageToMainTestingGameObject(string methodMessage){
		GameObject testingGameObj=GameObject.Find("_LP Testing Game Object");
		if(testingGameObj!=null){
			testingGameObj.SendMessage(methodMessage);
		}else{
			LPDebugOnScreenLog.AddLog("Can't, no _LP Testing Game Object found");
		}
	}

	/// <summary>
	/// Names that alias one motor set share a value, so the types are counted by value, not by name.
	/// </summary>
	static int VibrationTypeCount(){
		// Collecting the enum values into a set removes duplicate values before counting.
		return new HashSet<LPForceFeedbackType>((LPForceFeedbackType[])System.Enum.GetValues(typeof(LPForceFeedbackType))).Count;
	}

	/// <summary>
	/// Applies one Vibration button by substring and logs the resulting settings; only "Test"
	/// actually starts a vibration.
	/// </summary>
	void PressedVibrationMenuButton(string buttonName){
		float logDuration=2.0f;
		if(buttonName.Contains("Next Type")){
			this.testVibrationType=this.testVibrationType+1;
			// Wraps past the last type back to the first, e.g. with N types, N-1 + 1 becomes N % N
			// = 0.
			this.testVibrationType=(LPForceFeedbackType)((int)this.testVibrationType%VibrationTypeCount());
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("Previous Type")){
			this.testVibrationType=this.testVibrationType-1;
			// Adding the count before the modulo keeps the result non-negative, so 0 - 1 wraps to
			// N - 1.
			this.testVibrationType=(LPForceFeedbackType)(((int)this.testVibrationType+VibrationTypeCount())%VibrationTypeCount());
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("Duration More")){
			testVibrationDuration+=0.1f;
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("Duration Less")){
			// Durations, starts and ends are not clamped, so repeated Less presses can make them
			// negative.
			testVibrationDuration-=0.1f;
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("Start More")){
			testVibrationStart+=0.05f;
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("Start Less")){
			testVibrationStart-=0.05f;
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("End More")){
			testVibrationEnd+=0.05f;
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("End Less")){
			testVibrationEnd-=0.05f;
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("Set End to Start")){
			testVibrationEnd=testVibrationStart;
			PrintSetVibrationValues(logDuration);
		}else if(buttonName.Contains("Reset")){
			this.testVibrationType=LPForceFeedbackType.MainMotors;
			this.testVibrationDuration=1.0f;
			this.testVibrationStart=1.0f;
			this.testVibrationEnd=0.0f;
			PrintSetVibrationValues(logDuration,"[Reset]");
		}else if(buttonName.Contains("Test")){
			LPForceFeedbackManager.BeginForceFeedback(this.testVibrationType,this.testVibrationStart,this.testVibrationEnd,this.testVibrationDuration);
			PrintSetVibrationValues(10.0f,"[Test]");
		}
	}

	/// <summary>
	/// Writes the four current test settings to the on-screen log behind an optional tag such as
	/// "[Reset]".
	/// </summary>
	void PrintSetVibrationValues(float duration,string prefix=""){
		LPDebugOnScreenLog.AddLog(prefix+" Type: "+testVibrationType+" Start: "+testVibrationStart+" End: "+testVibrationEnd+" Duration: "+testVibrationDuration);
	}

	/// <summary>
	/// True when the name holds either state marker; uppercase matching keeps ordinary words out.
	/// </summary>
	bool ButtonTitleContainsOnOrOff(GameObject buttonGameObj){
		return buttonGameObj.name.Contains("ON")||buttonGameObj.name.Contains("OFF");
	}

	bool ButtonTitleIsSetToOn(GameObject buttonGameObj){
		return buttonGameObj.name.Contains("ON");
	}

	/// <summary>
	/// Sets the button label to the opposite of boolValue and returns that new value for the caller
	/// to store.
	/// </summary>
	bool FlipAndSetButtonBool(GameObject buttonGameObj,bool boolValue){
		bool valueSetTo=!boolValue;
		SetButtonToBool(buttonGameObj,valueSetTo);
		return valueSetTo;
	}

	/// <summary>
	/// Rewrites the ON/OFF marker in the button's name and copies the whole name into its label, so
	/// the name stays the source of truth for later clicks.
	/// </summary>
	void SetButtonToBool(GameObject buttonGameObj,bool boolValueIn){
		UILabel buttonLabel=buttonGameObj.GetComponentInChildren<UILabel>();
		if(buttonLabel==null){
			Debug.LogError("Couldn't flip, no UILabel",buttonGameObj);
			return;
		}
		string boolString=boolValueIn?"ON":"OFF";
		if(buttonGameObj.name.Contains("ON")){
			// Replace changes every "ON" in the name, e.g. "Vsync: ON" with false becomes "Vsync:
			// OFF".
			buttonGameObj.name=buttonGameObj.name.Replace("ON",boolString);
			buttonLabel.text=buttonGameObj.name;
		}else if(buttonGameObj.name.Contains("OFF")){
			buttonGameObj.name=buttonGameObj.name.Replace("OFF",boolString);
			buttonLabel.text=buttonGameObj.name;
		}else{
			Debug.LogWarning("Couldn't flip, no ON or OFF",buttonGameObj);
		}
	}

	/// <summary>
	/// Swaps the SSAO component on the "MC.Camera" object for its depth cutoff variant (true) or
	/// back (false), moving the random texture across and returning false if the camera or source
	/// component is missing.
	/// </summary>
	public static bool SetSSAOToDistanceMode(bool distMode){
		GameObject masterCam=GameObject.Find("MC.Camera");
		if(masterCam==null){
			Debug.LogWarning("Can't, masterCam null");
			return false;
		}
		if(distMode){
			SSAOEffect ssaoEffect=masterCam.GetComponent<SSAOEffect>();
			if(ssaoEffect==null){
				Debug.LogError("No SSAOEffectDepthCutoff found",masterCam);
				return false;
			}
			// The new component is added before the old one is removed so its random texture can
			// be copied from the old one first.
			SSAOEffectDepthCutoff ssaoEffectDepthCutoff=masterCam.AddComponent<SSAOEffectDepthCutoff>();
			ssaoEffectDepthCutoff.m_SSAOShader=Shader.Find("Hidden/SSAOWithDepthCuttoff");
			ssaoEffectDepthCutoff.m_RandomTexture=ssaoEffect.m_RandomTexture;
			// Destroy takes effect at the end of the frame, so both components exist on the camera
			// until then.
			GameObject.Destroy(ssaoEffect);
			return true;
		}else{
			SSAOEffectDepthCutoff ssaoEffectDepthCutoff=masterCam.GetComponent<SSAOEffectDepthCutoff>();
			if(ssaoEffectDepthCutoff==null){
				Debug.LogError("No SSAOEffectDepthCutoff found",masterCam);
				return false;
			}
			SSAOEffect ssaoEffect=masterCam.AddComponent<SSAOEffect>();
			ssaoEffect.m_SSAOShader=Shader.Find("Hidden/SSAO");
			ssaoEffect.m_RandomTexture=ssaoEffectDepthCutoff.m_RandomTexture;
			GameObject.Destroy(ssaoEffectDepthCutoff);
			return true;
		}
	}
}
