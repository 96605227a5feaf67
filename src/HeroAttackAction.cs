/*
 * Drives one hero attacking a HeroTarget until the target is gone. Begin picks the strike timer by
 * weapon type and leaves the cooldown already finished. Process ticks the cooldown only between
 * strikes and hands off to the melee or ranged routine. Each routine alternates between
 * approaching with the NavMeshAgent running and striking with the agent stopped while a curve
 * drives the position. It deals damage once per strike and resets both timers when the strike
 * ends. Finish clears the hero's attacking flag and restarts the agent.
 */
using System;
using UnityEngine;
using Bralerix;

// ACTION FOR MELEE/RANGED ATTACKING ON A HERO TARGET

public class HeroAttackAction : HeroAction
{
    private const float BASE_COOLDOWN = 1f;
    private const float MELEE_ATTACK_DURATION = 0.6f;
    private const float RANGED_ATTACK_DURATION = 0.6f;
    private const float RANGED_OFFSET_RADIUS = 3f;

    private bool _isAttacking;
    private bool _hasStruck;
    private bool _isLeaping;
    private HeroTarget _target;
    private Timer _actionTimer;
    private Timer _cooldownTimer;
    private Timer _leapTimer;
    private Vector3 _currentOffset;
    private Vector3 _beginPosition;
    private Vector3 _endPosition;

    public HeroAttackAction(Hero hero, HeroTarget target)
    {
        _hero = hero;
        _target = target;
        
        // Uses HeroMoveAction.LEAP_TIME, without the move action's random jitter, for the hops a
        // ranged hero makes while repositioning.
        _leapTimer = new Timer(HeroMoveAction.LEAP_TIME);

        Description = "Attacking";
    }

    public override void Begin()
    {
        base.Begin();

        _hero.IsAttacking = true;
        _actionTimer = (_hero.Weapon.IsMelee) ? new Timer(MELEE_ATTACK_DURATION) : new Timer(RANGED_ATTACK_DURATION);
        _cooldownTimer = new Timer(BASE_COOLDOWN);
        // Starting the cooldown finished lets the first strike begin as soon as the hero is in
        // range, with no BASE_COOLDOWN wait.
        _cooldownTimer.FinishNow();
        SetOffset();
    }

    public override void Finish(bool success = true)
    {
        base.Finish(success);

        _hero.IsAttacking = false;
        _hero.NavMeshAgent.isStopped = false;
       
        IsComplete = true;
    }

    public override void Process()
    {
        // Unity's equality treats a destroyed object as null, and HeroTarget destroys its own
        // GameObject at zero health, so a kill ends the action on a later frame.
        if (_target == null)
        {
            Finish(false);
            return;
        }

        float distance = Vector3.Distance(_hero.transform.position, _target.transform.position);
        
        // The cooldown only advances between strikes, so the 1 s wait counts from the moment a
        // strike's timer completes.
        if (!_isAttacking)
        {
            _cooldownTimer.Update(AppTime.deltaGameTime);
        }

        if (_hero.Weapon.IsMelee) ProcessMelee(distance);
        else ProcessRanged(distance); 
    }

    /// <summary>
    /// Spreads approach destinations around the target. insideUnitSphere scaled by the radius, with
    /// y flattened, gives a point at most radius away in the XZ plane.
    /// </summary>
    private void SetOffset()
    {
        float radius = (_hero.Weapon.IsMelee) ? _hero.Weapon.Range : RANGED_OFFSET_RADIUS;

        _currentOffset = UnityEngine.Random.insideUnitSphere * radius;
        _currentOffset.y = 0f;
    }

