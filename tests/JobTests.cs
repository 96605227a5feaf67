/*
 * Each gameplay job is run end to end through Game, which loads a scene and feeds it console
 * commands such as mouse moves, clicks, key presses and waits, then checks scene objects, UI text
 * and the lines the stubs print. Most tests start from Play(), which loads System and runs frames
 * until BugHunt accepts input. Game's constructor resets the active map name, the held keys and
 * the random seed, so each test starts alike, and the assembly turns off parallel runs because
 * scenes and managers are static. Mouse commands take world x and z, which the top-down stub
 * camera turns into a ray straight down at that point.
 */
using System.Linq;
using Bralerix;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>One test for each job of the game, run the way a player runs it.</summary>
public class JobTests
{
    [Fact]
    public void Title_turns_the_camera_plays_particles_and_opens_the_intro_and_the_jam_page()
    {
        var game = new Game("Title");
        var camera = Camera.main.transform;
        var before = camera.position;
        // Half a second gives the camera time to turn; the Rate button's link shows up only as a
        // printed open line, which Game collects in Lines.
        game.Run("wait 0.5", "ui Rate");
        Assert.NotEqual(before, camera.position);
        // Assert.All passes on an empty array, so this check also holds if the scene has no
        // particle systems.
        Assert.All(Object.FindObjectsOfType<ParticleSystem>(), p => Assert.True(p.isPlaying));
        Assert.True(game.Printed("open https://ldjam.com/"));
        game.Run("ui Play");
        Assert.True(SceneManager.GetSceneByName("Intro").isLoaded);
    }

    [Fact]
    public void Intro_types_each_text_skips_on_click_and_goes_on_to_the_system_scene()
    {
        var game = new Game("Intro");
        game.Run("wait 0.3");
        // After 0.3 s only part of the first text is typed, between 1 and 8 characters, which
        // shows the text is written out over time.
        Assert.InRange(TextOf("ChatWindow.screenText").Length, 1, 8);
        // A left click skips the typing, so 0.1 s later the whole first text is on screen.
        game.Run("click left", "wait 0.1");
        Assert.Equal("The network is failing. Bugs are eating its memory.", TextOf("ChatWindow.screenText"));
        game.Run("ui Continue", "key Return", "wait 0.1");
        Assert.Equal("Four heroes answer the call. Lead them through every sector.", TextOf("ChatWindow.screenText"));
        // Return on the last text leaves Intro and loads System.
        game.Run("key Return", "wait 0.2");
        Assert.True(SceneManager.GetSceneByName("System").isLoaded);
    }

    [Fact]
    public void Session_spawns_heroes_opens_the_level_teleports_them_in_and_plays_the_story()
    {
        var game = new Game("System");
        MapManager.OpenMap("Outpost");
        game.Run("wait 1");
        Assert.True(SceneManager.GetSceneByName("BugHunt").isLoaded);
        Assert.False(SceneManager.GetSceneByName("Outpost").isLoaded);
        // Enumerable.Range(1, 4) reads Profile 1.name through Profile 4.name in order, so the
        // names must also appear in this order.
        Assert.Equal(new[] { "Adamere", "Bellacyn", "Caeni", "Deliah" }, Enumerable.Range(1, 4).Select(i => TextOf("Profile " + i + ".name")));
        Assert.Equal("4", TextOf("Profile 4.id"));
        // 15 s covers all four teleports; the teleport sound must be printed exactly 4 times, so a
        // missing or a repeated teleport fails.
        game.Run("wait 15");
        Assert.All(Heroes, hero => Assert.True(hero.IsOnMap));
        Assert.Equal(4, game.Lines.Count(line => line == "sound: sfx_teleport_in"));
        Assert.True(Map.Instance.EnterPortal.IsClosed);
        Assert.Equal("Bugs have overrun this sector. Find and destroy every target node.", TextOf("ChatWindow.screenText"));
        // Input stays blocked while the opening story is shown and comes back once Return closes
        // it.
        Assert.False(Session.Instance.AllowInput);
        game.Run("key Return", "wait 0.1");
        Assert.True(Session.Instance.AllowInput);
    }

    /// <summary>
    /// Entry i is hero i + 1, the hero shown by Profile i + 1.
    /// </summary>
    private static bool[] Selected()
    {
        return Heroes.Select(hero => hero.IsSelected).ToArray();
    }

