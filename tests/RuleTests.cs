/*
 * These xUnit tests check game rules. Each one starts from Play() or from a new Game on a named
 * scene, then drives it in one of two ways: by calling component methods directly, or by sending
 * console commands such as "wait", "ui", "key", "mouse" and "click" through game.Run. It then
 * checks component fields, destroyed objects or HUD text. Helpers such as Find, Heroes and TextOf
 * come in through the static Game import.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules and edge cases that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void Cache_pays_only_when_its_hitpoints_land_on_a_whole_item()
    {
        var game = Play();
        var cache = Find<ResourceCache>("CPU Cache");
        var hero = Heroes[0];
        // With bare hands the first harvest gives no item and the second does.
        Assert.False(cache.GetHarvestedByHero(hero));
        Assert.True(cache.GetHarvestedByHero(hero));
        // With both tools added, the same false-then-true pair is expected again.
        hero.Tools.AddTool(ToolType.Chisel);
        hero.Tools.AddTool(ToolType.Pickaxe);
        Assert.False(cache.GetHarvestedByHero(hero));
        Assert.True(cache.GetHarvestedByHero(hero));
        // The wait gives the emptied cache time to be destroyed, and Unity's bool conversion of a
        // destroyed object is false.
        game.Run("wait 0.1");
        Assert.False(cache);
        Assert.Equal("CPU: 5", TextOf("Hud.cpu"));
    }

    [Fact]
    public void Toolbox_hands_out_what_it_rolled_until_empty_and_one_weapon_at_most_per_hero()
    {
        Play();
        var box = Find<Toolbox>("Toolbox");
        // Setting the rolled counts by hand makes the contents fixed: two gem tools, no repair
        // tools and six weapons.
        box._gemToolCount = 2;
        box._repairToolCount = 0;
        box._weaponCount = 6;
        box.Claim(Heroes[0]);
        Assert.Same(Heroes[0], box.ClaimedByHero);
        Assert.All(new[] { box.GetTool(), box.GetTool() }, tool => Assert.False(tool.IsRepairTool));
        Assert.False(box.HasTool);
        Assert.Null(box.GetTool());
        int weapons = 0;
        // Six weapons were stocked, but the loop expects only HERO_COUNT of them to come out, at
        // most one for each hero.
        for (; box.HasWeapon; weapons++) Assert.Equal("Sword", box.GetWeapon().Name);
        Assert.Equal(HeroManager.HERO_COUNT, weapons);
        Assert.Null(box.GetWeapon());
    }

    [Fact]
    public void Better_weapon_is_the_next_one_clamped_at_both_ends()
    {
        new Game("System");
        var weapons = WeaponManager.Instance;
        var poke = weapons.GetWeapon(WeaponType.Poke);
        var blaster = weapons.GetWeapon(WeaponType.Blaster);
        // Null maps to the lowest weapon, and the top weapon maps to itself.
        Assert.Same(poke, weapons.GetBetterWeapon(null));
        Assert.Same(weapons.GetWeapon(WeaponType.Sword), weapons.GetBetterWeapon(poke));
        Assert.Same(blaster, weapons.GetBetterWeapon(blaster));
    }

    [Fact]
    public void Building_is_built_when_hitpoints_reach_the_top_and_then_ignores_changes_until_powered()
    {
        var game = Play();
        game.Run("ui Build Generator", "mouse 0 4", "click left");
        var building = Object.FindObjectsOfType<Building>().Single();
        var bar = building._hitpointsDisplay._bar;
        Assert.True(building.HasActionAvailable());
        // With a maximum of 8, hitpoints of 7.5 set the bar to 7.5 / 8 = 0.9375. The next +1
        // passes the maximum and completes the building.
        building.AdjustHitpoints(7.5f);
        Assert.False(building.IsBuilt);
        Assert.Equal(7.5f / 8f, bar.sizeDelta.x);
        building.AdjustHitpoints(1f);
        Assert.True(building.IsBuilt);
        Assert.False(building.HasActionAvailable());
        // Once the building is built, the loss is ignored and the bar stays full.
        building.AdjustHitpoints(-5f);
        Assert.Equal(1f, bar.sizeDelta.x);
    }

    [Fact]
    public void Melee_enemy_gives_up_the_chase_past_its_anchor_and_goes_home()
    {
        var game = Play();
        var bug = GameObject.Find("Bug 2").GetComponent<MeleeEnemy>();
        var anchor = new Vector3(24, 0, 16);
        bug.Attack(Heroes[0]);
        float farthest = 0f;
        // Over 240 frames the bug has time to chase, stop at its anchor limit and return home.
        for (int frame = 0; frame < 240; frame++)
        {
            game.Console.Frame();
            farthest = Mathf.Max(farthest, Vector3.Distance(bug.transform.position, anchor));
        }
        // The chase may overshoot _anchorDistance by at most 0.5 units.
        Assert.InRange(farthest, bug._anchorDistance, bug._anchorDistance + 0.5f);
        Assert.InRange(Vector3.Distance(bug.transform.position, anchor), 0f, bug._anchorOffsetRange);
    }

    [Fact]
    public void Ranged_hero_strikes_from_afar_and_kills_alone()
    {
        var game = Play();
        var hero = Heroes[0];
        hero.SetWeapon(WeaponManager.Instance.GetWeapon(WeaponType.Blaster));
        var bug = GameObject.Find("Bug 2");
        game.Run("ui Profile 1", Mouse(bug.transform.position), "click right");
        float distanceAtFirstHit = -1f;
        // The loop ends early once the bug is destroyed. Story dialogs are closed each frame so
        // that they do not stall play.
        for (int frame = 0; frame < 600 && bug; frame++)
        {
            game.Console.Frame();
            if (distanceAtFirstHit < 0f && game.Printed("sound: sfx_hit")) distanceAtFirstHit = Vector3.Distance(hero.transform.position, bug.transform.position);
            while (Hud.Instance.IsStoryDialogOpen) game.Run("ui Continue");
        }
        Assert.False(bug);
        // The distance is recorded on the first hit sound only. A value above 3 shows that the
        // hero struck from range.
        Assert.True(distanceAtFirstHit > 3f);
    }

    [Fact]
    public void Select_all_skips_dead_heroes_and_toggles_off_when_all_living_are_selected()
    {
        var game = Play();
        // The 99 damage kills the third hero, so the first A selects only the three living heroes.
        Heroes[2].TakeDamage(99f, null);
        game.Run("key A");
        Assert.Equal(new[] { true, true, false, true }, Heroes.Select(hero => hero.IsSelected));
        game.Run("key A");
        Assert.All(Heroes, hero => Assert.False(hero.IsSelected));
    }

    [Fact]
    public void Chat_window_with_an_empty_text_is_finished_at_once()
    {
        var game = new Game("Intro");
        // With an empty text, Continue must already be present after 0.1 seconds.
        ChatWindow.Instance.Show(new TextAsset(""));
        game.Run("wait 0.1");
        Assert.Equal("", TextOf("ChatWindow.screenText"));
        Assert.NotNull(GameObject.Find("Continue"));
    }
}
