/*
 * Draws three stacked buttons that call the video ad manager's fallback, Unity-only and
 * Vungle-only show methods. It logs each finished-video notice the manager sends while this
 * component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoAdsSample : MonoBehaviour {

	void OnEnable(){
		Debug.Log ("OnEnable");
		BecomeVideoAds.BecomeVideoAdsFinished += BecomeVideoAdsFinished;
	}
	
	void OnDisable(){
		Debug.Log ("OnDisable");
		BecomeVideoAds.BecomeVideoAdsFinished -= BecomeVideoAdsFinished;
	}

	void BecomeVideoAdsFinished(){
		Debug.Log ("BecomeVideoAdsFinished");
	}

	void OnGUI(){


		// Screen.width / 2 is integer division. For example, a 1081 by 1920 screen gives buttons
		// 540 wide and 192 tall, starting at x 270 and y 0, 192 and 384.
		float width = Screen.width / 2;
		float height = Screen.height / 10;

		if (GUI.Button (new Rect(width/2f,0,width,height) ,"Show VideoAds" )) {
			BecomeVideoAds.Instance.ShowVideo();
		}

		if (GUI.Button (new Rect(width/2f,height,width,height) ,"Show UnityAds" )) {
			BecomeVideoAds.Instance.ShowUnityAd();
		}
		
		if (GUI.Button (new Rect(width/2f,height*2,width,height) ,"Show Vungle" )) {
			BecomeVideoAds.Instance.ShowVungle();
		}
	}
}
