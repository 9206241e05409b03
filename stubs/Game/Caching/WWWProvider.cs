// Stand-in for WWWProvider of the asset-caching layer: hands out the game's downloads once
// MainController has set it up with its cache credentials and versions file.
using UnityEngine;

public static class WWWProvider
{
    public static CachingData CachingCredentials { get; set; }

    public static string VersionsFileAssetBundle { get; set; }

    /// <summary>True once both the credentials and the versions file have been given.</summary>
    public static bool IsReady
    {
        get { return CachingCredentials != null && !string.IsNullOrEmpty(VersionsFileAssetBundle); }
    }

    /// <summary>A new request for the url.</summary>
    public static WWW GetWWW(string url)
    {
        return new WWW(url);
    }
}
