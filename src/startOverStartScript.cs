/*
 * Fades in from black and reports SceneDidLoad, then hands off to mainMenu.StartOverLoadDidOccur
 * on masterController. If the object or the component is missing, it logs a warning and
 * DoBackupLogic shows the main menu itself.
 */
using System;
using UnityEngine;

[System.Serializable]
public class startOverStartScript : MonoBehaviour
{
    private GameObject mainMenuGUI;

    public virtual void Start()
    {
        if (GameObject.Find("/FadeInOut"))
            UnityEngine.Object.Destroy(GameObject.Find("/FadeInOut"));
        FadeInOrOut.FadeAndLoadLevel(true, Color.black, 1, 0);
        LPSceneWillStartScript.SceneDidLoad();
        GameObject masterController = GameObject.Find("masterController");
        if (masterController != null)
        {
            mainMenu script = masterController.GetComponent<mainMenu>();
            if (script != null)
                script.StartOverLoadDidOccur();
            else
            {
                Debug.LogWarning("Couldn't find mainMenu on masterController");
                this.DoBackupLogic();
            }
        }
        else
        {
            Debug.LogWarning("Couldn't find masterController gameObj");
            this.DoBackupLogic();
        }
    }

    public virtual void DoBackupLogic()
    {
        mainMenuGUI = GameObject.Find("/masterController/mainMenuGUI");
        LPUnityUtilities.SetGameObjectActiveRecursively(mainMenuGUI, true);
        // The static flag is set directly, so this path needs no mainMenu instance. Any locked
        // cursor is released.
        mainMenu.showMainMenu = true;
        if (Screen.lockCursor)
            Screen.lockCursor = false;
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
