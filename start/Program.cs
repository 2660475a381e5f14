using System;
using UnityEngine;

/// <summary>
/// The program: boots scene 0, then runs one typed command a line until end of input or quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Boot.Start();
        string line;
        while (!EngineHost.IsQuit && (line = Console.In.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Commands.Run(line);
        }
    }
}
