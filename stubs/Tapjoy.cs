// Stand-in for the Tapjoy SDK for Unity (TapjoyUnity.Tapjoy, TJPlacement), not the real SDK: the
// connection succeeds on first use; a placement's content is always there and the offerwall closes
// as soon as it is shown; the currency balance is what the host or a test put in with
// Tapjoy.AddEarnedCurrency, minus what was spent.
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
    public sealed class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();
        public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);

        public static event OnConnectSuccessHandler OnConnectSuccess;
        public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;

        public const string CurrencyName = "Points";

        static int balance;

        public static bool IsConnected { get; private set; }

        /// <summary>Connects (the SDK's own start does this on first use) and raises OnConnectSuccess.</summary>
        public static void Connect()
        {
            IsConnected = true;
            Debug.Log("Tapjoy connected");
            if (OnConnectSuccess != null) OnConnectSuccess();
        }

        public static void GetCurrencyBalance()
        {
            if (!IsConnected) Connect();
            if (OnGetCurrencyBalanceResponse != null) OnGetCurrencyBalanceResponse(CurrencyName, balance);
        }

        public static void SpendCurrency(int amount)
        {
            balance -= amount;
            Debug.Log("Tapjoy spent " + amount + ", balance " + balance);
        }

        // ---- For the host and tests only ----

        /// <summary>What the user earned on the offerwall (for the host and tests).</summary>
        public static void AddEarnedCurrency(int amount)
        {
            balance += amount;
        }

        /// <summary>The balance on the Tapjoy side (for the host and tests).</summary>
        public static int Balance
        {
            get { return balance; }
        }

        /// <summary>Forgets the balance, the connection and the shown placements (for the host and tests).</summary>
        public static void ResetStandIn()
        {
            balance = 0;
            IsConnected = false;
            TJPlacement.Shown.Clear();
        }
    }

    public class TJPlacement
    {
        public delegate void OnRequestSuccessHandler(TJPlacement placement);
        public delegate void OnContentDismissHandler(TJPlacement placement);

        public static event OnRequestSuccessHandler OnRequestSuccess;
        public static event OnContentDismissHandler OnContentDismiss;

        /// <summary>Names of the placements whose content was shown, in order (for the host and tests).</summary>
        public static readonly List<string> Shown = new List<string>();

        readonly string name;
        bool contentAvailable;

        TJPlacement(string placementName)
        {
            name = placementName;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            if (!Tapjoy.IsConnected) Tapjoy.Connect();
            return new TJPlacement(placementName);
        }

        public string GetName()
        {
            return name;
        }

        public bool IsContentAvailable()
        {
            return contentAvailable;
        }

        public void RequestContent()
        {
            contentAvailable = true;
            if (OnRequestSuccess != null) OnRequestSuccess(this);
        }

        /// <summary>Shows the content; the user closes it at once.</summary>
        public void ShowContent()
        {
            if (!contentAvailable) return;
            contentAvailable = false;
            Shown.Add(name);
            Debug.Log("Tapjoy placement shown: " + name);
            if (OnContentDismiss != null) OnContentDismiss(this);
        }
    }
}
