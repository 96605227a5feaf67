using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scenes that Player builds with the commands a player types.</summary>
public class Game
{
    public readonly List<string> Lines = new List<string>();
    public readonly GameConsole Console = new GameConsole();

    public Game(string scene)
    {
        Scenes.Register();
        typeof(MapManager).GetField("s_activeSceneName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        StandIn.Output = Lines.Add;
        StandIn.SetKey(KeyCode.LeftControl, false);
        StandIn.SetKey(KeyCode.LeftShift, false);
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene(scene);
        Console.Frame();
    }

    /// <summary>The System scene, played until the first level accepts input.</summary>
    public static Game Play()
    {
        var game = new Game("System");
        game.UntilPlay("BugHunt");
        return game;
    }

    public static Hero[] Heroes { get { return HeroManager.Instance.Heroes; } }

    public Game Run(params string[] commands)
    {
        foreach (var command in commands) Console.Run(command);
        return this;
    }

    public bool Printed(string text)
    {
        return Lines.Any(line => line.Contains(text));
    }

    public static string Mouse(Vector3 position)
    {
        return string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", position.x, position.z);
    }

    public static T Find<T>(string name) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);
    }

    public static string TextOf(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    /// <summary>Runs half seconds, reading through any story dialog, until done or 20 s.</summary>
    public void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 40 && !done(); i++)
        {
            Run("wait 0.5");
            while (Hud.Instance.IsStoryDialogOpen) Run("ui Continue");
        }
        Assert.True(done());
    }

    /// <summary>Runs frames, closing the opening story, until the level is loaded and in play.</summary>
    public void UntilPlay(string level)
    {
        for (int i = 0; i < 3000; i++)
        {
            if (SceneManager.GetSceneByName(level).isLoaded && (!Session.Instance || Session.Instance.AllowInput)) return;
            if (ChatWindow.Instance && ChatWindow.Instance.IsVisible) Run("key Return");
            else Console.Frame();
        }
        Assert.Fail("never reached play in " + level);
    }

    /// <summary>Kills every bug, takes all heroes through the exit portal and checks that the map
    /// unloads 2 s after the portal closes.</summary>
    public void FinishLevel(string nextLevel, string storyButton = "Continue")
    {
        foreach (var bug in UnityEngine.Object.FindObjectsOfType<HeroTarget>()) bug.TakeDamage(Heroes[0], 99f);
        Run("wait 3");
        while (Hud.Instance.IsStoryDialogOpen) Run("ui " + storyButton);
        var map = Map.Instance;
        Run("key A", Mouse(map.ExitPortal.transform.position), "click right");
        for (int i = 0; i < 900 && !(HeroManager.Instance.HaveLivingHeroesEscaped && map.ExitPortal.IsClosed); i++) Console.Frame();
        int frames = 0;
        for (; map && frames < 300; frames++) Console.Frame();
        Assert.InRange(frames * GameConsole.FrameTime, 2f, 2.5f);
        UntilPlay(nextLevel);
    }
}
