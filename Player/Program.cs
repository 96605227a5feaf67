// The start: Unity would load the game's scenes from scene files and run its frames; here the
// scenes are built in code (Scenes) and the frames run from typed commands (GameConsole).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // A fixed seed, so that the same commands give the same run.
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene("Title");
        var console = new GameConsole();
        console.Frame();
        console.ShowScreen();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            StandIn.Output("> " + line.Trim());
            try
            {
                console.Run(line);
            }
            catch (Exception e)
            {
                StandIn.Output("error: " + e);
            }
        }
    }
}
