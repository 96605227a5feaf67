using System;
using UnityEngine;

/// <summary>
/// Game clock: deltaGameTime stops while paused. OnPause is raised with the new state on every
/// Pause, Unpause and TogglePause.
/// </summary>
public static class AppTime
{
    public static Action<bool> OnPause;

    public static bool IsPaused { get; private set; }

    public static float deltaGameTime { get { return IsPaused ? 0f : Time.deltaTime; } }

    public static void Pause()
    {
        SetPaused(true);
    }

    public static void Unpause()
    {
        SetPaused(false);
    }

    public static void TogglePause()
    {
        SetPaused(!IsPaused);
    }

    private static void SetPaused(bool isPaused)
    {
        IsPaused = isPaused;
        OnPause?.Invoke(isPaused);
    }
}
