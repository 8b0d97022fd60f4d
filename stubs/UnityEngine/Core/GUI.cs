// Stand-in for the Unity engine API (not the engine): immediate-mode GUI. Nothing is drawn; a button
// returns true once when Host.ClickButton named its text for this frame.
namespace UnityEngine
{
    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return Engine.Click(text);
        }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return Engine.Click(text);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }
}
