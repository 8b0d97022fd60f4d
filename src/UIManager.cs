/*
 * Concrete UI manager for the game: it routes button clicks by GameObject name, loads scenes by
 * enum, and reacts to callbacks from ads, purchases, social posts, screenshots and coupons. Most
 * callbacks change PDataBase assets or event flags, then refresh the screen present, UI_Ingame
 * first and otherwise UI_Intro. loadingScene records the last requested scene so LoadLevel ignores
 * repeats. lastGUIName remembers the last event button so a successful Twitter login can replay
 * that click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using FenbeNia;
using SA.Common.Pattern;
using com.adjust.sdk;


public partial class UIManager : UIManagerBase<UIManager> 
{
	/// <summary>
	/// Each name is passed as a string to the base LoadLevel, so it must match a scene name.
	/// </summary>
	public enum Scene
	{
		main,
		logo,
		intro,
		ingame,
	}
	public enum Panel
	{
		main,
		assetChgPu,
	}


	/// <summary>
	/// Starts as main, the enum's first value, so a request for main before any other load returns
	/// at once in LoadLevel.
	/// </summary>
	public static Scene loadingScene;
	private int curPanel;
	public static bool isSendingFB = false;
	public string lastGUIName;
	
	static bool IsTwitterAuthenticated = false;
	public bool connectingCoupon = false;


	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();
		print("[ PrinoTo F/W Log ] UIManager Start");

		InitAD();
		ScreenshotManager.OnScreenshotSaved += ScreenshotSaved;
    }

	protected override void Update() {
		base.Update();
	}

	void OnApplicationPause(bool pause) 
	{
		print("OnApplicationPause : " + pause);
		if(pause)
        {
			
		}
		else
        {
			isSendingFB = false;
		}
	}
	
	public void OnClick(GameObject gui) 
	{
		print("[ PrinoTo F/W Log ] " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name + " : " + gui.name);

		// Names are tested in order, so a name that fits several tests takes the first matching
		// branch.
		if(gui.name == string.Empty) {
			return;
		}
		else if(gui.name == "close") {
			if(FindObjectOfType<UI_Ingame>()) {
				UI_Ingame uiScript = FindObjectOfType<UI_Ingame>();
				uiScript.ClosePanel();
			}
		}
		else if(gui.name == "dailyClose") {
			// The claim time is stored, gold is added through Value, and everything is saved
			// before the daily popup is hidden.
			PData.dailyReward = System.DateTime.Now;
			PDataBase.asset[(int)AssetInfo.Type.gold].Value += Constants.DailyReward;
			StorageManager.Instance.Save(StorageManager.SaveData.All);

			if(FindObjectOfType<UI_Ingame>()) {
				FindObjectOfType<UI_Ingame>().UpdateHUD();
				FindObjectOfType<UI_Ingame>().main_GoPuDaily.SetActive(false);
			}
		}
		else if(gui.name.Contains("IAB") && gui.name != "puIAB") {
			// puIAB is excluded because it also contains IAB. The integer StringRemoveStartToInt
			// returns indexes three product ids, so only 0 to 2 are valid.
			print("google IAB");
			string[] productIds = { "beauty_gold_2200", "beauty_gold_5500", "beauty_gold_11000" };
			BecomeInappManager.Instance.InappPurchase( productIds[gui.name.StringRemoveStartToInt("IAB")]);
		}

		else if (gui.name == "free0") {
			print("free0 연결");
			BecomeOfferwallAds.Instance.ShowOfferwall4();
		}
		else if (gui.name == "free1") {
			print("free1 연결");
			BecomeOfferwallAds.Instance.ShowOfferwallAdpopcorn();
		}
		else if (gui.name == "free2") {
			print("free2 연결");
			BecomeVideoAds.Instance.ShowVideo();
		}

		else if (gui.name.Contains("evt")) {
			// Saved before dispatch so OnTwitterAuth can replay this click after login.
			lastGUIName = gui.name;
			AssetChgEvent(gui.name.StringRemoveStartToInt("evt"));
		}
		else if (gui.name == "savePic") { 
			ScreenshotManager.SaveScreenshot("MyScreenshot", "bornbeauty", "jpg");
		}
		else if (gui.name == "privacy") { 
			Application.OpenURL("http://admin.example/provision/provision.php?lang=" + PelraRaPlugin.Instance.GetLanguageCode());
		}
	}

	void AssetChgEvent(int idx) {
		switch(idx) {
		case (int)Constants.AssetEvent.rec_twitter:
			print("rec twitter");
			TwitterTextSend(Constants.kasMent[1]);
			break;
		case (int)Constants.AssetEvent.sub_kkoStory:
			print("subscribe kko story");
			// The page opens and the event is cleared together, so it opens only once. The
			// Facebook case below clears only later, in OnFacebookReward.
			if(!PDataBase.isClearAssetEvent[(int)Constants.AssetEvent.sub_kkoStory]) {
				Application.OpenURL("https://story.kakao.com/ch/sample_game/app");
				PDataBase.ClearAssetEvent((int)Constants.AssetEvent.sub_kkoStory);
			}
			break;
		case (int)Constants.AssetEvent.sub_facebook:
			print("subscribe facebook");
			if(!PDataBase.isClearAssetEvent[(int)Constants.AssetEvent.sub_facebook]) {
				Day7FacebookAPI.Instance.OpenDay7FacebookAPI();
			}
			break;
		}
	}

	void OnTwitterInit(TWResult res) {
		Debug.Log("OnTwitterInit : " + res.IsSucceeded);
		if(res.IsSucceeded) {
		}
	}
	void OnTwitterAuth(TWResult res) {
		Debug.Log("OnTwitterAuth : " + res.IsSucceeded);
		if(res.IsSucceeded) {
			IsTwitterAuthenticated = true;
			// OnClick reads only the name, so a new GameObject with the saved name replays the
			// event click.
			this.OnClick(new GameObject(lastGUIName));
		}
	}
	void OnTwitterPost(TWResult res) {
		Debug.Log("OnTwitterPost : " + res.IsSucceeded);
		if(res.IsSucceeded) {
			// On success: clear the event, refresh the visible screen, report retention and show
			// text74. Failure only shows text75.
			PDataBase.ClearAssetEvent((int)Constants.AssetEvent.rec_twitter);
			if(FindObjectOfType<UI_Ingame>()) {
				FindObjectOfType<UI_Ingame>().UpdateHUD();
				FindObjectOfType<UI_Ingame>().AssetChgPu_UpdateUI();
				FindObjectOfType<UI_Ingame>().UpgradePu_UpdateInfo();
			}
			else if(FindObjectOfType<UI_Intro>()) {
				FindObjectOfType<UI_Intro>().AssetChgPu_UpdateUI();
			}
            BecomeOfferwallAds.Instance.SendRetention("Twitter");
            UIFramework.Instance.OpenPopup(Localization.Get("text74"), UIFramework.ButtonType.one);
		}
		else {
			UIFramework.Instance.OpenPopup(Localization.Get("text75"), UIFramework.ButtonType.one);
		}
	}

	void OnFacebookReward() {
		PDataBase.ClearAssetEvent((int)Constants.AssetEvent.sub_facebook);
		if(FindObjectOfType<UI_Ingame>()) {
			FindObjectOfType<UI_Ingame>().UpdateHUD();
			FindObjectOfType<UI_Ingame>().AssetChgPu_UpdateUI();
			FindObjectOfType<UI_Ingame>().UpgradePu_UpdateInfo();
		}
		else if(FindObjectOfType<UI_Intro>()) {
			FindObjectOfType<UI_Intro>().AssetChgPu_UpdateUI();
		}
	}

	void OfferwallSuccess(int point) {
		Debug.Log("give point : " + point);
		PDataBase.asset[(int)AssetInfo.Type.gold].Value4Save += point;
		if(FindObjectOfType<UI_Ingame>()) {
			FindObjectOfType<UI_Ingame>().UpdateHUD();
			FindObjectOfType<UI_Ingame>().AssetChgPu_UpdateUI();
			FindObjectOfType<UI_Ingame>().UpgradePu_UpdateInfo();
		}
		else if(FindObjectOfType<UI_Intro>()) {
			FindObjectOfType<UI_Intro>().AssetChgPu_UpdateUI();
		}
	}

	void BecomeVideoAdsFinished() {
		// Runs as a coroutine so the restore can wait before resuming music.
		StartCoroutine(_BecomeVideoAdsFinished());
	}
	/// <summary>
	/// Waits a tenth of a second after the video closes before restoring music and restarting the
	/// fever timer when a UI_Ingame is present.
	/// </summary>
	IEnumerator _BecomeVideoAdsFinished() {
		yield return new WaitForSeconds(0.1f);
		print("BecomeVideoAdsFinished");
		SetMusic(true);
		if(FindObjectOfType<UI_Ingame>())
			StartCoroutine(FindObjectOfType<UI_Ingame>().Main_FeverTimer());
	}

	void OnPurchaseSucceed(BecomeInappManager.Product product) {
		// Any successful purchase also turns ads off, in both the plugin and PDataBase.
		SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.setAdFree();
		PDataBase.isADFree = true;
		PDataBase.asset[(int)AssetInfo.Type.gold].Value4Save += product.product_give_cash;
		UIFramework.Instance.OpenPopup(string.Format(Localization.Get("text63"), product.product_give_cash), UIFramework.ButtonType.one);
		if(FindObjectOfType<UI_Ingame>()) {
			FindObjectOfType<UI_Ingame>().UpdateHUD();
			FindObjectOfType<UI_Ingame>().AssetChgPu_UpdateUI();
			FindObjectOfType<UI_Ingame>().UpgradePu_UpdateInfo();
		}
		else if(FindObjectOfType<UI_Intro>()) {
			FindObjectOfType<UI_Intro>().AssetChgPu_UpdateUI();
		}

		//google-analytics 결제성과 전송
		BecomeOfferwallAds.Instance.SendBuy(null, product.product_id, product.product_id, product.product_cost);
		
		//adjust 인앱
		AdjustEvent adEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.inapp, product.product_idx - 1));
		// The code is read at product_idx - 1, so idx 1 uses entry 0 of the inapp codes. Revenue
		// is reported as product_cost in KRW.
		adEvent.setRevenue(product.product_cost, "KRW");
		Adjust.trackEvent(adEvent);
	}

	void initAdComplete(bool isShowAdInfo) {
		print("initAdComplete:" + isShowAdInfo);
		// With permission granted the game goes to intro; otherwise logo loads additively.
		if (PelraRaPlugin.Instance.checkPermission()) { LoadLevel(Scene.intro); }
		else { LoadLevel(Scene.logo, true); }
	}

    /// <summary>
    /// Created once and kept static so every front-ad request reuses the same delegate instance.
    /// </summary>
    static BC21ADLib.Del closedAdFrontDel;
    public static void InitAdMainScene()
    {
        Debug.Log("광고 ########## : " + PelraRaPlugin.Instance.isInitSuccess);
       if (PelraRaPlugin.Instance.isInitSuccess) 
	   {
				if (closedAdFrontDel == null) 
					   {
						closedAdFrontDel = new BC21ADLib.Del (ClosedAdFrontDel);
						}
						BC21ADLib.ReqADFront (closedAdFrontDel, true);
						BC21ADLib.ReqADIcon (true);
		}
    }

	static void ClosedAdFrontDel (){
				if (UIManager.loadingScene == Scene.main) {
				}
	}

	public void LoadLevel(Scene scene, bool add = false) {
		// The scene is recorded before loading, so the switch and later callbacks already see it.
		if(scene == loadingScene) {
			return;
		}
		
		loadingScene = scene;
		base.LoadLevel(scene.ToString(), add);
		switch(scene) {
		case Scene.main:
			break;
		case Scene.logo:
			break;
		case Scene.intro:
			InitAdMainScene();
			break;
		case Scene.ingame:
			BC21ADLib.HideADIcon();
			break;
		default:
			break;
		}
	}
	
	public void StartGame() {
		LoadLevel(Scene.ingame);
	}

	public IEnumerator CaptureScreenshot() {
		// Waits for the end of the frame so the capture holds the fully rendered frame.
		yield return new WaitForEndOfFrame();

		// The name uses the local long time with colons removed, so its format depends on the
		// device culture.
		string fileName = "screenshot_"  
		                  + System.DateTime.Now.Year
		                  + System.DateTime.Now.Month.ToString("00") 
		                  + System.DateTime.Now.Day.ToString("00")  
		                  + System.DateTime.Now.ToLongTimeString().Replace(":", string.Empty)
		                  + ".png";
		
		string myFolderLocation = "../../../../DCIM/Camera/";  //mnt/extSdCard/DCIM/Camera/
		string myScreenshotLocation = myFolderLocation + fileName;
		// On mobile, Unity appends this relative path to the persistent data path, so the ../
		// steps climb toward DCIM/Camera.
		Application.CaptureScreenshot (myScreenshotLocation);
		
		AndroidJavaClass classPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");//유니티 플레이어 클래스를 찾는다.
		AndroidJavaObject objActivity = classPlayer.GetStatic<AndroidJavaObject> ("currentActivity");//유니티플레이어 클레스에서 현재 실행중인 Activity를 뽑는다.
		AndroidJavaClass classUri = new AndroidJavaClass ("android.net.Uri");//URI 클래스를 찾아 핸드폰 유저라는 껍데기를 씌운다.
		AndroidJavaObject objFile = new AndroidJavaObject ("java.io.File", "/storage/emulated/0/DCIM/Camera/"+fileName);//저장한 파일위치와 파일이름을 지정한다.
		// Broadcasts a media-scanner intent for the absolute path so the gallery indexes the file.
		AndroidJavaObject objIntent = new AndroidJavaObject ("android.content.Intent", "android.intent.action.MEDIA_SCANNER_SCAN_FILE", classUri.CallStatic<AndroidJavaObject> ("fromFile", objFile));//접근할 파일을 지정한다.
		objActivity.Call ("sendBroadcast", objIntent);//안드로이드 미디어에 알린다.
		print("/storage/emulated/0/DCIM/Camera/"+fileName);

		yield return new WaitForSeconds(1.5f);
		UIFramework.Instance.OpenPopup(Localization.Get("text64"), UIFramework.ButtonType.one);
	}

	void ScreenshotSaved(string path) {
		Debug.Log("screenshot finished saving to " + path);
		UIFramework.Instance.OpenPopup(Localization.Get("text65"), UIFramework.ButtonType.one);
	}

	public void OpenPuAppReview() 
	{
		UIFramework.Instance.OpenPopup(Localization.Get("text67"), UIFramework.ButtonType.two, ReviewDel);
	}
	public void ReviewDel(object o)
	{
		// The review flag is written and saved before the store page for this app's identifier
		// opens.
		PlayerPrefs.SetInt("isClearReview", 1);
		PlayerPrefs.Save();
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public static void UpdatePDAsset() {
	}

	void OnCouponReward(CouponServerData.Reward [] _rewards){
		// Applies each reward in order, then clears connectingCoupon. An empty array only clears
		// the flag.
		for (int i = 0; i < _rewards.Length; i++) {
			GetCouponReward (_rewards [i]);
		}
		connectingCoupon = false;
	}

	void OnCouponFail(string _code, string _des){
		
		string _err = string.Format ("{0}",_des);
		// Known codes map to fixed English messages. Any other code shows the description followed
		// by the code in parentheses.
		switch (_code) {
		case "CUBU":
			_err = "Only 1 coupon is valid per User.";
			break;
		case "CUA":
			_err = "Already validated Coupon Code.";
			
			break;
		case "CEA":
			_err = "Expired Coupon Code. Please input a new one.";
			break;
		case "IC":
			_err = "Invalid Coupon Code. Please check again.";
			
			break;
		case "NEU":
			_err = "Not a registered user.";
			
			break;
		case "N":
			_err = "Unstable server. Please try again later.";
			break;
		default:
			_err = string.Format ("{0} ({1})",_des,_code);
			break;
		}
		
		Debug.Log(_code);
		AlertLayer.Instance.Set(_err);
		AlertLayer.Instance.gameObject.SetActive(true);

		
		// Cleared on failure as on success, so another coupon request can start.
		connectingCoupon = false;

	}

	private void GetCouponReward(CouponServerData.Reward _reward){
		
		
		int _compCnt = 0;
		// Only compIdx 0 is handled: compCnt goes to gold, the screen refreshes and the amount is
		// announced. Other kinds are ignored.
		switch (_reward.compIdx) {
		case 0:

			_compCnt = _reward.compCnt;
			PDataBase.asset [(int)AssetInfo.Type.gold].Value4Save += _compCnt;
			if (FindObjectOfType<UI_Ingame> ()) {
				FindObjectOfType<UI_Ingame> ().UpdateHUD ();
				FindObjectOfType<UI_Ingame> ().AssetChgPu_UpdateUI ();
				FindObjectOfType<UI_Ingame> ().UpgradePu_UpdateInfo ();
			}
			else if (FindObjectOfType<UI_Intro> ()) {
				FindObjectOfType<UI_Intro> ().AssetChgPu_UpdateUI ();
			}
			
			AlertLayer.Instance.Set(string.Format(Localization.Get("text79"), _compCnt));
			AlertLayer.Instance.gameObject.SetActive(true);

			break;
		default:
			break;
		}

	
	}
}
