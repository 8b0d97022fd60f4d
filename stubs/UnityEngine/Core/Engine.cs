// Stand-in for the Unity engine API (not the engine): the scene registry, object lifecycle, coroutines
// and the frame loop behind GameObject, MonoBehaviour and Host. Game callbacks that throw are logged
// with Debug.LogException and the loop goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        sealed class SceneLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation op;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
        static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();

        internal static double time;
        internal static int frameCount;
        internal static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
        internal static List<string> clicksNext = new List<string>(), clicksNow = new List<string>();

        // ---- lifecycle ----

        // Brings one component in line with its object's state: Awake once the object is live in the
        // scene, OnEnable/OnDisable when "live and enabled" changes, Start queued on first enable,
        // coroutines stopped when the object is no longer live.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.dying || c.owner == null) return;
            GameObject go = c.owner;
            bool live = go.IsLive;
            if (live && !c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour awakeTarget) Call(awakeTarget, "Awake");
                if (c.destroyed || c.dying) return;
                live = go.IsLive;
            }
            if (c is Behaviour b)
            {
                bool on = live && b.enabledFlag;
                if (on != b.isOn)
                {
                    b.isOn = on;
                    if (b is MonoBehaviour m)
                    {
                        if (on)
                        {
                            if (!m.started && !m.startPending)
                            {
                                m.startPending = true;
                                pendingStart.Add(m);
                            }
                            Call(m, "OnEnable");
                        }
                        else
                        {
                            Call(m, "OnDisable");
                        }
                    }
                }
            }
            if (!live && c is MonoBehaviour mb)
            {
                foreach (Coroutine co in mb.coroutines.ToArray()) Stop(co);
            }
        }

        // Refresh for an object and everything under it (after SetActive or a parent change).
        internal static void RefreshTree(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            foreach (Component c in go.components.ToArray())
            {
                Refresh(c);
                if (go.destroyed || go.dying) return;
            }
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.owner);
        }

        // Objects of that type on live scene objects, in creation order.
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsLive) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- calling game code ----

        // Parameterless instance method of that name, private ones too, most derived class first.
        static MethodInfo Callback(Type type, string name)
        {
            MethodInfo found;
            if (callbacks.TryGetValue((type, name), out found)) return found;
            found = FindMethod(type, name, false, null);
            callbacks[(type, name)] = found;
            return found;
        }

        static MethodInfo FindMethod(Type type, string name, bool allowArg, object arg)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) return m;
                    if (allowArg && ps.Length == 1)
                    {
                        Type pt = ps[0].ParameterType;
                        if (arg == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(arg))
                            return m;
                    }
                }
            }
            return null;
        }

        static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // Lifecycle message; an IEnumerator result (IEnumerator Start) runs as a coroutine.
        internal static void Call(MonoBehaviour target, string name)
        {
            MethodInfo m = Callback(target.GetType(), name);
            if (m == null) return;
            IEnumerator routine = Invoke(target, m, null) as IEnumerator;
            if (routine != null) StartCoroutine(target, routine);
        }

        // SendMessage to one behaviour; false when it has no such method.
        internal static bool SendTo(MonoBehaviour target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, true, value);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine = Invoke(target, m, args) as IEnumerator;
            if (routine != null) StartCoroutine(target, routine);
            return true;
        }

        // Sends a message to every behaviour on live scene objects (OnApplicationPause/Quit).
        internal static void Broadcast(string name, object value)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) SendTo(mb, name, value);
            }
        }

        // Calls a per-frame method on started, enabled behaviours of live scene objects.
        static void CallAll(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || !mb.started || !mb.isOn) continue;
                    MethodInfo m = Callback(mb.GetType(), name);
                    if (m != null) Invoke(mb, m, null);
                }
            }
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100 && pendingStart.Count > 0; round++)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startPending = false;
                    // A behaviour disabled before its Start is queued again when it is enabled.
                    if (mb.destroyed || mb.started || !mb.isOn) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.destroyed || owner.dying || owner.owner == null || !owner.owner.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static IEnumerator CallCoroutineMethod(MonoBehaviour owner, string methodName, object value)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName, true, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            return Invoke(owner, m, args) as IEnumerator;
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            if (co.running || co.finished || co.stopped) return;
            bool more;
            co.running = true;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            co.running = false;
            if (co.stopped) return;
            if (!more)
            {
                Finish(co);
                return;
            }
            object y = co.routine.Current;
            co.waitFrame = frameCount;
            // A yielded IEnumerator runs as a nested coroutine of the same behaviour.
            if (y is IEnumerator nested && !(y is WWW))
                y = StartCoroutine(co.owner, nested);
            co.wait = y;
            if (y is WaitForSeconds w) co.waitUntil = time + w.seconds;
        }

        // A finished coroutine resumes the ones waiting for it at once.
        static void Finish(Coroutine co)
        {
            co.finished = true;
            Remove(co);
            foreach (Coroutine waiter in coroutines.ToArray())
                if (ReferenceEquals(waiter.wait, co)) Step(waiter);
        }

        internal static void Stop(Coroutine co)
        {
            co.stopped = true;
            Remove(co);
        }

        static void Remove(Coroutine co)
        {
            coroutines.Remove(co);
            co.owner.coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine inner) return inner.finished;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            if (co.waitFrame >= frameCount) return false;
            if (w is WaitForSeconds) return time >= co.waitUntil - 1e-6;
            return true; // null or anything else: the next frame
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished || co.stopped || co.owner.destroyed || !co.owner.owner.IsLive) continue;
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj == null || destroyQueue.Contains(obj)) return;
            destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        // Children first; OnDisable then OnDestroy (only for components that had Awake).
        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            go.dying = true;
            foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.owner);
            foreach (Component c in go.components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            t.parentTransform = null;
            t.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed || c.dying) return;
            c.dying = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (c is Behaviour b && b.isOn)
            {
                b.isOn = false;
                if (mb != null) Call(mb, "OnDisable");
            }
            if (mb != null)
            {
                foreach (Coroutine co in mb.coroutines.ToArray()) Stop(co);
                if (mb.awoken) Call(mb, "OnDestroy");
                foreach (Coroutine co in mb.coroutines.ToArray()) Stop(co);
            }
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        static void FlushDestroyQueue()
        {
            for (int round = 0; round < 100 && destroyQueue.Count > 0; round++)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // ---- instantiate ----

        // Deep copy of the original's whole hierarchy as live scene objects: same component types,
        // instance fields copied, references into the source hierarchy pointed at the copies,
        // then Awake/OnEnable for the active ones.
        internal static Object Instantiate(Object original)
        {
            // Unity's Instantiate also copies other Object types, such as a ScriptableObject,
            // while this stub throws ArgumentException for anything other than a GameObject or a
            // Component.
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source is null && original is Component oc) source = oc.owner;
            if (source is null) throw new ArgumentException("Only GameObjects and Components can be instantiated here.");

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }
            RefreshTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeFlag = source.activeFlag;
            go.layer = source.layer;
            go.tag = source.tag;
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            map[source] = go;
            map[source.transform] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.owner = go;
                go.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.owner, t, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Every instance field is copied here, private and non-serialized ones too, and class
            // instances other than an Object, an array or a List<> are shared by reference.
            // Unity's Instantiate copies only serialized fields, clones nested serializable class
            // instances, and leaves the other fields as a new instance has them.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            }
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
        }

        // Arrays and List<> are copied, as Unity's serialization does; object references into the
        // source hierarchy become references to the copies.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!(o is null)) return map.TryGetValue(o, out Object mapped) ? mapped : value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (copy.Rank == 1)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        Object e = copy.GetValue(i) as Object;
                        if (!(e is null) && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                    }
                }
                return copy;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    Object e = item as Object;
                    copy.Add(!(e is null) && map.TryGetValue(e, out Object m) ? m : item);
                }
                return copy;
            }
            return value;
        }

        // ---- scenes ----

        internal static void QueueLoad(string name, bool additive, AsyncOperation op)
        {
            SceneLoad load = new SceneLoad();
            load.name = name;
            load.additive = additive;
            load.op = op;
            pendingLoads.Add(load);
        }

        // A non-additive load destroys every scene root not kept by DontDestroyOnLoad, then the host
        // builds the scene's objects (Host.SceneLoader).
        static void RunSceneLoads()
        {
            SceneLoad[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (SceneLoad load in loads)
            {
                if (!load.additive)
                {
                    foreach (GameObject go in objects.ToArray())
                    {
                        if (!go.isAsset && !go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad)
                            DestroyGameObject(go);
                    }
                }
                Host.LoadedScenes.Add(load.name);
                if (Host.SceneLoader != null)
                {
                    try
                    {
                        Host.SceneLoader(load.name);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                if (load.op != null)
                {
                    load.op.progress = 1f;
                    load.op.isDone = true;
                }
            }
        }

        // ---- input ----

        internal static bool Click(string label)
        {
            return clicksNow.Remove(label);
        }

        // ---- frame loop ----

        internal static void Frame()
        {
            ServicesHost.WaitWww();
            frameCount++;
            time += Host.DeltaTime;
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();
            clicksNow = clicksNext;
            clicksNext = new List<string>();

            RunStarts();
            // FixedUpdate is never called in this stub, unlike Unity, which calls it on a fixed
            // timestep before Update.
            CallAll("Update");
            RunCoroutines(false);
            CallAll("LateUpdate");
            CallAll("OnGUI");
            RunCoroutines(true);
            FlushDestroyQueue();
            RunSceneLoads();

            keysNow.Clear();
            clicksNow.Clear();
        }

        // Destroys everything (with OnDisable/OnDestroy; objects those create are destroyed too) and
        // clears every queue.
        internal static void Reset()
        {
            for (int round = 0; round < 3 && objects.Count > 0; round++)
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parentTransform == null) DestroyGameObject(go);
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            foreach (Coroutine co in coroutines.ToArray()) Stop(co);
            coroutines.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            pendingLoads.Clear();
            keysNext.Clear();
            keysNow.Clear();
            clicksNext.Clear();
            clicksNow.Clear();
            time = 0;
            frameCount = 0;
        }
    }
}
