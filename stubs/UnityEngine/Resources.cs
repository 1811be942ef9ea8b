// Stand-in for Unity's UnityEngine.Resources and TextAsset: loads the text files of the game's Resources
// folders, copied beside the program (Resources/<path>.<ext>); other assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        /* A text asset from the Resources folder; any other asset is a blank placeholder of its type, one a path. */
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                return (T)(Object)LoadText(path);
            }
            Object asset;
            string key = typeof(T).FullName + ":" + path;
            if (!placeholders.TryGetValue(key, out asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = Path.GetFileName(path);
                placeholders[key] = asset;
            }
            return (T)asset;
        }

        public static Object Load(string path) { return LoadText(path); }

        private static TextAsset LoadText(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        /* The loaded objects of the type, active or not: components of every object, and assets. */
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                found.AddRange(go.GetComponents<T>());
            }
            foreach (Object asset in Object.LiveAssets())
            {
                if (asset is T)
                {
                    found.Add((T)asset);
                }
            }
            return found.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload != null)
            {
                assetToUnload.DestroyNow();
            }
        }

        public static void UnloadUnusedAssets() { GC.Collect(); }
    }
}