    [Fact]
    public void Selecting_by_profile_click_keys_and_hover()
    {
        var game = Play();
        game.Run("ui Profile 2");
        Assert.Equal(new[] { false, true, false, false }, Selected());
        // With LeftShift held, clicking a profile adds that hero to the selection instead of
        // replacing it.
        game.Run("hold LeftShift", "ui Profile 3", "release LeftShift");
        Assert.Equal(new[] { false, true, true, false }, Selected());
        // Number keys replace the selection, so the last key wins: Alpha3 and then Alpha1 leaves
        // only hero 1.
        game.Run("key Alpha3", "key Alpha1");
        Assert.Equal(new[] { true, false, false, false }, Selected());
        // A toggles: the first press selects all four heroes and the second clears them.
        game.Run("key A");
        Assert.All(Selected(), Assert.True);
        game.Run("key A");
        Assert.All(Selected(), Assert.False);
        // The world position of hero 3 becomes the pointer, so the left click lands on that hero.
        game.Run(Mouse(Heroes[2].transform.position), "click left");
        Assert.Equal(new[] { false, false, true, false }, Selected());
        game.Run("key Escape");
        Assert.All(Selected(), Assert.False);
        // A left click on empty ground at (100, 100) clears a selection made with A.
        game.Run("key A", "mouse 100 100", "click left");
        Assert.All(Selected(), Assert.False);
        // Hovering a profile turns on its hero's outline, and leaving the profile turns it off.
        game.Run("enter Profile 4");
        Assert.True(Heroes[3]._outlineObject.activeSelf);
        game.Run("exit Profile 4");
        Assert.False(Heroes[3]._outlineObject.activeSelf);
    }

    [Fact]
    public void Moving_hops_the_selected_heroes_to_the_tile_and_control_queues_orders()
    {
        var game = Play();
        // Every hero is sent to the same point, and the exact equality below checks that each one
        // ends on (4, 0, 12).
        game.Run("key A", "mouse 4 12", "click right", "wait 0.1");
        Assert.Equal("Moving", TextOf("Profile 1.action"));
        game.Run("wait 3");
        Assert.Equal("Idle", TextOf("Profile 1.action"));
        Assert.All(Heroes, hero => Assert.Equal(new Vector3(4, 0, 12), hero.transform.position));
        // The plain right-click sends the heroes to (8, 4), and the control-right-click to (4, 4)
        // is queued behind it: after 1 s hero 1 is still heading east (x above 4.5), and 3 s later
        // it stands on (4, 0, 4).
        game.Run("mouse 8 4", "click right", "hold LeftControl", "mouse 4 4", "click right", "release LeftControl", "wait 1");
        Assert.True(Heroes[0].transform.position.x > 4.5f);
        game.Run("wait 3");
        Assert.Equal(new Vector3(4, 0, 4), Heroes[0].transform.position);
    }

    [Fact]
    public void Fog_reveals_near_heroes_and_a_revealed_portal_tells_its_story()
    {
        var game = Play();
        var tile = Find<Tile>("Tile (1,5)");
        Assert.False(tile.IsRevealed);
        // Tile (1,5) becomes revealed only once the heroes stand at (4, 12).
        game.Run("key A", "mouse 4 12", "click right", "wait 3");
        Assert.True(tile.IsRevealed);
        game.Run("mouse 8 8");
        Assert.Equal("(2,2)", TextOf("DevCanvas.text"));

        Assert.False(Map.Instance.ExitPortal.gameObject.activeSelf);
        // The tile is revealed by code and no hero walks there; 2.1 s later the portal's story is
        // open and app time is paused.
        Find<Tile>("Tile (6,6)").Reveal();
        game.Run("wait 2.1");
        Assert.True(Hud.Instance.IsStoryDialogOpen);
        Assert.True(AppTime.IsPaused);
        Assert.Equal("Adamere", Find<TextMeshProUGUI>("StoryDialog.name").text);
        // Continue moves to the next speaker, from Adamere to Caeni.
        game.Run("ui Continue");
        Assert.Equal("Caeni", Find<TextMeshProUGUI>("StoryDialog.name").text);
        Assert.Equal("Clear the nodes and it will open.", Find<TextMeshProUGUI>("StoryDialog.text").text);
        // Ignore Story closes the dialog, resumes time and sets the session flag that
        // FinishLevel's other test uses to skip later stories.
        game.Run("ui Ignore Story");
        Assert.False(Hud.Instance.IsStoryDialogOpen);
        Assert.False(AppTime.IsPaused);
        Assert.True(Session.Instance.IgnoreStory);
    }

