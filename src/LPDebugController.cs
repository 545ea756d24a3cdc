/*
 * Provides in-game debug tools: a menu item component that hands its own object to a debug menu
 * when clicked, and a free-fly mover with player position bookmarks. LPTestingMoveAstronaut
 * toggles fly mode on the debug button. On first use it finds the player and camera pivot by tag
 * and name, and while flying it disables the third-person controller component. Every frame it
 * also polls number keys: a key for an empty slot saves the player's pose, and a key for a filled
 * slot first saves the current pose to slot -1 and then restores the chosen one. Backslash
 * restores slot -1. Bookmarks live only in an in-memory dictionary on the component.
 */
using System.Collections.Generic;
using UnityEngine;

#region LPTestingMainMenuDebugItem

/// <summary>
/// Sits on a debug menu entry; SetOnClickHandler must run before any click, otherwise OnClick only
/// logs a warning naming the object.
/// </summary>
class LPTestingMainMenuDebugItem : MonoBehaviour
{
    LPTestingMainMenuDebugMenu debugMenuController;

    public LPTestingMainMenuDebugItem()
    { }

    public void SetOnClickHandler(LPTestingMainMenuDebugMenu debugMenuControllerIn)
    {
        this.debugMenuController = debugMenuControllerIn;
    }

    private void OnClick()
    {
        if (debugMenuController == null)
        {
            Debug.LogWarning("null!? " + gameObject.name, gameObject);
            return;
        }
        // Passes the item's own GameObject so the menu can tell which entry fired.
        debugMenuController.ClickedDebugMenuItem(this.gameObject);
    }

}
#endregion


public class LPTestingMoveAstronaut : MonoBehaviour
{
    
    /// <summary>
    /// Public, so it appears in the Inspector, but Update sets it back to false when the player or
    /// camera pivot can't be found.
    /// </summary>
    public  bool       moveDebuggingEnabled = false;
    
    private GameObject playerGameObject     = null;
    
    private GameObject masterCamRotationPoint = null;

    /// <summary>
    /// While fly mode is on, the next Update teleports the player to this object and clears the
    /// field, so each assignment moves the player once.
    /// </summary>
    public  GameObject instantMoveToGameObject = null;
    
    /// <summary>
    /// Starts at 0, but the first clamp lifts it to at least 3; it then ramps toward 12 while fly
    /// input is held and back toward 3 when released.
    /// </summary>
    private float      forwardMovementMultiplier = 0.0f;
    /// <summary>
    /// The Headlamp button flips it between 1 and 3; it scales only the forward fly input, not the
    /// Q/E/WASD moves.
    /// </summary>
    private float      generalMovementScalar     = 1.0f;

    /// <summary>
    /// Keys 1 to 9 use slots 1 to 9; slot -1 holds the pose saved automatically before each
    /// numbered load.
    /// </summary>
    private Dictionary<int, PlayerPositionBookmark> _playerPositionBookmarks = new Dictionary<int, PlayerPositionBookmark>();

    // Use this for initialization
    void Start()
    {   
    }
    
