// Stand-in for the "Become" native plugins (BecomeAdPlugin, BC21ADLib, PelraRaPlugin,
// BecomeInappManager), not the real plugins: no ad is shown and nothing is bought. Ad init completes
// a frame after it starts; ad requests are recorded and a front ad closes at once; permission is
// granted when asked unless the host or a test says otherwise; a purchase stays unpaid, and only
// BecomeInappManager.SimulatePaidPurchase (for the host and tests) makes one succeed.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The Become ad plugin: init, the offerwall network setting and banners.</summary>
public class BecomeAdPlugin : SA.Common.Pattern.Singleton<BecomeAdPlugin>
{
    public const int DOMAIN_7DAY = 1;

    /// <summary>Raised when init completes, with whether ad information may be shown.</summary>
    public static event Action<bool> InitAdComplete;

    public bool isInitSuccess;

    /// <summary>Whether the console says this app uses Become ads (settable by the host or tests).</summary>
    public bool useBecomeAd = true;

    /// <summary>The offerwall network the console names first (settable by the host or tests).</summary>
    public string offerwall = "ADPOPCORN";

    /// <summary>The banner showing: "main", "ingame" or null (for the host and tests).</summary>
    public string banner;

    public void initAd(int domain)
    {
        StartCoroutine(InitAd(domain));
    }

    IEnumerator InitAd(int domain)
    {
        yield return null;
        isInitSuccess = true;
        Debug.Log("BecomeAdPlugin init complete (domain " + domain + ")");
        if (InitAdComplete != null) InitAdComplete(true);
    }

    public string getOfferwall()
    {
        return offerwall;
    }

    public bool isUseBecomeAd()
    {
        return useBecomeAd;
    }

    public void showBannerMain(bool isClosedADFront, bool isActiveADMid)
    {
        banner = "main";
    }

    public void showBannerInGame(bool isClosedADFront, bool isActiveADMid)
    {
        banner = "ingame";
    }

    public void hideBanner()
    {
        banner = null;
    }
}

/// <summary>The Become ad library: front, mid, icon and exit ads.</summary>
public static class BC21ADLib
{
    public enum Domain
    {
        _7DAY,
    }

    public enum Orientation
    {
        portrait,
        landscape,
    }

    public enum AniType
    {
        position,
        scale,
    }

    public delegate void Del();

    public static Domain domain;
    public static Orientation orientation;
    public static CanvasScaler Cs;
    public static bool IsClosedADFront;
    public static bool IsActiveADMid;

    /// <summary>
    /// Every request, in order: "Init", "Front", "Mid position", "Mid scale", "Icon", "IngameIcon",
    /// "End", "HideIcon" (for the host and tests).
    /// </summary>
    public static readonly List<string> Requests = new List<string>();

    public static void Init(Domain domain, Orientation orientation, Vector2 referenceResolution, bool option1, bool option2)
    {
        BC21ADLib.domain = domain;
        BC21ADLib.orientation = orientation;
        if (Cs == null)
        {
            GameObject go = new GameObject("BC21ADLib");
            UnityEngine.Object.DontDestroyOnLoad(go);
            Cs = go.AddComponent<CanvasScaler>();
        }
        Cs.referenceResolution = referenceResolution;
        Requests.Add("Init");
    }

    /// <summary>Shows the front ad; the user closes it at once and closedDel is called.</summary>
    public static void ReqADFront(Del closedDel, bool b)
    {
        Requests.Add("Front");
        IsClosedADFront = true;
        if (closedDel != null) closedDel();
    }

    public static void ReqADMid(AniType aniType = AniType.position)
    {
        Requests.Add("Mid " + aniType);
    }

    public static void ReqADIcon(bool b)
    {
        Requests.Add("Icon");
    }

    public static void ReqADIngameIcon(Vector2 pos)
    {
        Requests.Add("IngameIcon");
    }

    public static void ReqADEnd()
    {
        Requests.Add("End");
    }

    public static void HideADIcon()
    {
        Requests.Add("HideIcon");
    }
}

/// <summary>The Become device plugin: permission, language code and the ad-free flag.</summary>
public class PelraRaPlugin : SA.Common.Pattern.Singleton<PelraRaPlugin>
{
    /// <summary>Whether the app has its permission (settable by the host or tests; kept across restarts).</summary>
    public static bool PermissionGranted;

    /// <summary>What the user answers when asked for permission (settable by the host or tests; default yes).</summary>
    public static bool GrantWhenAsked = true;

    /// <summary>How many times permission was asked (for the host and tests).</summary>
    public static int PermissionRequests;

    /// <summary>Whether ads were turned off by a purchase (kept across restarts).</summary>
    public static bool IsAdFree;

    public bool isInitSuccess = true;

    public bool checkPermission()
    {
        return PermissionGranted;
    }

    public void requestPermission()
    {
        PermissionRequests++;
        PermissionGranted = GrantWhenAsked;
        Debug.Log("Permission asked, granted: " + PermissionGranted);
    }

    /// <summary>ISO code of the system language, "en" for any language not listed.</summary>
    public string GetLanguageCode()
    {
        switch (Application.systemLanguage.ToString())
        {
            case "Korean": return "ko";
            case "Japanese": return "ja";
            case "Chinese":
            case "ChineseSimplified": return "zh-CN";
            case "ChineseTraditional": return "zh-TW";
            default: return "en";
        }
    }

    public void setAdFree()
    {
        IsAdFree = true;
    }
}

/// <summary>The Become in-app billing: a purchase stays unpaid unless the host or a test pays it.</summary>
public class BecomeInappManager : SA.Common.Pattern.Singleton<BecomeInappManager>
{
    public class Product
    {
        public int product_idx;
        public string product_id;
        public double product_cost;
        public int product_give_cash;
    }

    /// <summary>Raised when a purchase was paid.</summary>
    public static event Action<Product> OnPurchaseSucceed;

    /// <summary>
    /// The store's products as the billing console lists them (settable by the host or tests):
    /// the three gold packs, each giving the gold in its id; the prices are placeholders.
    /// </summary>
    public static readonly List<Product> Products = new List<Product>
    {
        new Product { product_idx = 1, product_id = "beauty_gold_2200", product_cost = 1100, product_give_cash = 2200 },
        new Product { product_idx = 2, product_id = "beauty_gold_5500", product_cost = 2200, product_give_cash = 5500 },
        new Product { product_idx = 3, product_id = "beauty_gold_11000", product_cost = 3300, product_give_cash = 11000 },
    };

    /// <summary>Product ids the game asked to buy, in order (for the host and tests).</summary>
    public static readonly List<string> PurchaseRequests = new List<string>();

    public void InappPurchase(string productId)
    {
        PurchaseRequests.Add(productId);
        Debug.Log("In-app purchase of " + productId + " not paid");
    }

    /// <summary>
    /// For the host and tests only: the user paid for productId, so the purchase succeeds and
    /// OnPurchaseSucceed is raised. False (and nothing raised) for an id not in Products.
    /// </summary>
    public static bool SimulatePaidPurchase(string productId)
    {
        Product product = Products.Find(p => p.product_id == productId);
        if (product == null)
        {
            Debug.LogError("In-app purchase: unknown product " + productId);
            return false;
        }
        Debug.Log("In-app purchase of " + productId + " paid");
        if (OnPurchaseSucceed != null) OnPurchaseSucceed(product);
        return true;
    }
}