    [Fact]
    public void Fighting_kills_a_bug_and_a_hurt_hero_strikes_back_and_can_die()
    {
        var game = Play();
        var bug = GameObject.Find("Bug 2");
        game.Run("key A", Mouse(bug.transform.position), "click right", "wait 1");
        Assert.Equal("Attacking", TextOf("Profile 1.action"));
        // A destroyed GameObject compares as false, so the wait ends when the bug is destroyed,
        // and WaitFor gives it at most 20 s.
        game.WaitFor(() => !bug);
        Assert.True(game.Printed("sound: sfx_enemy_die"));
        Assert.NotNull(GameObject.Find("Bug Death Fx(Clone)"));

        var hero = Heroes[0];
        float health = hero.HealthNormalized;
        // Escape drops the selection and Profile 1 picks hero 1 alone before it is sent to (20,
        // 22), where the health wait shows it gets hurt and the Attacking action shows it fights
        // back.
        game.Run("key Escape", "ui Profile 1", "mouse 20 22", "click right");
        game.WaitFor(() => hero.HealthNormalized < health);
        game.Run("wait 0.1");
        Assert.Equal("Attacking", TextOf("Profile 1.action"));

        // 99 damage with no source kills the hero: it is deactivated, its profile shows the
        // offline container and a death effect is spawned.
        hero.TakeDamage(99f, null);
        game.Run("wait 0.1");
        Assert.False(hero.gameObject.activeSelf);
        Assert.True(Find<HeroProfile>("Profile 1")._offlineContainer.activeSelf);
        Assert.NotNull(GameObject.Find("Hero Death Fx(Clone)"));
    }

    [Fact]
    public void Harvesting_pays_one_cpu_every_two_hitpoints_and_the_cache_vanishes()
    {
        var game = Play();
        var bar = Find<ResourceCache>("CPU Cache")._hitpointsDisplay._bar;
        game.Run("key A", "mouse 12 4", "click right", "wait 2.5");
        // After 2.5 s the cache's hitpoint bar is partly drained, with a width strictly between
        // 0.1 and 0.9.
        Assert.InRange(bar.sizeDelta.x, 0.1f, 0.9f);
        game.Run("wait 5");
        Assert.Equal("CPU: 7", TextOf("Hud.cpu"));
        Assert.Null(GameObject.Find("CPU Cache"));

        // The MEM cache's first hidden-if-protected object stays off while the spawned bug lives
        // and turns on once that bug is killed.
        var guarded = Find<ResourceCache>("MEM Cache");
        Assert.False(guarded._hiddenIfProtected[0].activeSelf);
        GameObject.Find("Bug(Clone)").GetComponent<HeroTarget>().TakeDamage(Heroes[0], 99f);
        game.Run("wait 0.1");
        Assert.True(guarded._hiddenIfProtected[0].activeSelf);
    }

