/*
 * Holds the player's CPU and MEM counts and mirrors each change to the HUD.
 */
using UnityEngine;

public class HeroResources : MonoBehaviour
{
    public static HeroResources Instance { get; private set; }

    public int Cpu { get { return _cpu; } }
    public int Mem { get { return _mem; } }

    public int _startingCpu;
    public int _startingMem;

    private int _cpu;
    private int _mem;

    public void AdjustCpu(int value)
    {
        // Counts never drop below zero; for example, 3 CPU adjusted by -5 becomes 0.
        _cpu = Mathf.Max(0, _cpu + value);
        Hud.Instance.SetCpuCount(_cpu);
    }

    public void AdjustMem(int value)
    {
        _mem = Mathf.Max(0, _mem + value);
        Hud.Instance.SetMemCount(_mem);
    }

    protected void Awake()
    {
        Instance = this;
    }

    protected void Start()
    {
        // The starting values are added to the zero-initialized counts, which also pushes them to
        // the HUD.
        AdjustCpu(_startingCpu);
        AdjustMem(_startingMem);
    }
}
