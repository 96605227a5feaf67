/*
 * Feeds the base pointer from the mouse. A ray from the main camera through the cursor picks the
 * hovered collider, and the left button acts as the primary button.
 */
using UnityEngine;

namespace Bralerix
{
    public class MousePointer : Pointer
    {
        protected override Collider GetHoveredCollider()
        {
            // The ray reaches 1000 units and skips trigger colliders.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, 1000, _layerMask, QueryTriggerInteraction.Ignore))
            {
                _hitPoint = hit.point;
                return hit.collider;
            }
            return null;
        }

        protected override bool IsPrimaryButtonDown()
        {
            return Input.GetMouseButton(0);
        }
    }
}
