using UnityEngine;
using System.IO;

public class PathProvider
{
    //Product-specific variables
    public const string GameDataPatchFileName = "GameDataPatchAndroid.assetbundle";
    public const string LocalizationPatchFileName = "LocalizationPatchAndroid.assetbundle";
    public const string PROJECT_PATH_TO_SCENES = "Assets/Game/Scene";
    public const string VersionFilePath = "Assets/Versions/Android/versions.json";

    //names of scenes in build settings
    public const string SCENE_LOADING = "Loading";
    public const string SCENE_GAME = "Game";
    public const string SCENE_EMPTY = "Empty";

    //variables from deployment
    public const string DEPLOYMENT_LOADING_FILENAME = "MaxDashWeb.unity3d";
    public const string DEPLOYMENT_VERSION_FILENAME = "VersionsAndroid.assetbundle";
    public const string DEPLOYMENT_GAME_SCENENAME = "Game";

    //common variables for all projects
    public const string AssetbundlesLocation = "Assetbundles";
    public const string WebPlayerExportLocation = "MaxDash";


    public enum Type { Default, Scene, Asset };
    /// <summary>
    /// The {0} slot takes a bundle file name.
    /// </summary>
    public static string RemoteAssetbundleURL { get { return "https://production-assets.game-portal.example/MaxDash/Assetbundles/{0}"; } }


    /// <summary>
    /// Combines two paths.
    /// </summary>
    /// <param name="path1"></param>
    /// <param name="path2"></param>
    /// <returns></returns>
    public static string GetCombinedPath(string path1, string path2)
    {
        return System.IO.Path.Combine(path1, path2);
    }

    /// <summary>
    /// Scene, Asset and Default all fall through to the bundle folder except Scene.
    /// </summary>
    public static string GetPath(PathProvider.Type type)
    {
        switch (type)
        {
            case Type.Scene:
                {
                    //scenes must be loaded from the top level.
                    //It doesn't work if you suffix the folder they're in.
                    return ".";
                }
            default:
                {
                    return PathProvider.AssetbundlesLocation;
                }
        }
    }

    /// <summary>
    /// Gets the assets location. Where the AssetBundles for a given platform are expected.
    /// </summary>
    /// <returns>The assets location.</returns>
    public static string GetAssetsLocation(PathProvider.Type type = Type.Default)
    {
        // Returns null outside play mode, so editor tools must not rely on it.
        if (!Application.isPlaying)
        {
            Debug.LogWarning("GetAssetsLocation is meant for use at runtime only.");
            return null;
        }
        // A location already written as a URL is used as it is; otherwise it is resolved against
        // the game data folder.
        if (PathProvider.AssetbundlesLocation.StartsWith("http") || PathProvider.AssetbundlesLocation.StartsWith("file"))
        {
            return string.Format("{0}/{1}", PathProvider.AssetbundlesLocation, GetPath(type));
        }
        else
        {
            bool isFileProtocol = false;
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    // Desktop players and editors read from disk, so they need a file URL; other
                    // platforms get the bare data path.
                    isFileProtocol = true;
                    break;
            }

            string prefix = string.Empty;
            if (isFileProtocol)
            {
                prefix = "file:///";
            }

            string path = string.Format("{0}{1}/{2}", prefix, Application.dataPath, GetPath(type));

            return path;
        }
    }
}
