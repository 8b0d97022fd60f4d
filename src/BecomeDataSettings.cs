using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BecomeDataSettings : ScriptableObject
{
    // Offerwall
    public bool OfferwallsAPI = true;

    public bool OfferwallTnkAPI;
    public string OfferwallTnkKey = "Tnk App ID를 입력하세요.";

    public bool OfferwallAdpopcornAPI;
    public string OfferwallAdpopcornAppKey = "Igaworks App Key를 입력하세요.";
    public string OfferwallAdpopcornHashKey = "Igaworks Hash Key를 입력하세요.";
    public bool OfferwallAdpopcornLiveOps = false;

    public bool OfferwallNasAPI;
    public string OfferwallNasAppKey = "Nas App Key를 입력하세요.";
    public string OfferwallNasItemId = "Nas ItemId를 입력하세요.";




    public bool OfferwallTapjoyAPI;
    public string OfferwallTapjoyPlacementName = "offerwall_unit";


    // AD
    public bool VideoAPI = true;

    public bool VideoUnityAdsAPI;
    public string VideoUnityAdsKey = "App Key를 입력하세요.";

    public bool VideoVungleAPI;
    public string VideoVungleAppID = "App ID를 입력하세요.";


    public bool BannerAPI = true;

    public bool BannerAdmobAPI;
    public string BannerAdmobKey = "Banner Key를 입력하세요.";

    public bool BannerCaulyAPI;
    public string BannerCaulyKey = "Banner Key를 입력하세요.";


    public static string DEFINE_TNK = "Tnk";
    public static string DEFINE_ADPOPCORN = "Adpopcorn";
    public static string DEFINE_NAS = "Nas";
    public static string DEFINE_TAPJOY = "Tapjoy";

    public static string DEFINE_UNITYADS = "UnityAds";
    public static string DEFINE_VUNGLE = "Vungle";
}
