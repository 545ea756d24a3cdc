/*
 * Unlocks the achievement named by achievementId through LPAchievementsManager when an object
 * named Player enters this trigger; with tm set, the collider is then disabled so it fires only
 * once.
 */
using System;
using UnityEngine;

[Serializable]
public class giveAchievement : MonoBehaviour
{
    public bool   tm = true;
    public string achievementId;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name=="Player")
        {
            if (tm)
            {
                LPAchievementsManager.SetAchievementToUnlocked(achievementId);
                this.collider.enabled = false;
            } else
            {
                LPAchievementsManager.SetAchievementToUnlocked(achievementId);
            }
        }
    }
}
