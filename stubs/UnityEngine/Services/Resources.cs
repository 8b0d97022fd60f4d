// Stand-in for the Unity engine API (not the real engine): UnityEngine.Resources and
// ResourceRequest. Resources.Load("a/b") reads <Application.dataPath>/Resources/a/b.<ext>:
// text files give a TextAsset, images a placeholder Texture2D (or Sprite), sounds a placeholder
// AudioClip, and a Component type gives a prefab (Host.CreatePrefab) carrying that component.
// ScriptableObject assets have no files here, so loading one gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Any image file gives a Sprite here when Sprite is asked for; Unity gives one only for a
    /// texture imported as a sprite. Audio clips carry no samples and have no length.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
        static readonly string[] audioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        // Prefabs keep their identity between loads, as assets do in Unity.
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            List<string> files = FindFiles(path);
            if (files.Count == 0)
                return null;
            string name = LastPart(path);
            Type t = systemTypeInstance ?? typeof(Object);

            foreach (string file in files)
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (Array.IndexOf(textExtensions, ext) >= 0 && t.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(name, File.ReadAllBytes(file));
                if (Array.IndexOf(imageExtensions, ext) >= 0)
                {
                    if (t == typeof(Sprite))
                    {
                        Sprite sprite = new Sprite();
                        sprite.name = name;
                        sprite.texture = Texture2D.FromFile(name, File.ReadAllBytes(file));
                        return sprite;
                    }
                    if (t.IsAssignableFrom(typeof(Texture2D)))
                        return Texture2D.FromFile(name, File.ReadAllBytes(file));
                }
                if (Array.IndexOf(audioExtensions, ext) >= 0 && t.IsAssignableFrom(typeof(AudioClip)))
                {
                    AudioClip clip = new AudioClip();
                    clip.name = name;
                    return clip;
                }
                if (ext == ".prefab" && t.IsAssignableFrom(typeof(GameObject)))
                    return Prefab(path);
            }

            // A component of a prefab: any file for the path stands for that prefab.
            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
            {
                GameObject prefab = Prefab(path);
                Component c = GetComponent(prefab, t);
                // When the prefab lacks the component, this stub adds it and returns it. Unity
                // returns null for a prefab that does not have that component.
                return c != null ? c : AddComponent(prefab, t);
            }
            return null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        /// <summary>Loads at once: the request is already done.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.asset = Load(path, type);
            request.progress = 1f;
            request.isDone = true;
            return request;
        }

        internal static void ResetServices()
        {
            prefabs.Clear();
        }

        static GameObject Prefab(string path)
        {
            string key = Normalize(path);
            GameObject prefab;
            // A prefab destroyed by the host (Host.Reset) is made again.
            if (prefabs.TryGetValue(key, out prefab) && prefab != null)
                return prefab;
            prefab = Host.CreatePrefab(LastPart(path));
            prefabs[key] = prefab;
            return prefab;
        }

        static List<string> FindFiles(string path)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(path))
                return result;
            string relative = Normalize(path);
            string full = Path.Combine(Application.dataPath, "Resources", relative);
            string dir = Path.GetDirectoryName(full);
            string baseName = Path.GetFileName(full);
            if (baseName.Length == 0 || !Directory.Exists(dir))
                return result;
            List<string> caseless = new List<string>();
            foreach (string file in Directory.GetFiles(dir))
            {
                if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    continue;
                string stem = Path.GetFileNameWithoutExtension(file);
                if (stem == baseName)
                    result.Add(file);
                else if (string.Equals(stem, baseName, StringComparison.OrdinalIgnoreCase))
                    caseless.Add(file);
            }
            if (result.Count == 0)
                result = caseless;
            result.Sort(StringComparer.Ordinal);
            return result;
        }

        static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        static string LastPart(string path)
        {
            string p = Normalize(path);
            int slash = p.LastIndexOf('/');
            return slash >= 0 ? p.Substring(slash + 1) : p;
        }

        static Component GetComponent(GameObject go, Type t)
        {
            MethodInfo m = typeof(GameObject).GetMethod("GetComponent", 1, Type.EmptyTypes);
            return (Component)m.MakeGenericMethod(t).Invoke(go, null);
        }

        static Component AddComponent(GameObject go, Type t)
        {
            MethodInfo m = typeof(GameObject).GetMethod("AddComponent", 1, Type.EmptyTypes);
            try
            {
                return (Component)m.MakeGenericMethod(t).Invoke(go, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                throw;
            }
        }
    }
}
