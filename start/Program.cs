// The start example: does the engine's part for the game's scripts. It builds the first scene's objects that
// the scripts look up, runs the frame loop on the commands it is given, and prints the log.
// Commands (arguments, or standard input when there are none), one after another:
//   frames N      run N frames (60 when no command is given)
//   key NAME      hold a key (KeyCode name or key name, e.g. Escape) for one frame, then release it
//   button NAME   the same for a button (e.g. Jump)
// The run ends after the last command, or at Application.Quit.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StartProgram
{
    public static int Main(string[] args)
    {
        var words = new Queue<string>(args.Length > 0 ? args : Console.In.ReadToEnd().Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        if (words.Count == 0) { words.Enqueue("frames"); words.Enqueue("60"); }
        EngineHost.OnLoadLevel = StartScene.Build;
        EngineHost.LoadLevelNow("start");
        while (words.Count > 0 && !EngineHost.QuitRequested)
        {
            string command = words.Dequeue();
            string name = command == "frames" || command == "key" || command == "button" ? words.Dequeue() : null;
            switch (command)
            {
                case "frames": EngineHost.RunFrames(int.Parse(name)); break;
                case "key": Input.SetKey(name, true); EngineHost.RunFrame(); Input.SetKey(name, false); EngineHost.RunFrame(); break;
                case "button": Input.SetButton(name, true); EngineHost.RunFrame(); Input.SetButton(name, false); EngineHost.RunFrame(); break;
                default: Console.Error.WriteLine("unknown command: " + command); return 2;
            }
        }
        Console.WriteLine(EngineHost.QuitRequested ? "[quit]" : "[end of commands] scene: " + Application.loadedLevelName);
        return 0;
    }
}
