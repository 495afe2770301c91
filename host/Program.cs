// Plays Unity's part: builds the game's scenes, starts at scene 0 and runs the typed commands
// from standard input until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int jump = Array.IndexOf(args, "--jump");
        Scenes.Register(jump >= 0 && jump + 1 < args.Length ? args[jump + 1] : null, Array.IndexOf(args, "--demo") >= 0);
        Engine.LoadNow(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Commands.Execute(line);
    }
}
