// The start: the host's part of the Unity player. It builds the scene, runs frames, takes one
// typed command a line for input and prints what the GUI showed in the last frame.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Main builds the full scene with the services client, runs one frame and prints GUI.shown, then
/// reads standard input until it ends. A line's first word picks the command and the rest of the
/// line is its text. Input commands change the engine's input or GUI state, then two frames run and
/// the screen is printed. Wait, scene and unknown words print their own output and skip those
/// frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Debug.output = line => Console.WriteLine("log: " + line);
        Scene.Build(true);
        Host.Frame();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // For "press Start game" rest is "Start game", so labels with spaces work.
            string rest = line.Substring(words[0].Length).Trim();
            Console.WriteLine("> " + line);
            switch (words[0])
            {
                case "press": GUI.Press(rest); break;
                case "type": GUI.Type(rest); break;
                // Key names match case-insensitively; an unknown name makes Enum.Parse throw,
                // which ends the program.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f); break;
                case "down": Input.SetMouseButton(true); break;
                case "up": Input.SetMouseButton(false); break;
                case "axis": Input.SetAxis(words[1], Number(words[2])); break;
                case "wait": Host.Run(Number(words[1])); Print(); continue;
                case "scene": PrintScene(); continue;
                default: Console.WriteLine("commands: press TEXT, type TEXT, key NAME, mouse X Y, down, up, axis NAME VALUE, wait SECONDS, scene"); continue;
            }
            Host.Frame();
            Host.Frame();
            Print();
        }
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void Print()
    {
        foreach (string shown in GUI.shown) Console.WriteLine("  " + shown);
    }

    static void PrintScene()
    {
        foreach (GameObject go in Host.Scene())
        {
            Vector3 p = go.transform.position;
            // The screen position lets a user aim the mouse command at an object.
            Vector3 s = Camera.main.WorldToScreenPoint(p);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} [{1}] at {2} screen ({3:F0}, {4:F0})", go.name, go.tag, p, s.x, s.y));
        }
    }
}