    // Update is called once per frame
    void Update()
    {
        // Bookmark keys are polled every frame, before the toggle and whether or not fly mode is
        // on.
        UpdatePositionBookmarking ();
        if (LPTestingGeneralLogic.GetKeyUpOnDebugButton())
        {
            if (LPTestingGeneralLogic.IsInMenuMode()) return;
            if (!LPTestingGeneralLogic.DebugModeIsEnabled()) return;
            
            moveDebuggingEnabled = !moveDebuggingEnabled;
            
            // The lookup runs only while playerGameObject is unset; later toggles reuse the cached
            // references.
            if (moveDebuggingEnabled && playerGameObject == null)
            {
                GameObject[] allGameObjects = GameObject.FindGameObjectsWithTag("Player");
                
                for (int i = 0; i < allGameObjects.Length; i++)
                {
                    // Both objects must carry the Player tag and are told apart by exact name.
                    if (allGameObjects[i].name == "Player")
                    {
                        playerGameObject = allGameObjects[i];
                    }
                    else if (allGameObjects[i].name == "MC.RotationPoint")
                    {
                        this.masterCamRotationPoint = allGameObjects[i];
                    }
                }
                if (playerGameObject == null || this.masterCamRotationPoint == null)
                {
                    if (playerGameObject == null)
                    {
                        Debug.LogWarning("Couldn't find player");
                    }
                    if (this.masterCamRotationPoint == null)
                    {
                        Debug.LogWarning("Couldn't find MC.RotationPoint");
                    }
                    // If either object is missing, the toggle just made is undone.
                    moveDebuggingEnabled = false;
                }
            }
            if (moveDebuggingEnabled)
            {
                // Lifts the player 3 units on entering fly mode.
                playerGameObject.transform.Translate(0, 3, 0);
            }

            if (playerGameObject != null) {
                // Looked up by type name string; the controller runs only while fly mode is off
                // and is re-enabled on exit.
                MonoBehaviour lpThirdPersonController = playerGameObject.GetComponent ("LPThirdPersonController") as MonoBehaviour;
                if (lpThirdPersonController != null)
                {
                    lpThirdPersonController.enabled = !moveDebuggingEnabled;
                } else {
                    Debug.LogWarning ("Couldn't grap LPThirdPersonController reference");
                }
            }
        }
        
        if (moveDebuggingEnabled && playerGameObject != null)
        {
            if (instantMoveToGameObject != null)
            {
                playerGameObject.transform.position = instantMoveToGameObject.transform.position;
                instantMoveToGameObject = null;
            }
            // Space takes priority over RightShift, which takes priority over the Extend axis;
            // only one source counts per frame.
            float flyInput = 0.0f;
            if (Input.GetKey(KeyCode.Space))
            {
                flyInput = 1.0f;
            }
            else if (Input.GetKey(KeyCode.RightShift))
            {
                flyInput = -1.0f;
            }
            else if (Input.GetAxis("Extend") != 0.0f)
            {
                flyInput = Input.GetAxis("Extend");
            }

            if (Input.GetButtonDown("Headlamp")) {
                generalMovementScalar = (generalMovementScalar < 1.5f) ? 3 : 1;
            }
            flyInput = flyInput * generalMovementScalar;

            if (Input.GetAxis("Vertical") > 0.02)
            {
                // Applied after the Headlamp scalar: at full Vertical axis 1 the factor is 1 + 1*3
                // = 4, so with scalar 3 the input becomes 12.
                flyInput = flyInput * (1 + Input.GetAxis("Vertical") * 3);
            }

            if (flyInput != 0.0f)
            {
                // Holding from 3 at 60 fps adds 0.05 per frame, reaching the cap of 12 after 3
                // seconds.
                forwardMovementMultiplier = Mathf.Clamp(forwardMovementMultiplier + Time.deltaTime * 3, 3, 12);

                // Moves along the camera pivot's forward axis: at base speed 5, multiplier 12 and
                // flyInput 1 that is 60 units per second.
                playerGameObject.transform.position += masterCamRotationPoint.transform.forward * 5.0f * Time.deltaTime * forwardMovementMultiplier * flyInput;

                // Copies only the pivot's yaw, keeping the player's own pitch and roll.
                playerGameObject.transform.rotation = Quaternion.Euler(playerGameObject.transform.rotation.eulerAngles.x, masterCamRotationPoint.transform.rotation.eulerAngles.y, playerGameObject.transform.rotation.eulerAngles.z);

            } else {
                forwardMovementMultiplier = Mathf.Clamp(forwardMovementMultiplier - Time.deltaTime * 3, 3, 12);
            }

            // Q/E and WASD move 10 units per second in the player's local space, unaffected by the
            // forward ramp or the Headlamp scalar.
            var verticalMult = 10;
            if (Input.GetKey(KeyCode.Q))
            {
                playerGameObject.transform.Translate(0, Time.deltaTime * verticalMult, 0);
            }
            if (Input.GetKey(KeyCode.E))
            {
                playerGameObject.transform.Translate(0, Time.deltaTime * -verticalMult, 0);
            }

            var horizontalMult = 10;
            if (Input.GetKey(KeyCode.A))
            {
                playerGameObject.transform.Translate(-Time.deltaTime * horizontalMult, 0, 0);
            }
            if (Input.GetKey(KeyCode.D))
            {
                playerGameObject.transform.Translate(Time.deltaTime * horizontalMult, 0, 0);
            }
            if (Input.GetKey(KeyCode.W))
            {
                playerGameObject.transform.Translate(0, 0, Time.deltaTime * horizontalMult);
            }
            if (Input.GetKey(KeyCode.S))
            {
                playerGameObject.transform.Translate(0, 0, -Time.deltaTime * horizontalMult);
            }
        }
    }

    /// <summary>
    /// Performs the same teleport as Update, callable from the component's context menu, without
    /// checking fly mode.
    /// </summary>
    [ContextMenu("Move to Instant GameObject")]
    private void MoveToInstantGameObject() {
        if (instantMoveToGameObject != null)
        {
            playerGameObject.transform.position = instantMoveToGameObject.transform.position;
            instantMoveToGameObject = null;
        }
        else
        {
            Debug.LogWarning ("Can't, this.instantMoveToGameObject is null!");
        }
    }

    private Dictionary<int, PlayerPositionBookmark> playerPositionBookmarks
    {
        get { return _playerPositionBookmarks; }
        set { _playerPositionBookmarks = value; }
    }

