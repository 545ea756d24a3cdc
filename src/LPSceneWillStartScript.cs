/*
 * Scene-start and checkpoint hooks shared by level scripts. SceneDidLoad, reached through
 * StartScriptWillRun, resets the fade flag, prepares fog, unpauses, and then applies per-level
 * tweaks keyed on the loaded level name. In distance-fog mode it adds fog faders or recolours fog
 * particles, and it hides whichever of paired objects (plain or _noRenderFog, pc or xbox) does not
 * suit the current fog mode or platform. EnteredCheckpoint sets the main camera's clip planes,
 * SSAO and reflection clearing per chapter. The fade-in coroutine sets the flag that
 * DoSceneStartWhiteFlashForStartScript checks, so the white flash plays only after that coroutine
 * has run to its end.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class LPSceneWillStartScript
{
	/// <summary>
	/// Found by name on the first EnteredCheckpoint and then reused; once the object is destroyed,
	/// Unity's null check makes it be looked up again.
	/// </summary>
	static  GameObject mcCamera;
	/// <summary>
	/// Cleared at each scene load and set half a second after the main fade-in starts; it gates the
	/// white flash.
	/// </summary>
	static  bool haveDoneMainFadeInForCurrentScene = false;
	public static  void  SceneDidLoad() {
		haveDoneMainFadeInForCurrentScene = false;
		if (LPFogRenderSettings.SharedInstance() != null) {
			LPFogRenderSettings.SharedInstance().SetupFogForSceneStart();
		}
		pauseMenu.EnsureUnpaused();
		// Only in demo chapter 8 on wasteland is the escape cutscene told to return to the menu.
		if (mainMenu.DemoChapterNumber() == 8 && Application.loadedLevelName == "wasteland") {
			GameObject.Find("cutsceneAelitaEscapes").GetComponent<cutsceneAelitaEscapes>().returnToMenu = true;
			Debug.Log((("Enabling returnToMenu for Badlands demo!")));
		}
		// True only when a fog settings instance exists and it uses GlobalDistanceFog instead of
		// RenderSettings fog; most per-level fog faders are added only then.
		var shouldAddDistanceFog = LPFogRenderSettings.SharedInstance() != null && !LPFogRenderSettings.SharedInstance().UseRenderSettingsFog();
		if (Application.loadedLevelName == "landingSite") {
			if (shouldAddDistanceFog) {
				LPFogObjectFaderUtility.AddFogFaderScriptsForGameObjects(new string[] {"landerSmoke", "landerSmoke2"}, new LPFogObjectFaderParameters().SetupForLargeSmoke());
			}
		}
		else if (Application.loadedLevelName == "russianTown") {
			if (shouldAddDistanceFog) {
				LPFogObjectFaderUtility.AddFogFadeShaderToGameObjectsNamed(new string[] {"stormCloudsSmaller"}, new LPFogObjectFaderParameters().SetupForDistanceLargeSmoke());
				LPFogObjectFaderUtility.AddFogFaderScriptsForGameObjects(new string[] {"sovietFlag1/Armature/Bone"}, new LPFogObjectFaderParameters().SetupForSmallTransparentMesh());
				LPFogObjectFaderUtility.AddFogFaderScriptsForChildrenOfGameObjects(new string[] {"particlesLooping"}, new LPFogObjectFaderParameters().SetupForRollingDust(true));
				var lowerLakeGameObj = GameObject.Find("lowerLakeDeath");
				if (lowerLakeGameObj != null) {
					// Instantiating the material gives the lake its own copy, so the alpha change
					// below does not touch the material it was copied from.
					lowerLakeGameObj.renderer.material = Object.Instantiate(lowerLakeGameObj.renderer.material) as Material;
					lowerLakeGameObj.renderer.material.color = new UnityEngine.Color(lowerLakeGameObj.renderer.material.color.r, lowerLakeGameObj.renderer.material.color.g, lowerLakeGameObj.renderer.material.color.b, 0.3019608f);
				}
				else {
					Debug.LogWarning((("Couldn't find lowerLakeGameObj")));
				}
				LPFogObjectFaderUtility.AddFogFadersToAllGameObjectsWithName("number4", new LPFogObjectFaderParameters().SetupForSmallTransparentMesh(), 2, false);
			}
			var pcMistBehindIsland = GameObject.Find("mist_powerstation_behind_first_island_pc");
			var pcMistUnderBridge = GameObject.Find("mist_powerstation_under_first_bridge_pc");
			var xboxMistBehindIsland = GameObject.Find("mist_powerstation_behind_first_island_xbox");
			var xboxMistUnderBridge = GameObject.Find("mist_powerstation_under_first_bridge_xbox");
			// If any of the four mist objects is missing, none is hidden, so both the pc and xbox
			// variants stay active.
			if (pcMistBehindIsland == null || pcMistUnderBridge == null || xboxMistBehindIsland == null || xboxMistUnderBridge == null) {
				Debug.LogWarning((("Unable able to find mist particles for performance optimization! Mist at powerstation may look very opaque...")));
			}
			else if (LPCoreServices.IsTargetConsole()) {
				pcMistBehindIsland.SetActive(false);
				pcMistUnderBridge.SetActive(false);
			}
			else {
				xboxMistBehindIsland.SetActive(false);
				xboxMistUnderBridge.SetActive(false);
			}
		}
		else if (Application.loadedLevelName == "wasteland") {
			if (shouldAddDistanceFog) {
				var fogRolling = GameObject.Find("fogRollingBadlands");
				if (fogRolling != null && fogRolling.particleSystem != null) {
					LPFogParticleSystemFader.ColorizeAllParticlesToFogColor(fogRolling.particleSystem);
				}
				else {
					Debug.LogWarning((("Couldn't find fogRollingBadlands")));
				}
			}
		}
		else if (Application.loadedLevelName == "deadForest") {
			if (shouldAddDistanceFog) {
				// Index 0 is unused, since the loop runs from 1 to 6 and reads alphas[number] as
				// an alpha out of 255, e.g. 40 / 255 is about 0.16.
				float[] alphas = new float[] {0f, 40f, 20f, 20f, 41f, 10f, 10f};
				for (int number = 1; number <= 6; number++) {
					var fogRoll = "fogRollingSlowWoods" + number;
					var fogGameObject = GameObject.Find(fogRoll);
					if (fogGameObject != null && fogGameObject.particleSystem != null && number < alphas.Length) {
						LPFogParticleSystemFader.ColorizeAllParticlesToColor(fogGameObject.particleSystem, new UnityEngine.Color(1f, 1f, 1f, alphas[number] / 255));
						// Only fogs 1 to 4 also get the fade shader; 5 and 6 are just recoloured.
						if (number < 5) {
							LPFogObjectFaderUtility.AddFogFadeShaderToGameObjectsNamed(new string[] {fogRoll}, new LPFogObjectFaderParameters().SetupForBigRollingFog2(true));
						}
					}
					else {
						Debug.LogWarning((("Couldn't find " + fogRoll)));
					}
				}
			}
			// These crystal and dust faders are added in both fog modes.
			LPFogObjectFaderUtility.AddFogFadersToAllGameObjectsWithName("crystal2", new LPFogObjectFaderParameters().SetupForSmallTransparentMesh(), 2, false);
			LPFogObjectFaderUtility.AddFogFadeShaderToGameObjectsNamed(new string[] {"horizontalDust1SlowerBigger"}, new LPFogObjectFaderParameters().SetupForRollingDust(true));
			LPFogObjectFaderUtility.AddFogFaderScriptsForChildrenOfGameObjects(new string[] {"horizontalDust1SlowerBigger"}, new LPFogObjectFaderParameters().SetupForRollingDust(true));
		}
		else if (Application.loadedLevelName == "cliffs") {
			LPFogObjectFaderUtility.AddFogFadersToAllGameObjectsWithName("horizontalDust1", new LPFogObjectFaderParameters().SetupForRollingDust(true), 2, true);
			LPFogObjectFaderUtility.AddFogFadersToAllGameObjectsWithName("horizontalDust2", new LPFogObjectFaderParameters().SetupForRollingDust(true), 2, true);
			// Cuts each geyser's legacy emitters to a third of their emission range, e.g. min 30
			// and max 90 become 10 and 30, and caps particle size at 0.5.
			for (int number = 1; number <= 6; number++) {
				var geyser = GameObject.Find(("geyserBig" + number));
				if (geyser != null) {
					var emitters = geyser.GetComponentsInChildren<ParticleEmitter>();
					foreach (ParticleEmitter emitter in emitters) {
						emitter.maxEmission = emitter.maxEmission / 3;
						emitter.minEmission = emitter.minEmission / 3;
					}
					var particleRenderers = geyser.GetComponentsInChildren<ParticleRenderer>();
					foreach (ParticleRenderer parRenderer in particleRenderers) {
						parRenderer.maxParticleSize = 0.5f;
					}
				}
				else {
					Debug.LogWarning((("Couldn't find geyserBig" + number)));
				}
			}
			// In distance-fog mode the plain volcanoDarkAsh is hidden and the _noRenderFog variant
			// kept; otherwise the reverse.
			if (shouldAddDistanceFog) {
				FindGameObjectAndSetActive("volcanoDarkAsh", false);
				var badFogs = new string[] {"rockslide2Dust1", "rockslide2Dust2", "rockslideDust1", "rockslideDust2", "rootBlastPike/rootDust1", "rootBlastPike/rootDust2", "rootBlastPike/rootDust3", "rootBlastPike2/rootDust1", "rootBlastPike2/rootDust2", "rootBlastPike2/rootDust3", "rootBlastPike3/rootDust1", "rootBlastPike3/rootDust2", "rootBlastPike3/rootDust3", "rootBlastPike3b/rootDust1", "rootBlastPike3b/rootDust2", "rootBlastPike3b/rootDust3"};
				// Triples RGB and scales alpha by 0.4 on each listed dust system's startColor,
				// e.g. (0.2, 0.2, 0.2, 0.5) becomes (0.6, 0.6, 0.6, 0.2); only newly emitted
				// particles pick this up.
				foreach (string bad in badFogs) {
					var badParticles = GameObject.Find(bad);
					if (badParticles != null && badParticles.particleSystem != null) {
						var startColor = badParticles.particleSystem.startColor;
						startColor.r = startColor.r * 3;
						startColor.g = startColor.g * 3;
						startColor.b = startColor.b * 3;
						startColor.a = startColor.a * 0.4f;
						badParticles.particleSystem.startColor = startColor;
					}
					else {
						Debug.LogWarning((("Couldn't find game object to adjust for xbox fog, for gameobj: " + bad)));
					}
				}
			}
			else {
				FindGameObjectAndSetActive("volcanoDarkAsh_noRenderFog", false);
			}
		}
		else if (Application.loadedLevelName == "crater") {
			// Same pairing as for cliffs, across six objects: one variant of each is hidden
			// depending on the fog mode.
			if (shouldAddDistanceFog) {
				FindGameObjectAndSetActive("volcanoDarkAsh", false);
				FindGameObjectAndSetActive("stormClouds", false);
				FindGameObjectAndSetActive("rollingFog1", false);
				FindGameObjectAndSetActive("rollingFog2", false);
				FindGameObjectAndSetActive("rollingFog3", false);
				FindGameObjectAndSetActive("rollingFog4", false);
			}
			else {
				FindGameObjectAndSetActive("volcanoDarkAsh_noRenderFog", false);
				FindGameObjectAndSetActive("stormClouds_noRenderFog", false);
				FindGameObjectAndSetActive("rollingFog1_noRenderFog", false);
				FindGameObjectAndSetActive("rollingFog2_noRenderFog", false);
				FindGameObjectAndSetActive("rollingFog3_noRenderFog", false);
				FindGameObjectAndSetActive("rollingFog4_noRenderFog", false);
			}
		}
		// The start and startOver scenes do not report a finished level load.
		if (Application.loadedLevelName != "start" && Application.loadedLevelName != "startOver") {
			LPCoreServices.DidFinishLoadingLevel();
		}
	}
	/// <summary>
	/// Logs a warning rather than throwing when no object has that name.
	/// </summary>
	static  void  FindGameObjectAndSetActive(string gameObjName, bool setToActive) {
		var gameObj = GameObject.Find(gameObjName);
		if (gameObj != null) {
			gameObj.SetActive(setToActive);
		}
		else {
			Debug.LogWarning((("Unable to find any game object named: " + gameObjName)));
		}
	}
	/// <summary>
	/// Each chapter branch overrides the defaults of far 3000 and near 0.3; unlisted chapters such
	/// as 18 keep those defaults. far is an int and is assigned to farClipPlane as a float.
	/// </summary>
	public static  void  EnteredCheckpoint(checkPoint checkpointScript) {
		if (mcCamera == null) {
			mcCamera = GameObject.Find("MC.Camera");
			if (mcCamera == null) {
				Debug.LogWarning((("Couldn't find MC.Camera")));
				return;
			}
		}
		if (mcCamera.camera == null) {
			Debug.LogWarning((("MC.Camera doesn't have a camera on it.")));
			return;
		}
		// Set for chapters 7, 8 and 14; on desktop it switches SSAO to downsampling 1 and m_MinZ
		// 0.03 instead of 2 and 0.01.
		var modifyingTightCheckpoint = false;
		var chapterNumber = checkpointScript.isChapterNumber;
		var far = 3000;
		var near = 0.3f;
		if (chapterNumber == 1 || chapterNumber == 2) {
			far = 1400;
			near = 0.7f;
		}
		else if (chapterNumber == 3) {
			near = 0.3f;
			far = 400;
		}
		else if (chapterNumber == 4) {
			near = 0.3f;
			far = 400;
		}
		else if (chapterNumber == 5 || chapterNumber == 6) {
			far = 1400;
		}
		else if (chapterNumber == 7) {
			far = 400;
			near = 0.7f;
			modifyingTightCheckpoint = true;
		}
		else if (chapterNumber == 8) {
			far = 3000;
			near = 0.7f;
			modifyingTightCheckpoint = true;
		}
		else if (chapterNumber == 9) {
			far = 400;
		}
		else if (chapterNumber == 10) {
			far = 3000;
			near = 0.6f;
		}
		else if (chapterNumber == 11 || chapterNumber == 12) {
			far = 600;
		}
		else if (chapterNumber == 13) {
			far = 600;
			near = 0.6f;
		}
		else if (chapterNumber == 14) {
			far = 1000;
			modifyingTightCheckpoint = true;
		}
		else if (chapterNumber == 15) {
			far = 3000;
		}
		else if (chapterNumber == 16) {
			far = 1600;
		}
		else if (chapterNumber == 17) {
			far = 1600;
		}
		else if (chapterNumber == 19) {
			far = 1000;
		}
		else if (chapterNumber == 20) {
			far = 1200;
		}
		if (far > 0) {
			mcCamera.camera.farClipPlane = far;
		}
		else {
			mcCamera.camera.farClipPlane = 3000;
			LPDebug.LogOnScreen((checkpointScript.gameObject.name + " ch:" + chapterNumber + " needs clip"), 1);
			Debug.LogWarning((("Entered checkpoint: " + checkpointScript.gameObject.name + " (" + Application.loadedLevelName + " - " + chapterNumber + ") that needs far clip value")));
		}
		mcCamera.camera.nearClipPlane = near;
		MasterCamera.heatHaze = false;
		if (LPCoreServices.IsTargetDesktop()) {
			// Desktop targets need an SSAOEffect on the MC.Camera object for the two writes below.
			var ssao = mcCamera.GetComponent<SSAOEffect>();
			ssao.m_Downsampling = !modifyingTightCheckpoint ? 2 : 1;
			ssao.m_MinZ = !modifyingTightCheckpoint ? 0.01f : 0.03f;
		}
		realTimeReflections.ForceTemporaryRealtimeMinimalUpdateForDuration(3);
		// Chapter 4 clears the reflection camera to black; every other chapter clears to the
		// skybox.
		if (chapterNumber == 4) {
			realTimeReflections.SetCameraToClearToBlack();
		}
		else {
			realTimeReflections.SetCameraToClearToSkybox();
		}
		// In chapters 9 and 10, with brightenDark set, the root MoonSecondaryNight light is raised
		// to intensity 2.8 if that object exists.
		if (chapterNumber == 9 || chapterNumber == 10) {
			if ( GameObject.Find("/MoonSecondaryNight") && userPrefs.brightenDark ) {
				GameObject.Find("/MoonSecondaryNight").light.intensity = 2.8f;
			}
		}
		LPStatTrackingManager.PlayerEnteredCheckpointForChapter(chapterNumber);
	}
	/// <summary>
	/// Level start scripts call this; it only runs SceneDidLoad and ignores its argument.
	/// </summary>
	public static  void  StartScriptWillRun(MonoBehaviour levelStartScript) {
		SceneDidLoad();
	}
	/// <summary>
	/// Ends the performance zones before reporting that a level load is beginning.
	/// </summary>
	public static  void  SceneWillUnload() {
		LPPerformanceZonesController.SceneWillEnd();
		LPCoreServices.WillBeginLoadingLevel();
	}
	/// <summary>
	/// Primes the screen black at once, then runs the fade coroutine on the caller, so the fade
	/// stops if that MonoBehaviour is destroyed or deactivated.
	/// </summary>
	public static  void  BeginMainFadeInForStartScript(MonoBehaviour startScript) {
		FadeInOrOut.PrimeToBlack();
		startScript.StartCoroutine(_co_BeginMainFadeInForStartScript());
	}
	/// <summary>
	/// Waits one second, destroys a root-level BlackOut object if one exists, starts the fade from
	/// black, and half a second later sets haveDoneMainFadeInForCurrentScene.
	/// </summary>
	static  IEnumerator  _co_BeginMainFadeInForStartScript() {
		yield return new WaitForSeconds(1);
		if (GameObject.Find("/BlackOut") != null) {
			Debug.Log((("Hmph, BlackOut really does exist.")));
			Object.Destroy(GameObject.Find("/BlackOut"));
		}
		FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
		yield return new WaitForSeconds(0.5f);
		haveDoneMainFadeInForCurrentScene = true;
	}
	/// <summary>
	/// Before that flag is set, the flash is skipped with a warning rather than queued.
	/// </summary>
	public static  void  DoSceneStartWhiteFlashForStartScript(MonoBehaviour startScript) {
		if (haveDoneMainFadeInForCurrentScene) {
			FadeInOrOut.FadeAndLoadLevel(true, new UnityEngine.Color(1f, 1f, 1f, 0.2f), 0.5f, 0);
		}
		else {
			Debug.LogWarning((("Attempt to do white flash prior to completion of black fade in.")));
		}
	}
}
