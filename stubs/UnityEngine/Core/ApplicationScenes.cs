// Stand-in for the Unity engine API (not the engine): the scene-loading part of Application.
// Loads happen at the end of the current frame (Host.Frame); the host builds scenes via Host.SceneLoader.
namespace UnityEngine
{
    public static partial class Application
    {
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
