/*
 * A player unit that carries out queued actions one at a time. Attack and each Move method
 * optionally finish the running action with false and clear the queue, then enqueue one or two
 * actions. Update starts the next queued action when idle and processes the current one until it
 * reports complete. Health starts at BASE_HEALTH: damage either kills the hero, spawning a death
 * effect and removing it from the map, or makes it fire back. Hover and selection visuals are
 * gated by CanBeSelected, and LateUpdate pins the mesh's world rotation.
 */
using UnityEngine;
using Bralerix;
using UnityEngine.AI;
using System.Collections.Generic;

public class Hero : MonoBehaviour
{
    public AnimationCurve LeapCurve;
    public Transform _meshTransform;
    public GameObject _outlineObject;
    public GameObject _selectedIcon;
    public GameObject _deathFx;
    public AnimationCurve MeleeAttackCurve;
    public AnimationCurve RangedAttackCurve;

    private const float BASE_HEALTH = 8;
    private const float BONUS_HEALTH = 8;

    /// <summary>
    /// Set by EnterMap and cleared by ExitMap, independent of whether the object is active.
    /// </summary>
    private bool _isOnMap;
    private bool _canBeSelected;
    private float _health;
    private float _maxHealth;

    private HeroAction _action;
    private HeroTools _heroTools;
    private NavMeshAgent _navMeshAgent;
    /// <summary>
    /// Pending actions; Update takes them in FIFO order after _action has completed and been
    /// cleared.
    /// </summary>
    private Queue<HeroAction> _actionQueue;

    private Vector3 _baseIconPosition;
    private Vector3 _baseMeshPosition;
    private WeaponData _weapon;

    public bool IsAlive { get { return _health > 0; } }
    public bool IsOnMap { get { return _isOnMap; } }
    public bool IsMoving { get { return _action != null && _action is HeroMoveAction; } }
    /// <summary>
    /// Fraction of max health clamped to 0..1, e.g. 4 of 8 health gives 0.5.
    /// </summary>
    public float HealthNormalized { get { return Mathf.Clamp01(_health / _maxHealth); } }
    public HeroTools Tools { get { return _heroTools; } }
    public WeaponData Weapon { get { return _weapon; } }
    public bool IsSelected { get; set; }
    public NavMeshAgent NavMeshAgent { get { return _navMeshAgent; } }
    public int Id { get; private set; }
    public string Name { get; private set; }

    /// <summary>
    /// Reads true only while the object is active and the flag is set. Setting it false also
    /// unselects and unhovers the hero through HeroInterface, and setting true has no side effects.
    /// </summary>
    public bool CanBeSelected
    {
        get
        {
            return gameObject.activeSelf && _canBeSelected;
        }
        set
        {
            _canBeSelected = value;

            if(!_canBeSelected)
            {
                HeroInterface.Instance.UnselectHero(Id, true);
                HeroInterface.Instance.HandleUnhover(this);
            }
        }
    }

    public Transform IconRoot { get { return _selectedIcon.transform; } }
    public Transform MeshRoot { get { return _meshTransform; } }
    public bool IsAttacking { get; set; }

    /// <summary>
    /// With cancelOtherActions the running action is finished with false and the queue cleared
    /// before the attack is queued; otherwise the attack waits behind existing actions.
    /// </summary>
    public void Attack(HeroTarget heroTarget, bool cancelOtherActions)
    {
        if(cancelOtherActions)
        {
            if(_action != null)
            {
                _action.Finish(false);
            }

            _actionQueue.Clear();
        }

        _actionQueue.Enqueue(new HeroAttackAction(this, heroTarget));
    }

    /// <summary>
    /// Writes the field directly rather than the CanBeSelected setter, then shows the hero at the
    /// portal's teleport point and walks it to a random exit target, replacing any queued actions.
    /// </summary>
    public void EnterMap(Portal portal)
    {
        SimpleSounds.Instance.Play("sfx_teleport_in", 1);
        _canBeSelected = true;
        Show();
        _isOnMap = true;
        transform.position = portal.TeleportLocation;
        MoveToPosition(portal.GetRandomExitMoveTarget(), true);
    }

