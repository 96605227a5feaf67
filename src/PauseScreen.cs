/*
 * Shows itself while the game is paused and hides otherwise, by listening to AppTime.OnPause from
 * Awake until the object is destroyed.
 */
using UnityEngine;


using Bralerix;

public class PauseScreen : MonoBehaviour
{
    private void HandlePause(bool isPaused)
    {
        gameObject.SetActive(isPaused);
    }

    protected void Awake()
    {
        AppTime.OnPause += HandlePause;
        gameObject.SetActive(false);
    }

    protected void OnDestroy()
    {
        AppTime.OnPause -= HandlePause;
    }
}
