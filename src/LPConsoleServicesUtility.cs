using UnityEngine;

/// <summary>
/// Console helpers that sit beside LPCoreServices.
/// </summary>
public class LPConsoleServicesUtility
{
    /// <summary>
    /// True on the frame the back button goes down. LPInputManager maps joystick button 1 to the
    /// gamepad's B button on console.
    /// </summary>
    public static bool BackButtonWasPressed()
    {
        return LPInputManager.GetKeyDown(KeyCode.JoystickButton1);
    }
}
