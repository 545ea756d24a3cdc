/*
 * Turns a gamepad index into a controller id by multiplying it by 100, so index 3 gives 300.
 */
using UnityEngine;

class XboxOneInput
{
    public static ulong GetControllerId(uint joystickId)
    {
        return joystickId * 100;
    }
}
