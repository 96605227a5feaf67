using UnityEngine;

namespace Bralerix
{
    /// <summary>
    /// Each frame finds the hover target under the pointer, tells the one it left and the one it
    /// reached, and passes a press of the primary button to the click target there, once per press.
    /// </summary>
    public abstract class Pointer : MonoBehaviour
    {
        [SerializeField] protected LayerMask _layerMask;
        protected Vector3 _hitPoint;

        private IHoverTarget _hoverTarget;
        private bool _wasButtonDown;

        public Vector3 HitPoint { get { return _hitPoint; } }
        public Transform HoveredTransform { get; private set; }

        protected abstract Collider GetHoveredCollider();
        protected abstract bool IsPrimaryButtonDown();

        protected void Update()
        {
            Collider collider = GetHoveredCollider();
            IHoverTarget hoverTarget = collider ? collider.GetComponentInParent<IHoverTarget>() : null;

            if (hoverTarget != _hoverTarget)
            {
                // A target destroyed while hovered gets no unhover.
                if (_hoverTarget is Object hovered && hovered) _hoverTarget.HandleUnhover(this);
                _hoverTarget = hoverTarget;
                if (_hoverTarget != null) _hoverTarget.HandleHover(this);
            }

            if (hoverTarget != null) HoveredTransform = hoverTarget.GetTransform();
            else HoveredTransform = collider ? collider.transform : null;

            bool isButtonDown = IsPrimaryButtonDown();
            if (isButtonDown && !_wasButtonDown && collider)
            {
                collider.GetComponentInParent<IClickTarget>()?.HandleClick(this);
            }
            _wasButtonDown = isButtonDown;
        }
    }
}
