/*
 * Routes hero selection and command input. Hover and click events forwarded from HeroSelect arrive
 * here, and Update runs once per frame. Update counts the selected heroes and shows the HUD hint
 * for whatever the pointer is over. It handles the Escape, A and number keys, and on right click
 * gives each selected hero the order that matches the pointed object. Hero ids double as indexes
 * into Heroes, which holds because HeroManager initializes each hero with its array position. Most
 * paths ignore input while the session blocks it or before heroes exist.
 */
using UnityEngine;
using Bralerix;

public class HeroInterface : MonoBehaviour
{
    public static HeroInterface Instance { get; private set; }

    public Hero[] Heroes { get { return HeroManager.Instance.Heroes; } }

    public AppPointer _pointer;

    public void HandleMouseClick(Hero hero)
    {
        if (!Session.Instance.AllowInput || !HeroManager.Instance.HasHeroes) return;

        ToggleHero(hero.Id);
    }

    public void HandleHover(Hero hero)
    {
        if (!Session.Instance.AllowInput || !HeroManager.Instance.HasHeroes) return;

        hero.Hover();
        Hud.Instance.HoverHero(hero.Id);
    }

    public void HandleUnhover(Hero hero)
    {
        hero.Unhover();
        Hud.Instance.UnhoverHero(hero.Id);
    }

    public void SelectAllHeroes()
    {
        SimpleSounds.Instance.Play("sfx_click", 0.3f);

        // Each hero is selected silently so only one click sound plays; SelectHero skips heroes
        // that cannot be selected.
        foreach (Hero hero in Heroes) SelectHero(hero.Id, false);
    }

    public void SelectHero(int id, bool playSound = true)
    {
        if (!Session.Instance.AllowInput || !HeroManager.Instance.HasHeroes) return;
        // Heroes in the middle of a portal jump have CanBeSelected cleared and are refused here.
        if (!Heroes[id].CanBeSelected) return;

        if (playSound) SimpleSounds.Instance.Play("sfx_click", 0.3f);

        Heroes[id].Select();
        Hud.Instance.SelectHero(id);
    }

    public void UnselectAllHeroes()
    {
        SimpleSounds.Instance.Play("sfx_select", 0.3f);

        foreach (Hero hero in Heroes) UnselectHero(hero.Id, false);
    }

    public void UnselectHero(int id, bool playSound = true)
    {
        if (playSound) SimpleSounds.Instance.Play("sfx_select", 0.3f);

        Heroes[id].Unselect();
        Hud.Instance.UnselectHero(id);
    }

    private void ToggleHero(int id)
    {
        if (!Session.Instance.AllowInput || !HeroManager.Instance.HasHeroes) return;

        // Without the control key, the clicked hero becomes the only selection; with control held,
        // the other heroes keep their state.
        bool isControl = HeroInput.IsControlKeyPressed;
        foreach (Hero hero in Heroes)
        {
            if (hero.Id == id)
            {
                if (hero.IsSelected) UnselectHero(id);
                else SelectHero(id);
            }
            else if (!isControl) UnselectHero(hero.Id);
        }
    }

    protected void Awake()
    {
        Instance = this;
    }

