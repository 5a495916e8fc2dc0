// The start: loads build scene 0, runs the frames and takes the player's input as commands, one a line.
using System;
using System.IO;
using System.Linq;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static void Main()
    {
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        Begin();
        string line;
        // The loop ends when the input runs out (ReadLine gives null) or when a command has set
        // Application.quit.
        while (!Application.quit && (line = input.ReadLine()) != null)
        {
            Do(line);
        }
    }

    public static void Begin()
    {
        // The engine is reset before the scene list and builder are attached. Index 0 is "Menu" in
        // Scenes.Names.
        Engine.Reset();
        Engine.scenes = Scenes.Names;
        Engine.build = Scenes.Build;
        Engine.Load(0);
    }

    public static void Do(string line)
    {
        // Empty entries are dropped, so "  wait   1" gives ["wait", "1"], and a blank line does
        // nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && !Application.quit)
        {
            Command(words[0], words.Skip(1).ToArray());
            // Once quit is set, later lines are skipped, so "quit" prints only once.
            if (Application.quit)
            {
                Console.WriteLine("quit");
            }
        }
    }

    private static void Command(string verb, string[] args)
    {
        switch (verb)
        {
            case "wait":
                Frames(float.Parse(args[0]));
                break;
            case "press":
            case "hold":
                var key = Enum.Parse<KeyCode>(args[0]);
                Input.held.Add(key);
                // press holds the key for one frame's time; hold holds it for args[1] seconds. The
                // key is released afterwards in both cases.
                Frames(verb == "hold" ? float.Parse(args[1]) : Time.deltaTime);
                Input.held.Remove(key);
                break;
            case "click":
                // The position is in screen pixels, and the button stays down for one frame.
                Input.mousePosition = new Vector3(float.Parse(args[0]), float.Parse(args[1]), 0);
                Input.mouseDown = true;
                Frames(Time.deltaTime);
                Input.mouseDown = false;
                break;
            case "tap":
                Tap(string.Join(" ", args));
                break;
            case "stick":
                var stick = GameObject.Find("Joystick0").GetComponent<TCKJoystick>();
                // The axes keep these values until the next stick command. No frames run here.
                stick.axisX.value = float.Parse(args[0]);
                stick.axisY.value = float.Parse(args[1]);
                break;
            case "show":
                Show(string.Join(" ", args));
                break;
            default:
                Console.WriteLine("unknown command " + verb);
                break;
        }
    }

    private static void Frames(float seconds)
    {
        // The frame count is seconds divided by deltaTime, rounded to the nearest whole number; if
        // deltaTime were 0.02, "wait 0.03" would give 1.5 and run 2 frames. The loop stops early
        // if a frame sets quit.
        for (var i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.quit; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Tries the control kinds in order: a pointer handler, then a TCKButton, then an action in
    /// Scenes.Buttons. Each is held for one frame.
    /// </summary>
    private static void Tap(string name)
    {
        var control = GameObject.Find(name);
        var pointer = control?.GetComponent<IPointerDownHandler>();
        var button = control?.GetComponent<TCKButton>();
        if (pointer != null)
        {
            pointer.OnPointerDown(new PointerEventData());
            Frames(Time.deltaTime);
            control.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData());
        }
        else if (button != null)
        {
            button.isDOWN = button.isPRESSED = true;
            Frames(Time.deltaTime);
            button.isDOWN = button.isPRESSED = false;
        }
        else if (control != null && Scenes.Buttons.TryGetValue(name, out var click))
        {
            click();
            Frames(Time.deltaTime);
        }
        else
        {
            Console.WriteLine("no control " + name);
        }
    }

    private static void Show(string name)
    {
        // Matches by name or by full path, so a plain name can print several objects.
        foreach (var g in Engine.objects.Where(g => g.name == name || g.path == name))
        {
            var p = g.transform.position;
            // Components whose Describe gives null are left out of the line.
            var state = g.GetComponents<Component>().Select(c => c.Describe()).Where(d => d != null);
            Console.WriteLine($"{g.path} active {g.activeInHierarchy} at {p}" + string.Concat(state.Select(s => "; " + s)));
        }
    }
}
