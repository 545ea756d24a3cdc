/// <summary>
/// The console's system voice commands (pause, play, show menu), which go to
/// LPXboxServicesManager.GlobalSpeechEventOccured. No voice input reaches the game here, so Start
/// only logs.
/// </summary>
public class LPXboxGlobalSpeechController
{
    public LPXboxGlobalSpeechController()
    {
    }

    public void Start()
    {
        LPDebugOnScreenLog.AddLog("[Speech]: Listening for global voice commands");
    }
}
