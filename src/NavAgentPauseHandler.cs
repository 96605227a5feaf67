/*
 * Freezes this object's NavMeshAgent while AppTime reports a pause, saving its velocity and
 * restoring it on resume; agents off the NavMesh are left alone, and the handler unsubscribes on
 * destroy.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.AI;

public class NavAgentPauseHandler : MonoBehaviour
{
    NavMeshAgent _agent;
    Vector3 _prevVelocity;

    void HandlePause(bool isPaused)
    {
        if (_agent.isOnNavMesh)
        {
            _agent.isStopped = isPaused;
            if (isPaused)
            {
                _prevVelocity = _agent.velocity;
                _agent.velocity = Vector3.zero;
            }
            else
            {
                _agent.velocity = _prevVelocity;
            }
        }
    }

    protected void Awake()
    {
        _agent = GetComponent<NavMeshAgent>();
        AppTime.OnPause += HandlePause;
    }

    protected void OnDestroy()
    {
        AppTime.OnPause -= HandlePause;
    }
}
