/*
 * Spends Portal.COST_TO_OPEN CPU to open a closed portal when Begin runs. A portal that is already
 * open, or too little CPU, ends the action as unsuccessful and spends nothing.
 */
using UnityEngine;
using Bralerix;

public class HeroOpenPortalAction : HeroAction
{
    private Portal _portal;

    public HeroOpenPortalAction(Hero hero, Portal portal)
    {
        _hero = hero;
        _portal = portal;
    }

    public override void Begin()
    {
        base.Begin();

        if (_portal.IsOpen)
        {
            Debug.Log("Portal is already open!");
            Finish(false);
            return;
        }

        if (HeroResources.Instance.Cpu < Portal.COST_TO_OPEN)
        {
            Debug.Log("Not enough crystals to open portal");
            Finish(false);
            return;
        }

        _portal.Open(false);
        HeroResources.Instance.AdjustCpu(-Portal.COST_TO_OPEN);
    }
}