    private void UpdatePositionBookmarking ()
    {
        // Bookmark input is ignored outside Play mode and while a menu is open.
        if (!Application.isPlaying) return;
        if (LPTestingGeneralLogic.IsInMenuMode()) return;

        if (Input.GetKeyUp (KeyCode.Backslash)) {
            // Slot -1 loads directly; LoadPlayerBookmarkToSlot skips the auto-save for it, so
            // repeated backslash presses return to the same pose.
            LoadPlayerBookmarkToSlot (-1);
        }
        else if (Input.GetKeyUp (KeyCode.Alpha0)) {
            // Replaces the whole dictionary, so slot -1 is dropped as well.
            playerPositionBookmarks = new Dictionary<int, PlayerPositionBookmark> ();
            Debug.Log ("Bookmarks Cleared");
        }
        else {
            for (int num = 1; num <= 9; num++) {
                // Relies on Alpha1 to Alpha9 following Alpha0 consecutively in KeyCode.
                if (Input.GetKeyUp ((KeyCode)((int)KeyCode.Alpha0 + num))) {
                    int keyNum = num;
                    // The first press of a key saves and later presses load; to reuse a slot,
                    // clear all slots with 0 first.
                    if (playerPositionBookmarks.ContainsKey (keyNum)) {
                        LoadPlayerBookmarkToSlot (keyNum);
                    } else {
                        SavePlayerBookmarkToSlot (keyNum);
                    }
                }
            }
        }
    }

    private void LoadPlayerBookmarkToSlot (int slotNum) {
        // The return point in -1 is saved before the slot is checked, so even a load from an empty
        // slot updates it.
        if (slotNum > 0) {
            SavePlayerBookmarkToSlot (-1);
        }

        if (!playerPositionBookmarks.ContainsKey (slotNum)) {
            Debug.LogWarning ("No bookmark in slot [" + slotNum + "]");
            return;
        }

        var bookmark = playerPositionBookmarks [slotNum];
        StartCoroutine (_loadPlayerBookmark (bookmark));
        Debug.Log ("Bookmark loaded from slot [" + slotNum + "]");
    }

    /// <summary>
    /// Requires all four objects, found by name; it restores only the player's position and
    /// rotation, then waits 0.1 s before finishing.
    /// </summary>
    private IEnumerator<WaitForSeconds> _loadPlayerBookmark (PlayerPositionBookmark bookmark) {
        var playerGameObj = GameObject.Find ("Player");
        var cameraGameObjForPos = GameObject.Find ("MasterCameraRig");
        var cameraGameObjForRot = GameObject.Find ("MC.RotationPoint");
        var cameraGameObjForZoom = GameObject.Find ("MC.Scroller");

        if (playerGameObj == null || cameraGameObjForPos == null || cameraGameObjForRot == null || cameraGameObjForZoom == null) {
            Debug.LogWarning ("Can't load bookmark, unable to find one of the game objects", this);
            yield return new WaitForSeconds (0.1f);
            yield break;
        }

        playerGameObj.transform.position = bookmark.playerPosition;
        playerGameObj.transform.rotation = bookmark.playerRotation;

        yield return new WaitForSeconds (0.1f);
    }

    /// <summary>
    /// Records the player pose, the rig's world position and local rotation, and the scroller's
    /// local z as zoom.
    /// </summary>
    private void SavePlayerBookmarkToSlot (int slotNum) {
        var playerGameObj = GameObject.Find ("Player");
        var cameraGameObjForPos = GameObject.Find ("MasterCameraRig");
        var cameraGameObjForRot = GameObject.Find ("MC.RotationPoint");
        var cameraGameObjForZoom = GameObject.Find ("MC.Scroller");

        if (playerGameObj == null || cameraGameObjForPos == null || cameraGameObjForRot == null || cameraGameObjForZoom == null) {
            Debug.LogWarning ("Can't save bookmark, unable to find one of the game objects", this);
            return;
        }

        var bookmark = new PlayerPositionBookmark (
                       playerGameObj.transform.position, playerGameObj.transform.rotation, 
                       cameraGameObjForPos.transform.position,cameraGameObjForPos.transform.localRotation,
                       cameraGameObjForZoom.transform.localPosition.z);
        
        // Remove then Add overwrites any earlier entry; slot -1 is saved without a log line.
        if (playerPositionBookmarks.ContainsKey (slotNum)) {
            playerPositionBookmarks.Remove (slotNum);
        }
        playerPositionBookmarks.Add (slotNum, bookmark);
        if (slotNum > 0) {
            Debug.Log ("Bookmark saved to slot [" + slotNum + "]");
        }
    }

    /// <summary>
    /// A value snapshot of a pose; as a struct, stored copies don't follow later scene changes.
    /// </summary>
    public struct PlayerPositionBookmark
    {
        public Vector3 playerPosition;
        public Quaternion playerRotation;
        public Vector3 cameraPosition;
        public Quaternion cameraRotation;
        public float cameraZoom;
        
        public PlayerPositionBookmark(Vector3 playerPos, Quaternion playerRot, Vector3 camPos, Quaternion camRot, float camZoom)
        {
            playerPosition = playerPos;
            playerRotation = playerRot;
            cameraPosition = camPos;
            cameraRotation = camRot;
            cameraZoom = camZoom;
        }
    }
}
