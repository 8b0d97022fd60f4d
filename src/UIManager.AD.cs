using UnityEngine;

using FenbeNia;


public partial class UIManager : UIManagerBase<UIManager> 
{
	/// <summary>
	/// Joins the ad, purchase, Facebook, coupon and Twitter handlers to their events, then starts
	/// the ad plugin; its InitAdComplete (initAdComplete) loads the first scene.
	/// </summary>
	void InitAD() {
		BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
		BecomeVideoAds.BecomeVideoAdsFinished += BecomeVideoAdsFinished;
		BecomeInappManager.OnPurchaseSucceed += OnPurchaseSucceed;
		BecomeAdPlugin.InitAdComplete += initAdComplete;

		Day7FacebookAPI.Instance.OnReward += OnFacebookReward;
		CouponManager.Instance.OnReward += OnCouponReward;
		CouponManager.Instance.OnFailed += OnCouponFail;

		AndroidTwitterManager.Instance.OnTwitterInitedAction += OnTwitterInit;
		AndroidTwitterManager.Instance.OnAuthCompleteAction += OnTwitterAuth;
		AndroidTwitterManager.Instance.OnPostingCompleteAction += OnTwitterPost;
		AndroidTwitterManager.Instance.Init();

		BC21ADLib.Init(BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.portrait, new Vector2(720, 1280), true, true);
		BecomeAdPlugin.Instance.initAd(BecomeAdPlugin.DOMAIN_7DAY);
	}

	/// <summary>
	/// Posts the text when signed in to Twitter; otherwise signs in first, and OnTwitterAuth
	/// replays the button (lastGUIName) so the post goes out after sign-in.
	/// </summary>
	void TwitterTextSend(string text) {
		if(IsTwitterAuthenticated) {
			AndroidTwitterManager.Instance.Post(text);
		}
		else {
			AndroidTwitterManager.Instance.AuthenticateUser();
		}
	}

	/// <summary>
	/// The static events outlive this object, so its handlers are taken off when it is destroyed.
	/// </summary>
	void OnDestroy() {
		BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
		BecomeVideoAds.BecomeVideoAdsFinished -= BecomeVideoAdsFinished;
		BecomeInappManager.OnPurchaseSucceed -= OnPurchaseSucceed;
		BecomeAdPlugin.InitAdComplete -= initAdComplete;
	}
}
