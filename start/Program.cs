// The start example: does the engine's part for the game's scripts. It builds the first scene's objects that
// the scripts look up, runs the frame loop on the commands it is given, and prints what a player would see:
// the log as it goes and, after each frame, what changed on screen: the labels that came up, changed or went
// away ([menu]), the selected button, the loading screen, whether time runs, the player's control and place.
// Commands (arguments, or standard input when there are none), one after another:
//   frames N      run N frames (60 when no command is given)
//   key NAME      hold a key (KeyCode name or key name, e.g. Escape) for one frame, then release it
//   button NAME   the same for a button (e.g. Jump)
//   press PATH    click the object GameObject.Find(PATH) finds (e.g. mainPanel/newGame), then run a frame
//   hover PATH    move the pointer onto that object (off the last one hovered), then run a frame
//   load NAME     Application.LoadLevel(NAME), as a chapter's end does, then run a frame
//   show          print every label the menu shows, and the selected button
// The run ends after the last command, or at Application.Quit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StartProgram
{
    const string Anchor = "masterController/mainMenuGUI/Camera/Anchor/";
    static Dictionary<string, string> shown = new Dictionary<string, string>();
    static string scene, selected, loader, time, playerState;
    static GameObject hovered;

    public static int Main(string[] args)
    {
        var words = new Queue<string>(args.Length > 0 ? args : Console.In.ReadToEnd().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        if (words.Count == 0) { words.Enqueue("frames"); words.Enqueue("60"); }
        EngineHost.OnLoadLevel = StartScene.Build;
        EngineHost.LoadLevelNow("start");
        while (words.Count > 0 && !EngineHost.QuitRequested)
        {
            string command = words.Dequeue();
            string name = command == "show" || words.Count == 0 ? null : words.Dequeue();
            Console.WriteLine("> " + command + (name == null ? "" : " " + name));
            switch (command)
            {
                case "frames": Run(int.Parse(name)); break;
                case "key": Input.SetKey(name, true); Run(1); Input.SetKey(name, false); Run(1); break;
                case "button": Input.SetButton(name, true); Run(1); Input.SetButton(name, false); Run(1); break;
                case "press":
                case "hover":
                    GameObject go = GameObject.Find(name);
                    if (go == null) { Console.Error.WriteLine("no active object at " + name); break; }
                    if (command == "press") UICamera.Press(go);
                    else { UICamera.Hover(hovered, false); UICamera.Hover(hovered = go, true); }
                    Run(1);
                    break;
                case "load": Application.LoadLevel(name); Run(1); break;
                case "show": shown.Clear(); scene = selected = loader = time = playerState = null; PrintChanges(); break;
                default: Console.Error.WriteLine("unknown command: " + command); return 2;
            }
        }
        Console.WriteLine(EngineHost.QuitRequested ? "[quit]" : "[end of commands] scene: " + Application.loadedLevelName);
        return 0;
    }

    /// <summary>Runs frames, printing after each what changed on screen.</summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames && !EngineHost.QuitRequested; i++)
        {
            EngineHost.RunFrame();
            PrintChanges();
        }
    }

    /// <summary>What changed on screen since the last frame: the scene, the labels shown, the loading screen, whether time runs, the player, the selected button.</summary>
    static void PrintChanges()
    {
        if (Application.loadedLevelName != scene) Console.WriteLine("[scene] " + (scene = Application.loadedLevelName));
        Dictionary<string, string> now = Labels();
        foreach (var label in now)
            if (!shown.TryGetValue(label.Key, out string was) || was != label.Value) Console.WriteLine("[menu] " + label.Key + ": " + label.Value);
        foreach (string gone in shown.Keys.Where(k => !now.ContainsKey(k))) Console.WriteLine("[menu] " + gone + ": (hidden)");
        shown = now;
        string loading = mainMenu.LC != null && mainMenu.LC.camera.enabled ? "showing" : "hidden";
        if (loading != loader) Console.WriteLine("[loader] " + (loader = loading));
        string clock = Time.timeScale == 0f ? "stopped" : "running";
        if (clock != time) Console.WriteLine("[time] " + (time = clock));
        GameObject player = GameObject.Find("/Player");
        LPThirdPersonController control = player != null ? player.GetComponent<LPThirdPersonController>() : null;
        string state = control == null ? null : "control " + (control.enabled ? "on" : "off") + " at " + Round(player.transform.position);
        if (state != playerState) Console.WriteLine("[player] " + ((playerState = state) ?? "none"));
        string selection = UICamera.selectedObject != null ? PathOf(UICamera.selectedObject.transform) : "none";
        if (selection != selected) Console.WriteLine("[selected] " + (selected = selection));
    }

    /// <summary>The labels a player sees, by the path of the button or panel they label; a checkbox's state leads its text.</summary>
    static Dictionary<string, string> Labels()
    {
        var labels = new Dictionary<string, string>();
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (string.IsNullOrEmpty(label.text) || label.color.a <= 0f || Collapsed(label.transform)) continue;
            Transform owner = label.name == "Label" && label.transform.parent != null ? label.transform.parent : label.transform;
            UICheckbox box = owner.GetComponent<UICheckbox>();
            labels[PathOf(owner)] = (box == null ? "" : box.isChecked ? "[x] " : "[ ] ") + label.text;
        }
        return labels;
    }

    static string Round(Vector3 v)
    {
        return "(" + (int)Math.Round(v.x) + ", " + (int)Math.Round(v.y) + ", " + (int)Math.Round(v.z) + ")";
    }

    static bool Collapsed(Transform t)
    {
        for (; t != null; t = t.parent) if (t.localScale.x == 0f || t.localScale.y == 0f) return true;
        return false;
    }

    static string PathOf(Transform t)
    {
        string path = t.name;
        for (t = t.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path.StartsWith(Anchor) ? path.Substring(Anchor.Length) : path;
    }
}
