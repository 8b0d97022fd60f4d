// Stand-in for the Unity engine API (not the engine): GameObject, its components, active state and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only RequireReceiver is defined in this stub. Unity also has DontRequireReceiver.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;      // prefab (Host.CreatePrefab): not part of the scene
        internal bool keepOnLoad;   // DontDestroyOnLoad
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        /// <summary>
        /// Any int is accepted here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in its tag
        /// list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                    if (!t.owner.activeFlag) return false;
                return true;
            }
        }

        // Live in the scene: not a prefab, not destroyed, active in the hierarchy.
        internal bool IsLive
        {
            get { return !isAsset && !destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return ownTransform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        // Self first, then children depth first; inactive objects only when includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transform.children)
                CollectInChildren(child.owner, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        // Self first, then each parent; inactive objects only when includeInactive.
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.owner.activeInHierarchy) continue;
                T found = t.owner.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        // Calls every MonoBehaviour's method of that name (private ones too) by reflection.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // Components of inactive objects get the message too in this stub, while Unity does
            // not send messages to inactive objects.
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed && Engine.SendTo(mb, methodName, value))
                    received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Active scene objects only; a name with '/' is a path from an object of the first name.
        public static GameObject Find(string name)
        {
            string first = name, rest = null;
            string trimmed = name.TrimStart('/');
            int slash = trimmed.IndexOf('/');
            if (slash >= 0)
            {
                first = trimmed.Substring(0, slash);
                rest = trimmed.Substring(slash + 1);
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.IsLive || go.name != first) continue;
                if (name.StartsWith("/") && go.transform.parent != null) continue;
                if (rest == null) return go;
                Transform t = go.transform.Find(rest);
                if (t != null && t.owner.activeInHierarchy) return t.owner;
            }
            return null;
        }
    }
}
