using System;
using UnityEngine;
using Xunit;
using static SceneObjects;

// The ring panels whose buttons the robot arm's target presses;
// their values add up, a sum past the goal resets the panel, the goal sum powers the ring.
public class PuzzleTests : IDisposable
{
    readonly Collider armTarget;

    public PuzzleTests()
    {
        EngineHost.Reset();
        armTarget = new GameObject("robotArmTarget").AddComponent<BoxCollider>();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        robotArmControl.robotArmMode = false;
        cameraShake.doShake = false; cameraShake.shakeDuration = 4f;
    }

    static GameObject Particles(string name) { return Child(null, name, typeof(ParticleSystem)); }

    /// <summary>A panel as the ring's scene holds it: its lights, failure sound and buttons of the given values.</summary>
    static T Panel<T>(GameObject parent, params int[] values) where T : Component
    {
        GameObject panel = Child(parent, "ringPanel", typeof(AudioSource));
        Child(panel, "greenLight", typeof(Light));
        Child(panel, "redLight", typeof(Light));
        Child(panel, "failureSound", typeof(AudioSource));
        foreach (int value in values)
        {
            GameObject button = Child(panel, "ringPuzzleButton");
            Child(button, "btnMesh");
            button.AddComponent<ringPowerPuzzleButton>().buttonValue = value;
        }
        return panel.AddComponent<T>();
    }

    /// <summary>The arm's target enters the trigger of a panel's button (by its place), then a frame runs.</summary>
    void Press(Component panel, int button)
    {
        panel.GetComponentsInChildren<ringPowerPuzzleButton>()[button].SendMessage("OnTriggerEnter", armTarget);
        EngineHost.RunFrame();
    }

    static bool AnyButtonDown(Component panel)
    {
        foreach (ringPowerPuzzleButton button in panel.GetComponentsInChildren<ringPowerPuzzleButton>())
            if (button.transform.Find("btnMesh").localPosition.z != 0f) return true;
        return false;
    }

    // The Diabol ring's buttons add their values; a sum past 23 resets the count
    // and the buttons; 23 raises the ring, with its mirror, once the arm is put away.
    [Fact]
    public void DiabolRingButtonsAddUpAndTheRightSumRaisesTheRing()
    {
        var ring = Child(null, "halfRingDiabol", typeof(AudioSource));
        Child(ring, "ringLoopSound", typeof(AudioSource));
        var puzzle = Panel<halfRingDiabolPowerPuzzle>(ring, 10, 13, 14);
        puzzle.ringFloatWaypoint = Child(null, "ringFloatWaypoint").transform;
        puzzle.ringFloatWaypoint.position = new Vector3(0f, 6f, 0f);
        puzzle.floatingRingMirror = Child(null, "halfRingDiabolMirror").transform;
        puzzle.dustParticles = Particles("dust");
        puzzle.dustParticlesMirror = Particles("dustMirror");
        puzzle.freakyRingParticles = Particles("freakyRingParticles").transform;
        puzzle.freakyRingParticlesMirror = Particles("freakyRingParticlesMirror").transform;
        robotArmControl.robotArmMode = true;
        EngineHost.RunFrame();

        Press(puzzle, 0);
        Assert.Equal(10, puzzle.codeNumber);
        Assert.True(AnyButtonDown(puzzle));
        Press(puzzle, 2);
        Assert.Equal(0, puzzle.codeNumber);
        Assert.False(AnyButtonDown(puzzle));
        Assert.True(puzzle.fadeInRed);

        Press(puzzle, 0);
        Press(puzzle, 1);
        Assert.True(puzzle.ringActivated);
        EngineHost.RunSeconds(1);
        Assert.Equal(0f, ring.transform.position.y);
        robotArmControl.robotArmMode = false;
        EngineHost.RunSeconds(3);
        Assert.True(ring.transform.position.y > 2f);
        Assert.Equal(ring.transform.position.y, puzzle.floatingRingMirror.position.y);
    }

    // The floating ring's panel: a wrong sum resets it; the right one floats the
    // ring, which then spins and makes the bridge solid.
    [Fact]
    public void RingPanelWrongSumResetsAndTheRightOneFloatsTheRing()
    {
        var puzzle = Panel<ringPowerPuzzle>(null, 10, 13, 14);
        puzzle.floatingRing = Child(null, "floatingRing", typeof(AudioSource));
        puzzle.floatingRing.AddComponent<Animation>().AddClip(new AnimationClip { name = "hugeRingFloatUp" }, "hugeRingFloatUp");
        Child(puzzle.floatingRing, "ringLoopSound", typeof(AudioSource));
        puzzle.energyRingParticles = Particles("energyRingParticles");
        puzzle.dustParticles = Particles("dust");
        puzzle.fallingDust = Particles("fallingDust");
        puzzle.powerBridgeParticles = Particles("powerBridgeParticles");
        puzzle.powerBridge = Child(null, "powerBridge", typeof(BoxCollider));
        puzzle.powerBridge.collider.enabled = false;
        puzzle.aelitaBridgeFlyingTrigger = Child(null, "aelitaBridgeFlyingTrigger");
        EngineHost.RunFrame();

        Press(puzzle, 1);
        Press(puzzle, 2);
        Assert.Equal(0, puzzle.codeNumber);
        Assert.False(AnyButtonDown(puzzle));

        Press(puzzle, 0);
        Press(puzzle, 1);
        EngineHost.RunSeconds(2.5f);
        Assert.True(puzzle.floatingRing.animation.IsPlaying("hugeRingFloatUp"));
        Assert.True(puzzle.aelitaBridgeFlyingTrigger.activeSelf);
        EngineHost.RunSeconds(12);
        Assert.False(puzzle.floatingRing.animation.IsPlaying("hugeRingFloatUp"));
        Assert.NotEqual(Quaternion.identity, puzzle.floatingRing.transform.rotation);
        Assert.True(puzzle.powerBridge.collider.enabled);
    }
}
