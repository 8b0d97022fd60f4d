// Stand-in for the Unity engine API (not the real engine): the UnityEngine.Events delegates.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
