/*
 * Has a hero repair a Building. Begin registers the hero as a worker and Finish unregisters it,
 * while Process adds the hero's RepairPoints once per second of game time until IsBuilt.
 */
using System;
using UnityEngine;
using Bralerix;

[Serializable]
public class HeroBuildAction : HeroAction
{
    private Building _building;
    private Timer _timer;
    private Vector3 _beginPosition;

    public HeroBuildAction(Hero hero, Building building)
    {
        _hero = hero;
        _building = building;

        _timer = new Timer(BASE_ACTION_DURATION);

        Description = "Building";
    }

    public override void Begin()
    {
        base.Begin();

        _beginPosition = _hero.transform.position;
        _building.StartWork(_hero);
    }

    public override void Finish(bool success = true)
    {
        base.Finish(success);
        
        IsComplete = true;
        _building.StopWork(_hero);
    }

    public override void Process()
    {
        // A building that is already finished when processing starts ends the action as
        // unsuccessful.
        if (_building.IsBuilt)
        {
            Finish(false);
            return;
        }

        _timer.Update(AppTime.deltaGameTime);
        if (_timer.IsComplete)
        {
            // For example, a hero holding a hammer and a wrench adds 3 hitpoints per tick.
            _building.AdjustHitpoints(_hero.Tools.RepairPoints);
            _timer.Reset();
        }
        if (_building.IsBuilt) Finish(true);
    }
}
