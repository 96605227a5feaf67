/*
 * Runs the game's level loop as a state machine, stepped once per Update and starting at Launch,
 * the enum's default. It spawns heroes, opens _nextLevel through MapManager, waits for the heroes
 * to enter, closes the entrance portal and plays the map's story pages. It then stays in Play, the
 * only state that allows input, until the living heroes have escaped. Next it closes the exit
 * portal, waits two seconds and closes the map. Finally it opens the next map or, on a final
 * level, loads _nextLevel as a full scene.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Session : MonoBehaviour
{
    public static Session Instance { get; private set; }

    private string _nextLevel = "BugHunt";
    private int _storyId;
    private bool _isFinalLevel;

    private enum State { Launch, OpenMap, EnterHeroes, CloseEntrancePortal, OpeningStory, Story, Tutorial, Play, PlaceBuilding, CloseExitPortal, CloseMap }
    private State _state;

    Timer _timer;

    public bool AllowInput
    {
        get
        {
            return _state == State.Play;
        }
    }

    public bool IgnoreStory { get; set; }

    public void StartBuildingPlacement()
    {
        // PlaceBuilding has no Update case, so the loop holds there, with input off, until
        // StopBuildingPlacement returns to Play.
        GoToState(State.PlaceBuilding);
    }

    public void StopBuildingPlacement()
    {
        BuildHud.Instance.ClearInfo();
        GoToState(State.Play);
    }

    private void ExitCurrentState()
    {
    }

    private void GoToState(State newState)
    {
        if (newState == _state)
        {
            Debug.LogWarning("Re-entering state " + newState);
        }

        ExitCurrentState();

        _state = newState;
        switch (_state)
        {
            case State.OpenMap:
                foreach (var hero in HeroManager.Instance.Heroes)
                {
                    hero.ResetHealth();
                }
                MapManager.OpenMap(_nextLevel);
                break;

            case State.EnterHeroes:
                HeroManager.Instance.EnterMap(Map.Instance);
                // The next level and final flag are read from the map just entered, so they decide
                // what follows this map.
                _nextLevel = Map.Instance.NextLevel;
                _isFinalLevel = Map.Instance.IsFinalLevel;
                break;

            case State.CloseEntrancePortal:
                Map.Instance.EnterPortal.Close();
                break;

            case State.OpeningStory:
                _storyId = 0;
                if (Map.Instance.HasStory)
                {
                    ChatWindow.Instance.Show(Map.Instance._storyAssets[_storyId]);
                }
                break;

            case State.CloseExitPortal:
                Map.Instance.ExitPortal.Close();
                // Resetting the timer here starts the two-second wait that Update counts once the
                // portal has closed.
                _timer.Reset();
                break;

            case State.CloseMap:
                MapManager.CloseMap();
                break;
        }
    }

    protected void Awake()
    {
        Instance = this;
        _timer = new Timer(2f);
    }

    protected void Start()
    {
        AppTime.Unpause();
    }

    protected void Update()
    {
        switch (_state)
        {
            case State.Launch:
                HeroManager.Instance.SpawnHeroes();
                GoToState(State.OpenMap);
                break;

            case State.OpenMap:
                if (MapManager.IsMapLoaded == false)
                { return; }
                GoToState(State.EnterHeroes);
                break;

            case State.EnterHeroes:
                if (HeroManager.Instance.HaveHeroesEnteredMap() == false)
                { return; }
                GoToState(State.CloseEntrancePortal);
                break;

            case State.CloseEntrancePortal:
                if (Map.Instance.EnterPortal.IsClosed == false)
                { return; }

                if (IgnoreStory)
                {
                    // IgnoreStory skips every story page and goes straight to Play.
                    GoToState(State.Play);
                    return;
                }
                GoToState(State.OpeningStory);
                break;


            case State.OpeningStory:
                if(ChatWindow.Instance.IsVisible)
                { return; }

                // Finish Story
                _storyId++;
                // Pages are shown one per closed window: with 3 assets, page 0 shows on entry,
                // pages 1 and 2 follow, and _storyId 3 moves to Play; with none, nothing shows and
                // _storyId 1 already reaches the length 0.
                if (_storyId >= Map.Instance._storyAssets.Length)
                {
                    GoToState(State.Play);
                    return;
                }

                // More Story
                ChatWindow.Instance.Show(Map.Instance._storyAssets[_storyId]);
                break;

            case State.Story:

                if (Hud.Instance.IsStoryDialogOpen == true)
                { return; }

                GoToState(State.Play);
                break;


            case State.Play:
                if (HeroManager.Instance.HaveLivingHeroesEscaped == false)
                { return; }

                GoToState(State.CloseExitPortal);
                break;

            case State.CloseExitPortal:
                if (Map.Instance.ExitPortal.IsClosed == false)
                { return; }

                // This wait uses Unity's Time.deltaTime rather than AppTime.deltaGameTime.
                _timer.Update(Time.deltaTime);
                if (_timer.IsComplete == false)
                { return; }

                GoToState(State.CloseMap);
                break;

            case State.CloseMap:
                // IsMapLoaded turns false once MapManager finishes unloading and resets Progress.
                if (MapManager.IsMapLoaded)
                { return; }

                // Are we on the final level?
                if (_isFinalLevel)
                {
                    // On the final level, the next scene replaces everything with a single-mode
                    // load instead of an additive map.
                    SceneManager.LoadScene(_nextLevel);
                }
                else
                {
                    GoToState(State.OpenMap);
                }
                break;
        }
    }
}
