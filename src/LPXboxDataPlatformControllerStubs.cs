/*
 * Static helper classes: Events writes a death report through LPDebug,
 * TextSystemsManager.SetPresence returns true for any input, and ConnectedStorage has no members.
 */
using System;
using System.Runtime.InteropServices;

internal class Events
{
    public static void SendPlayerDeaths(string UserId, ref Guid PlayerSessionId, int ByGravity) {
        LPDebug.Log("[DP]: Sending Player Deaths (" + UserId + ", " + PlayerSessionId + ", " + ByGravity + ")");
    }
}

internal class TextSystemsManager
{
    public static bool SetPresence(int userId, string text) {
        return true;
    }
}

internal class ConnectedStorage
{
}
