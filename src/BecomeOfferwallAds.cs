/*
 * Coordinates offerwall rewards and analytics events for the scene. An instance found in the scene
 * creates one child handler per offerwall a second after start, passing each a user id kept in
 * PlayerPrefs. Show calls are routed to those handlers, and the handlers report earned points
 * through GivePointForUser, which raises the static Event_OfferwallSuccess. The Send methods
 * forward events to the Igaworks Adbrix calls.
 */
using UnityEngine;
using System.Collections;
using System;
using TapjoyUnity;

#pragma warning disable 0219, 0414
public class BecomeOfferwallAds : MonoBehaviour
{
    public static BecomeOfferwallAds Instance
    {
        get
        {
            if (_instance == null)
            {
                // Searches the scene on each access until an instance is found, then reuses it. It
                // stays null while none exists.
                _instance = FindObjectOfType(typeof(BecomeOfferwallAds)) as BecomeOfferwallAds;
            }
            return _instance;
        }
    }

    private static BecomeOfferwallAds _instance;

    private AdpopcornHandler _adpopcornHandler;
    private TapjoyHandler _tapjoyHandler;

    public static event Action<int> Event_OfferwallSuccess;

    /// <summary>
    /// Returns true only if at least one subscriber received the points; handlers use false to hold
    /// back confirming the reward.
    /// </summary>
    public bool GivePointForUser(int point)
    {
        if (Event_OfferwallSuccess != null)
        {
            Event_OfferwallSuccess(point);
            return true;
        }
        return false;
    }

    GameObject AddChildObject(string componentName)
    {
        GameObject childObj = new GameObject();
        // Parents the new object under this one, so the handlers live and are destroyed with it.
        childObj.transform.parent = gameObject.transform;
        childObj.name = componentName;
        return childObj;
    }

    IEnumerator Start()
    {
        // The handlers are created after this one-second delay. ShowPopup and ShowOfferwall*
        // do nothing before then.
        yield return new WaitForSeconds(1.0f);

        string userId = getUserId();

        _adpopcornHandler = AddChildObject("AdpopcornHandler").AddComponent<AdpopcornHandler>();
        _adpopcornHandler.InitOfferwall(userId);


        _tapjoyHandler = AddChildObject("TapjoyHandler").AddComponent<TapjoyHandler>();
        _tapjoyHandler.InitOfferwall(userId);
    }

    public void ShowPopup(string popupKey)
    {
        if (_adpopcornHandler != null) _adpopcornHandler.ShowPopup(popupKey);
    }

    public void ShowOfferwall1()
    {
        // The getOfferwall value decides the order: "TNK" in any letter case puts the Tnk wall on
        // button 1 and Adpopcorn on button 2, and any other value swaps them.
        string offerwall = BecomeAdPlugin.Instance.getOfferwall();
        if (offerwall.ToUpper().Equals("TNK"))
        { // Setting From TNK 
            ShowOfferwallTnk();
        }
        else
        {
            ShowOfferwallAdpopcorn();
        }
    }

    /// <summary>
    /// Uses the reverse order of ShowOfferwall1 for the same setting.
    /// </summary>
    public void ShowOfferwall2()
    {
        string offerwall = BecomeAdPlugin.Instance.getOfferwall();
        if (offerwall.ToUpper().Equals("TNK"))
        { // Setting From TNK 
            ShowOfferwallAdpopcorn();
        }
        else
        {
            ShowOfferwallTnk();
        }
    }

    public void ShowOfferwall3()
    {
        ShowOfferwallNas();
    }

    public void ShowOfferwall4()
    {
        ShowOfferwallTapjoy();
    }

    public void ShowOfferwallTnk()
    {
    }

    public void ShowOfferwallAdpopcorn()
    {
        if (_adpopcornHandler != null) _adpopcornHandler.ShowOfferwall();
    }

    public void ShowOfferwallNas()
    {
    }

    public void ShowOfferwallTapjoy()
    {
        if (_tapjoyHandler != null) _tapjoyHandler.ShowOfferwall();
    }


    public void SendFirstTimeExperience(string name)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
    }

    public void SendFirstTimeExperience(string name, string param)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name, param);
    }

    public void SendBuy(string name)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(name);
    }

    public void SendBuy(string name, string param)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(name, param);
    }

    public void SendBuy(string orderID, string productID, string productName, double price)
    {
        // Sends the purchase with a quantity of 1 and the price as given.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.purchase(orderID, productID, productName, price, 1, null, null);
    }

    public void SendRetention(string name)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(name);
    }

    public void SendRetention(string name, string param)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(name, param);
    }

    public static string getUserId()
    {
        // The id is created on first use: the stored value is empty, so a new GUID is saved and
        // returned. Later calls return the saved one, so both handlers and later sessions share
        // it.
        string uid = PlayerPrefs.GetString("SYSTEM_GUID", string.Empty);
        if (uid.Length == 0)
        {
            uid = Guid.NewGuid().ToString();
            PlayerPrefs.SetString("SYSTEM_GUID", uid);
            PlayerPrefs.Save();
        }
        return uid;
    }
}
