using UnityEngine;
using System;

/// <summary>
/// Manager for the main scene.
/// Sets up caching when the game is launched
/// and determines how to load next scene.
/// </summary>
public class MainController : DrarevioMonoBehaviour
{
    private bool _awaken = false;

    internal void Awake()
    {
        // Guards against running the setup twice on this instance, as this object persists across
        // scene loads.
        if (_awaken) return;

        _awaken = true;
        DontDestroyOnLoad(this.gameObject);

        //Initializes the WWWProvider. The two lines below need to be changed for different projects
        WWWProvider.CachingCredentials = GetCredentials();
        // The versions bundle is fetched from the remote bundle URL, so the caching setup depends
        // on PathProvider being set up for the right deployment.
        WWWProvider.VersionsFileAssetBundle = string.Format(PathProvider.RemoteAssetbundleURL, PathProvider.DEPLOYMENT_VERSION_FILENAME);

        //sets up where to get scenes when using countdown timer scene to transition into
        SceneLoader.ExternalPath = PathProvider.GetAssetsLocation(PathProvider.Type.Scene); //location of the countdown timer scene that will exist externally
        // Scenes loaded from outside the build use the same WWW provider, and so the same cache.
        SceneLoader.ExternalWWWProvider = WWWProvider.GetWWW;

    }
    
    /// <summary>
    /// Gets credentials for VO caching.
    /// </summary>
    /// <returns>The credentials.</returns>
    public static CachingData GetCredentials()
    {
        // Size is 4 GiB in bytes; Expiration is a Unix timestamp in seconds.
        return new CachingData
        {
            Name = "ExampleGameWorld",
            Domain = "http://game-portal.example/",            
            Size = 4294967296L,
            Expiration = 1451606399,
            Signature = "YOUR_CACHING_SIGNATURE" 
        };
    }
}
