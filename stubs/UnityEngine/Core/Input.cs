// Stand-in for the Unity engine API (not the engine): Input and KeyCode; keys are pressed through Host.PressKey.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysNow.Contains(key);
        }
    }
}
