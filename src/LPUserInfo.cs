/*
 * Holds a user's numeric id, string UID and display name, and replaces any display-name character
 * with code 260 or above by '¶'.
 */
using UnityEngine;

public class LPUserInfo
{
    public int id;
    public string UID;              // User ID
    public string displayName;

    public LPUserInfo(int idIn, string UIDin, string displayNameIn)
    {
        id = idIn;
        UID = UIDin;
        displayName = SanitizeForUnavailableCharacters(displayNameIn);
    }

    private string SanitizeForUnavailableCharacters(string stringIn)
    {
        for (int i = 0; i < stringIn.Length; i++)
        {
            // Replace swaps every copy of the character at once. For example, "aЖbЖ" becomes
            // "a¶b¶" at index 1. The length never changes, so the loop index stays valid. A null
            // name throws at Length.
            if (stringIn[i] >= 260)
            {
                stringIn = stringIn.Replace(stringIn[i], '¶');
            }
        }
        return stringIn;
    }
}
