// Stand-in for the Igaworks Unity plugin for Android (IgaworksUnityAOS.IgaworksUnityPluginAOS with
// Common, Adpopcorn, LiveOps and Adbrix), not the real plugin: sessions and analytics events are
// recorded; the Adpopcorn offerwall closes as soon as it opens; the pending rewards are those the
// host or a test put in with Adpopcorn.AddPendingReward, until the game confirms them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS
{
    public class IgaworksUnityPluginAOS
    {
        public delegate void callbackClosedOfferwallPage();
        public delegate void callbackGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey);

        public static callbackClosedOfferwallPage OnClosedOfferwallPage;
        public static callbackGetRewardInfo OnGetRewardInfo;

        public static void InitPlugin()
        {
        }

        public static class Common
        {
            public static void startApplication()
            {
                Debug.Log("Igaworks application started");
            }

            public static void startSession()
            {
            }

            public static void endSession()
            {
            }

            public static void setUserId(string userId)
            {
            }
        }

        public static class Adpopcorn
        {
            /// <summary>A reward the server holds for the user until the game confirms it.</summary>
            public class PendingReward
            {
                public string campaignKey;
                public string campaignName;
                public int quantity;
                public string cv;
                public string rewardKey;
            }

            static readonly List<PendingReward> pending = new List<PendingReward>();
            static bool offerwallListener;
            static bool rewardListener;

            /// <summary>How many times the offerwall was opened (for the host and tests).</summary>
            public static int OfferwallOpenCount { get; private set; }

            public static void setSensorLandscapeEnable(bool enable)
            {
            }

            public static void setAdpopcornOfferwallEventListener()
            {
                offerwallListener = true;
            }

            public static void setClientRewardEventListener()
            {
                rewardListener = true;
            }

            /// <summary>Opens the offerwall; the user closes it at once.</summary>
            public static void openOfferwall()
            {
                OfferwallOpenCount++;
                Debug.Log("Adpopcorn offerwall opened and closed");
                if (offerwallListener && OnClosedOfferwallPage != null) OnClosedOfferwallPage();
            }

            /// <summary>Reports each pending reward through OnGetRewardInfo.</summary>
            public static void getClientPendingRewardItems()
            {
                if (!rewardListener || OnGetRewardInfo == null) return;
                foreach (PendingReward r in pending.ToArray())
                {
                    OnGetRewardInfo(r.campaignKey, r.campaignName, r.quantity.ToString(), r.cv, r.rewardKey);
                }
            }

            /// <summary>The game confirms it gave the reward: it is no longer pending.</summary>
            public static void didGiveRewardItem(string cv, string rewardKey)
            {
                pending.RemoveAll(r => r.rewardKey == rewardKey);
            }

            // ---- For the host and tests only ----

            /// <summary>
            /// A reward the user earned on the offerwall (for the host and tests); a new reward key
            /// is made when none is given.
            /// </summary>
            public static PendingReward AddPendingReward(int quantity, string rewardKey = null)
            {
                PendingReward r = new PendingReward
                {
                    campaignKey = "campaign" + (pending.Count + 1),
                    campaignName = "Campaign",
                    quantity = quantity,
                    cv = Guid.NewGuid().ToString("N"),
                    rewardKey = rewardKey ?? Guid.NewGuid().ToString("N"),
                };
                pending.Add(r);
                return r;
            }

            /// <summary>The rewards not yet confirmed (for the host and tests).</summary>
            public static List<PendingReward> PendingRewards
            {
                get { return new List<PendingReward>(pending); }
            }

            /// <summary>Forgets the pending rewards and the opened count (for the host and tests).</summary>
            public static void ResetStandIn()
            {
                pending.Clear();
                OfferwallOpenCount = 0;
            }
        }

        public static class LiveOps
        {
            /// <summary>Keys of the popups shown, in order (for the host and tests).</summary>
            public static readonly List<string> ShownPopups = new List<string>();

            public static void initialize()
            {
            }

            public static void requestPopupResource()
            {
            }

            public static void resume()
            {
            }

            public static void showPopUp(string popupKey)
            {
                ShownPopups.Add(popupKey);
            }
        }

        public static class Adbrix
        {
            /// <summary>
            /// Every event sent, in order, as "kind:name" or "kind:name:param" (purchase:
            /// "purchase:productID:price") (for the host and tests).
            /// </summary>
            public static readonly List<string> Events = new List<string>();

            public static void firstTimeExperience(string name)
            {
                Record("firstTimeExperience:" + name);
            }

            public static void firstTimeExperience(string name, string param)
            {
                Record("firstTimeExperience:" + name + ":" + param);
            }

            public static void buy(string name)
            {
                Record("buy:" + name);
            }

            public static void buy(string name, string param)
            {
                Record("buy:" + name + ":" + param);
            }

            public static void purchase(string orderID, string productID, string productName, double price, int quantity, string currency, string category)
            {
                Record("purchase:" + productID + ":" + price.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            public static void retention(string name)
            {
                Record("retention:" + name);
            }

            public static void retention(string name, string param)
            {
                Record("retention:" + name + ":" + param);
            }

            static void Record(string e)
            {
                Events.Add(e);
                Debug.Log("Adbrix event: " + e);
            }
        }
    }
}
