/*
 * A MonoBehaviour whose Start and Update hooks both do nothing.
 */
using UnityEngine;

public class HeroFixBuildingAction : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
