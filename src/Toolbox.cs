/*
 * A pickup cache of tools and weapons. Awake may randomize how many of each it holds. Claim
 * records the claiming hero and builds FIFO queues of random tool assets and upgraded weapons,
 * which GetTool and GetWeapon then hand out one at a time until empty. The queues only exist after
 * Claim, so HasTool, HasWeapon and the getters depend on it having run.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Bralerix;

public class Toolbox : MonoBehaviour
{
    public int _gemToolCount;
    public int _repairToolCount;
    public int _weaponCount;

    [Space]
    public bool _randomGemTools;
    public bool _randomRepairTools;
    public bool _randomWeapons;
    public int _randomMax = 4;

    [Space]
    public float _interactionDistance = 1;

    private Queue<ToolData> _toolQueue;
    private Queue<WeaponData> _weaponQueue;

    public bool HasTool
    {
        get
        {
            return _toolQueue.Count > 0;
        }
    }

    public bool HasWeapon
    {
        get
        {
            return _weaponQueue.Count > 0;
        }
    }

    public Hero ClaimedByHero { get; private set; }

    public void Claim(Hero claimant)
    {
        ClaimedByHero = claimant;

        //
        // Tools
        //

        _toolQueue = new Queue<ToolData>();

        // Each gem tool is Chisel, Pickaxe or Shovel with equal chance, since Range(0, 3) yields
        // 0, 1 or 2.
        for (int i = 0; i < _gemToolCount; i++)
        {
            int random = UnityEngine.Random.Range(0, 3);
            if (random == 0)
            {
                _toolQueue.Enqueue(ToolManager.Instance.GetToolData(ToolType.Chisel));
            }
            if (random == 1)
            {
                _toolQueue.Enqueue(ToolManager.Instance.GetToolData(ToolType.Pickaxe));
            }
            if (random == 2)
            {
                _toolQueue.Enqueue(ToolManager.Instance.GetToolData(ToolType.Shovel));
            }
        }

        // Repair tools use the same scheme with Hammer, Screwdriver or Wrench.
        for (int i = 0; i < _repairToolCount; i++)
        {
            int random = UnityEngine.Random.Range(0, 3);
            if (random == 0)
            {
                _toolQueue.Enqueue(ToolManager.Instance.GetToolData(ToolType.Hammer));
            }
            if (random == 1)
            {
                _toolQueue.Enqueue(ToolManager.Instance.GetToolData(ToolType.Screwdriver));
            }
            if (random == 2)
            {
                _toolQueue.Enqueue(ToolManager.Instance.GetToolData(ToolType.Wrench));
            }
        }

        //
        // Weapons
        //

        _weaponQueue = new Queue<WeaponData>();

        // make a random list of heroes
        var heroes = new List<Hero>(HeroManager.Instance.Heroes);

        // Heroes are drawn without replacement, so each weapon upgrades a different hero's current
        // weapon and at most one per hero is queued; e.g. _weaponCount 5 with 3 heroes queues 3.
        for(int i = 0; i < _weaponCount; i++)
        {
            // no more heroes
            if(heroes.Count == 0)
            {
                break;
            }

            // pick a random hero to become better weapon
            var randomId = UnityEngine.Random.Range(0, heroes.Count);
            var hero = heroes[randomId];
            heroes.RemoveAt(randomId);

            _weaponQueue.Enqueue(WeaponManager.Instance.GetBetterWeapon(hero.Weapon));
        }
    }

    public void Die()
    {
        Destroy(gameObject);
    }

    public ToolData GetTool()
    {
        if (_toolQueue.Count > 0)
        {
            // Returns tools in the order they were queued, and null once the queue is empty.
            return _toolQueue.Dequeue();
        }

        return null;
    }

    public Vector3 GetInteractionPosition(Hero hero)
    {
        var dir = (hero.transform.position - transform.position).normalized;
        // Y is zeroed after normalizing, so the point lies at the box's height and ends up closer
        // than _interactionDistance when the hero stands higher or lower.
        dir.y = 0;
        return transform.position + dir * _interactionDistance;
    }

    public WeaponData GetWeapon()
    {
        if (_weaponQueue.Count > 0)
        {
            return _weaponQueue.Dequeue();
        }

        return null;
    }

    public void SetCommandInfoOnHud()
    {
        // The hint names a single category only when exactly one count is nonzero; mixed or
        // all-zero caches read "Tools Cache".
        if (_gemToolCount > 0 && _repairToolCount == 0 && _weaponCount == 0)
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Open Gem Tool Cache");
        }
        else if(_gemToolCount == 0 && _repairToolCount > 0 && _weaponCount == 0)
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Open Repair Tool Cache");
        }
        else if (_gemToolCount == 0 && _repairToolCount == 0 && _weaponCount > 0)
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Open Weapon Cache");
        }
        else
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Open Tools Cache");
        }
    }

    protected void Awake()
    {
        if(_randomGemTools)
        {
            // Integer Random.Range excludes its upper bound, so with _randomMax 4 the count is 1
            // to 4.
            _gemToolCount = UnityEngine.Random.Range(0, _randomMax) + 1;
        }

        if(_randomRepairTools)
        {
            _repairToolCount = UnityEngine.Random.Range(0, _randomMax) + 1;
        }

        if(_randomWeapons)
        {
            _weaponCount = UnityEngine.Random.Range(0, _randomMax) + 1;
        }
    }
}
