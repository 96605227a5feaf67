/*
 * Jumps a hero through an open portal in an arc, then removes it from the map. Begin aborts if the
 * portal is closed or its teleport location is more than 6 units away; otherwise it turns off
 * pathfinding and selection for the hero. Process moves the hero toward the teleport location at
 * _speed and raises the mesh in a triangular arc. It calls ExitMap once the hero reaches the
 * target.
 */
using System;
using UnityEngine;
using Bralerix;

[Serializable]
public class HeroEnterPortalAction : HeroAction
{
    private float _speed;
    private Portal _portal;
    private Vector3 _beginPosition;
    private Vector3 _endPosition;
    private float _initialDistance;

    public HeroEnterPortalAction(Hero hero, Portal portal, float speed)
    {
        _hero = hero;
        _portal = portal;
        _speed = speed;
    }

    public override void Begin()
    {
        base.Begin();

        if (!_portal.IsOpen)
        {
            Debug.Log("Portal is closed!");
            Finish(true);
            return;
        }

        _beginPosition = _hero.transform.position;
        _endPosition = _portal.TeleportLocation;
        _initialDistance = Vector3.Distance(_beginPosition, _endPosition);

        const float MAX_JUMP_DISTANCE = 6f;

        if (_initialDistance > MAX_JUMP_DISTANCE)
        {
            Debug.Log("Too far away for HeroEnterPortalAction.Begin! " + _initialDistance.ToString("F2"));
            Finish(true);
            return;
        }

        // With the NavMeshAgent disabled it does not fight the position Process writes directly;
        // Finish turns it back on.
        _hero.NavMeshAgent.enabled = false;
        _hero.Unselect();
        _hero.CanBeSelected = false;

        SimpleSounds.Instance.Play("sfx_teleport_out", 1f);
    }

    public override void Finish(bool success = true)
    {
        // Passes true to the base whatever the argument, including on the early exits from Begin.
        base.Finish(true);

        IsComplete = true;
        _hero.NavMeshAgent.enabled = true;
        _hero.CanBeSelected = true;
    }

    public override void Process()
    {
        if (IsComplete) return;

        _hero.transform.position = Vector3.MoveTowards(_hero.transform.position, _endPosition, _speed * AppTime.deltaGameTime);
        float currentDistance = Vector3.Distance(_hero.transform.position, _endPosition);

        const float MAX_JUMP_DISTANCE = 6f;

        if (currentDistance > MAX_JUMP_DISTANCE)
        {
            Debug.Log("Too far away for HeroEnterPortalAction.Process! " + currentDistance.ToString("F2"));
            Finish(true);
            return;
        }

        // This check runs before the division below, so a zero initial distance ends the action
        // before any division happens.
        if (currentDistance <= 0f)
        {
            Finish(true);
            _hero.ExitMap();
            return;
        }

        float t = 1f - (currentDistance / _initialDistance);
        _hero.transform.position = Vector3.Lerp(_beginPosition, _endPosition, t);

        // The offset climbs linearly to the midpoint and falls back; for example, t = 0.2 and t =
        // 0.8 both give 0.1.
        float offset = (t > 0.5) ? 1f - t : t; // rise height is 0.5f
        offset *= 0.5f;
        _hero.SetMeshOffset(offset);
    }
}
