/*
 * Loads one map scene additively on top of the System scene and unloads it again, using coroutines
 * run on the single MapManager instance. OpenMap and CloseMap only start those coroutines, so an
 * instance must have run Awake first. s_activeSceneName and Progress together gate IsMapLoaded. It
 * turns true only after the new scene is activated and made active, and false again once unloading
 * finishes. Listeners get the scene name through OnSceneLoaded and OnSceneUnloaded.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;


public class MapManager : MonoBehaviour
{
    public static Action<string> OnSceneLoaded;
    public static Action<string> OnSceneUnloaded;

    public static float Progress { get; private set; }
    public static bool IsMapLoaded
    {
        get
        {
            if (string.IsNullOrEmpty(s_activeSceneName))
            { return false; }

            return Progress >= 1.0f;
        }
    }


    const string SYSTEM_SCENE_NAME = "System";


    static string s_activeSceneName;

    static MapManager s_instance;


    protected void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// Unloads the currently-active scene, making the System scene active again
    /// </summary>
    public static void CloseMap()
    {
        s_instance.StartCoroutine(UnloadActiveScene());
    }

    public static void OpenMap(string sceneName)
    {
        s_instance.StartCoroutine(LoadScene(sceneName));
    }

    static IEnumerator LoadScene(string sceneName)
    {
        if (s_activeSceneName != null)
        {
            Debug.LogError("LoadScene already has an active scene: " + s_activeSceneName);
            yield break;
        }

        // Held empty, not null, so a second load is refused and IsMapLoaded stays false until the
        // scene is activated below.
        s_activeSceneName = string.Empty;
        Progress = 0.0f;
        yield return null;

        var ao = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        ao.allowSceneActivation = false;

        while (ao.isDone == false)
        {
            // Unity holds an additive load at 0.9 progress while activation is off, so dividing by
            // 0.9 stretches it to 0..1; a raw 0.45 reads as 0.5.
            Progress = Mathf.Clamp01(ao.progress / 0.9f);
            if (ao.progress == 0.9f)
            {
                // Activation is allowed once loading reaches that hold point, which is what lets
                // isDone become true.
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
        yield return null;

        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        s_activeSceneName = sceneName;

        OnSceneLoaded?.Invoke(sceneName);
    }

    static IEnumerator UnloadActiveScene()
    {
        if (string.IsNullOrEmpty(s_activeSceneName))
        {
            Debug.LogError("UnloadScene is dealing with a null or empty active scene name string");
            yield break;
        }

        // The System scene is made active before unloading, so the map being removed is no longer
        // the active scene.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(SYSTEM_SCENE_NAME));

        var ao = SceneManager.UnloadSceneAsync(s_activeSceneName);

        while (ao.isDone == false)
        {
            yield return null;
        }

        OnSceneUnloaded?.Invoke(s_activeSceneName);

        // Resetting Progress makes IsMapLoaded false, which Session's CloseMap state waits for.
        Progress = 0.0f;

        s_activeSceneName = null;
    }
}
