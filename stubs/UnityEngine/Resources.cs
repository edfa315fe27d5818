// Stand-in for Unity's engine (UnityEngine.Resources), written from its callers: a path gives the
// prefab the host registered for it (Host.RegisterPrefab), built once as an asset that never wakes, or a text
// file of the game's resource folder (AppContext.BaseDirectory/Resources) as a TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset))
            {
                GameObject prefab = Engine.LoadPrefab(path);
                if (prefab != null)
                {
                    if (typeof(T).IsAssignableFrom(typeof(GameObject)))
                    {
                        return (T)(Object)prefab;
                    }
                    if (typeof(Component).IsAssignableFrom(typeof(T)))
                    {
                        return (T)(Object)prefab.GetComponent(typeof(T));
                    }
                    return null;
                }
            }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return (T)(Object)LoadText(path);
            }
            return null;
        }

        private static TextAsset LoadText(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string stem = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == stem)
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(file));
                    asset.name = stem;
                    return asset;
                }
            }
            return null;
        }
    }
}
