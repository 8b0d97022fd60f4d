using UnityEngine;
using System;
using UnityEngine.Advertisements;

/// <summary>
///  리워드 비디오를 매니저
/// </summary>
public class BecomeVideoAds : MonoBehaviour {

	#region 변수
	private static BecomeVideoAds _instance;

	/// <summary>
	/// Found lazily on first access; stays null when no BecomeVideoAds exists in the scene.
	/// </summary>
	public static BecomeVideoAds Instance {
		get{
			if (_instance == null) {
				_instance = (BecomeVideoAds)FindObjectOfType(typeof(BecomeVideoAds));
			}

			return _instance;
		}
	}

	//광고가 끝나고 보상을 지급해줄 delegate
	public static event Action BecomeVideoAdsFinished ;
	#endregion

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// 리워드 비디오광고를 보여줌
	/// </summary>
	public void ShowVideo(){
		// Unity Ads is tried first. Vungle is tried only when no Unity rewarded video is ready,
		// and nothing happens if neither is available.
		if (ShowUnityAd()) {
		} else if (ShowVungle()) {
		}

	}

	/// <summary>
	/// 유니티 광고를 보여줌
	/// </summary>
	public bool ShowUnityAd(){
        if (!Advertisement.IsReady("rewardedVideo")) return false;
        // Only ShowResult.Finished raises the reward event; skipped or failed views raise nothing.
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = result => { if (result == ShowResult.Finished) VideoFinished(); } });
        return true;
    }
	/// <summary>
	/// 벙글 광고를 보여줌
	/// </summary>
	public bool ShowVungle(){
        if (!Vungle.isAdvertAvailable()) return false;
        Vungle.playAd();
        return true;
    }

	void OnEnable() { Vungle.onAdFinishedEvent += OnVungleFinished; }
	void OnDisable() { Vungle.onAdFinishedEvent -= OnVungleFinished; }
	void OnVungleFinished(AdFinishedEventArgs args) { if (args.IsCompletedView) VideoFinished(); }
	void VideoFinished() { if (BecomeVideoAdsFinished != null) BecomeVideoAdsFinished(); }


}
