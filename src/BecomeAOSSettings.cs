using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BecomeAOSSettings : BecomeDataSettings
{
    public const string SettingsAssetName = "BecomeAOSSettings";
    public const string SettingsAssetExtension = ".asset";

    static BecomeAOSSettings instance;

    public static BecomeAOSSettings Instance
    {
        get
        {
            if (instance == null)
            {

                instance = Resources.Load(SettingsAssetName) as BecomeAOSSettings;

                if (instance != null)
                {
                    Debug.Log("BecomeAOSSettings Resources Loaded!!");
                }

                if (instance == null)
                {
                    // If not found, autocreate the asset object.
                    instance = CreateInstance<BecomeAOSSettings>();
                }
            }
            return instance;
        }
    }
}
