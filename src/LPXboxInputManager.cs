/*
 * Reads console pad buttons through Unity's Input by building per-pad joystick button names, and
 * can limit them to one chosen pad. Update has to run every frame to note the last pad that
 * pressed anything, since a press is seen only on its own frame. SetActiveControllerIdToLastActive
 * then copies that pad into the active id, which every button query checks. Awake sets both ids
 * back to 0, so every pad counts again. Axes go straight to Unity's Input with no pad filter.
 */
using UnityEngine;

/// <summary>
/// Console pad input. Pads are numbered 1 to 8 and their buttons read as Unity's per-pad joystick
/// buttons ("joystick 2 button 0" is A on pad 2). The active controller is the pad the player
/// chose with SetActiveControllerIdToLastActive; while it is 0 every pad counts.
/// </summary>
public class LPXboxInputManager
{
    public enum ButtonState
    {
        Held,
        Down,
        Up,
        JustPressed,
    }

    /// <summary>
    /// Pads are counted from 1, so the loops run from 1 to 8 inclusive and leave 0 free to mean
    /// that no pad is chosen.
    /// </summary>
    const uint kPadCount = 8;
    const int kButtonCount = 16;

    const int kButtonA = 0;
    const int kButtonB = 1;
    const int kButtonX = 2;
    const int kButtonY = 3;
    const int kButtonLeftShoulder = 4;
    const int kButtonRightShoulder = 5;
    const int kButtonMenu = 7;
    /// <summary>
    /// Indices 6, 8, 10 and 11 have no getter here, but Update still scans all 16 buttons.
    /// </summary>
    const int kButtonRightThumbstick = 9;
    const int kButtonDPadUp = 12;
    const int kButtonDPadDown = 13;
    const int kButtonDPadLeft = 14;
    const int kButtonDPadRight = 15;

    static uint activeControllerId;
    /// <summary>
    /// Stays 0 until some pad presses a button, so setting the active id from it before then leaves
    /// every pad counting.
    /// </summary>
    static uint lastActiveControllerId;

    public static void Awake()
    {
        activeControllerId = 0;
        lastActiveControllerId = 0;
    }

    /// <summary>
    /// Remembers the last pad that pressed any button, for SetActiveControllerIdToLastActive.
    /// </summary>
    public static void Update()
    {
        for (uint pad = 1; pad <= kPadCount; pad++)
        {
            for (int button = 0; button < kButtonCount; button++)
            {
                // When several pads press on the same frame, the higher pad number wins: pads 2
                // and 5 together leave 5.
                if (Input.GetKeyDown(ButtonName(pad, button)))
                {
                    lastActiveControllerId = pad;
                }
            }
        }
    }

    public static uint CurrentActiveControllerId()
    {
        return activeControllerId;
    }

    public static bool ActiveControllerIsAssigned()
    {
        return activeControllerId != 0;
    }

    public static void SetActiveControllerIdToLastActive()
    {
        activeControllerId = lastActiveControllerId;
    }

    static string ButtonName(uint pad, int button)
    {
        // Pad 2 and button 0 give "joystick 2 button 0".
        return "joystick " + pad + " button " + button;
    }

    /// <summary>
    /// Down and JustPressed are both true on the one frame the button goes down.
    /// </summary>
    static bool GetButton(int button, ButtonState state)
    {
        for (uint pad = 1; pad <= kPadCount; pad++)
        {
            // With active id 3, pads 1, 2 and 4 to 8 are skipped, so only pad 3 can answer.
            if (activeControllerId != 0 && pad != activeControllerId)
            {
                continue;
            }
            string buttonName = ButtonName(pad, button);
            // The loop returns on the first counted pad in the asked state, so the result is true
            // if any counted pad matches.
            if (state == ButtonState.Held && Input.GetKey(buttonName))
            {
                return true;
            }
            if ((state == ButtonState.Down || state == ButtonState.JustPressed) && Input.GetKeyDown(buttonName))
            {
                return true;
            }
            if (state == ButtonState.Up && Input.GetKeyUp(buttonName))
            {
                return true;
            }
        }
        return false;
    }

    public static bool GetButtonA(ButtonState state)
    {
        return GetButton(kButtonA, state);
    }

    public static bool GetButtonB(ButtonState state)
    {
        return GetButton(kButtonB, state);
    }

    public static bool GetButtonX(ButtonState state)
    {
        return GetButton(kButtonX, state);
    }

    public static bool GetButtonY(ButtonState state)
    {
        return GetButton(kButtonY, state);
    }

    public static bool GetButtonLeftShoulder(ButtonState state)
    {
        return GetButton(kButtonLeftShoulder, state);
    }

    public static bool GetButtonRightShoulder(ButtonState state)
    {
        return GetButton(kButtonRightShoulder, state);
    }

    public static bool GetButtonMenu(ButtonState state)
    {
        return GetButton(kButtonMenu, state);
    }

    public static bool GetButtonRightThumbstick(ButtonState state)
    {
        return GetButton(kButtonRightThumbstick, state);
    }

    public static bool GetButtonDPadUp(ButtonState state)
    {
        return GetButton(kButtonDPadUp, state);
    }

    public static bool GetButtonDPadDown(ButtonState state)
    {
        return GetButton(kButtonDPadDown, state);
    }

    public static bool GetButtonDPadLeft(ButtonState state)
    {
        return GetButton(kButtonDPadLeft, state);
    }

    public static bool GetButtonDPadRight(ButtonState state)
    {
        return GetButton(kButtonDPadRight, state);
    }

    // ---------------------------------------------------------------------
    // Axes, under the same names as Unity's Input

    public static float GetAxis(string axisName)
    {
        // These read whatever the axis name is bound to in Unity's input settings, not the active
        // pad.
        return Input.GetAxis(axisName);
    }

    public static float GetAxisRaw(string axisName)
    {
        return Input.GetAxisRaw(axisName);
    }
}
