/*
 * Drives one log entry row, storing its number, type, title and body id and showing the title and
 * description in two labels. SetLogEntryData records the data and fills the labels, while
 * SetTitleAndDescription changes only what is displayed. The stored title, not the label text, is
 * what ContainsTheSameLogDataAs compares. SetExpanded toggles the body through the expand button's
 * tween.
 */
using UnityEngine;
[System.Serializable]
public class PDALogEntryController : MonoBehaviour
{
    [SerializeField]
    public UILabel titleTextLabel;
    [SerializeField]
    public UILabel logTextLabel;
    public UIButtonKeys expandButtonKeys;
    private int _logNum;
    private LogEntryType _logEntryType;
    private string title;
    private string logBodyId;

    public int logNumber
    {
        get
        {
            return _logNum;
        }
        private set
        {
            _logNum = value;
        }
    }

    public LogEntryType logEntryType
    {
        get
        {
            return _logEntryType;
        }
        private set
        {
            _logEntryType = value;
        }
    }

    public void SetLogEntryData(int itemNo, string logBody, string titleIn, string description, LogEntryType logType)
    {

        logNumber = itemNo;
        logBodyId = logBody;
        title = titleIn;
        logEntryType = logType;
        // Names the object from the item number, so item 7 becomes "7log".
        gameObject.name = itemNo + "log";
        titleTextLabel.text = titleIn;
        logTextLabel.text = description;
    }

    /// <summary>
    /// SetExpanded reads this field, so it depends on the button not having been removed.
    /// </summary>
    public void RemoveExpandButton()
    {
        UnityEngine.Object.Destroy(expandButtonKeys.gameObject);
        expandButtonKeys = null;
    }

    public void SetTitleAndDescription(string titleIn, string descriptionIn)
    {
        titleTextLabel.text = titleIn;
        logTextLabel.text = descriptionIn;
    }

    public string LogEntryTitle()
    {
        return title;
    }

    public string LogBodyId()
    {
        return logBodyId;
    }

    /// <summary>
    /// Compares only the stored titles, by exact string equality. A null title on this entry warns
    /// and returns false; a null title on the other entry also yields false.
    /// </summary>
    public bool ContainsTheSameLogDataAs(PDALogEntryController otherLogEntryController)
    {
        if (title == null)
        {
            Debug.LogWarning("ContainsTheSameLogDataAs called on PDA entry with null title, " + gameObject.name, this);
            return false;
        }
        else
        {
            return LogEntryTitle().Equals(otherLogEntryController.LogEntryTitle());
        }
    }

    public void SetExpanded(bool showExpanded)
    {
        // The body's visibility is read from the label's parent. The tween is played only when
        // that state differs from the request, so asking for the current state does nothing.
        bool makeVisibilityChange = logTextLabel.transform.parent.gameObject.activeSelf != showExpanded;
        if (makeVisibilityChange)
        {
            expandButtonKeys.gameObject.GetComponent<UIButtonTween>().Play(true);
        }
    }
}
