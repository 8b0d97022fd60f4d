using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using com.adjust.sdk;
using Facebook.Unity;
using FenbeNia;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Adbrix = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix;
using Adpopcorn = IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn;

/// <summary>
/// Purchases, offerwalls, videos, social events, links and the ad samples, as UIManager.InitAD
/// joins them to the plugins.
/// </summary>
public class AdsTests : GameTest
{
	/// <summary>
	/// xUnit creates a new instance for every test, so this runs before each one. UIManager's
	/// Twitter flag is private and static, so it is cleared by reflection.
	/// </summary>
	public AdsTests()
	{
		// Kept across tests (a real restart starts a new process): reset what these tests rely on.
		typeof(UIManager).GetField("IsTwitterAuthenticated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PelraRaPlugin.IsAdFree = false;
		BecomeInappManager.PurchaseRequests.Clear();
		Adbrix.Events.Clear();
		Adpopcorn.ResetStandIn();
		Tapjoy.ResetStandIn();
		Adjust.TrackedEvents.Clear();
		BC21ADLib.Requests.Clear();
		// The defaults are Unity Ads ready with every video finishing, and Vungle available with
		// every view completed. Tests that need a skipped video or the Vungle path change these
		// themselves.
		Advertisement.Ready = true;
		Advertisement.NextResult = ShowResult.Finished;
		Advertisement.Shown.Clear();
		Vungle.AdvertAvailable = true;
		Vungle.CompleteNextView = true;
		Vungle.PlayCount = 0;
		AccessToken.CurrentAccessToken = null;
	}

	/// <summary>Boots to the intro and waits until the offerwall handlers exist (a second after start).</summary>
	void BootToOfferwalls()
	{
		BootToIntro();
		// Advancing 1.1 s rather than 1 s leaves a margin past the one-second start, so the frame
		// that creates the handlers has surely run.
		Host.Advance(1.1f);
	}

	/// <summary>
	/// Clicks always go through UIManager.Instance. Popup buttons owned by UIFramework are clicked
	/// with Scenes.Click on UIFramework.Instance instead, as in SavePicPrivacyAndReviewPrompt.
	/// </summary>
	static void Click(string buttonName)
	{
		Scenes.Click(UIManager.Instance, buttonName);
	}

	/// <summary>
	/// The row reads: button IAB1 requests beauty_gold_5500, and payment then gives 5500 gold and
	/// is reported at 2200 KRW with Adjust token inapp1.
	/// </summary>
	[Theory]
	[InlineData("IAB1", "beauty_gold_5500", 5500, 2200, "inapp1")]
	public void GoldPackGivesGoldOnlyWhenPaidThenTurnsAdsOffAndIsReported(string button, string productId, int gold, double price, string adjustToken)
	{
		BootToOfferwalls();
		Click("puIAB"); // the button opening the purchase popup buys nothing
		Click(button);
		Assert.Equal(new[] { productId }, BecomeInappManager.PurchaseRequests);
		Assert.Equal(0, Gold);
		Assert.False(PDataBase.isADFree);

		// Only the simulated payment gives the gold. It also turns ad-free on in both PDataBase
		// and the plugin, and reports the purchase once to Adjust and once to Adbrix.
		Assert.True(BecomeInappManager.SimulatePaidPurchase(productId));
		Assert.Equal(gold, Gold);
		Assert.True(PDataBase.isADFree);
		Assert.True(PelraRaPlugin.IsAdFree);
		Assert.Equal("Purchase complete! " + gold + " gold added.", PopupText);
		// The price is written with the invariant culture. With 2200 the expected event is
		// "purchase:beauty_gold_5500:2200" on any machine.
		Assert.Contains("purchase:" + productId + ":" + price.ToString(CultureInfo.InvariantCulture), Adbrix.Events);
		AdjustEvent adjustEvent = Assert.Single(Adjust.TrackedEvents);
		Assert.Equal(adjustToken, adjustEvent.eventToken);
		Assert.Equal(price, adjustEvent.revenue);
		Assert.Equal("KRW", adjustEvent.currency);
	}

	[Fact]
	public void OfferwallPointsBecomeGoldOncePerReward()
	{
		BootToOfferwalls();
		Tapjoy.AddEarnedCurrency(300);
		// 300 Tapjoy points become 300 gold on the first open. The second open finds a balance of
		// 0, so Gold stays at 300.
		Click("free0");
		Assert.Equal(300, Gold);
		Assert.Equal(0, Tapjoy.Balance); // spent on the Tapjoy side, so the next query brings only new points
		Click("free0");
		Assert.Equal(300, Gold);
		// Both opens show the placement named by the settings, offerwall_unit, the default checked
		// in SettingsAreTheAndroidDefaultsWithoutAnAsset.
		Assert.Equal(new[] { "offerwall_unit", "offerwall_unit" }, TJPlacement.Shown);

		Adpopcorn.AddPendingReward(120, "reward-1");
		Click("free1");
		// The 120 points under reward-1 raise Gold from 300 to 420. The reward then leaves the
		// pending list.
		Assert.Equal(420, Gold);
		Assert.Empty(Adpopcorn.PendingRewards);
		// The same reward key again is neither paid nor confirmed.
		Adpopcorn.AddPendingReward(120, "reward-1");
		Click("free1");
		Assert.Equal(420, Gold);
		Assert.Single(Adpopcorn.PendingRewards);
		Assert.Equal(2, Adpopcorn.OfferwallOpenCount);
		// Four opens give only two events: each network is reported to Adbrix as retention once,
		// not on every open.
		Assert.Equal(new[] { "retention:Tapjoy", "retention:Adpopcorn" }, Adbrix.Events);
	}

	[Fact]
	public void SampleButtonsAndOfferwallNumbersPickTheNetwork()
	{
		// No game scene is booted here. The offerwall component and Sample sit on bare objects,
		// and 1.1 s lets the offerwalls finish their delayed start.
		BecomeOfferwallAds offerwalls = new GameObject("BecomeOfferwallAds").AddComponent<BecomeOfferwallAds>();
		GameObject sample = new GameObject("Sample");
		sample.AddComponent<Sample>();
		Host.Advance(1.1f);

		Tapjoy.AddEarnedCurrency(40);
		Host.ClickButton("Show Tapjoy");
		Host.Frame();
		// The 40 points reach Sample's listener, which logs them. The line must match the game's
		// text exactly.
		Assert.Contains("Log: Offerwall Recive point : 40", logs);
		Host.ClickButton("Show Adpopcorn");
		Host.Frame();
		Assert.Equal(1, Adpopcorn.OfferwallOpenCount);
		Host.ClickButton("Show TNK"); // networks without a handler here: nothing opens
		Host.ClickButton("Show Nas");
		Host.Frame();
		Assert.Equal(1, Adpopcorn.OfferwallOpenCount);
		Assert.Single(TJPlacement.Shown);

		// The console's first network (Adpopcorn by default) is offerwall 1, the other one 2; "tnk" swaps them.
		offerwalls.ShowOfferwall1();
		offerwalls.ShowOfferwall2();
		Assert.Equal(2, Adpopcorn.OfferwallOpenCount);
		BecomeAdPlugin.Instance.offerwall = "tnk";
		offerwalls.ShowOfferwall1();
		offerwalls.ShowOfferwall2();
		Assert.Equal(3, Adpopcorn.OfferwallOpenCount);
		offerwalls.ShowOfferwall3();
		offerwalls.ShowOfferwall4();
		Assert.Equal(3, Adpopcorn.OfferwallOpenCount);
		// Across the six calls Adpopcorn opens twice (1 to 3) and the Tapjoy placement once more
		// (1 to 2). Offerwalls 3 and 4 never open Adpopcorn.
		Assert.Equal(2, TJPlacement.Shown.Count);

		// With nobody listening the points are not taken: they wait on the network's side.
		sample.SetActive(false);
		Tapjoy.AddEarnedCurrency(25);
		offerwalls.ShowOfferwall4();
		Assert.Equal(25, Tapjoy.Balance);
		// None of the calls above may log an exception, including the one made while the sample is
		// inactive.
		Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void FeverVideoBringsMusicBackAndRunsTenSecondsOfFever()
	{
		StartGame();
		Host.Advance(1f); // the tab fills with items, one a frame
		// Every Constants.ADCnt-th counted tap offers the video through the fever popup.
		ui.main_ADCnt = Constants.ADCnt - 1;
		GameObject item = ui.main_tabs[ui.curTab].transform.GetChild(0).Find("item").gameObject;
		// The first item of the current tab is tapped. It is gone within 3 s, and the child count
		// is read only after that, so the later "items + 1" counts from the tab without it.
		ui.SendMessage("OnClick", item);
		Assert.True(ui.main_GoPuFever.activeSelf);
		Assert.True(Host.RunUntil(() => item == null, 3f));
		int items = ui.main_tabs[ui.curTab].transform.childCount;
		// Closing with feverClose shows the rewarded video. OnlyAFinishedVideoStartsFever shows
		// that feverCancel shows none.
		Scenes.Click(ui, "feverClose");
		Assert.False(ui.main_GoPuFever.activeSelf);
		Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
		Assert.False(AudioController.IsMusicEnabled()); // off while the video plays

		// Within 0.2 s the finished video reaches the game, which turns music back on and starts
		// fever. Fever brings the fever music, an idle time of 0.1 instead of 0.15, one more item
		// in the tab, and every fever animation active.
		Host.Advance(0.2f);
		Assert.True(AudioController.IsMusicEnabled());
		Assert.True(ui.main_isFever);
		Assert.Equal("playbgm_fevertime", AudioController.CurrentMusicID);
		Assert.Equal(0.1f, ui.main_char.idleTime);
		Assert.Equal(items + 1, ui.main_tabs[ui.curTab].transform.childCount);
		Assert.All(ui.main_GoFeverAni, go => Assert.True(go.activeSelf));

		// Ten seconds end the fever: idle time, stage music and the animations return to their
		// normal values.
		Host.Advance(10f);
		Assert.False(ui.main_isFever);
		Assert.Equal(0.15f, ui.main_char.idleTime);
		Assert.Equal("playbgm_stage0_3", AudioController.CurrentMusicID);
		Assert.All(ui.main_GoFeverAni, go => Assert.False(go.activeSelf));
		Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void VideoFromTheIntroGoldPopupBringsMusicBack()
	{
		// No game is started here. Only the return of the music and the absence of logged
		// exceptions or errors are checked.
		BootToIntro();
		Click("free2");
		Host.Advance(0.2f);
		Assert.True(AudioController.IsMusicEnabled());
		Assert.DoesNotContain(logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
	}

	[Fact]
	public void OnlyAFinishedVideoStartsFever()
	{
		StartGame();
		Host.Advance(1f); // the tab fills with items, one a frame
		ui.Main_OpenPuFever();
		Scenes.Click(ui, "feverCancel");
		Assert.False(ui.main_GoPuFever.activeSelf);
		Assert.Empty(Advertisement.Shown);

		// A skipped video is still shown and counted, but fever does not start.
		Advertisement.NextResult = ShowResult.Skipped;
		Scenes.Click(UIManager.Instance, "free2");
		Host.Advance(0.5f);
		Assert.Single(Advertisement.Shown);
		Assert.False(ui.main_isFever);
		// Unity Ads not ready: Vungle plays instead; a view not completed gives nothing.
		Advertisement.Ready = false;
		Vungle.CompleteNextView = false;
		Scenes.Click(UIManager.Instance, "free2");
		Host.Advance(0.5f);
		Assert.Equal(1, Vungle.PlayCount);
		Assert.False(ui.main_isFever);
		Vungle.CompleteNextView = true;
		// Of the three video attempts only this one, a completed Vungle view, starts fever.
		Scenes.Click(UIManager.Instance, "free2");
		Host.Advance(0.5f);
		Assert.True(ui.main_isFever);
	}

	[Fact]
	public void VideoAdsSampleButtonsPlayVideos()
	{
		new GameObject("BecomeVideoAds").AddComponent<BecomeVideoAds>();
		new GameObject("VideoAdsSample").AddComponent<VideoAdsSample>();
		// One frame lets both components start before any button is clicked.
		Host.Frame();
		Host.ClickButton("Show VideoAds");
		Host.Frame();
		Assert.Contains("Log: BecomeVideoAdsFinished", logs);
		Host.ClickButton("Show UnityAds");
		Host.ClickButton("Show Vungle");
		Host.Frame();
		Assert.Equal(2, Advertisement.Shown.Count);
		Assert.Equal(1, Vungle.PlayCount);
	}

	[Fact]
	public void TwitterPostAndKakaoStorySubscribeEachRewardOnce()
	{
		BootToOfferwalls();
		Click("evt3"); // signs in first; the button is replayed and the post goes out
		// The first post sends Constants.kasMent[1], pays 50 gold and marks event 3 cleared.
		// Posting again sends a second post but pays nothing more.
		Assert.Equal(new[] { Constants.kasMent[1] }, AndroidTwitterManager.Instance.Posts);
		Assert.Equal(50, Gold);
		Assert.True(PDataBase.isClearAssetEvent[3]);
		Assert.Equal("Posted! Your reward has been added.", PopupText);
		Assert.Equal(new[] { "retention:Twitter" }, Adbrix.Events);
		Click("evt3");
		Assert.Equal(2, AndroidTwitterManager.Instance.Posts.Count);
		Assert.Equal(50, Gold);

		// Two clicks on the Kakao Story event open the channel page once and pay 50 once, from 50
		// to 100 gold.
		Click("evt4");
		Click("evt4");
		Assert.Equal(new[] { "https://story.kakao.com/ch/sample_game/app" }, Host.OpenedUrls);
		Assert.Equal(100, Gold);
		Assert.True(PDataBase.isClearAssetEvent[4]);
	}

	[Fact]
	public void SavePicPrivacyAndReviewPrompt()
	{
		BootToOfferwalls();
		Click("savePic");
		// The screenshot is written a frame later, under dataDir/bornbeauty, with the
		// MyScreenshot_ prefix.
		Host.Frame();
		Assert.Single(Directory.GetFiles(Path.Combine(dataDir, "bornbeauty"), "MyScreenshot_*.jpg"));
		Assert.Equal("Screenshot saved.", PopupText);

		Click("privacy");
		Assert.Equal(new[] { "http://admin.example/provision/provision.php?lang=en" }, Host.OpenedUrls);

		// Cancelling the review prompt opens nothing and leaves isClearReview at 0. Confirming it
		// opens the store page for Application.identifier exactly once.
		string storePage = "https://play.google.com/store/apps/details?id=" + Application.identifier;
		UIManager.Instance.OpenPuAppReview();
		Assert.Equal("Enjoying the game? Please leave a review!", PopupText);
		Scenes.Click(UIFramework.Instance, "PRINOTO_PopupCancel");
		Assert.DoesNotContain(storePage, Host.OpenedUrls);
		Assert.Equal(0, PlayerPrefs.GetInt("isClearReview"));
		UIManager.Instance.OpenPuAppReview();
		Scenes.Click(UIFramework.Instance, "PRINOTO_PopupOk");
		Assert.Single(Host.OpenedUrls, storePage);
		// Saved before leaving for the store, so the prompt is not offered again after a restart.
		Host.Reset();
		Assert.Equal(1, PlayerPrefs.GetInt("isClearReview"));
	}

	[Fact]
	public void AdLibrarySampleShowsFrontAdAndBannerAfterInitThenEachButtonRequestsItsAd()
	{
		BC21ADLibSample sample = new GameObject("BC21ADLibSample").AddComponent<BC21ADLibSample>();
		// The sample starts the ad library by itself. Within 1 s the banner is "main" and the
		// library has received Init, Front and Icon, in that order.
		Assert.True(Host.RunUntil(() => BecomeAdPlugin.Instance.banner != null, 1f));
		Assert.Equal("main", BecomeAdPlugin.Instance.banner);
		Assert.Equal(new[] { "Init", "Front", "Icon" }, BC21ADLib.Requests);
		Assert.True(BecomeAdPlugin.Instance.isInitSuccess);

		// The list is cleared so that it then holds only the button calls. The Escape key adds End
		// after HideIcon.
		BC21ADLib.Requests.Clear();
		sample.Front();
		sample.Mid();
		sample.Mid4AniScale();
		sample.Icon();
		sample.IconInGame();
		sample.HideAD();
		Host.PressKey(KeyCode.Escape); // Android back: the exit ad
		Host.Frame();
		Assert.Equal(new[] { "Front", "Mid position", "Mid scale", "Icon", "IngameIcon", "HideIcon", "End" }, BC21ADLib.Requests);

		// Landscape sets a reference width of 1280 and portrait 720. The last request is still
		// End.
		sample.EndLand();
		Assert.Equal(BC21ADLib.Orientation.landscape, BC21ADLib.orientation);
		Assert.Equal(1280f, BC21ADLib.Cs.referenceResolution.x);
		sample.EndPort();
		Assert.Equal(BC21ADLib.Orientation.portrait, BC21ADLib.orientation);
		Assert.Equal(720f, BC21ADLib.Cs.referenceResolution.x);
		Assert.Equal("End", BC21ADLib.Requests.Last());

		// InitOri(1) gives landscape with a reference height of 720, and InitOri(0) a height of
		// 1280. InitDomain(0) selects _7DAY.
		sample.InitOri(1);
		Assert.Equal(BC21ADLib.Orientation.landscape, BC21ADLib.orientation);
		Assert.Equal(720f, BC21ADLib.Cs.referenceResolution.y);
		sample.InitOri(0);
		Assert.Equal(1280f, BC21ADLib.Cs.referenceResolution.y);
		sample.InitDomain(0);
		Assert.Equal(BC21ADLib.Domain._7DAY, BC21ADLib.domain);
	}

	[Fact]
	public void SettingsAreTheAndroidDefaultsWithoutAnAsset()
	{
		// With no settings asset, Instance gives Android settings with their defaults. Later calls
		// return the same object.
		BecomeDataSettings settings = BecomeSettings.Instance;
		Assert.IsType<BecomeAOSSettings>(settings);
		Assert.Same(settings, BecomeSettings.Instance);
		Assert.Equal("offerwall_unit", settings.OfferwallTapjoyPlacementName);
		Assert.False(settings.OfferwallAdpopcornLiveOps);
		Assert.True(settings.OfferwallsAPI);
	}

	[Fact]
	public void FacebookExampleMenusCallTheSdkAndShowTheAnswer()
	{
		// The example menus are found by full type name in the game's assembly and added to one
		// object.
		Assembly game = typeof(UIManager).Assembly;
		GameObject menus = new GameObject("Menus");
		menus.AddComponent(game.GetType("Facebook.Unity.Example.AccessTokenMenu"));
		menus.AddComponent(game.GetType("Facebook.Unity.Example.AppLinks"));

		Host.ClickButton("Refresh Access Token");
		Host.Frame();
		// Without a token the refresh answers with an error. Once token-1 is set, the success
		// answer contains it.
		Assert.Contains("Log: AccessTokenMenu Error Response:\nNo current access token", logs);
		AccessToken.CurrentAccessToken = new AccessToken("token-1", "user-1");
		Host.ClickButton("Refresh Access Token");
		Host.Frame();
		Assert.Contains(logs, l => l.StartsWith("Log: AccessTokenMenu Success Response:") && l.Contains("token-1"));

		Host.ClickButton("Get App Link");
		Host.ClickButton("Fetch Deferred App Link");
		Host.Frame();
		// Both app-link buttons answer with the same JSON, whose url is empty, so the line must
		// appear exactly twice.
		Assert.Equal(2, logs.Count(l => l == "Log: AppLinks Success Response:\n{\"url\":\"\"}"));
		AccessToken.CurrentAccessToken = null;
	}
}
