using System;
using UnityEngine;

/// <summary>
/// Starts the game and runs one command a line from standard input, printing the screen after
/// each: up, left, right (swipes), wait S, escape, send OBJECT MESSAGE, a button of the scene
/// (NewGame, LanguageButton RU, SoundVolume 0.5, ...), quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.Boot();
        Console.Write(Host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("$ " + line);
            bool goOn = Host.Run(line);
            Console.Write(Host.Screen());
            if (!goOn) break;
        }
        PlayerPrefs.Save();
    }
}
