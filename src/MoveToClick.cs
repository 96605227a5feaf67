/*
 * Holds navigation agents and a layer mask set in the inspector.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.AI;

public class MoveToClick : MonoBehaviour
{
    public NavMeshAgent[] _agents;

    [SerializeField] protected LayerMask _layerMask;
}
