/*
 * Records which of six tools a hero owns as flags and derives per-hero bonus points from them.
 */
using UnityEngine;

public class HeroTools : MonoBehaviour
{
    public int RepairPoints
    {
        get
        {
            // One base point plus one per building tool, so the result ranges from 1 to 4.
            // HeroBuildAction adds this many hitpoints per tick.
            int points = 1;
            if (Hammer) points++;
            if (Screwdriver) points++;
            if (Wrench) points++;
            return points;
        }
    }

    public int GemPoints
    {
        get
        {
            // Same scheme over the gem tools, also ranging from 1 to 4.
            int points = 1;
            if (Chisel) points++;
            if (Pickaxe) points++;
            if (Shovel) points++;
            return points;
        }
    }

    [Header ("BUILDING TOOLS")]

    public bool Hammer;
    public bool Screwdriver;
    public bool Wrench;

    [Header ("GEM TOOLS")]

    public bool Chisel;
    public bool Pickaxe;
    public bool Shovel;

    public void AddTool(ToolType type)
    {
        // Adding a tool already owned leaves its flag set; nothing here ever clears a flag.
        if (type == ToolType.Hammer) Hammer = true;
        if (type == ToolType.Screwdriver) Screwdriver = true;
        if (type == ToolType.Wrench) Wrench = true;

        if (type == ToolType.Chisel) Chisel = true;
        if (type == ToolType.Pickaxe) Pickaxe = true;
        if (type == ToolType.Shovel) Shovel = true;
    }

    public bool HasTool(ToolType type)
    {
        if (type == ToolType.Hammer) return Hammer;
        if (type == ToolType.Screwdriver) return Screwdriver;
        if (type == ToolType.Wrench) return Wrench;

        if (type == ToolType.Chisel) return Chisel;
        if (type == ToolType.Pickaxe) return Pickaxe;
        if (type == ToolType.Shovel) return Shovel;

        // Any other ToolType logs an error and counts as not owned.
        Debug.LogError("Unknown tool type " + type.ToString());
        return false;
    }
}
