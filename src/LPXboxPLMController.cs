/// <summary>
/// Process lifetime (suspend, resume, constrain) for the console, whose changes go to
/// LPXboxServicesManager.PLMEventOccured. No platform lifetime events reach the game here, so
/// Start only logs.
/// </summary>
public class LPXboxPLMController
{
    public LPXboxPLMController()
    {
    }

    public void Start()
    {
        LPDebugOnScreenLog.AddLog("[PLM]: Listening for suspend and resume");
    }
}
