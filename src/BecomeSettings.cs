using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.Events;
#endif

public class BecomeSettings : MonoBehaviour
{
    public static BecomeDataSettings Instance
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return BecomeAOSSettings.Instance;
            }
            return BecomeIOSSettings.Instance;
        }
    }
}
