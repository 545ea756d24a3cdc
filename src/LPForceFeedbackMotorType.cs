/// <summary>
/// The four motors of a pad. The values index LPForceFeedbackManager's motor array and follow
/// the order GamepadPlugin.SetGamepadVibration takes them in.
/// </summary>
public enum LPForceFeedbackMotorType
{
    LeftMain = 0,
    RightMain = 1,
    LeftTrigger = 2,
    RightTrigger = 3,
}
