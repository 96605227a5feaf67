/*
 * Awake caches whichever game components sit on this object or its parents once, so pointer code
 * can ask what was hit without searching again.
 */
using UnityEngine;

public class PointerTarget : MonoBehaviour
{
    public Building Building { get; private set; }
    public Hero Hero { get; private set; }
    public HeroTarget HeroTarget { get; private set; }
    public Portal Portal { get; private set; }
    public ResourceCache ResourceCache { get; private set; }
    public Tile Tile { get; private set; }
    public Toolbox Toolbox { get; private set; }

    /// <summary>
    /// Unity's bool check on the Portal treats a destroyed portal as missing, and the target then
    /// falls back to the transform position.
    /// </summary>
    public Vector3 Position { get { return Portal ? Portal.EnterPosition : transform.position; } }

    protected void Awake()
    {
        // GetComponentInParent also checks this object itself. Each property stays null when no
        // such component exists up the hierarchy.
        Building = GetComponentInParent<Building>();
        Hero = GetComponentInParent<Hero>();
        HeroTarget = GetComponentInParent<HeroTarget>();
        Portal = GetComponentInParent<Portal>();
        ResourceCache = GetComponentInParent<ResourceCache>();
        Tile = GetComponentInParent<Tile>();
        Toolbox = GetComponentInParent<Toolbox>();
    }
}
