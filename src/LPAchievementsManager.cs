/*
 * Sends game progress to the reporting backend for the current target. On desktop, achievement ids
 * go to SteamworksInterface. On Xbox One, ids and deaths become calls on
 * LPXboxServicesManager.dataPlatformController. Every method is static and checks the target on
 * each call, so the same call sites serve both targets. Awake attaches the SteamworksInterface
 * component to the core services object, but only on desktop.
 */
using UnityEngine;

public class LPAchievementsManager
{
    // Static

    public static void Awake(LPCoreServices coreServices)
    {
        // Console targets skip this, so no Steamworks component exists there.
        if (LPCoreServices.IsTargetDesktop())
        {
            // Steamworks for SetAchievementToUnlocked
            coreServices.gameObject.AddComponent(typeof(SteamworksInterface));
        }
    }

    public static void SetAchievementToUnlocked(string achievementId)
    {
        if (LPCoreServices.IsTargetDesktop())
        {
            SteamworksInterface.SetAchievementToUnlocked(achievementId);
        }
        else if (LPCoreServices.IsTargetXboxOne())
        {
            // On Xbox, "whatWasThat" is not sent as its own activity. It goes through
            // PlayerDeathOccured as a mysterious death, which ends in SendDeathOccuredBy. Ids not
            // listed in this chain are dropped with no log.
            if (achievementId == "whatWasThat")
            {
                PlayerDeathOccured(LPDeathType.ByMysterious);
            }
            else if (achievementId == "jetPacker")
            {
                LPXboxServicesManager.dataPlatformController.SendActivityJetpacking();
            }
            else if (achievementId == "survivalist")
            {
                LPXboxServicesManager.dataPlatformController.SendMainCompletionSurvivalist();
            }
            else if (achievementId == "colonist")
            {
                LPXboxServicesManager.dataPlatformController.SendMainCompletionColonist();
            }
            else if (achievementId == "ambidextrous")
            {
                LPXboxServicesManager.dataPlatformController.SendActivitySolvedRobotArmPuzzle();
            }
            else if (achievementId == "explorer")
            {
                LPXboxServicesManager.dataPlatformController.SendActivityExplorer();
            }
            else if (achievementId == "adventurer")
            {
                LPXboxServicesManager.dataPlatformController.SendActivityLongJetpackJump();
            }
            else if (achievementId == "rocketeer")
            {
                LPXboxServicesManager.dataPlatformController.SendMainCompletionRocketeer();
            }
        }
    }

    /// <summary>
    /// This works the other way round from SetAchievementToUnlocked. Xbox forwards every death
    /// type. Desktop unlocks an achievement only for fall and gas deaths and ignores the rest.
    /// </summary>
    public static void PlayerDeathOccured(LPDeathType deathType)
    {
        if (LPCoreServices.IsTargetXboxOne())
        {
            LPXboxServicesManager.dataPlatformController.SendDeathOccuredBy(deathType);
        }
        else if (LPCoreServices.IsTargetDesktop())
        {
            if (deathType == LPDeathType.ByFall)
            {
                SteamworksInterface.SetAchievementToUnlocked("gravityKills");
            }
            else if (deathType == LPDeathType.ByGas)
            {
                SteamworksInterface.SetAchievementToUnlocked("burned");
            }
        }

    }

    public static void PlayerCollectedTotalNumberOfMinerals(int numberOfMinerals)
    {
        // The collection counters reach only Xbox; on desktop these three methods do nothing.
        if (LPCoreServices.IsTargetXboxOne())
        {
            LPXboxServicesManager.dataPlatformController.SendCollectedTotalNumberOfMinerals(numberOfMinerals);
        }
    }

    public static void PlayerCollectedTotalNumberOfDocumentLogs(int logEntries)
    {
        if (LPCoreServices.IsTargetXboxOne())
        {
            LPXboxServicesManager.dataPlatformController.SendCollectedTotalNumberOfDocumentLogs(logEntries);
        }
    }

    public static void PlayerCollectedTotalNumberOfMissionLogs(int missionLogs)
    {
        if (LPCoreServices.IsTargetXboxOne())
        {
            LPXboxServicesManager.dataPlatformController.SendCollectedTotalNumberOfMissionLogs(missionLogs);
        }
    }

    public static void SendPlayedAnotherMinute()
    {
        // This is the only method that checks the controller for null. The controller stays null
        // until LPXboxServicesManager.Awake assigns it.
        if (LPCoreServices.IsTargetXboxOne() && LPXboxServicesManager.dataPlatformController != null)
        {
			LPXboxServicesManager.dataPlatformController.SendActivityPlayedAnotherMinute();  
        }
    }

}
