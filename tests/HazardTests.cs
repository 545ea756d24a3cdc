using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneObjects;

// A hazard of a chapter scene, run through the frame loop on the chapter objects the start example
// builds, with the hazard and the dead player's replacement added as the scene file would hold them.
public class HazardTests : IDisposable
{
    public HazardTests()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        characterDamage.isDead = logTracker.deathByFlower = false;
        logTracker.deathByFire = logTracker.deathByFall = logTracker.deathByRock = logTracker.deathByPike = false;
        logTracker.deathByZombie = logTracker.deathByBomb = logTracker.deathByOxygen = false;
        logTracker.noDeaths = inventory.canUseArm = inventory.headlampAllowed = true;
        typeof(logTracker).GetField("deathsSinceStartOfGame", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
    }

    // A player who leaves the flower before it strikes is spared; one who stays is pulled down to its
    // anchor as a ragdoll, then respawns at the respawn point with control and the death logged, in
    // time for that respawn to unlock the achievement for dying every way when the flower's was the last.
    [Fact]
    public void FlowerKillsAPlayerWhoStaysAndSparesOneWhoLeaves()
    {
        GameObject flower = null, anchor = null;
        EngineHost.OnLoadLevel = name =>
        {
            StartScene.Build(name);
            // The ragdoll the player's characterDamage spawns: its spine and the arm on it.
            var ragdoll = new GameObject("PlayerRagdollFly");
            GameObject spine = Child(Child(Child(ragdoll, "Armature_001"), "master"), "spine_base");
            spine.AddComponent<Rigidbody>();
            Child(spine, "robotArmAnimated");
            GameObject.Find("/Player").GetComponent<characterDamage>().deadReplacementAboveGround = ragdoll.transform;

            flower = new GameObject("carnivorousFlower");
            flower.AddComponent<Animation>();
            flower.AddComponent<flowerActions>();
            anchor = Child(flower, "anchorPoint");
            anchor.transform.position = new Vector3(1f, -2f, 0.5f);
            anchor.AddComponent<ConfigurableJoint>();
        };
        new GameObject("coreServices").AddComponent<LPCoreServices>();
        EngineHost.LoadLevelNow("crater");
        GameObject player = GameObject.Find("/Player");
        EngineHost.RunFrames(3);

        flower.SendMessage("OnTriggerEnter", player.collider);
        EngineHost.RunSeconds(3.5f);
        flower.SendMessage("OnTriggerExit", player.collider);
        EngineHost.RunSeconds(2f);
        Assert.False(characterDamage.isDead);

        logTracker.deathByFire = logTracker.deathByFall = logTracker.deathByRock = logTracker.deathByPike = true;
        logTracker.deathByZombie = logTracker.deathByBomb = logTracker.deathByOxygen = true;
        Assert.False(SteamworksInterface.AchievementHasBeenUnlocked("lifelessAstronaut"));
        flower.SendMessage("OnTriggerEnter", player.collider);
        EngineHost.RunSeconds(4.2f);
        Assert.True(characterDamage.isDead);
        Assert.False(player.GetComponent<LPThirdPersonController>().enabled);
        GameObject ragdollSpine = GameObject.Find("/PlayerRagdollFly(Clone)/Armature_001/master/spine_base");
        Assert.Equal(anchor.transform.position, ragdollSpine.transform.position);
        Assert.Same(ragdollSpine.rigidbody, anchor.GetComponent<ConfigurableJoint>().connectedBody);

        EngineHost.RunSeconds(6f);
        Assert.False(characterDamage.isDead);
        Assert.True(player.GetComponent<LPThirdPersonController>().enabled);
        Assert.Equal(respawnPoint.currentRespawn.transform.position.z, player.transform.position.z);
        Assert.Null(GameObject.Find("/PlayerRagdollFly(Clone)"));
        Assert.True(logTracker.deathByFlower);
        Assert.False(logTracker.noDeaths);
        Assert.True(SteamworksInterface.AchievementHasBeenUnlocked("lifelessAstronaut"));
    }

    // A vine trap with no vines prefab to spawn still drags the player under: he dies sinking and
    // respawns, its dust stops, and it is armed again for his next visit.
    [Fact]
    public void VineTrapWithoutVinesKillsThePlayerAndRearms()
    {
        GameObject trap = null;
        EngineHost.OnLoadLevel = name =>
        {
            StartScene.Build(name);
            trap = new GameObject("dragUnderTrap");
            trap.AddComponent<AudioSource>();
            trap.AddComponent<dragUnderActions>().resetObjects = new GameObject[0];
            Child(trap, "DustParticles", typeof(ParticleEmitter));
            Child(trap, "BigDustParticles", typeof(ParticleEmitter));
        };
        EngineHost.LoadLevelNow("crater");
        GameObject player = GameObject.Find("/Player");
        EngineHost.RunFrames(3);

        trap.SendMessage("OnTriggerEnter", player.collider);
        Assert.True(player.GetComponent<LPThirdPersonController>().Frozen);
        EngineHost.RunSeconds(1f);
        Assert.True(characterDamage.isDead);
        EngineHost.RunSeconds(10f);
        Assert.False(characterDamage.isDead);
        Assert.False(player.GetComponent<LPThirdPersonController>().Frozen);
        Assert.False(trap.transform.Find("DustParticles").particleEmitter.emit);

        trap.SendMessage("OnTriggerEnter", player.collider);
        Assert.True(player.GetComponent<LPThirdPersonController>().Frozen);
    }
}
