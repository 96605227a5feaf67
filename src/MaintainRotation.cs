/*
 * Records each listed transform's world rotation once in Awake, then writes it back every
 * LateUpdate so parent movement cannot turn them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MaintainRotation : MonoBehaviour
{
    public Transform[] _transforms;
    private Dictionary<Transform, Quaternion> _baseRotations;

    protected void Awake()
    {
        _baseRotations = new Dictionary<Transform, Quaternion>();
        foreach (var t in _transforms)
        {
            _baseRotations.Add(t, t.rotation);
        }
    }

    /// <summary>
    /// LateUpdate runs after the frame's Update calls, so the restored rotation is the one that
    /// renders.
    /// </summary>
    protected void LateUpdate()
    {
        foreach (var t in _transforms)
        {
            if (t == null) continue;
            t.rotation = _baseRotations[t];
        }
    }
}
