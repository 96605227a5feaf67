/*
 * Scene singleton holding a level's portals, story assets and next-level settings; the latest
 * Awake takes Instance and logs if one already existed.
 */
using Bralerix;
using UnityEngine;

public class Map : MonoBehaviour
{
    public static Map Instance;

    public Portal EnterPortal;
    public Portal ExitPortal;
    public TextAsset[] _storyAssets;
    public string NextLevel;
    public bool IsFinalLevel;

    public bool HasStory => _storyAssets.Length > 0;

    protected void Awake()
    {
        if (Instance) Debug.Log("multiple maps!!!");
        Instance = this;
    }
}
