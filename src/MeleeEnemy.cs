/*
 * Drives a melee enemy through Idle, Wander, Chase, Attack and Return, moving it with a
 * NavMeshAgent except during the lunge. Awake records a home anchor and starts in Idle. Idle waits
 * a random time, Wander walks to a random point near the anchor, and both go back to Idle on
 * arrival. Attack(hero) starts Chase. Chase closes in until the enemy is in range with its
 * cooldown ready. Attack then lunges along a curve, hits once and resumes the chase. Straying too
 * far or losing the target sends it Return home, briefly ignoring new heroes.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.AI;


public class MeleeEnemy : MonoBehaviour
{

    [Header("REFERENCES")]
    public SphereCollider _agentTrigger;
    public AnimationCurve _attackCurve;

    [Header("SETTINGS")]
    public bool _respectAnchor;
    public bool _scatterOnAwake;

    [Header("ATTACK")]
    public float _attackDuration = 0.6f;
    public float _cooldownDuration = 1f;
    public float _offsetRange = 0.5f;
    public float _damage = 1f;
    public float _attackRange = 2;

    public float _anchorDistance = 12f;
    public float _anchorOffsetRange = 2f;
    public float _detectRadius = 12f;

    public float _idleTimeMin = 3f;
    public float _idleTimeMax = 6f;

    public float _ignoreOnReturnDuration = 2f; // how long to ignore other heroes after returning home

    [Tooltip("hero speed is 7")]
    public float _moveSpeed = 4f;

    public enum State { Idle, Wander, Chase, Attack, Return }

    private bool _hasStruck;
    private Hero _targetHero;
    private HeroTarget _heroTarget;
    private NavMeshAgent _navMeshAgent;
    private State _state;

    Timer _attackTimer;
    Timer _cooldownTimer;
    Timer _idleTimer;
    Timer _ignoreTimer;

    private Vector3 _anchorPosition;
    private Vector3 _beginPosition;
    private Vector3 _endPosition;
    private Vector3 _moveTargetOffset;

    /// <summary>
    /// Only the first hero is taken: while a target is held, further calls do nothing, and during
    /// Return they are refused until the ignore timer completes.
    /// </summary>
    public void Attack(Hero hero)
    {
        if (_state == State.Return && !_ignoreTimer.IsComplete) // avoids re-aggro accidentally
        {
            return;
        }
        if (_targetHero == null)
        {
            _targetHero = hero;
            GoToState(State.Chase);
        }
    }

    private void GoToState(State newState)
    {
        // Entering a state runs its setup even when it is already the current state; the warning
        // only logs this.
        if (_state == newState)
        {
            Debug.LogWarning("Returning to state " + newState);
        }

        _state = newState;

        var tOffset = Random.insideUnitSphere * _anchorOffsetRange;
        tOffset.y = 0f;

        switch (_state)
        {
            case State.Attack:
                _attackTimer.Reset();
                _hasStruck = false;
                // The agent stops so the lunge can move the transform directly, and the end point
                // is the hero's position at this moment, not tracked afterwards.
                _navMeshAgent.isStopped = true;
                _beginPosition = transform.position;
                _endPosition = _targetHero.transform.position;
                break;

            case State.Chase:
                _navMeshAgent.isStopped = false;
                break;

            case State.Idle:
                _navMeshAgent.isStopped = false;
                _idleTimer = new Timer(Random.Range(_idleTimeMin, _idleTimeMax));
                break;

            case State.Return:
                // Resetting the ignore timer opens the window in which Attack is refused; the
                // destination is within _anchorOffsetRange of the anchor on the ground plane.
                _ignoreTimer.Reset();
                _navMeshAgent.isStopped = false;
                _targetHero = null;

                tOffset = Random.insideUnitSphere * _anchorOffsetRange;
                tOffset.y = 0f;
                _navMeshAgent.destination = _anchorPosition + tOffset;
                break;

            case State.Wander:
                _navMeshAgent.isStopped = false;
                _targetHero = null;

                // Wander points fall within half of _anchorDistance of the anchor horizontally, so
                // within 6 units with the default 12.
                tOffset = Random.insideUnitSphere * _anchorDistance * 0.5f;
                tOffset.y = 0f;

                _navMeshAgent.destination = _anchorPosition + tOffset;
                break;
        }
    }

    /// <summary>
    /// Counts as arrived only when no path is still being computed, the remaining distance is
    /// within the stopping distance, and the agent has no path or has stopped moving.
    /// </summary>
    private bool HasReachedDestination()
    {
        // https://answers.unity.com/questions/324589/how-can-i-tell-when-a-navmesh-has-reached-its-dest.html
        if (_navMeshAgent.pathPending == false)
        {
            if (_navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance)
            {
                if (!_navMeshAgent.hasPath || _navMeshAgent.velocity.sqrMagnitude == 0f)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void SetOffset()
    {
        // A random horizontal offset of up to _offsetRange means the chase aims near the hero
        // rather than at its exact position.
        _moveTargetOffset = Random.insideUnitSphere * _offsetRange;
        _moveTargetOffset.y = 0f;
    }

    void ProcessAttack()
    {
        _attackTimer.Update(AppTime.deltaGameTime);

        transform.position = Vector3.Lerp(_beginPosition, _endPosition, _attackCurve.Evaluate(_attackTimer.t));

        if (!_targetHero.IsAlive)
        {
            GoToState(State.Return);
            return;
        }

        // The hit lands on the first frame the attack timer's t exceeds 0.5, and _hasStruck limits
        // it to one hit per lunge.
        if (!_hasStruck)
        {
            if (_attackTimer.t > 0.5f)
            {
                _targetHero.TakeDamage(_damage, _heroTarget);
                _hasStruck = true;
            }
        }
        else
        {
            if (_attackTimer.IsComplete)
            {
                // The cooldown restarts only after the lunge ends, so the next attack waits a full
                // cooldown spent chasing.
                _cooldownTimer.Reset();
                GoToState(State.Chase);
            }
        }
    }
    void ProcessChase()
    {
        // With _respectAnchor set, straying past _anchorDistance ends the chase; at 12.5 units
        // from the anchor with the default 12, the enemy returns.
        if (_respectAnchor && Vector3.Distance(transform.position, _anchorPosition) > _anchorDistance)
        {
            GoToState(State.Return);
            return;
        }

        if (_targetHero == null)
        {
            GoToState(State.Return);
            return;
        }

        // An attack needs both range and a finished cooldown; otherwise the agent keeps heading
        // for the hero plus the offset, and the offset is re-rolled for the next chase.
        if (Vector3.Distance(transform.position, _targetHero.transform.position) < _attackRange && _cooldownTimer.IsComplete)
        {
            GoToState(State.Attack);
            SetOffset();
            return;
        }

        _navMeshAgent.destination = _targetHero.transform.position + _moveTargetOffset;
        _navMeshAgent.isStopped = false;
    }

    void ProcessIdle()
    {
        _idleTimer.Update(AppTime.deltaGameTime);
        if (_idleTimer.IsComplete)
        {
            GoToState(State.Wander);
        }
    }

    void ProcessReturnToAnchor()
    {
        if (HasReachedDestination())
        {
            GoToState(State.Idle);
        }
    }

    void ProcessWander()
    {
        if (HasReachedDestination())
        {
            GoToState(State.Idle);
        }
    }

    protected void Awake()
    {
        _navMeshAgent = GetComponent<NavMeshAgent>();
        _heroTarget = GetComponentInChildren<HeroTarget>();
        if (_heroTarget == null) { Debug.Log(this.gameObject.name + " has no hero target"); }

        _attackTimer = new Timer(_attackDuration);
        _cooldownTimer = new Timer(_cooldownDuration);
        _ignoreTimer = new Timer(_ignoreOnReturnDuration);
        // The cooldown starts finished, so the first attack is not delayed.
        _cooldownTimer.FinishNow();

        SetOffset();

        // The anchor is taken before the scatter, so scattered enemies still wander and return
        // around their placed position.
        _anchorPosition = transform.position;

        if (_scatterOnAwake)
        {
            var offset = Random.insideUnitSphere * _anchorDistance * 0.5f;
            offset.y = 0f;
            transform.position += offset;
        }


        _navMeshAgent.speed = _moveSpeed;
        _agentTrigger.radius = _detectRadius;

        GoToState(State.Idle);
    }

    void Update()
    {
        // The cooldown counts down only outside Attack, while the ignore timer advances in every
        // state.
        if (_state != State.Attack)
        {
            _cooldownTimer.Update(AppTime.deltaGameTime);
        }

        _ignoreTimer.Update(AppTime.deltaGameTime);
        switch (_state)
        {
            case State.Attack:
                ProcessAttack();
                break;

            case State.Chase:
                ProcessChase();
                break;

            case State.Idle:
                ProcessIdle();
                break;

            case State.Return:
                ProcessReturnToAnchor();
                break;


            case State.Wander:
                ProcessWander();
                break;
        }
    }
}
