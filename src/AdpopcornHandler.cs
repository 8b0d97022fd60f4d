/*
 * Bridges the Igaworks offerwall plugin to BecomeOfferwallAds. InitOfferwall starts the plugin
 * session and registers callbacks, and closing the offerwall asks for pending rewards. Each reward
 * reported back is granted through GivePointForUser and then confirmed to the plugin. Pause and
 * resume end and restart the session.
 */
using UnityEngine;
using System;

public class AdpopcornHandler : MonoBehaviour
{
    /// <summary>
    /// Key of the last confirmed reward. Only this one key is remembered, so a repeat of the most
    /// recent reward is skipped, but a repeat of an older key is not.
    /// </summary>
    string oldRewardKey;

    //init
    public void InitOfferwall(string userId)
    {

        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startApplication();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(userId);
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setSensorLandscapeEnable(false);


        // Closing the offerwall triggers a pending-reward fetch, whose results arrive in
        // mOnGetRewardInfo.
        IgaworksUnityAOS.IgaworksUnityPluginAOS.OnClosedOfferwallPage = mOnClosedOfferwallPage;
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setClientRewardEventListener();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
        IgaworksUnityAOS.IgaworksUnityPluginAOS.OnGetRewardInfo = mOnGetRewardInfo;

        // LiveOps is set up here, and resumed in OnApplicationPause, only when the settings flag
        // is on.
        if (BecomeSettings.Instance.OfferwallAdpopcornLiveOps)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
        }
    }

    public void ShowPopup(string popupKey)
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp(popupKey);
    }

    //call offerwall
    public void ShowOfferwall()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
    }

    //when close app
    public virtual void OnApplicationQuit()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            // When apps is resumed, starts the session.
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
            if (BecomeSettings.Instance.OfferwallAdpopcornLiveOps)
            {
                IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.resume();
            }
        }
    }

    void mOnClosedOfferwallPage()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.getClientPendingRewardItems();
    }

    void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey)
    {
        // The quantity arrives as text, e.g. "100" grants 100 points; int.Parse throws if it is
        // not a whole number.
        int point = int.Parse(quantity);

        if (rewardkey.Equals(oldRewardKey))
        {
            return;
        }

        // The reward is confirmed, and its key recorded, only when points are above zero and a
        // listener received them.
        if (point > 0 && BecomeOfferwallAds.Instance.GivePointForUser(point))
        {
            oldRewardKey = rewardkey;
            BecomeOfferwallAds.Instance.SendRetention("Adpopcorn");
            // Tells the plugin that the reward with this cv and key was handed out.
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.didGiveRewardItem(cv, rewardkey);
        }
    }
}
