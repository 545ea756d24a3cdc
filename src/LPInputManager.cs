/*
 * Lets gameplay code ask for named buttons, keys and axes the same way on every target. When
 * UseConsoleInput is true, each known name or KeyCode is mapped to one LPXboxInputManager button
 * and a state: Held, Down or Up, matching Input's GetButton, GetButtonDown and GetButtonUp. Names
 * that are not mapped are logged as warnings and read as false. Otherwise every query goes
 * straight to UnityEngine.Input. Axes are forwarded by name to the Xbox manager with no mapping.
 */
using UnityEngine;

public class LPInputManager
{
	public LPInputManager()
	{
	}

    public static bool HackForPEGI()
    {			
		return false;
    }

    /// <summary>
    /// This is the one switch for every query below. It follows IsTargetXboxOne, which returns
    /// false, so all queries currently go to UnityEngine.Input.
    /// </summary>
    static bool UseConsoleInput()
    {
        return LPCoreServices.IsTargetXboxOne();

    }

    static void Log(string logString)
    {
        // A name with no mapping shows up as an on-screen warning, not an exception. It is logged
        // again on every frame the name is polled.
        LPDebugOnScreenLog.AddWarningLog("[Input]: " + logString);
    }


    // ---------------------------------------------------------------------
    // Buttons
	// Xbox ( JETPACK for now ) Jump / Fire respectively

