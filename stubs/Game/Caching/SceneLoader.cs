// Stand-in for SceneLoader of the asset-caching layer: loads a scene of the build by name through
// the Unity stand-in's scene registry, reporting progress over a few frames, and switches to it
// only once the caller's check allows. Its coroutines run on a hidden object kept across loads.
using System;
using System.Collections;
using UnityEngine;

public static class SceneLoader
{
    public enum SceneSourceType
    {
        BuiltIn
    }

    private const int LoadingFrames = 4;

    private static Host host;

    public static string ExternalPath { get; set; }

    public static Func<string, WWW> ExternalWWWProvider { get; set; }

    /// <summary>Loading progress from 0 to 1.</summary>
    public static event Action<float> OnLoadingProgress;

    /// <summary>
    /// Loads the scene; onComplete gets null once it is switched to, or an error when the scene
    /// is not in the build. canActivate (may be null) is asked each frame once loading is done.
    /// </summary>
    public static void Load(string sceneName, SceneSourceType source, Action<string> onComplete, Func<bool> canActivate)
    {
        if (!Engine.HasScene(sceneName))
        {
            if (onComplete != null) onComplete(string.Format("Scene '{0}' is not in the build", sceneName));
            return;
        }
        if (host == null)
        {
            var gameObject = new GameObject("SceneLoader");
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            host = gameObject.AddComponent<Host>();
        }
        host.StartCoroutine(LoadBuiltIn(sceneName, onComplete, canActivate));
    }

    private static IEnumerator LoadBuiltIn(string sceneName, Action<string> onComplete, Func<bool> canActivate)
    {
        for (int frame = 1; frame <= LoadingFrames; frame++)
        {
            ReportProgress(0.9f * frame / LoadingFrames);
            yield return null;
        }
        while (canActivate != null && !canActivate())
        {
            yield return null;
        }
        ReportProgress(1f);
        Engine.LoadScene(sceneName);
        if (onComplete != null) onComplete(null);
    }

    private static void ReportProgress(float progress)
    {
        if (OnLoadingProgress != null) OnLoadingProgress(progress);
    }

    private sealed class Host : MonoBehaviour
    {
    }
}
