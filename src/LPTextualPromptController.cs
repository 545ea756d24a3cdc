/*
 * Shows a prompt with a main message and optional continue and cancel buttons, each paired with a
 * controller icon. Xbox A and B presses are routed to callbacks supplied when the prompt is shown.
 * ShowWithTextLabels sets the labels, positions and callbacks and then activates the object; Hide
 * clears the callbacks and deactivates it. Static state shared by all instances lets other code
 * ask whether any prompt is up, including on the frame one was hidden. Button holder positions are
 * captured from the scene layout the first time a prompt is shown.
 */
using UnityEngine;
[System.Serializable]
public class LPTextualPromptController : MonoBehaviour
{
    public UILabel mainPromptLabel;

    public UILabel cancelLabel;
    public UILabel continueLabel;

    public GameObject continueHolder;
    public GameObject cancelHolder;

    public UISlicedSprite continueControllerIcon;
    public UISlicedSprite cancelControllerIcon;

    private bool haveLoadedLabelPositions;
    private Vector3 rightInputLabelPosition;
    private Vector3 leftInputLabelPosition;
    private Vector3 middleInputLabelPosition;

    /// <summary>
    /// Static, so every prompt instance shares one showing flag and one hide frame.
    /// </summary>
    [System.NonSerialized]
    private static bool _aTextualPromptIsShowing = false;
    [System.NonSerialized]
    private static int _lastTextualPromptHideFrame = 0;

    /// <summary>
    /// Set by ShowWithTextLabels and cleared by Hide; Update only logs a warning when a press
    /// arrives while one is null.
    /// </summary>
    private Boo.Lang.ICallable didPressContinueCallback;
    private Boo.Lang.ICallable didPressCancelCallback;

    public void Awake()
    {
    }

    public void Update()
    {
        // On any other target the component warns and disables itself, so Update stops being
        // called.
        if (LPCoreServices.IsTargetXboxOne())
        {
            bool xboxJustPressContinue = false;
            bool xboxJustPressCancel = false;

            // A maps to continue and B maps to cancel; both are checked every frame, so both
            // callbacks can fire in the same frame.
            if (LPXboxInputManager.GetButtonA(LPXboxInputManager.ButtonState.JustPressed) || xboxJustPressContinue)
            {
                if (didPressContinueCallback != null)
                {
                    didPressContinueCallback.Call(new object[0]);
                }
                else
                {
                    LPDebugOnScreenLog.AddWarningLog("didPressContinueCallback is null!", 10.0f);
                }
            }

            if (LPXboxInputManager.GetButtonB(LPXboxInputManager.ButtonState.JustPressed) || xboxJustPressCancel)
            {
                if (didPressCancelCallback != null)
                {
                    didPressCancelCallback.Call(new object[0]);
                }
                else
                {
                    LPDebugOnScreenLog.AddWarningLog("didPressCancelCallback is null!", 10.0f);
                }
            }
        }
        else
        {
            Debug.LogWarning("If using outside of Xbox One, need to implement continue and cancel input");
            enabled = false;
        }
    }

    public void ShowWithMainTextOnly(string mainPromptString)
    {
        ShowWithTextLabels(mainPromptString, null, null, null, null);
    }

    public void ShowWithTextLabels(string mainPromptString, string continueString, string cancelString, Boo.Lang.ICallable continueCallback, Boo.Lang.ICallable cancelCallback)
    {
        _aTextualPromptIsShowing = true;
        // Clears the UI's current selection before the prompt appears.
        UICamera.selectedObject = null;
        // Must run before the holders are moved below, because it reads continueHolder's current
        // position; run after a centred layout, it would capture x = 0.
        LoadLabelPositions();
        mainPromptLabel.text = mainPromptString;
        this.didPressContinueCallback = continueCallback;
        this.didPressCancelCallback = cancelCallback;
        // Only null hides a button; an empty string still shows the button and its icon.
        bool hasContinue = (continueString != null);
        bool hasCancel = (cancelString != null);

        cancelLabel.gameObject.SetActive(hasCancel);
        continueLabel.gameObject.SetActive(hasContinue);

        cancelControllerIcon.gameObject.SetActive(hasCancel);
        continueControllerIcon.gameObject.SetActive(hasContinue);
        if (hasContinue)
        {
            // The leading spaces leave room at the start of the label where the icon is placed.
            continueLabel.text = "      " + continueString;
            // Puts the icon near the label's left edge: x = labelX - (relativeSize.x / 2 - 0.5).
            // For a label at x = 0 with relativeSize.x = 10, the icon goes to -4.5.
            continueControllerIcon.transform.localPosition = new Vector3(continueLabel.transform.localPosition.x - ((continueLabel.relativeSize.x / 2) - 0.5f), continueLabel.transform.localPosition.y, continueLabel.transform.localPosition.z);
        }
        if (hasCancel)
        {
            cancelLabel.text = "      " + cancelString;
            cancelControllerIcon.transform.localPosition = new Vector3(cancelLabel.transform.localPosition.x - ((cancelLabel.relativeSize.x / 2) - 0.5f), cancelLabel.transform.localPosition.y, cancelLabel.transform.localPosition.z);
        }
        // With both buttons, cancel goes left and continue right; with one, it is centred. With
        // neither, the holders keep their old positions while the labels and icons are hidden.
        if (hasContinue && hasCancel == true)
        {
            cancelHolder.transform.localPosition = leftInputLabelPosition;
            continueHolder.transform.localPosition = rightInputLabelPosition;
        }
        else if (hasContinue)
        {
            continueHolder.transform.localPosition = middleInputLabelPosition;
        }
        else if (hasCancel)
        {
            cancelHolder.transform.localPosition = middleInputLabelPosition;
        }

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        _aTextualPromptIsShowing = false;
        // ATextualPromptIsShowing keeps answering true for the rest of this frame, so input read
        // later in the same frame still sees the prompt as open.
        _lastTextualPromptHideFrame = Time.frameCount;
        didPressContinueCallback = null;
        didPressCancelCallback = null;
        gameObject.SetActive(false);
    }

    public static bool ATextualPromptIsShowing()
    {
        bool returnValue = _aTextualPromptIsShowing;
        if (returnValue == false)
        {
            returnValue = Time.frameCount == _lastTextualPromptHideFrame;
        }
        return returnValue;
    }

    /// <summary>
    /// Runs its body only once per instance. For a continueHolder at (-120, -40, 0), right becomes
    /// (120, -40, 0), left (-120, -40, 0) and middle (0, -40, 0).
    /// </summary>
    private void LoadLabelPositions()
    {
        if (!haveLoadedLabelPositions)
        {
            rightInputLabelPosition = new Vector3(Mathf.Abs(continueHolder.transform.localPosition.x), continueHolder.transform.localPosition.y, continueHolder.transform.localPosition.z);
            leftInputLabelPosition = new Vector3(-rightInputLabelPosition.x, rightInputLabelPosition.y, rightInputLabelPosition.z);
            middleInputLabelPosition = new Vector3(0.0f, rightInputLabelPosition.y, rightInputLabelPosition.z);
            haveLoadedLabelPositions = true;
        }
    }
}
