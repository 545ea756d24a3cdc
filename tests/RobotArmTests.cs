using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SceneObjects;

// The robot arm deployed in its zone and stowed, and a rock picked up, carried and dropped,
// on a chapter scene as the start example builds it, with the objects the arm's and the pick-up's
// scripts look up added as the chapter's scene file would hold them.
public class RobotArmTests : IDisposable
{
    const string Rig = "/MasterCameraRig/MC.LocationAdjustment/MC.StraferPoint/MC.RotationPoint/MC.Scroller/MC.Camera";
    GameObject player, armTarget;
    LPThirdPersonController control;

    public RobotArmTests()
    {
        EngineHost.Reset();
    }

    public void Dispose()
    {
        EngineHost.Reset();
        inventory.hasArm = false;
        inventory.canUseArm = true;
        inventory.disableArm = false;
        robotArmControl.robotArmMode = false;
        robotArmControl.armStandingSpot = null;
        typeof(robotArmControl).GetField("armDeployed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    static void Press(string button)
    {
        Input.SetButton(button, true);
        EngineHost.RunFrame();
        Input.SetButton(button, false);
        EngineHost.RunFrame();
    }

    /// <summary>A chapter with the arm on the player (already given), its target, the arm model and its cameras.</summary>
    void LoadChapterWithTheArm()
    {
        EngineHost.OnLoadLevel = StartScene.Build;
        EngineHost.LoadLevelNow("wasteland");
        player = GameObject.Find("/Player");
        control = player.GetComponent<LPThirdPersonController>();
        inventory.hasArm = true;
        GameObject armAnimated = GameObject.Find("/Player/Armature_001/master/spine_base/robotArmAnimated");
        armAnimated.AddComponent<Animation>();
        Child(armAnimated, "propArm", typeof(MeshRenderer)).renderer.enabled = false;
        Child(player, "RobotArmMainCamera", typeof(Camera)).camera.enabled = false;
        var arm = Child(player, "robotArm").AddComponent<robotArmControl>();
        arm.panelUIForPC = Child(arm.gameObject, "panelPC");
        arm.panelUIForXbox = Child(arm.gameObject, "panelXbox");

        armTarget = new GameObject("robotArmTarget");
        armTarget.AddComponent<CharacterController>();
        armTarget.AddComponent<AudioSource>();
        armTarget.transform.position = new Vector3(0f, 1f, 6f);
        new GameObject("armRadiusGuide").transform.position = armTarget.transform.position;
        var model = new GameObject("Arm");
        Child(model, "pole", typeof(MeshRenderer), typeof(Light)).renderer.enabled = false;
        Child(Child(Child(model, "pole3"), "pole3extension"), "Camera", typeof(Camera)).camera.enabled = false;
        new GameObject("sideCamera").AddComponent<Camera>().enabled = false;
        new GameObject("overTheShoulderCamAnchor").transform.position = new Vector3(0f, 2f, 0f);
    }

    /// <summary>The arm's zone, a 4 m box ahead of the player, with its standing spot and icon.</summary>
    static Transform ArmZone()
    {
        var zone = new GameObject("robotArmZone");
        zone.transform.position = new Vector3(0f, 0f, 4f);
        zone.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        zone.AddComponent<robotArmZone>();
        Child(zone, "robotArmIcon", typeof(ParticleSystem), typeof(interactionIconController));
        GameObject spot = Child(zone, "userLocationPoint");
        spot.transform.localPosition = new Vector3(1f, 0f, 0f);
        return spot.transform;
    }

    bool ArmIsOut()
    {
        return robotArmControl.robotArmMode && !control.enabled && !GameObject.Find(Rig).camera.enabled
            && GameObject.Find("/Player/RobotArmMainCamera").camera.enabled && GameObject.Find("Arm/pole").renderer.enabled;
    }

    // The arm deploys only in its zone, at its standing spot,
    // moves its target and stows; then the player picks up a gripable rock, carries it at the hold
    // point and drops it.
    [Fact]
    public void ArmDeploysInItsZoneAndStowsAndARockIsCarriedAndDropped()
    {
        LoadChapterWithTheArm();
        Transform spot = ArmZone();
        EngineHost.RunFrame();
        Press("Arm");
        EngineHost.RunSeconds(5);
        Assert.False(robotArmControl.ArmIsCurrentlyOrAboutToBeUsed());

        GameObject.Find("robotArmZone").SendMessage("OnTriggerEnter", player.collider);
        Press("Arm");
        EngineHost.RunSeconds(5);
        Assert.True(ArmIsOut());
        Assert.Equal(spot.position, player.transform.position);
        Input.SetAxis("Extend", 1f);
        EngineHost.RunSeconds(0.5f);
        Input.SetAxis("Extend", 0f);
        Assert.True(armTarget.transform.position.z > 6.2f);

        Press("Arm");
        EngineHost.RunSeconds(0.2f);
        Press("Arm"); // pressed again during the stow's fade: no second deploy
        EngineHost.RunSeconds(1);
        Assert.False(robotArmControl.ArmIsCurrentlyOrAboutToBeUsed());
        Assert.True(control.enabled && GameObject.Find(Rig).camera.enabled);
        Assert.False(GameObject.Find("Arm/pole").renderer.enabled);
        Assert.Equal(new Vector3(0f, 1f, 6f), armTarget.transform.position);

        var rock = new GameObject("rock") { tag = "Gripable" };
        rock.AddComponent<Rigidbody>();
        GameObject pickUpArea = GameObject.Find("/Player/pickUpArea");
        pickUpArea.AddComponent<pickUpObjects>();
        Transform holdPoint = GameObject.Find("/Player/Armature_001/master/spine_base/holdPoint").transform;
        holdPoint.localPosition = new Vector3(0f, 1f, 0.5f);
        EngineHost.RunFrame();
        pickUpArea.SendMessage("OnTriggerStay", rock.AddComponent<BoxCollider>());
        Press("Interact");
        pickUpArea.SendMessage("OnTriggerExit", player.collider); // another collider leaves during the pick-up
        EngineHost.RunSeconds(1.5f);
        Assert.Same(holdPoint, rock.transform.parent);
        Assert.Null(rock.rigidbody);
        Assert.True(control.holdObject && control.enabled);

        Input.SetAxis("Vertical", 1f);
        EngineHost.RunSeconds(1);
        Input.SetAxis("Vertical", 0f);
        Assert.True(Vector3.Distance(spot.position, player.transform.position) > 1f);
        Assert.Equal(holdPoint.position, rock.transform.position);

        Press("Interact");
        EngineHost.RunSeconds(0.5f);
        Assert.Null(rock.transform.parent);
        Assert.NotNull(rock.rigidbody);
        Assert.False(control.holdObject);
    }
}