    [Fact]
    public void Toolbox_hands_each_tool_and_weapon_to_a_chosen_hero_then_vanishes()
    {
        var game = Play();
        // Walking onto the toolbox at (4, 16) opens the tool dialog, and time is paused while it
        // is open.
        game.Run("key A", "mouse 4 16", "click right", "wait 4");
        Assert.True(AppTime.IsPaused);
        var profile = Find<HeroProfile>("Profile 2");
        ToolType given = ToolType.Hammer;
        // Each offered tool goes to hero 2 until the dialog closes; the name is parsed without its
        // .EXE ending and case-insensitively, so HAMMER.EXE gives Hammer, and given keeps the last
        // tool.
        while (ToolDialog.Instance.gameObject.activeSelf)
        {
            given = System.Enum.Parse<ToolType>(TextOf("ToolDialog.name").Replace(".EXE", ""), true);
            game.Run("ui Give Tool 2");
        }
        Assert.True(Heroes[1].Tools.HasTool(given));
        game.Run("wait 0.1");
        // The check holds only when RepairPoints plus GemPoints is 4.
        Assert.Equal(2, Heroes[1].Tools.RepairPoints + Heroes[1].Tools.GemPoints - 2);
        Assert.Equal("SWORD.EXE", TextOf("WeaponDialog.name"));
        game.Run("ui Give Weapon 1", "wait 0.5");
        Assert.Equal("Sword", TextOf("Profile 1.weapon"));
        Assert.Null(GameObject.Find("Toolbox"));

        // The dialog is reopened with a tool hero 2 already has: its Give button is not
        // interactable, so clicking it leaves the dialog open, and only giving to hero 3 closes
        // it.
        ToolDialog.Instance.Open(ToolManager.Instance.GetToolData(given));
        Assert.False(Find<Button>("Give Tool 2").interactable);
        game.Run("ui Give Tool 2");
        Assert.True(ToolDialog.Instance.gameObject.activeSelf);
        game.Run("ui Give Tool 3");
        Assert.True(Heroes[2].Tools.HasTool(given));
        Assert.False(ToolDialog.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void Portals_open_for_three_cpu_and_heroes_jump_in_and_leave_the_map()
    {
        var game = Play();
        game.Run("key A", "mouse 4 8");
        // Hovering the enter portal at (4, 8) with all heroes selected shows the right-click hint.
        Assert.Equal("<size=24><i>Right Click</i></size>\nUse 3 Gems To Open Portal", TextOf("Hud.commandInfo"));
        // The first right-click opens the portal and spends the CPU down to 0; the second sends
        // the heroes through, leaving none on the map.
        game.Run("click right", "wait 5");
        Assert.True(Map.Instance.EnterPortal.IsOpen);
        Assert.Equal("CPU: 0", TextOf("Hud.cpu"));
        game.Run("click right", "wait 4");
        Assert.All(Heroes, hero => Assert.False(hero.IsOnMap));
    }

    [Fact]
    public void Sweep_and_clear_counts_nodes_and_opens_the_exit_when_done()
    {
        var game = Play();
        Assert.Equal("Sweep And Clear", TextOf("MissionPanel.name"));
        Assert.Equal("2 Nodes Remaining", TextOf("MissionPanel.status"));
        // Each node is killed by code; the count drops from 2 to 1, and the exit stays closed
        // until the last node is gone.
        GameObject.Find("Bug 1").GetComponent<HeroTarget>().TakeDamage(Heroes[0], 99f);
        game.Run("wait 0.1");
        Assert.Equal("1 Nodes Remaining", TextOf("MissionPanel.status"));
        Assert.True(Map.Instance.ExitPortal.IsClosed);
        GameObject.Find("Bug 2").GetComponent<HeroTarget>().TakeDamage(Heroes[0], 99f);
        game.Run("wait 0.1");
        Assert.Equal("Mission Complete", TextOf("MissionPanel.status"));
        Assert.False(Map.Instance.ExitPortal.IsClosed);
    }

    [Fact]
    public void Defend_and_basic_missions_open_the_exit_and_the_final_level_loads_title()
    {
        var game = Play();
        // FinishLevel chains the levels BugHunt, Outpost and Core and ends on Title, checking each
        // map unloads 2 to 2.5 s after its exit portal closes.
        game.FinishLevel("Outpost");
        Assert.Equal("Defend Node", TextOf("MissionPanel.name"));
        Assert.Equal("2 Nodes Remaining", TextOf("MissionPanel.status"));
        game.FinishLevel("Core");
        Assert.Equal("Purge The Core", TextOf("MissionPanel.name"));
        Assert.Equal("Clear The Gate", TextOf("MissionPanel.description"));
        // In Core the mission text moves from the gate to the core after the first node, and after
        // the second the win sound plays and the exit stays closed for 3 s before opening.
        GameObject.Find("Bug 1").GetComponent<HeroTarget>().TakeDamage(Heroes[0], 99f);
        game.Run("wait 0.1");
        Assert.Equal("Clear The Core", TextOf("MissionPanel.description"));
        GameObject.Find("Bug 2").GetComponent<HeroTarget>().TakeDamage(Heroes[0], 99f);
        game.Run("wait 0.1");
        Assert.True(game.Printed("sound: sfx_win"));
        Assert.True(Map.Instance.ExitPortal.IsClosed);
        game.Run("wait 3");
        Assert.Equal("Enter Portal When Ready", TextOf("MissionPanel.description"));
        Assert.False(Map.Instance.ExitPortal.IsClosed);
        game.FinishLevel("Title");
        // Finishing Core goes back to Title and unloads System.
        Assert.False(SceneManager.GetSceneByName("System").isLoaded);
    }

    [Fact]
    public void Next_level_loads_after_all_living_heroes_leave_with_full_health_and_no_story_when_ignored()
    {
        var game = Play();
        // Hero 2 is hurt before leaving, so full health on all four heroes afterwards shows that
        // leaving the level heals them.
        Heroes[1].TakeDamage(3f, null);
        // Ignore Story is the button used on the story dialog, so no later story line about the
        // outpost is printed.
        game.FinishLevel("Outpost", "Ignore Story");
        Assert.False(SceneManager.GetSceneByName("BugHunt").isLoaded);
        Assert.All(Heroes, hero => Assert.Equal(1f, hero.HealthNormalized));
        Assert.DoesNotContain(game.Lines, line => line.Contains("The outpost is under attack"));
    }

    [Fact]
    public void Building_places_a_generator_on_a_free_revealed_tile_and_heroes_build_it()
    {
        var game = Play();
        game.Run("enter Build Generator");
        Assert.Equal("Generator", TextOf("BuildHud.name"));
        // A preview on a free revealed tile uses the good material and takes the 3 MEM while it
        // exists.
        game.Run("ui Build Generator", "mouse 0 4");
        Assert.Equal("MEM: 0", TextOf("Hud.mem"));
        var preview = Object.FindObjectsOfType<Building>().Single();
        Assert.Equal("previewGoodMaterial", preview._renderers[0].sharedMaterial.name);
        Assert.False(preview._buildPrompt.activeSelf || preview._fixPrompt.activeSelf || preview._gemsPrompt.activeSelf);
        // The pointer at (28, 28) or at (-20, -20) hides the preview.
        game.Run("mouse 28 28");
        Assert.False(preview.gameObject.activeSelf);
        game.Run("mouse 0 4", "mouse -20 -20");
        Assert.False(preview.gameObject.activeSelf);
        // Escape removes the preview and gives the 3 MEM back.
        game.Run("key Escape", "wait 0.1");
        Assert.False(preview);
        Assert.Equal("MEM: 3", TextOf("Hud.mem"));

        game.Run("ui Build Generator", "mouse 0 4", "click left");
        var building = Object.FindObjectsOfType<Building>().Single();
        Assert.True(building.IsPlacedButUnbuilt);
        Assert.True(building._buildPrompt.activeSelf);
        Assert.False(building._fixPrompt.activeSelf || building._gemsPrompt.activeSelf);
        // A second preview on the tile now taken by the placed building uses the bad material, and
        // a right-click discards it.
        game.Run("ui Build Generator", "mouse 0 4");
        var second = Object.FindObjectsOfType<Building>().Single(b => b != building);
        Assert.Equal("previewBadMaterial", second._renderers[0].sharedMaterial.name);
        game.Run("click right", "wait 0.1");
        Assert.False(second);

        // Heroes ordered onto the building are not done after 2 s but are done 3 s later, and the
        // prompt then moves from build to gems.
        game.Run("key A", "mouse 0.5 4", "click right", "wait 2");
        Assert.False(building.IsBuilt);
        game.Run("wait 3");
        Assert.True(building.IsBuilt);
        Assert.True(building._gemsPrompt.activeSelf);
        Assert.False(building._buildPrompt.activeSelf || building._fixPrompt.activeSelf);
    }

    [Fact]
    public void Pause_with_no_hero_selected_stops_game_time_and_agents()
    {
        var game = Play();
        // The first Escape only clears the selection, so the game keeps running.
        game.Run("key A", "mouse 4 14", "click right", "key Escape");
        Assert.False(AppTime.IsPaused);
        Assert.All(Heroes, hero => Assert.False(hero.IsSelected));
        // With no hero selected, Escape pauses: exactly one pause screen appears and the heroes
        // stay put for a whole second.
        game.Run("key Escape");
        Assert.True(AppTime.IsPaused);
        Assert.Single(Object.FindObjectsOfType<PauseScreen>());
        var position = Heroes[0].transform.position;
        game.Run("wait 1");
        Assert.Equal(position, Heroes[0].transform.position);
        // A third Escape resumes, and the heroes carry on toward (4, 14) from where they stopped.
        game.Run("key Escape", "wait 1");
        Assert.False(AppTime.IsPaused);
        Assert.Empty(Object.FindObjectsOfType<PauseScreen>());
        Assert.NotEqual(position, Heroes[0].transform.position);
    }

    [Fact]
    public void Hud_shows_hints_resources_health_action_tools_and_weapon()
    {
        var game = Play();
        game.Run("mouse 12 4");
        Assert.EndsWith("Select Rogue", TextOf("Hud.commandInfo"));
        game.Run("key A", "wait 0.1");
        Assert.EndsWith("Dig for Gems", TextOf("Hud.commandInfo"));
        game.Run("mouse 4 16");
        Assert.EndsWith("Open Tools Cache", TextOf("Hud.commandInfo"));
        Assert.Equal("MEM: 3", TextOf("Hud.mem"));
        // 4 damage must leave hero 1's hitpoint bar 50 wide, and the added hammer must fill the
        // hammer slot while the wrench slot stays empty.
        Heroes[0].TakeDamage(4f, null);
        Heroes[0].Tools.AddTool(ToolType.Hammer);
        game.Run("wait 0.1");
        Assert.Equal(50f, Find<RectTransform>("Profile 1.hitpointsBar").sizeDelta.x);
        var profile = Find<HeroProfile>("Profile 1");
        Assert.Same(profile._hammerSprite, profile._hammer.sprite);
        Assert.Same(profile._emptyToolSprite, profile._wrench.sprite);
        Assert.Equal("Poke", TextOf("Profile 1.weapon"));
        Assert.Equal("Idle", TextOf("Profile 1.action"));
    }

    [Fact]
    public void Small_behaviours_hover_rings_prompts_rotations_pointer_and_sound()
    {
        var game = Play();
        var ring = Find<ShowSelectOnHover>("CPU Cache")._selectionObjects[0];
        game.Run("mouse 12 4");
        Assert.True(ring.activeSelf);
        var prompt = Find<Transform>("CPU Cache.prompt");
        var height = prompt.localPosition.y;
        // Moving the pointer off the cache hides its ring, and half a second is enough for the
        // prompt's local height to change.
        game.Run("mouse 8 8", "wait 0.5");
        Assert.False(ring.activeSelf);
        Assert.NotEqual(height, prompt.localPosition.y);

        var obstacle = Find<Obstacle>("Obstacle");
        // After the obstacle's mesh is turned 45 degrees, its label faces world forward again
        // within 0.1 s.
        obstacle._meshRoot.Rotate(new Vector3(0, 45, 0));
        game.Run("wait 0.1");
        Assert.Equal(Vector3.forward, Find<Transform>("Obstacle.label").forward);

        // Hovering the placed building shows its selection ring, and the ring's facing changes
        // over 0.1 s.
        game.Run("ui Build Generator", "mouse 0 4", "click left", "mouse 0.5 4.5");
        var building = Object.FindObjectsOfType<Building>().Single();
        var turn = building._selectionRing.forward;
        game.Run("wait 0.1");
        Assert.True(building._selectionRing.gameObject.activeSelf);
        Assert.NotEqual(turn, building._selectionRing.forward);

        // The app pointer is turned off so that only the new MousePointer handles the pointer; its
        // private _layerMask is set through reflection to 1, which keeps only colliders on layer
        // 0, since the stub Physics tests layerMask & (1 << layer).
        Object.FindObjectsOfType<AppPointer>().Single().enabled = false;
        var pointer = new GameObject("Mouse").AddComponent<MousePointer>();
        typeof(Pointer).GetField("_layerMask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(pointer, (LayerMask)1);
        game.Run(Mouse(Heroes[1].transform.position));
        Assert.True(Heroes[1]._outlineObject.activeSelf);
        game.Run("click left");
        Assert.True(Heroes[1].IsSelected);

        var sound = new GameObject("Music").AddComponent<SoundPlayer>();
        var source = sound.GetComponent<AudioSource>();
        // 22050 samples at 44100 Hz make a 0.5 s clip, so it is still playing at 0.3 s and has
        // stopped by 0.6 s.
        source.clip = AudioClip.Create("music", 22050, 1, 44100, false);
        Assert.False(sound.IsPlaying);
        sound.Play();
        Assert.True(game.Printed("sound: music"));
        game.Run("wait 0.3");
        Assert.True(sound.IsPlaying);
        game.Run("wait 0.3");
        Assert.False(sound.IsPlaying);
    }
}
