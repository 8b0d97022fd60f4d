// Stand-in for the Unity engine API (not the engine): MonoBehaviour, the base of game scripts.
// Awake/OnEnable/Start/Update/LateUpdate/OnGUI/OnDisable/OnDestroy are found by name (private ones too)
// and called by the frame loop in Engine (driven through Host).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;          // Start has run (or was not needed)
        internal bool startPending;     // queued for Start before the next Update
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs the routine up to its first yield now; the frame loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        // Starts the coroutine method of that name (private ones too).
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Engine.CallCoroutineMethod(this, methodName, value);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) Engine.Stop(c);
        }
    }
}
