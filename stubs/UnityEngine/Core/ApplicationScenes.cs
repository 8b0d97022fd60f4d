// Stand-in for the Unity engine API (not the engine): the scene-loading part of Application.
// Loads happen at the end of the current frame (Host.Frame); the host builds scenes via Host.SceneLoader.
namespace UnityEngine
{
    public static partial class Application
    {
        // The last scene loaded without "Additive".
        public static string loadedLevelName
        {
            get { return Engine.loadedLevelName; }
        }

        public static void LoadLevel(string name)
        {
            Engine.QueueLoad(name, false, null);
        }

        public static void LoadLevelAdditive(string name)
        {
            Engine.QueueLoad(name, true, null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.QueueLoad(name, false, op);
            return op;
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.QueueLoad(name, true, op);
            return op;
        }
    }
}
