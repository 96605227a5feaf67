/*
 * Base for a hero's tasks: Begin shows the task's Description on the hero's HUD profile, Process
 * runs each frame (empty here), and Finish resets the profile to Idle and marks the task complete.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroAction
{
    public bool IsComplete { get; protected set; }
    public string Description { get; protected set; }

    protected const float BASE_ACTION_DURATION = 1f;

    protected Hero _hero;

    public virtual void Begin()
    {
        Hud.Instance.GetHeroProfile(_hero).SetActionDescription(Description);
    }

    public virtual void Finish(bool success = true)
    {
        Hud.Instance.GetHeroProfile(_hero).SetActionDescription("Idle");
        IsComplete = true;
    }

    public virtual void Process()
    {

    }
}