    public static bool GetButton(string buttonName)
    {
        if (UseConsoleInput())
        {
            // "Jump" and "Fire1" both read A held, so on console the two cannot be told apart
            // while held.
            if (buttonName == "Jump" || buttonName == "Fire1")
            {
                return LPXboxInputManager.GetButtonA(LPXboxInputManager.ButtonState.Held);
            }
            else if (buttonName == "Tablet")
            {
                return LPXboxInputManager.GetButtonB(LPXboxInputManager.ButtonState.Held);
            }
            else if (buttonName == "Headlamp")
            {
                return LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Held);
            }
            else if (buttonName == "Walk")
            {
                return LPXboxInputManager.GetButtonLeftShoulder(LPXboxInputManager.ButtonState.Held);
            }
            else
            {
                Log("GetButton unknown: " + buttonName);

                return false;
            }
        }
        else
        {
            return Input.GetButton (buttonName);
   
        }
    }

    public static bool GetButtonUp(string buttonName)
    {
        if (UseConsoleInput())
        {
            // "Tablet" is the only release mapping on console. A release query for any other name,
            // such as "Jump", logs and returns false, so it is never seen as released.
            if (buttonName == "Tablet")
            {
                return LPXboxInputManager.GetButtonB(LPXboxInputManager.ButtonState.Up);
            }


            Log("GetButtonUp unknown: " + buttonName);

            return false;
        }
        else
        {
            return Input.GetButtonUp(buttonName);
        }
    }

    public static bool GetButtonDown(string buttonName)
    {
        if (UseConsoleInput())
        {
            // Press mappings differ from held ones. "Fire1" has no Down mapping and so logs and
            // returns false. "Interact", "Arm", "Zoom" and "Start" exist only here.
            if (buttonName == "Jump")
            {
                return LPXboxInputManager.GetButtonA(LPXboxInputManager.ButtonState.Down);
            }
            else if (buttonName == "Walk")
            {
                return LPXboxInputManager.GetButtonLeftShoulder(LPXboxInputManager.ButtonState.Down);
            }
            else if (buttonName == "Interact")
            {
                return LPXboxInputManager.GetButtonX(LPXboxInputManager.ButtonState.Down);
            }
            else if (buttonName == "Arm")
            {           
                return LPXboxInputManager.GetButtonY(LPXboxInputManager.ButtonState.Down);
            }
            else if (buttonName == "Zoom")
            {           
                return LPXboxInputManager.GetButtonRightThumbstick(LPXboxInputManager.ButtonState.Down);
            }
            else if (buttonName == "Start")
            {
                return LPXboxInputManager.GetButtonMenu(LPXboxInputManager.ButtonState.Down);
            }
            else if (buttonName == "Tablet")
            {
                return LPXboxInputManager.GetButtonB(LPXboxInputManager.ButtonState.Down);
            }
            else if (buttonName == "Headlamp")
            {
                return LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Down);
            }

            Log("GetButtonDown unknown: " + buttonName);

            return false;
        }
        else
        {
            return Input.GetButtonDown(buttonName);
        }
    }



    // ---------------------------------------------------------------------
    // Keys

    public static bool GetKeyDown(KeyCode keycode)
    {
        if (UseConsoleInput())
        {
            // JoystickButton0 and JoystickButton1 stand for A and B, and the four arrow keys stand
            // for the d-pad directions.
            if (keycode == KeyCode.JoystickButton0)
            {
                return LPXboxInputManager.GetButtonA(LPXboxInputManager.ButtonState.Down);
            }
            else if (keycode == KeyCode.JoystickButton1)
            {
                return LPXboxInputManager.GetButtonB(LPXboxInputManager.ButtonState.Down);
            }
            else if (keycode == KeyCode.LeftArrow)
            {
                return LPXboxInputManager.GetButtonDPadLeft(LPXboxInputManager.ButtonState.Down);
            }
            else if (keycode == KeyCode.RightArrow)
            {
                return LPXboxInputManager.GetButtonDPadRight(LPXboxInputManager.ButtonState.Down);
            }
            else if (keycode == KeyCode.UpArrow)
            {
                return LPXboxInputManager.GetButtonDPadUp(LPXboxInputManager.ButtonState.Down);
            }
            else if (keycode == KeyCode.DownArrow)
            {
                return LPXboxInputManager.GetButtonDPadDown(LPXboxInputManager.ButtonState.Down);
            }
            else if (keycode == KeyCode.W || keycode == KeyCode.S || keycode == KeyCode.D || keycode == KeyCode.A || keycode == KeyCode.Escape || keycode == KeyCode.Return)
            {
                // Ignore for console, we assume these are used for debugging
                return false;
            }

            // Keys outside the mapped and ignored sets reach this warning.
            Log("GetKeyDown unknown: " + keycode);

            return false;
        }
        else
        {
            return Input.GetKeyDown(keycode);
        }
    }

    public static bool GetKeyUp(KeyCode keycode)
    {
        if (UseConsoleInput())
        {
            if (keycode == KeyCode.JoystickButton0)
            {
                // As with GetButtonUp, only A and B have release mappings on console.
                return LPXboxInputManager.GetButtonA(LPXboxInputManager.ButtonState.Up);
            }
            else if (keycode == KeyCode.JoystickButton1)
            {
                return LPXboxInputManager.GetButtonB(LPXboxInputManager.ButtonState.Up);
            }

            Log("GetKeyUp unknown: " + keycode);

            return false;
        }
        else
        {
            return Input.GetKeyUp(keycode);
        }
    }

    public static bool GetKeyDown(string keycodeString)
    {
        if (UseConsoleInput())
        {
            // Only the lowercase string "escape" maps to the Menu button; "Escape" or any other
            // string logs and returns false.
            if (keycodeString == "escape")
            {
                return LPXboxInputManager.GetButtonMenu(LPXboxInputManager.ButtonState.Down);
            }

            Log("GetKeyDown (string) unknown: " + keycodeString);

            return false;
        }
        else
        {
            return Input.GetKeyDown(keycodeString);
        }
    }

    // ---------------------------------------------------------------------
    // Axes

    public static float GetAxis(string axisName)
    {
        if(UseConsoleInput())
        {
            // Axis names are forwarded unchanged, with none of the name checks or logging the
            // buttons have.
            return LPXboxInputManager.GetAxis(axisName);
        }
        else
        {
            return Input.GetAxis(axisName);
        }
    }

    public static float GetAxisRaw(string axisName)
    {
        if (UseConsoleInput())
        {
            return LPXboxInputManager.GetAxisRaw(axisName);
        }
        else
        {
            return Input.GetAxisRaw(axisName);
        }
    }

    public static void ResetInputAxes()
    {
        // This calls Unity's reset on every target; unlike the queries above, it has no console
        // branch.
        Input.ResetInputAxes();
    }
}
