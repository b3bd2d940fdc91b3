// Stand-in for Unity's Resources (engine stand-in: views and data files under the Resources folder, blanks for missing art).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static string rootFolder;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void SetRoot(string folder)
        {
            rootFolder = folder;
            loaded.Clear();
        }

        static string Root
        {
            get { return rootFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // The same path and type give the same asset each time.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object found;
            if (!loaded.TryGetValue(key, out found))
            {
                found = Make(path, systemTypeInstance);
                loaded[key] = found;
            }
            return found;
        }

        // A view gives a prefab GameObject, a data file a TextAsset; anything else a blank of the type asked for.
        static Object Make(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string name = Path.GetFileName(path);
            bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsObject && File.Exists(full + ".view.xml"))
            {
                return Pick(ViewLoader.Load(full + ".view.xml"), type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string data = DataFile(full);
                if (data != null)
                {
                    TextAsset asset = new TextAsset(File.ReadAllText(data));
                    asset.name = name;
                    return asset;
                }
            }
            // Unity's Resources.Load returns null for a path with nothing behind it, but this stub
            // returns a blank object of the type asked for.
            if (wantsObject)
            {
                GameObject blank = new GameObject(name, false);
                blank.fromView = true;
                return Pick(blank, type);
            }
            return Cloner.BlankAsset(type, name);
        }

        static Object Pick(GameObject go, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return go;
        }

        static string DataFile(string full)
        {
            string folder = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, name + ".*"))
            {
                if (file.EndsWith(".view.xml") || file.EndsWith(".meta"))
                {
                    continue;
                }
                if (Path.GetFileNameWithoutExtension(file) == name)
                {
                    return file;
                }
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This finishes at once and frees nothing, so cached assets stay in the table until
            // SetRoot clears it. Unity unloads assets that are no longer referenced.
            AsyncOperation done = new AsyncOperation();
            done.done = true;
            return done;
        }
    }
}
