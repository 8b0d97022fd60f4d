// Stand-in for the Unity engine API (not the engine): Time, simulated by the frame loop (Host.DeltaTime per frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float deltaTime
        {
            get { return Host.DeltaTime; }
        }
    }
}
