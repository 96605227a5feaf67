/*
 * Turns the mesh root by a random 0, 90, 180 or 270 degrees around Y at start.
 */
using Bralerix;
using UnityEngine;
using UnityEngine.AI;

public class Obstacle : MonoBehaviour
{
    public Transform _meshRoot;

    void Start()
    {
        var rSpins = Random.Range(0, 4);
        _meshRoot.Rotate(Vector3.up * rSpins * 90f);
    }
}
