/*
 * Drives controller rumble from a list of timed ramps. BeginForceFeedback adds one
 * LPForceFeedbackActivateMotorInfo for each motor the feedback type covers. On each frame, Update
 * advances every ramp and takes the strongest current value for each of four motors. It then
 * removes finished ramps and sends the clamped values to the gamepads. lastUsedMotorValues keeps
 * the last values sent so that AnyMotorIsActive and LastUsedValueForMotor can report them.
 * SetVibrationEnabled gates both new requests and output.
 */
using UnityEngine;
using System.Collections.Generic;


class LPForceFeedbackActivateMotorInfo
{
    public LPForceFeedbackMotorType motorType;
    public float duration;
    public float timeElasped;
    public float startStrength;
    public float endStength;

    public LPForceFeedbackActivateMotorInfo(LPForceFeedbackMotorType motorTypeIn, float startVal, float endVal, float durationIn)
    {
        motorType = motorTypeIn;
        startStrength = startVal;
        endStength = endVal;
        duration = durationIn;
    }

    public float CurrentStrength()
    {
        // Mathf.Lerp clamps the fraction to 0..1. For example, start 1, end 0, duration 2 and
        // elapsed 0.5 give 0.25 and a strength of 0.75. With zero duration, any positive elapsed
        // time gives +Infinity, which clamps to the end value.
        float percent = timeElasped / duration;
        return Mathf.Lerp(startStrength, endStength, percent);
    }

    public bool IsCompleted()
    {
        // The test is strictly greater. A zero-duration ramp lasts through the first frame with
        // positive deltaTime, at its end value, and is then removed.
        return timeElasped > duration;
    }
}


public class LPForceFeedbackManager
{
    // ---------------------------------------------------------------------
    // Members

    static List<LPForceFeedbackActivateMotorInfo> activeMotorInfos = new List<LPForceFeedbackActivateMotorInfo>();
    static float[] lastUsedMotorValues;
    static bool vibrationEnabled = true;

    public LPForceFeedbackManager()
    {
    }

    public static void Start()
    {
    }

    public static void Update()
    {
        // While disabled, nothing is advanced, so ramps go on when vibration is enabled again.
        // Motors that were still running are sent zero once, and lastUsedMotorValues is reset to zero.
        if (!vibrationEnabled)
        {
            // Zeros go out only when the last values sent had a positive motor. A disabled manager
            // therefore sends once, not on every frame.
            if (AnyMotorIsActive())
            {
                for (uint gamepadIndex = 1; gamepadIndex <= 8; ++gamepadIndex)
                {
                    GamepadPlugin.SetGamepadVibration(XboxOneInput.GetControllerId(gamepadIndex), 0f, 0f, 0f, 0f);
                }
                lastUsedMotorValues = new float[4];
            }
            return;
        }

        // The values start at zero on each frame, so a motor with no ramp left is sent 0.
        float[] newMotorValues = new float[4];

        // Time.deltaTime is scaled. When it is 0, ramps neither advance nor contribute, all motors
        // are sent 0, and only ramps already past their duration are removed.
        if (Time.deltaTime > 0)
        {
            foreach (LPForceFeedbackActivateMotorInfo info in activeMotorInfos)
            {
                info.timeElasped += Time.deltaTime;

                // Update indexes by the enum's integer value. LastUsedValueForMotor maps the names
                // to 0..3, so the two agree only when the enum values follow that order.
                float currentValueForMotor = newMotorValues[(int)info.motorType];
                // Overlapping ramps on one motor are not added together; the largest wins. For
                // example, 0.3 and 0.6 give 0.6.
                if (info.CurrentStrength() > currentValueForMotor)
                {
                    newMotorValues[(int)info.motorType] = info.CurrentStrength();
                }
            }
        }

        // Removal runs over a copy because removing from a List while looping over it with foreach
        // throws.
        List<LPForceFeedbackActivateMotorInfo> loopCopyOfArray = new List<LPForceFeedbackActivateMotorInfo>(activeMotorInfos.ToArray());

        foreach (LPForceFeedbackActivateMotorInfo info in loopCopyOfArray)
        {
            if (info.IsCompleted())
            {
                activeMotorInfos.Remove(info);
            }
        }

        int activeControllerId = (int)LPXboxInputManager.CurrentActiveControllerId();

        // Apply to ALL controllers, not just here...
        for (uint gamepadIndex = 1; gamepadIndex <= 8; ++gamepadIndex)
        {
            ulong controllerId = XboxOneInput.GetControllerId(gamepadIndex);
            // With an active id of 0 or less, all eight gamepads get the values. Otherwise only
            // the gamepad whose index equals the id gets them, and the others are not written this
            // frame.
            if (activeControllerId <= 0 || activeControllerId == gamepadIndex)
            {
                // Start or end strengths outside 0..1 are clamped only here, at output.
                GamepadPlugin.SetGamepadVibration(controllerId, Mathf.Clamp01(newMotorValues[0]), Mathf.Clamp01(newMotorValues[1]), Mathf.Clamp01(newMotorValues[2]), Mathf.Clamp01(newMotorValues[3]));
            }
        }

        // The stored values are unclamped. LastUsedValueForMotor clamps when read, and
        // AnyMotorIsActive tests them for values above 0.
        lastUsedMotorValues = newMotorValues;
    }

