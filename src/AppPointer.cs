/*
 * Turns the mouse into pointer input by raycasting from the main camera through the cursor.
 * GetTile looks for a tile on the World layer, while the hover query feeds the base Pointer the
 * hit collider, the hit point and any PointerTarget.
 */
using UnityEngine;


using Bralerix;

public class AppPointer : Pointer
{
    public PointerTarget Target { get; private set; }

    public Tile GetTile()
    {
        // Bit mask with only the World layer set, kept apart from the _layerMask used for hover.
        var layerMask = 1 << LayerMask.NameToLayer("World");
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out var hit, 1000, layerMask, QueryTriggerInteraction.Ignore))
        {
            return hit.collider.GetComponentInChildren<Tile>();
        }

        return null;
    }

    protected override Collider GetHoveredCollider()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if(Physics.Raycast(ray, out var hit, 1000, _layerMask, QueryTriggerInteraction.Ignore))
        {
            _hitPoint = hit.point;
            Target = hit.collider.GetComponent<PointerTarget>();
            return hit.collider;
        }

        // Clearing Target on a miss stops it from still naming the last hovered object.
        Target = null;
        return null;
    }

    protected override bool IsPrimaryButtonDown()
    {
        return Input.GetMouseButton(0);
    }
}
