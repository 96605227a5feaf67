/*
 * A placeable structure that hitpoints move through a life cycle of preview, unbuilt, built but
 * unpowered, powered and broken. GoToState is the single entry point for state changes. It runs
 * the old state's exit cleanup, applies the new state's materials, prompts, collider and
 * hitpoints, and then calls the overridable HandleStateChange hook. While the building is unbuilt,
 * hitpoints double as build progress. AdjustHitpoints drives most transitions when hitpoints reach
 * 0 or MAX_HITPOINTS, and StartWork and StopWork count the heroes working on it to decide when the
 * build prompt and bar show.
 */
using Bralerix;
using UnityEngine;

public class Building : MonoBehaviour, IHoverTarget
{
    public const float MAX_HITPOINTS = 8f;
    public Material _baseMaterial;
    public Material _unpoweredMaterial;
    public Material _unbuiltMaterial;
    public Material _previewBadMaterial;
    public Material _previewGoodMaterial;
    public Renderer[] _renderers;
    public ParticleSystem _fire;
    public ParticleSystem _smoke;
    public ParticleSystem _sparks;
    public BuildType _type;
    public GameObject _buildPrompt;
    public GameObject _fixPrompt;
    public GameObject _gemsPrompt;
    public int _partsCost = 3;
    public int _gemCost = 3;
    public Transform _selectionRing;
    public GameObject _pointerCollider;
    public BuildingHitpoints _hitpointsDisplay;
    public Transform _interactLocation;

    [HeaderAttribute("SPECIFIC DATA")]
    public Transform _crystal;
    public Transform _crystalBrokenLocation;
    /// <summary>
    /// Local position of the crystal captured in OnAwakeBegin; HandleStateChange restores it when
    /// the building becomes powered after being moved to the broken location.
    /// </summary>
    private Vector3 _crystalBasePosition;

    /// <summary>
    /// Heroes currently working on the building; StopWork uses it to tell when the last worker has
    /// left.
    /// </summary>
    private int _workerCount;
    /// <summary>
    /// Always within 0..MAX_HITPOINTS because it is only written through SetHitpoints.
    /// </summary>
    private float _hitpoints;
    private State _state;
    private Tile _tile;


    public bool IsPlacedButUnbuilt
    {
        get
        {
            return _state == State.PlacedButUnbuilt;
        }
    }

    public bool IsBuilt { get; private set; }
    public bool IsPowered { get; private set; }
    public bool IsBroken { get; private set; }

    public int GemCost
    {
        get
        {
            return _gemCost;
        }
    }

    public int PartsCost
    {
        get
        {
            return _partsCost;
        }
    }

    public Vector3 InteractPosition
    {
        get
        {
            return _interactLocation.position;
        }
    }

    public enum State
    {
        None,
        PreviewBad,
        PreviewGood,
        PlacedButUnbuilt,
        BuiltButUnpowered,
        Powered,
        Broken
    }

    public Transform GetTransform()
    {
        return transform;
    }

    public void HandleHover(Pointer pointer)
    {
        _selectionRing.gameObject.SetActive(true);
    }

    public void HandleUnhover(Pointer pointer)
    {
        _selectionRing.gameObject.SetActive(false);
    }

    /// <summary>
    /// Changes hitpoints and, depending on the state, moves the building on: unbuilt reaching full
    /// becomes built, powered reaching 0 becomes broken, broken reaching full becomes powered.
    /// Requests in BuiltButUnpowered are ignored, and preview states change the value without any
    /// transition. Exact equality with MAX_HITPOINTS works because the clamp returns the bound
    /// itself. For example, three +3 adjustments on an unbuilt building give 3, 6, then 9 clamped
    /// to 8, which completes the build.
    /// </summary>
    public void AdjustHitpoints(float value)
    {
        if(_state == State.BuiltButUnpowered)
        {
            return;
        }

        SetHitpoints(_hitpoints + value);

        if (_state == State.PlacedButUnbuilt)
        {
            if (_hitpoints == MAX_HITPOINTS)
            {
                GoToState(State.BuiltButUnpowered);
            }
        }
        else if (_state == State.Powered)
        {
            // Any damage to a powered building makes the bar visible; it is hidden again only when
            // leaving Broken.
            if(_hitpoints < MAX_HITPOINTS)
            {
                _hitpointsDisplay.Show();
            }

            if (_hitpoints == 0)
            {
                GoToState(State.Broken);
            }
        }
        else if (_state == State.Broken)
        {
            if (_hitpoints == MAX_HITPOINTS)
            {
                GoToState(State.Powered);
            }
        }
    }

