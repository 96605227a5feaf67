using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton tooltip for the build buttons.
/// </summary>
public class BuildHud : MonoBehaviour
{
    public static BuildHud Instance { get; private set; }

    public Text _name;
    public Text _description;
    public Text _cost;

    public void ShowInfo(string name, string description, int cost)
    {
        _name.text = name;
        _description.text = description;
        _cost.text = cost.ToString();
    }

    public void ClearInfo()
    {
        _name.text = string.Empty;
        _description.text = string.Empty;
        _cost.text = string.Empty;
    }

    protected void Awake()
    {
        Instance = this;
        ClearInfo();
    }
}
