using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BecomeIOSSettings : BecomeDataSettings
{
    public string URLSchemes;

    public const string SettingsAssetName = "BecomeIOSSettings";
    public const string SettingsAssetExtension = ".asset";

    static BecomeIOSSettings instance;

    public static BecomeIOSSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(SettingsAssetName) as BecomeIOSSettings;

                if (instance == null)
                {
                    // If not found, autocreate the asset object.
                    instance = CreateInstance<BecomeIOSSettings>();
                }
            }
            return instance;
        }
    }
}