    /// <summary>
    /// Only an unbuilt building offers a hero action (building it); in every other state this logs
    /// an error and returns null.
    /// </summary>
    public HeroAction GetActionForHero(Hero hero)
    {
        if (IsPlacedButUnbuilt)
        {
            return new HeroBuildAction(hero, this);
        }

        Debug.LogError("Null hero action returned by " + gameObject.name);
        return null;
    }

    /// <summary>
    /// Uses the same condition as GetActionForHero, so true here means that call yields a build
    /// action.
    /// </summary>
    public bool HasActionAvailable()
    {
        if (IsPlacedButUnbuilt)
        {
            return true;
        }

        return false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Place(Tile tile)
    {
        gameObject.SetActive(true);
        _tile = tile;
        GoToState(State.PlacedButUnbuilt);
    }

    /// <summary>
    /// In states other than unbuilt and unpowered, nothing is written to the HUD. When gems are
    /// short, the label is empty so no click is suggested.
    /// </summary>
    public void SetCommandInfoOnHud()
    {
        if(IsPlacedButUnbuilt)
        {
            Hud.Instance.ShowCommandInfo("Right Click", "Build Object");
        }

        else if(!IsPowered)
        {
            if(HeroResources.Instance.Cpu >= GemCost)
            {
                Hud.Instance.ShowCommandInfo("Right Click", "Use " + GemCost + " Gems To Power Object");
            }
            else
            {
                Hud.Instance.ShowCommandInfo("", "You need " + GemCost + " Gems To Power Object");
            }
        }
    }

    /// <summary>
    /// Keeps the stored value and the display in step; the display gets a 0..1 fraction, e.g. 6
    /// hitpoints shows as 0.75.
    /// </summary>
    public void SetHitpoints(float newValue)
    {
        _hitpoints = Mathf.Clamp(newValue, 0, MAX_HITPOINTS);
        _hitpointsDisplay.SetValue(_hitpoints / MAX_HITPOINTS);
    }

    /// <summary>
    /// Preview positioning snaps to the tile's position. Calling this again in the same preview
    /// state only logs a re-entry warning and reapplies the material.
    /// </summary>
    public void ShowPreviewStateBad(Tile tile)
    {
        gameObject.SetActive(true);
        transform.position = tile.transform.position;
        GoToState(State.PreviewBad);
    }

    public void ShowPreviewStateGood(Tile tile)
    {
        gameObject.SetActive(true);
        transform.position = tile.transform.position;
        GoToState(State.PreviewGood);
    }

    /// <summary>
    /// The first hero to start on an unbuilt building reveals the progress bar and hides the build
    /// prompt.
    /// </summary>
    public void StartWork(Hero hero)
    {
        // The worker count is kept within 0 and the number of heroes.
        _workerCount = Mathf.Clamp(_workerCount + 1, 0, HeroManager.HERO_COUNT);

        if (_state == State.PlacedButUnbuilt)
        {
            _hitpointsDisplay.Show();
            _buildPrompt.SetActive(false);
        }
    }

    /// <summary>
    /// When the last worker leaves an unbuilt building the prompt returns; the bar is hidden only
    /// if no progress was made, so partial progress stays visible.
    /// </summary>
    public void StopWork(Hero hero)
    {
        _workerCount = Mathf.Clamp(_workerCount - 1, 0, HeroManager.HERO_COUNT);

        if (_state == State.PlacedButUnbuilt)
        {
            if(_workerCount == 0)
            {
                if (_hitpoints == 0)
                {
                    _hitpointsDisplay.Hide();
                }

                _buildPrompt.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Undoes what entering the current state switched on; preview and Powered states have nothing
    /// to undo here. It must run while _state still holds the old state.
    /// </summary>
    private void ExitCurrentState()
    {
        switch (_state)
        {
            case State.PlacedButUnbuilt:

                _buildPrompt.SetActive(false);
                _hitpointsDisplay.Hide();

                break;

            case State.BuiltButUnpowered:

                _gemsPrompt.SetActive(false);

                break;

            case State.Powered:

                break;

            case State.Broken:

                _fixPrompt.SetActive(false);
                _hitpointsDisplay.Hide();

                _smoke.Stop();
                _fire.Stop();
                _sparks.Stop();

                IsBroken = false;

                break;
        }
    }
    

    /// <summary>
    /// Runs after GoToState has applied the base state changes, so overrides see the new state
    /// already set. The base version shows the crystal at its stored local position when powered
    /// and moves it, in world space, to the broken location when broken.
    /// </summary>
    protected virtual void HandleStateChange(State newState)
    {
        switch(newState)
        {
            case State.Powered:

                _crystal.gameObject.SetActive(true);
                _crystal.localPosition = _crystalBasePosition;

                break;

            case State.Broken:

                _crystal.position = _crystalBrokenLocation.position;

                break;
        }
    }

    /// <summary>
    /// Re-entering the same state is allowed; it only logs a warning and runs both the exit and
    /// entry actions again.
    /// </summary>
    private void GoToState(State newState)
    {
        if (newState == _state)
        {
            Debug.LogWarning("Re-entering state " + newState.ToString());
        }

        // Exit must come before assigning _state, since ExitCurrentState switches on the state
        // being left.
        ExitCurrentState();

        _state = newState;

        switch (_state)
        {
            case State.PreviewBad:

                foreach (Renderer renderer in _renderers)
                {
                    renderer.sharedMaterial = _previewBadMaterial;
                }

                break;

            case State.PreviewGood:

                foreach (Renderer renderer in _renderers)
                {
                    renderer.sharedMaterial = _previewGoodMaterial;
                }

                break;

            case State.PlacedButUnbuilt:

                // Hitpoints restart at 0 here because, while unbuilt, they count build progress up
                // to MAX_HITPOINTS.
                SetHitpoints(0);
                _pointerCollider.SetActive(true);
                _buildPrompt.SetActive(true);
                _hitpointsDisplay.Hide();

                foreach (Renderer renderer in _renderers)
                {
                    renderer.sharedMaterial = _unbuiltMaterial;
                }

                break;

            case State.BuiltButUnpowered:

                _pointerCollider.SetActive(true);
                SetHitpoints(MAX_HITPOINTS);
                IsBuilt = true;
                _gemsPrompt.SetActive(true);

                foreach (Renderer renderer in _renderers)
                {
                    renderer.sharedMaterial = _unpoweredMaterial;
                }

                break;

            case State.Powered:

                // A powered building turns its pointer collider off, while unbuilt, unpowered and
                // broken buildings keep it on.
                _pointerCollider.SetActive(false);
                SetHitpoints(MAX_HITPOINTS);
                IsPowered = true;

                foreach (Renderer renderer in _renderers)
                {
                    renderer.sharedMaterial = _baseMaterial;
                }
                break;

            case State.Broken:

                _pointerCollider.SetActive(true);
                SetHitpoints(0);
                IsBroken = true;
                _fixPrompt.SetActive(true);
                _hitpointsDisplay.Show();

                foreach (Renderer renderer in _renderers)
                {
                    renderer.sharedMaterial = _unpoweredMaterial;
                }

                _smoke.Play();
                _fire.Play();
                _sparks.Play();

                break;
        }

        HandleStateChange(_state);
    }

    /// <summary>
    /// OnAwakeBegin runs first so the crystal's base position is recorded before any state change.
    /// The first GoToState leaves None, which has no exit actions.
    /// </summary>
    protected void Awake()
    {
        OnAwakeBegin();
        _pointerCollider.SetActive(false);
        GoToState(State.PreviewGood);
        _selectionRing.gameObject.SetActive(false);
        _hitpointsDisplay.Hide();
    }

    protected virtual void OnAwakeBegin()
    {
        _crystalBasePosition = _crystal.localPosition;
        _crystal.gameObject.SetActive(false);
    }

    protected void Update()
    {
        if(_selectionRing.gameObject.activeSelf)
        {
            // One full turn per second of game time while the ring is shown on hover.
            _selectionRing.Rotate(Vector3.up * 360 * AppTime.deltaGameTime, Space.World);
        }
    }

}
