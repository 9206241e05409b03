// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle (Unity engine): text assets are the
// text files of a resources folder, found by their path without extension.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static string folder;

        /// <summary>The resources folder: UNITY_RESOURCES_DIR, else "Resources" beside the running program.</summary>
        public static string Folder
        {
            get { return folder ?? Environment.GetEnvironmentVariable("UNITY_RESOURCES_DIR") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { folder = value; }
        }

        /// <summary>The text file at that path (any extension) as a TextAsset, or null if there is none.</summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(Folder, path);
            var directory = Path.GetDirectoryName(full);
            if (!Directory.Exists(directory)) return null;
            var file = Directory.GetFiles(directory, Path.GetFileName(full) + ".*").OrderBy(each => each, StringComparer.Ordinal).FirstOrDefault();
            if (file == null) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text { get { return content; } }
    }

    /// <summary>
    /// A loaded bundle of assets. WWW holds no bundle format, so no request yields one (see
    /// WWW.assetBundle); the members work on the assets a bundle holds.
    /// </summary>
    public class AssetBundle : Object
    {
        private readonly Object[] assets;

        internal AssetBundle(Object[] assets)
        {
            this.assets = assets;
        }

        public Object Load(string name, Type type)
        {
            return assets.FirstOrDefault(each => each.name == name && type.IsInstanceOfType(each));
        }

        public Object[] LoadAll()
        {
            return assets.ToArray();
        }

        /// <summary>Releases the bundle; with true the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (var each in assets) each.destroyed = true;
            }
            destroyed = true;
        }
    }
}
