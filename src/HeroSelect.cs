/*
 * Forwards click and hover events on its object to HeroInterface, passing the Hero found on this
 * object or a parent, which is looked up once in Awake.
 */
using UnityEngine;
using Bralerix;

public class HeroSelect : MonoBehaviour, IHoverTarget, IClickTarget
{
    private Hero _hero;

    public Transform GetTransform()
    {
        return transform;
    }

    public void HandleClick(Pointer pointer)
    {
        HeroInterface.Instance.HandleMouseClick(_hero);
    }

    public void HandleHover(Pointer pointer)
    {
        HeroInterface.Instance.HandleHover(_hero);
    }

    public void HandleUnhover(Pointer pointer)
    {
        HeroInterface.Instance.HandleUnhover(_hero);
    }

    protected void Awake()
    {
        _hero = GetComponentInParent<Hero>();
    }
}
