/*
 * Holds a tile prefab reference assigned in the Unity inspector.
 */
using UnityEngine;

public class MapGenerator : MonoBehaviour
{
    public GameObject _tilePrefab;
}
