using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: loads MainMenu (or the scene named on the command line), then reads one command a
/// line until the input ends: click NAME, press NAME, release NAME, key K, enter NAME, leave NAME,
/// slide NAME VALUE, wait SECONDS, show, call METHOD [ARGS], hit N, kill NAME.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string name = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click": Host.Click(name); break;
                case "press": Host.Press(name, true); break;
                case "release": Host.Press(name, false); break;
                case "key": Host.Key(Enum.Parse<KeyCode>(name, true)); break;
                case "enter": Host.Trigger(name, true); break;
                case "leave": Host.Trigger(name, false); break;
                case "slide": Host.Slide(name, float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "wait": Host.Wait(float.Parse(name, CultureInfo.InvariantCulture)); break;
                case "show": Console.Write(Host.Show()); break;
                case "call": Host.Call(name, words.Skip(2).ToArray()); break;
                case "hit": Host.Hit(float.Parse(name, CultureInfo.InvariantCulture)); break;
                case "kill": Host.Kill(name); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
    }
}
