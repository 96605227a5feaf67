/*
 * Shows fixed generator info in the build HUD while the cursor is over this UI element, and clears
 * it on exit.
 */
using UnityEngine;


using Bralerix;
using UnityEngine.EventSystems;

public class BuildButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        BuildHud.Instance.ShowInfo("Generator", "Powers other constructs", 3);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        BuildHud.Instance.ClearInfo();
    }
}
