// Stand-in for the Unity engine API (not the real engine): the asset types TextAsset, Texture,
// Texture2D, Sprite, AudioClip and ScriptableObject. Images and sounds are placeholders with no
// pixels or samples.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            data = bytes;
        }

        public byte[] bytes
        {
            get { return (byte[])data.Clone(); }
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
        }

        /// <summary>A placeholder for an image file: only its name and, for a PNG, its width.</summary>
        internal static Texture2D FromFile(string name, byte[] file)
        {
            int w = 1;
            // PNG: signature, then the IHDR chunk with big-endian width.
            if (file.Length >= 24 && file[0] == 0x89 && file[1] == (byte)'P' && file[12] == (byte)'I' && file[13] == (byte)'H')
                w = (file[16] << 24) | (file[17] << 16) | (file[18] << 8) | file[19];
            Texture2D texture = new Texture2D(w, 1);
            texture.name = name;
            return texture;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public class AudioClip : Object
    {
        /// <summary>Length in seconds; a placeholder clip lasts one second.</summary>
        public float length { get; internal set; } = 1f;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            // The engine sends Awake and OnEnable to a new instance.
            Invoke(instance, "Awake");
            Invoke(instance, "OnEnable");
            return instance;
        }

        static void Invoke(ScriptableObject instance, string method)
        {
            for (Type t = instance.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(instance, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                    return;
                }
            }
        }
    }
}