    private void ProcessMelee(float distance)
    {
        if (_isAttacking)
        {
            _actionTimer.Update(AppTime.deltaGameTime);
            // The hero lunges from where the strike began to the target's position at that moment,
            // and MeleeAttackCurve shapes the progress.
            _hero.transform.position = Vector3.Lerp(_beginPosition, _endPosition, _hero.MeleeAttackCurve.Evaluate(_actionTimer.t));
            if (!_hasStruck)
            {
                // Damage lands once per strike, on the first frame the timer's t exceeds 0.5;
                // _hasStruck blocks any repeat.
                if (_actionTimer.t > 0.5f)
                {
                    _target.TakeDamage(_hero, _hero.Weapon.Damage);
                    _hasStruck = true;
                }
            }
            else if (_actionTimer.IsComplete)
            {
                // A strike can end only after it has landed. Resetting the cooldown here starts
                // the wait before the next strike.
                _hasStruck = false;
                _isAttacking = false;
                _actionTimer.Reset();
                _cooldownTimer.Reset();
            } 
        }
        else
        {
            // A strike starts only inside weapon range with the cooldown done. Otherwise the hero
            // chases the offset point, and this branch also restarts an agent that a strike
            // stopped.
            if (distance < _hero.Weapon.Range && _cooldownTimer.IsComplete)
            {
                _isAttacking = true;
                _hero.NavMeshAgent.isStopped = true;
                // A fresh offset for each strike sends the next approach to a different spot.
                SetOffset();
                _beginPosition = _hero.transform.position;
                _endPosition = _target.transform.position;
            }
            else
            {
                _hero.NavMeshAgent.destination = (_target.transform.position + _currentOffset);
                _hero.NavMeshAgent.isStopped = false;
            }
        }
    }

    private void ProcessRanged(float distance)
    {
        if (_isLeaping)
        {
            HeroMoveAction.ManageLeap(_hero, _leapTimer);
            if (_leapTimer.IsComplete) _isLeaping = false;
        }

        if (_isAttacking)
        {
            _actionTimer.Update(AppTime.deltaGameTime);
            _hero.transform.position = Vector3.Lerp(_beginPosition, _endPosition, _hero.RangedAttackCurve.Evaluate(_actionTimer.t));
            if (!_hasStruck)
            {
                if (_actionTimer.t > 0.5f)
                {
                    _target.TakeDamage(_hero, _hero.Weapon.Damage);
                    _hasStruck = true;
                }
            }
            else if (_actionTimer.IsComplete)
            {
                _hasStruck = false;
                _isAttacking = false;
                _actionTimer.Reset();
                _cooldownTimer.Reset();
            }
        }
        else
        {
            // Horizontal direction from the target toward the hero. It is used both to push the
            // hero back on a strike and to place the approach point on the hero's side.
            Vector3 toHero = (_hero.transform.position - _target.transform.position).normalized;
            toHero.y = 0f;
            // No strike starts during a hop; the current leap must finish first.
            if (!_isLeaping && distance < _hero.Weapon.Range && _cooldownTimer.IsComplete)
            {
                _isAttacking = true;
                _hero.NavMeshAgent.isStopped = true;
                SetOffset();
                _beginPosition = _hero.transform.position;
                // A ranged strike kicks the hero back KickDistance away from the target instead of
                // lunging in.
                _endPosition = _hero.transform.position + (toHero * _hero.Weapon.KickDistance);
            }
            else if (distance >= _hero.Weapon.Range)
            {
                // The destination sits Range minus RANGED_OFFSET_RADIUS from the target on the
                // hero's side, plus an offset of up to that radius. For example, Range 10 gives a
                // point 7 units out, moved by up to 3.
                _hero.NavMeshAgent.destination = (_target.transform.position + (toHero * (_hero.Weapon.Range - RANGED_OFFSET_RADIUS)) + _currentOffset);
                _hero.NavMeshAgent.isStopped = false;
                // Each out-of-range frame starts a hop if none is running, so the hero keeps
                // hopping while it closes the distance.
                if (!_isLeaping)
                {
                    _isLeaping = true;
                    _leapTimer.Reset();
                }
            }
        }
    }
}
