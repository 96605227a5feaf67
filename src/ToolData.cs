/*
 * Asset describing one tool type with its icons, description and bonus; ToolManager looks these up
 * by ToolType.
 */
using UnityEngine;
using Bralerix;

[CreateAssetMenu(menuName = "Hunted Rogues/Tool Data", fileName = "NewToolData")]
public class ToolData : ScriptableObject
{
    [SerializeField]
    private ToolType _toolType;

    [SerializeField]
    private Sprite _smallIcon;

    [SerializeField]
    private Sprite _bigIcon;

    [SerializeField]
    private string _description;

    [SerializeField]
    private int _bonus = 1;

    public ToolType ToolType
    {
        get
        {
            return _toolType;
        }
    }

    public string Name
    {
        get
        {
            // The display name is the enum member's name, e.g. ToolType.Hammer gives "Hammer".
            return _toolType.ToString();
        }
    }

    public Sprite SmallIcon
    {
        get
        {
            return _smallIcon;
        }
    }

    public string Description
    {
        get
        {
            return _description;
        }
    }

    public Sprite BigIcon
    {
        get
        {
            return _bigIcon;
        }
    }

    public bool IsRepairTool
    {
        get
        {
            // Hammer, Screwdriver and Wrench count as repair tools; every other type returns
            // false.
            if (_toolType == ToolType.Hammer) { return true; }
            if (_toolType == ToolType.Screwdriver) { return true; }
            if (_toolType == ToolType.Wrench) { return true; }

            return false;
        }
    }

    public int Bonus
    {
        get
        {
            return _bonus;
        }
    }
}
