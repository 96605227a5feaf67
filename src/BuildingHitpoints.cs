using UnityEngine;

/// <summary>
/// Bar over a building or a cache; the value is a fraction from 0 to 1 of _fullWidth.
/// </summary>
public class BuildingHitpoints : MonoBehaviour
{
    public RectTransform _bar;
    public float _fullWidth = 1f;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetValue(float value)
    {
        _bar.sizeDelta = new Vector2(_fullWidth * Mathf.Clamp01(value), _bar.sizeDelta.y);
    }
}
