/*
 * Activates a set of selection objects while a Pointer hovers over this object and deactivates
 * them on unhover. Awake hides them all at the start.
 */
using UnityEngine;
using Bralerix;

public class ShowSelectOnHover : MonoBehaviour, IHoverTarget
{
    public GameObject[] _selectionObjects;

    /// <summary>
    /// Lets the pointer system find where this hover target is.
    /// </summary>
    public Transform GetTransform()
    {
        return transform;
    }

    public void HandleHover(Pointer pointer)
    {
        foreach (var go in _selectionObjects)
        {
            go.SetActive(true);
        }
    }

    public void HandleUnhover(Pointer pointer)
    {
        foreach (var go in _selectionObjects)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
    }

    protected void Awake()
    {
        foreach (var go in _selectionObjects)
        {
            go.SetActive(false);
        }
    }
}
