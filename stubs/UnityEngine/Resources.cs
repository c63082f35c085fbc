// Stand-in for the Unity engine (part: Resources and TextAsset). Prefabs come from the builders
// the host registers (paths compared without case); text files from Engine.ResourcesPath.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".bytes" };

        public static Object Load(string path)
        {
            GameObject prefab = Engine.LoadPrefab(path);
            if (prefab != null) return prefab;
            foreach (string extension in TextExtensions)
            {
                string file = Path.Combine(Engine.ResourcesPath, path + extension);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }

        /// <summary>
        /// Every live scene object of the type, active or not (prefab templates are left out), so a
        /// singleton can be reached before its object is activated.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects)
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