    protected void Update()
    {
        if (!Session.Instance.AllowInput) return;
        if (!HeroManager.Instance.HasHeroes) return;

        int selectedCount = 0;
        foreach (Hero hero in Heroes) if (hero.IsSelected) selectedCount++;

        // SET DEFAULT IN-WORLD COMMAND TEXT

        Building building = null;
        HeroTarget heroTarget = null;
        Portal portal = null;
        ResourceCache cache = null;
        Tile tile = null;
        Toolbox toolbox = null;
        if (_pointer.Target)
        {
            building = _pointer.Target.Building;
            heroTarget = _pointer.Target.HeroTarget;
            portal = _pointer.Target.Portal;
            cache = _pointer.Target.ResourceCache;
            tile = _pointer.Target.Tile;
            toolbox = _pointer.Target.Toolbox;
        }

        // The checks below run in fixed priority: a tile beats an enemy, an enemy beats a portal,
        // and so on. A target with none of the listed components shows the move hint.
        if (selectedCount == 0)
        {
            Hud.Instance.ShowCommandInfo("Left Click", "Select Rogue");
        }
        else if (!_pointer.Target)
        {
            Hud.Instance.ClearCommandInfo();
        }
        else if (tile)
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Move to position");
        }
        else if (heroTarget)
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Attack");
        }
        else if (portal)
        {
            portal.SetCommandInfoOnHud();
        }
        else if (building)
        {
            building.SetCommandInfoOnHud();
        }
        else if (cache)
        {
            cache.SetCommandInfoOnHud();
        }
        else if (toolbox)
        {
            toolbox.SetCommandInfoOnHud();
        }
        else Hud.Instance.ShowCommandInfo("Right Click", "Move to position");
        
        // HANDLE GLOBAL KEYS AND BUTTONS

        if (selectedCount == 0 && Input.GetKeyDown(KeyCode.Escape))
        {
            // With nothing selected, Escape pauses or unpauses, and returning skips the rest of
            // this frame's input.
            AppTime.TogglePause();
            return;
        }

        if (selectedCount > 0)
        {
            // While paused, Escape with a selection does nothing here, because the pause toggle
            // needs an empty selection.
            if (!AppTime.IsPaused && Input.GetKeyDown(KeyCode.Escape))
            {
                UnselectAllHeroes();
                return;
            }

            // A works as a toggle: with every living hero selected it clears the selection, and
            // otherwise it selects all (below).
            if (selectedCount >= HeroManager.Instance.LivingHeroCount && Input.GetKeyDown(KeyCode.A))
            {
                UnselectAllHeroes();
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                // A left click on empty space or a tile clears the selection. Any left click made
                // with a selection returns early, which skips the number keys and right-click
                // handling this frame.
                if (_pointer.HoveredTransform == null || (_pointer.Target != null && _pointer.Target.Tile))
                {
                    UnselectAllHeroes();
                }
                return;
            }
        }
        // Also reached with nothing selected, so A selects everyone when no hero is selected.
        if (Input.GetKeyDown(KeyCode.A) && selectedCount < HeroManager.Instance.LivingHeroCount)
        {
            SelectAllHeroes();
            return;
        }
        // Keys 1 to 4 map to hero ids 0 to 3, matching HERO_COUNT. They toggle the same way a
        // click does, honouring the control key.
        if (Input.GetKeyDown(KeyCode.Alpha1)) ToggleHero(0);
        if (Input.GetKeyDown(KeyCode.Alpha2)) ToggleHero(1);
        if (Input.GetKeyDown(KeyCode.Alpha3)) ToggleHero(2);
        if (Input.GetKeyDown(KeyCode.Alpha4)) ToggleHero(3);

        // HANDLE RIGHT CLICK INTERACTIONS

        bool batchedMove = !HeroInput.IsControlKeyPressed;
        // batchedMove is true unless control is held, and it is passed to every order below.
        if (Input.GetMouseButtonDown(1) && _pointer.Target != null)
        {
            SimpleSounds.Instance.Play("sfx_click", 0.3f);

            if (tile)
            {
                foreach (Hero hero in Heroes)
                {
                    if (hero.IsSelected) hero.MoveToPosition(_pointer.HitPoint, batchedMove);
                }
            }
            else if (heroTarget)
            {
                foreach (Hero hero in Heroes)
                {
                    if (hero.IsSelected) hero.Attack(heroTarget, batchedMove);
                }
            }
            else if (portal)
            {
                foreach (Hero hero in Heroes)
                {
                    if (hero.IsSelected) hero.MoveToPortal(portal, batchedMove);
                }
            }
            else if (building && building.HasActionAvailable())
            {
                foreach (Hero hero in Heroes)
                {
                    if (hero.IsSelected) hero.MoveToBuilding(building, batchedMove);
                }
            }
            else if (cache)
            {
                foreach (Hero hero in Heroes)
                {
                    if (hero.IsSelected) hero.MoveToResourceCache(cache, batchedMove);
                }
            }
            else if (toolbox)
            {
                foreach (Hero hero in Heroes)
                {
                    if (hero.IsSelected) hero.MoveToToolbox(toolbox, batchedMove);
                }
            }
            // else generic position adjacent to current target for pathfinding
            else
            {
                // Reached when the target has none of the listed components, or is a building with
                // no action. Heroes walk to the target's Position rather than the raw hit point.
                Debug.Log("move to generic position");
                foreach (Hero hero in Heroes)
                {
                    if (hero.IsSelected) hero.MoveToPosition(_pointer.Target.Position, batchedMove);
                }
            }
        }
    }
}
