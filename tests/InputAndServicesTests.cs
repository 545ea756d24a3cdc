using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The input mapping as gameplay reads it and the console pad's states; the console services
// manager and its users controller, called as the console build calls them.
public class InputAndServicesTests : IDisposable
{
    public InputAndServicesTests()
    {
        EngineHost.Reset();
        inventory.headlampAllowed = true;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        LPXboxInputManager.Awake();
        // The manager's controllers and callbacks, null as before the console build's Awake.
        foreach (FieldInfo field in typeof(LPXboxServicesManager).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            if (!field.FieldType.IsValueType && field.FieldType != typeof(List<OnXboxEventDelegate>)) field.SetValue(null, null);
        Screen.lockCursor = false;
        inventory.headlampAllowed = true;
        logTracker.timePlayed = 0;
        typeof(logTracker).GetField("timeElaspedSinceStartOfGame", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
    }

    /// <summary>A press held for two frames, then released.</summary>
    static void PressButton(string name)
    {
        Input.SetButton(name, true);
        EngineHost.RunFrames(2);
        Input.SetButton(name, false);
        EngineHost.RunFrame();
    }

    // The Headlamp button switches the player's headlamp on and off; the right stick's vertical
    // axis pitches the camera up to its limit. A pad's button reads down on its first frame, held while
    // pressed and up when released; once that pad is the active one, another pad's press is not read.
    [Fact]
    public void HeadlampButtonLookAxisAndPadStates()
    {
        Light headlamp = null;
        EngineHost.OnLoadLevel = name =>
        {
            StartScene.Build(name);
            var lamp = new GameObject("headlamp");
            lamp.transform.parent = GameObject.Find("/Player").transform;
            headlamp = lamp.AddComponent<Light>();
            lamp.AddComponent<toggleHeadlamp>();
        };
        EngineHost.LoadLevelNow("landingSite");
        EngineHost.RunFrames(3);
        Assert.Equal(0f, headlamp.intensity);
        PressButton("Headlamp");
        Assert.Equal(0.85f, headlamp.intensity);
        PressButton("Headlamp");
        Assert.Equal(0f, headlamp.intensity);

        Input.SetAxis("Right Vertical", 1f);
        Transform pivot = GameObject.Find("MC.RotationPoint").transform;
        EngineHost.RunFrame();
        Assert.Equal(20f, pivot.localEulerAngles.x, 3);
        EngineHost.RunSeconds(1);
        Assert.Equal(60f, pivot.localEulerAngles.x, 3);

        LPXboxInputManager.Awake();
        Input.SetKey("joystick 2 button 5", true);
        Assert.True(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Down));
        Assert.True(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Held));
        LPXboxInputManager.Update();
        EngineHost.RunFrame();
        Assert.False(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Down));
        Assert.True(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Held));
        Assert.False(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Up));
        Input.SetKey("joystick 2 button 5", false);
        Assert.True(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Up));
        Assert.False(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Held));

        LPXboxInputManager.SetActiveControllerIdToLastActive();
        Assert.Equal(2u, LPXboxInputManager.CurrentActiveControllerId());
        EngineHost.RunFrame();
        Input.SetKey("joystick 1 button 5", true);
        Assert.False(LPXboxInputManager.GetButtonRightShoulder(LPXboxInputManager.ButtonState.Down));
    }

    // With callbacks set where the title menu sets its own, a sign-in and a sign-out of the main user
    // reach them; while a level loads the callbacks are held, then run in the order their events came.
    [Fact]
    public void SignInAndSignOutReachTheirCallbacksAndHeldOnesRunInOrder()
    {
        LPXboxServicesManager.Awake();
        LPXboxServicesManager.Start();
        LPXboxUsersController users = LPXboxServicesManager.usersController;
        var heard = new List<string>();
        LPXboxServicesManager.onXboxUserSignedIn = () => heard.Add("signed in");
        LPXboxServicesManager.onXboxUserNewSignInWillBeNeeded = () => heard.Add("sign-in needed");
        LPXboxServicesManager.onXboxReceivedPauseEvent = () => heard.Add("pause");

        users.SignInWithPretendUserInfo(new LPUserInfo(101, "00001", "Tester"));
        Assert.Equal(new[] { "signed in" }, heard);
        Assert.Equal("00001", users.MainUserId());
        users.PretendMainUserSignedOut();
        Assert.Equal(new[] { "signed in", "sign-in needed" }, heard);
        Assert.False(users.MainUserIsSignedIn());

        heard.Clear();
        LPXboxServicesManager.HoldCallbacks();
        users.SignInWithPretendUserInfo(new LPUserInfo(102, "00002", "Second"));
        LPXboxServicesManager.PLMEventOccured(LPXboxServicesManager.PLMEventType.Suspended);
        users.PretendMainUserSignedOut();
        EngineHost.RunSeconds(1);
        Assert.Empty(heard);
        LPXboxServicesManager.ResumeCallbacks();
        Assert.Equal(new[] { "signed in", "pause", "sign-in needed" }, heard);
        LPXboxServicesManager.PLMEventOccured(LPXboxServicesManager.PLMEventType.Constrained);
        Assert.Equal("pause", heard[3]);

        // A held callback that loads a level holds again: the rest wait for that load's resume.
        heard.Clear();
        LPXboxServicesManager.onXboxUserSignedIn = () => { heard.Add("signed in"); LPXboxServicesManager.HoldCallbacks(); };
        LPXboxServicesManager.HoldCallbacks();
        users.SignInWithPretendUserInfo(new LPUserInfo(103, "00003", "Third"));
        users.PretendMainUserSignedOut();
        LPXboxServicesManager.ResumeCallbacks();
        LPXboxServicesManager.PLMEventOccured(LPXboxServicesManager.PLMEventType.Suspended);
        Assert.Equal(new[] { "signed in" }, heard);
        LPXboxServicesManager.ResumeCallbacks();
        Assert.Equal(new[] { "signed in", "sign-in needed", "pause" }, heard);
    }
}
