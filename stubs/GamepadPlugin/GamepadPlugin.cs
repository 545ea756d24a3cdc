// Stand-in of the console gamepad plugin: no pad is attached; it keeps the last motor values sent to each
// controller (left main, right main, left trigger, right trigger), which LastVibration reads back.
using System.Collections.Generic;

public class GamepadPlugin
{
    static readonly Dictionary<ulong, float[]> lastVibration = new Dictionary<ulong, float[]>();

    public static void SetGamepadVibration(ulong controllerId, float leftMotor, float rightMotor, float leftTrigger, float rightTrigger)
    {
        lastVibration[controllerId] = new float[] { leftMotor, rightMotor, leftTrigger, rightTrigger };
    }

    /// <summary>
    /// The four values last sent to the controller, or zeros if nothing was sent to it.
    /// </summary>
    public static float[] LastVibration(ulong controllerId)
    {
        float[] values;
        return lastVibration.TryGetValue(controllerId, out values) ? (float[])values.Clone() : new float[4];
    }
}
