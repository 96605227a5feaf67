using UnityEngine;

namespace Bralerix
{
    public interface IHoverTarget
    {
        Transform GetTransform();
        void HandleHover(Pointer pointer);
        void HandleUnhover(Pointer pointer);
    }

    public interface IClickTarget
    {
        void HandleClick(Pointer pointer);
    }
}
