// Stand-in for the Unity engine API (not the engine): UnityEngine.Object, the base of every engine object.
// A destroyed object compares equal to null and converts to false, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;

        readonly int instanceId = nextId++;
        string objectName = "";
        internal bool destroyed;
        internal bool dying;    // being destroyed (OnDisable/OnDestroy running)

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        // Unity's comparison: a destroyed object equals null; two live objects compare by reference.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            if (y is null) return xNull;
            if (x is null) return yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists is null) && !exists.destroyed;
        }

        // Deep copy of the hierarchy (see Engine.Instantiate); the copy is a live scene object.
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original);
        }

        // Destroyed at the end of the current frame (Host.Frame).
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        // Keeps the object's whole root hierarchy across non-additive scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go is null && target is Component c) go = c.gameObject;
            if (go is null) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        // Only objects on active scene GameObjects are found (not prefabs, not inactive ones).
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindAll(type)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(Engine.FindAll(type)).ToArray();
        }

        public static T FindObjectOfType<T>()
        {
            foreach (Object o in Engine.FindAll(typeof(T))) return (T)(object)o;
            return default(T);
        }

        public static T[] FindObjectsOfType<T>()
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindAll(typeof(T))) list.Add((T)(object)o);
            return list.ToArray();
        }
    }
}
