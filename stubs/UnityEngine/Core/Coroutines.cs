// Stand-in for the Unity engine API (not the engine): yield instructions and the Coroutine handle.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Handle of a running coroutine; yielding it waits until it has finished.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;           // what the routine last yielded
        internal int waitFrame;         // Engine.frameCount when it yielded
        internal double waitUntil;      // WaitForSeconds: simulated time to resume at
        internal bool finished;         // ran to the end (or threw)
        internal bool stopped;          // stopped before the end
        internal bool running;          // inside MoveNext now

        internal Coroutine()
        {
        }
    }

    // Resumes once that much simulated time (Time.time) has passed.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Resumes after OnGUI of the current frame.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Scene loads (Application.LoadLevel*Async) and resource loads; yielding it waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
