/*
 * Walks a hero to a position with NavMeshAgent pathfinding while bouncing its mesh in repeated
 * hops. Process detects arrival from the agent's state but completes only when a hop ends, and it
 * plays a step sound after each hop.
 */
using System;
using UnityEngine;
using Bralerix;

[Serializable]
public class HeroMoveAction : HeroAction
{
    private const float LEAP_HEIGHT = 0.6f;
    public const float LEAP_TIME = 0.4f;
    private const float LEAP_JITTER = 0.1f;

    private bool _arrived;
    private Timer _leapTimer;
    private Vector3 _targetPosition;

    public HeroMoveAction(Hero hero, Vector3 position, string description)
    {
        _hero = hero;
        _targetPosition = position;

        // The hop length varies per action, between 0.3 and 0.5 s.
        _leapTimer = new Timer(LEAP_TIME + UnityEngine.Random.Range(-LEAP_JITTER, LEAP_JITTER));

        Description = description;
    }

    public override void Begin()
    {
        base.Begin();
        _hero.NavMeshAgent.SetDestination(_targetPosition);
        _leapTimer.Reset();
    }

    public static void ManageLeap(Hero hero, Timer leapTimer)
    {
        leapTimer.Update(AppTime.deltaGameTime);
        // HeroAttackAction also uses this; the mesh rises to LeapCurve's value times 0.6.
        hero.SetMeshOffset(hero.LeapCurve.Evaluate(leapTimer.t) * LEAP_HEIGHT);
    }

    public override void Process()
    {
        if (IsComplete) return;

        if (!_hero.NavMeshAgent.pathPending)
        {
            if (_hero.NavMeshAgent.remainingDistance <= _hero.NavMeshAgent.stoppingDistance)
            {
                // Arrival needs no pending path, remaining distance within the stopping distance,
                // and either no path or zero velocity. Once set, it stays set.
                if (!_hero.NavMeshAgent.hasPath || _hero.NavMeshAgent.velocity.sqrMagnitude == 0f)
                {
                    _arrived = true;                 
                }
            }
        }

        if (_leapTimer.IsComplete == false)
        {
            ManageLeap(_hero, _leapTimer);
            if (_leapTimer.IsComplete)
            {
                SimpleSounds.Instance.Play("sfx_step", 0.2f);

                if (_arrived)
                {
                    IsComplete = true;
                }
                else
                {
                    _leapTimer.Reset();
                }
            }
        }
    }
}