    public static void SetVibrationEnabled(bool enableVibration)
    {
        // Turning vibration off keeps the existing ramps. The next Update sends zeros once and
        // leaves the ramps paused.
        vibrationEnabled = enableVibration;
    }

    public static bool AnyMotorIsActive()
    {
        if (lastUsedMotorValues == null)
        {
            return false;
        }

        for (int i = 0; i < 4; i++)
        {
            if (lastUsedMotorValues[i] > 0)
            {
                return true;
            }
        }

        return false;
    }

    public static float LastUsedValueForMotor(LPForceFeedbackMotorType motorType)
    {
        if (lastUsedMotorValues == null)
        {
            return 0;
        }

        if (motorType == LPForceFeedbackMotorType.LeftMain)
        {
            return Mathf.Clamp01(lastUsedMotorValues[0]);
        }
        else if(motorType == LPForceFeedbackMotorType.RightMain)
        {
            return (Mathf.Clamp01(lastUsedMotorValues[1]));
        }
        else if(motorType == LPForceFeedbackMotorType.LeftTrigger)
        {
            return (Mathf.Clamp01(lastUsedMotorValues[2]));
        }
        else if(motorType == LPForceFeedbackMotorType.RightTrigger)
        {
            return (Mathf.Clamp01(lastUsedMotorValues[3]));
        }

        Debug.LogWarning("Unknown motor type " + motorType);
        return 0;
    }

    public static void BeginForceFeedback(LPForceFeedbackType feedbackType, float startValue, float endValue, float duration)
    {
        // Requests made while vibration is off are dropped, not queued.
        if (!vibrationEnabled)
        {
            return;
        }

        if (feedbackType == LPForceFeedbackType.LeftMainMotor || feedbackType == LPForceFeedbackType.BothMainMotors || feedbackType == LPForceFeedbackType.AllMotors || feedbackType == LPForceFeedbackType.AllMotorsHalfTriggers)
        {
            activeMotorInfos.Add(new LPForceFeedbackActivateMotorInfo(LPForceFeedbackMotorType.LeftMain, startValue, endValue, duration));
        }

        if (feedbackType == LPForceFeedbackType.RightMainMotor || feedbackType == LPForceFeedbackType.BothMainMotors || feedbackType == LPForceFeedbackType.AllMotors || feedbackType == LPForceFeedbackType.AllMotorsHalfTriggers)
        {
            activeMotorInfos.Add(new LPForceFeedbackActivateMotorInfo(LPForceFeedbackMotorType.RightMain, startValue, endValue, duration));
        }

        if (feedbackType == LPForceFeedbackType.LeftTrigger || feedbackType == LPForceFeedbackType.AllMotors || feedbackType == LPForceFeedbackType.AllMotorsHalfTriggers)
        {
            // AllMotorsHalfTriggers halves only the trigger ramps. For example, 0.8 to 0.2 gives
            // the triggers 0.4 to 0.1 while the main motors keep 0.8 to 0.2.
            float triggerScale = (feedbackType == LPForceFeedbackType.AllMotorsHalfTriggers) ? 0.50f : 1.0f;
            activeMotorInfos.Add(new LPForceFeedbackActivateMotorInfo(LPForceFeedbackMotorType.LeftTrigger, startValue * triggerScale, endValue * triggerScale, duration));
        }

        if (feedbackType == LPForceFeedbackType.RightTrigger || feedbackType == LPForceFeedbackType.AllMotors || feedbackType == LPForceFeedbackType.AllMotorsHalfTriggers)
        {
            float triggerScale = (feedbackType == LPForceFeedbackType.AllMotorsHalfTriggers) ? 0.50f : 1.0f;
            activeMotorInfos.Add(new LPForceFeedbackActivateMotorInfo(LPForceFeedbackMotorType.RightTrigger, startValue * triggerScale, endValue * triggerScale, duration));
        }
    }

    public static void SetMomentaryForceFeedback(LPForceFeedbackType feedbackType, float value)
    {
        // A zero duration makes the value last for one advancing frame.
        BeginForceFeedback(feedbackType, value, value, 0f);
    }

}
