// Stand-in for the Unity engine API (not the real engine): UnityEngine.UI.CanvasScaler, which
// only keeps its reference resolution (nothing is drawn here).
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }
}
