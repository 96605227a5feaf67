/*
 * Finds the tile under a world position by overlapping a sphere of radius 1 with the World layer.
 */
using UnityEngine;


using Bralerix;


public class TileDetector : MonoBehaviour
{
    /// <summary>
    /// The shared one-slot buffer avoids allocating on each call, but it means at most one
    /// overlapping collider is ever looked at.
    /// </summary>
    private static Collider[] s_tileColliders = new Collider[1];

    public static Tile GetTileUnderneath(Vector3 position)
    {
        var layerMask = 1 << LayerMask.NameToLayer("World");
        var resultCount = Physics.OverlapSphereNonAlloc(position,
                                                        1,
                                                        s_tileColliders,
                                                        layerMask,
                                                        QueryTriggerInteraction.Ignore);

        if (resultCount > 0)
        {
            // Also yields null when the collider found has no Tile component.
            return s_tileColliders[0].GetComponent<Tile>();
        }
        else
        {
            return null;
        }
    }
}
