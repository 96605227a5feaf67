using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug text in the DevCanvas of the scene.
/// </summary>
public class DevCanvas : MonoBehaviour
{
    private static DevCanvas s_instance;

    public Text _text;

    public static void SetText(string text)
    {
        if (s_instance) s_instance._text.text = text;
    }

    public static void ClearText()
    {
        SetText(string.Empty);
    }

    protected void Awake()
    {
        s_instance = this;
    }
}