    /// <summary>
    /// Finishes the running action with false and drops all queued ones before deactivating, so
    /// nothing resumes when the hero is shown again.
    /// </summary>
    public void ExitMap()
    {
        if (_action != null)
        {
            _action.Finish(false);
        }

        _actionQueue.Clear();

        _isOnMap = false;

        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(int id, string name)
    {
        Name = name;
        Id = id;
        gameObject.name = "Hero " + id + " " + name;
    }

    /// <summary>
    /// Queues a walk to the building's interaction point followed by whatever action the building
    /// returns for this hero.
    /// </summary>
    public void MoveToBuilding(Building building, bool cancelOtherActions)
    {
        if (cancelOtherActions)
        {
            if (_action != null)
            {
                _action.Finish(false);
            }

            _actionQueue.Clear();
        }

        _actionQueue.Enqueue(new HeroMoveAction(this, building.InteractPosition, "Moving to Build"));
        _actionQueue.Enqueue(building.GetActionForHero(this));
    }

    public void MoveToPosition(Vector3 position, bool cancelOtherActions)
    {
        if (cancelOtherActions)
        {
            if (_action != null)
            {
                _action.Finish(false);
            }

            _actionQueue.Clear();
        }

        _actionQueue.Enqueue(new HeroMoveAction(this, position, "Moving"));
    }

    /// <summary>
    /// Whether to open or enter the portal is decided when queueing, from the portal's closed state
    /// and the CPU resources at that moment, not when the hero arrives. A closed portal with too
    /// few resources still gets an enter action.
    /// </summary>
    public void MoveToPortal(Portal portal, bool cancelOtherActions)
    {
        if (cancelOtherActions)
        {
            if (_action != null)
            {
                _action.Finish(false);
            }

            _actionQueue.Clear();
        }

        _actionQueue.Enqueue(new HeroMoveAction(this, portal.EnterPosition, "Moving to Portal"));

        if (portal.IsClosed && HeroResources.Instance.Cpu >= Portal.COST_TO_OPEN)
        {
            _actionQueue.Enqueue(new HeroOpenPortalAction(this, portal));
        }
        else
        {
            _actionQueue.Enqueue(new HeroEnterPortalAction(this, portal, _navMeshAgent.speed));
        }
    }

    public void MoveToResourceCache(ResourceCache resourceCache, bool cancelOtherActions)
    {
        if (cancelOtherActions)
        {
            if (_action != null)
            {
                _action.Finish(false);
            }

            _actionQueue.Clear();
        }

        // The HUD label names the cache kind from IsMem.
        _actionQueue.Enqueue(new HeroMoveAction(this, resourceCache.GetInteractionPosition(), "Moving to " + (resourceCache.IsMem ? "MEM Cache" : "CPU Cache")));
        _actionQueue.Enqueue(new HeroHarvestAction(this, resourceCache));
    }

    public void MoveToToolbox(Toolbox toolbox, bool cancelOtherActions)
    {
        if (cancelOtherActions)
        {
            if (_action != null)
            {
                _action.Finish(false);
            }

            _actionQueue.Clear();
        }

        _actionQueue.Enqueue(new HeroMoveAction(this, toolbox.GetInteractionPosition(this), "Moving to Toolbox"));
        _actionQueue.Enqueue(new HeroOpenToolboxAction(this, toolbox));
    }

    public void Hover()
    {
        if(!CanBeSelected)
        {
            return;
        }

        _outlineObject.SetActive(true);
    }

    public void ResetHealth()
    {
        _health = _maxHealth;
    }

    public void Select()
    {
        if(!CanBeSelected)
        {
            return;
        }

        IsSelected = true;
        _selectedIcon.SetActive(true);
    }

    /// <summary>
    /// Offsets the mesh and the selection icon vertically from the base positions captured in
    /// Awake, so repeated calls do not accumulate.
    /// </summary>
    public void SetMeshOffset(float y)
    {
        MeshRoot.localPosition = _baseMeshPosition + Vector3.up * y;
        IconRoot.localPosition = _baseIconPosition + Vector3.up * y;
    }

    public void SetWeapon(WeaponData weapon)
    {
        _weapon = weapon;
    }

    /// <summary>
    /// Health is clamped to 0..max, so lethal overkill still ends at 0. For example, 8 health hit
    /// for 3 leaves 5 and triggers return fire, while 2 health hit for 3 ends at 0 and the hero
    /// dies.
    /// </summary>
    public void TakeDamage(float amount, HeroTarget target)
    {
        _health = Mathf.Clamp(_health - amount, 0, _maxHealth);

        SimpleSounds.Instance.Play("sfx_hit", 1);

        if (!IsAlive)
        {
            SimpleSounds.Instance.Play("sfx_hero_die", 1);
            RaycastHit hitInfo;

            // Shifting 1 by the layer index builds a mask containing only the World layer.
            LayerMask mask = 1 << LayerMask.NameToLayer("World");

            // Casts from one unit above the hero straight down up to 10 units, ignoring triggers.
            // It spawns the death effect slightly above the ground hit, and if nothing is hit, no
            // effect appears.
            if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hitInfo, 10, mask, QueryTriggerInteraction.Ignore))
            {
                Instantiate(_deathFx, hitInfo.point + Vector3.up * 0.01f, _deathFx.transform.rotation);
            }

            ExitMap();
        }
        else if(target != null && !IsAttacking)
        {
            // If not already attacking (like on a retreat), then default to returning fire
            Attack(target, true);
        }
    }

    public void Unhover()
    {
        _outlineObject.SetActive(false);
    }

    public void Unselect()
    {
        IsSelected = false;
        _selectedIcon.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Queue and components are set up here so they exist before other objects call the Move
    /// methods. The base icon and mesh positions are recorded for SetMeshOffset.
    /// </summary>
    protected void Awake()
    {
        _actionQueue = new Queue<HeroAction>();
        _navMeshAgent = GetComponent<NavMeshAgent>();
        _heroTools = GetComponent<HeroTools>();
        _outlineObject.SetActive(false);
        _selectedIcon.SetActive(false);
        _baseIconPosition = _selectedIcon.transform.localPosition;
        _baseMeshPosition = _meshTransform.localPosition;

        _maxHealth = BASE_HEALTH;
        _health = _maxHealth;
    }

    /// <summary>
    /// A weapon set before Start is kept; otherwise the hero defaults to the Poke weapon.
    /// </summary>
    protected void Start()
    {
        if(_weapon == null)
        {
            SetWeapon(WeaponManager.Instance.GetWeapon(WeaponType.Poke));
        }
    }
    public float rotateSpeed = 360.0f;

    protected void Update()
    {
        // While paused, no action starts or advances and the selection icon stops spinning.
        if (AppTime.IsPaused == true)
            return;

        if (_action != null)
        {
            // An action is begun on one frame and first processed on the next. After completion,
            // the following queued action starts one frame later.
            _action.Process();

            if (_action.IsComplete)
            {
                Hud.Instance.GetHeroProfile(this).SetActionDescription("Idle");
                _action = null;
            }
        }
        else
        {
            if (_actionQueue.Count > 0)
            {
                _action = _actionQueue.Dequeue();
                _action.Begin();
            }
        }

        if(IsSelected)
        {
            // The icon spins at rotateSpeed degrees per second using Time.deltaTime.
            _selectedIcon.transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime, Space.World);
        }
    }

    /// <summary>
    /// Runs after Update and after the NavMeshAgent has moved the hero, forcing the mesh's world
    /// rotation back to identity so it never turns with its parent.
    /// </summary>
    protected void LateUpdate()
    {
        _meshTransform.rotation = Quaternion.identity;
    }
}
