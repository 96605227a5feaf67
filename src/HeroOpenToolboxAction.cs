/*
 * Claims a toolbox for a hero and empties it one item per unpaused frame. It opens the tool or
 * weapon dialog for each item, then destroys the box and finishes.
 */
using UnityEngine;
using Bralerix;

public class HeroOpenToolboxAction : HeroAction
{
    private Toolbox _toolbox;

    public HeroOpenToolboxAction(Hero hero, Toolbox toolbox)
    {
        _hero = hero;
        _toolbox = toolbox;

        Description = "Opening Toolbox";
    }

    public override void Begin()
    {
        base.Begin();

        // An unclaimed box is taken, and one already held by this hero simply proceeds. One held
        // by another hero ends the action as a failure.
        if (_toolbox.ClaimedByHero == null)
        {
            _toolbox.Claim(_hero);
            SimpleSounds.Instance.Play("sfx_get", 0.6f);
        }
        else if (_toolbox.ClaimedByHero != _hero)
        {
            Debug.Log(_hero.name + " could not claim " + _toolbox.name + " because it was claimed by " + _toolbox.ClaimedByHero.name);
            Finish(false);
        }
    }

    public override void Process()
    {
        // Destroyed by something else
        if (_toolbox == null)
        {
            Finish(false);
            return;
        }

        // Paused frames take nothing, so items are only drawn while game time runs.
        if (AppTime.IsPaused) return;

        if (_toolbox.HasTool)
        {
            ToolData toolData = _toolbox.GetTool();

            ToolDialog.Instance.Open(toolData);

            Debug.Log("found " + toolData.Name);
        }
        else if (_toolbox.HasWeapon)
        {
            WeaponData weaponData = _toolbox.GetWeapon();

            WeaponDialog.Instance.Open(weaponData);

            Debug.Log("found " + weaponData.Name);
        }
        else
        {
            _toolbox.Die();
            Finish();
        }
    }
}
