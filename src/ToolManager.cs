/*
 * Singleton registry that maps a ToolType to its ToolData asset. GetToolData returns the first
 * match, or logs an error and returns null.
 */
using Bralerix;
using UnityEngine;

public class ToolManager : MonoBehaviour
{
    public static ToolManager Instance;

    public ToolData[] _toolData;

    public ToolData GetToolData(ToolType type)
    {
        foreach (var data in _toolData)
        {
            if (data.ToolType == type)
            {
                return data;
            }
        }

        UnityEngine.Debug.LogError("Could not find tooltype." + type.ToString());
        return null;
    }

    protected void Awake()
    {
        Instance = this;
    }
}
