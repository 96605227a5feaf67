using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton panel with the mission's name, description and status. Hidden until Show.
/// </summary>
public class MissionPanel : MonoBehaviour
{
    public static MissionPanel Instance { get; private set; }

    public Text _name;
    public Text _description;
    public Text _status;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetName(string text)
    {
        _name.text = text;
    }

    public void SetDescription(string text)
    {
        _description.text = text;
    }

    public void SetStatus(string text)
    {
        _status.text = text;
    }

    protected void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }
}
