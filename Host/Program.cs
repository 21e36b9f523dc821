/*
 * Console loop: starts the host with echo on, then executes each non-blank input line until input
 * ends, quit is typed, or the engine requests quitting.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameHost.Echo = true;
        GameHost.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                GameHost.Execute(line);
            }
        }
    }
}
