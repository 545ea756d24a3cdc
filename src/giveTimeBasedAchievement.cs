using System;
using UnityEngine;

/// <summary>
/// Unlocks an achievement once this object has been active for goalTime seconds (PlayerInTown
/// unlocks "colonist" this way).
/// </summary>
[Serializable]
public class giveTimeBasedAchievement : MonoBehaviour
{
    public string achievementId;
    public float  goalTime = 300;
    private float currentTime;
    private bool  achievementGiven;

    public virtual void Update()
    {
        if (achievementGiven)
        {
            return;
        }
        currentTime += Time.deltaTime;
        if (currentTime >= goalTime)
        {
            // Unlocked once; the timer stops here.
            achievementGiven = true;
            LPAchievementsManager.SetAchievementToUnlocked(achievementId);
        }
    }

    /// <summary>
    /// Sets the time already counted, e.g. goalTime - 5 to unlock 5 seconds later.
    /// </summary>
    public virtual void OverrideCurrentTimeValue(float t)
    {
        currentTime = t;
    }
}
