/*
 * Has a hero strike a ResourceCache over and over until it is gone. Each 0.7 s cycle lunges toward
 * the cache along MeleeAttackCurve and hits it once. The sound played depends on what
 * GetHarvestedByHero returns.
 */
using UnityEngine;
using Bralerix;

public class HeroHarvestAction : HeroAction
{
    private const float HARVEST_ACTION_DURATION = 0.7f;

    private bool _hasStruck;
    private ResourceCache _resourceCache;
    private Timer _timer;
    private Vector3 _beginPosition;
    private Vector3 _endPosition;

    public HeroHarvestAction(Hero hero, ResourceCache resourceCache)
    {
        _hero = hero;
        _resourceCache = resourceCache;

        _timer = new Timer(HARVEST_ACTION_DURATION);
        Description = "Harvesting " + ((resourceCache.IsMem) ? "MEM" : "CPU");
    }

    public override void Begin()
    {
        base.Begin();
        
        // Unity's equality reports a destroyed cache as null, which ends the action here and in
        // Process.
        if (_resourceCache == null)
        {
            Finish(false);
            return;
        }

        _beginPosition = _hero.transform.position;
        _endPosition = _resourceCache.transform.position;
    }

    public override void Process()
    {
        if (_resourceCache == null)
        {
            Finish(false);
            return;
        }

        _timer.Update(AppTime.deltaGameTime);
        _hero.transform.position = Vector3.Lerp(_beginPosition, _endPosition, _hero.MeleeAttackCurve.Evaluate(_timer.t));
        if (!_hasStruck)
        {
            if (_timer.t >= 0.5f)
            {
                // True plays the harvest sound, false the cache-hit sound.
                if (_resourceCache.GetHarvestedByHero(_hero))
                {
                    SimpleSounds.Instance.Play("sfx_harvest", 0.3f);
                }
                else SimpleSounds.Instance.Play("sfx_hit_cache", 0.3f);

                _hasStruck = true;
            } 
        }
        // Resetting restarts the lunge from the same begin position, so strikes repeat for as long
        // as the cache exists.
        if (_timer.IsComplete)
        {
            _hasStruck = false;
            _timer.Reset();
        }

        // A cache that is gone by this point finishes the action as a success. One found gone at
        // the top of a later call finishes it as a failure.
        if (_resourceCache == null)
        {
            Finish(true);
            return;
        }
    }
}
