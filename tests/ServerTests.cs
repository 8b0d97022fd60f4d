/*
 * Runs the game's coupon, time-event and Facebook-like flows end to end against a replacement
 * server that each test instance starts for itself. The constructor points the game's requests at
 * that server through an environment variable, and Dispose clears it and stops the server. Each
 * test boots the game and drives it through Host frames. It then checks the server's request log
 * and recorded state, the gold in PDataBase.asset[0], the alert layer and the captured logs.
 */
using System;
using System.Linq;
using System.Net.Http;
using BecomeServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Coupons, time events and the Facebook like against the local replacement server: the game's
/// WWW requests are pointed at it with UNITY_WWW_BASE_URL.
/// </summary>
public class ServerTests : GameTest
{
	/// <summary>
	/// Server-down test expects this text followed by " (ConnectionError)" in the alert label.
	/// </summary>
	const string ConnectionErrorText = "통신 중 오류가 발생했습니다.";
	/// <summary>
	/// Caption of the sample button that OpenLikePage clicks through Host.ClickButton.
	/// </summary>
	const string FacebookButton = "페북 좋아요!!";

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own server; the field
	/// initializer runs before the constructor, so BaseUrl is ready there.
	/// </summary>
	readonly Server server = Server.Start(0);

	public ServerTests()
	{
		// Set before any Boot so every game request made during the test reaches this server.
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE_URL", server.BaseUrl);
	}

	public override void Dispose()
	{
		base.Dispose();
		// Cleared so a later test cannot reach the URL of this stopped server.
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE_URL", null);
		// Also reached after the server-down test has already called Stop.
		server.Stop();
	}

	/// <summary>The coupon message layer as a scene holds it: inactive under an active UI root.</summary>
	static AlertLayer BuildAlertLayer()
	{
		GameObject go = MainScene.Child(new GameObject("UI Root"), "AlertLayer");
		// Starts inactive, so activeSelf turning true is how tests detect that a message was
		// shown.
		go.SetActive(false);
		AlertLayer alert = go.AddComponent<AlertLayer>();
		// The label is wired so tests can read the shown message.
		alert.label = MainScene.Child(go, "label").AddComponent<UILabel>();
		MainScene.Child(go, "close");
		return alert;
	}

	/// <summary>Boots the game and adds the coupon input's RewardSample and the alert layer.</summary>
	RewardSample BootWithCouponUI(out AlertLayer alert)
	{
		Boot();
		alert = BuildAlertLayer();
		// Registers the id the coupon client sends, before any coupon request is made.
		server.AddUser(CouponID.Instance.UserID);
		return new GameObject("CouponPopup").AddComponent<RewardSample>();
	}

	int RequestCount(string endpoint)
	{
		// Matching "/name?" keeps "excuteUseCoupon.ctv" from also counting
		// "excuteUseCouponConf.ctv" requests.
		return server.Requests.Count(r => r.Contains("/" + endpoint + "?"));
	}

	// ---- Coupons ----

	[Fact]
	public void ValidCouponIsCheckedUsedAndConfirmedAndItsGoldCredited()
	{
		RewardSample coupons = BootWithCouponUI(out AlertLayer alert);
		server.AddCoupon("GOLD100", 0, 100, "100 gold");
		// Baseline gold read after boot, so the assertion checks only the coupon's 100.
		int gold = PDataBase.asset[0].Value;

		coupons.checkCoupon("GOLD100");

		string user = CouponID.Instance.UserID;
		// Confirmation is the last of the three steps, so waiting for it covers the whole flow.
		Assert.True(Host.RunUntil(() => server.IsCouponConfirmed("GOLD100", user), 10f));
		Assert.True(server.IsCouponUsed("GOLD100", user));
		Assert.Equal(gold + 100, PDataBase.asset[0].Value);
		Assert.True(alert.gameObject.activeSelf);
		Assert.Equal("Coupon used: 100 gold added.", alert.label.text);
		Assert.Contains("Log: 골드 지급 : 100", logs);
		// One request each for check, use and confirm, in that order of the flow.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { RequestCount("excuteChkCoupon.ctv"), RequestCount("excuteUseCoupon.ctv"), RequestCount("excuteUseCouponConf.ctv") });
	}

	/// <summary>
	/// A failure code is asked again retryTime (3) times, then OnFailed reaches UIManager's alert;
	/// nothing is used or paid.
	/// </summary>
	[Theory]
	[InlineData("IC", "Invalid Coupon Code. Please check again.")]
	[InlineData("CUA", "Already validated Coupon Code.")]
	[InlineData("CEA", "Expired Coupon Code. Please input a new one.")]
	public void RefusedCouponEndsInTheFailureAlertAfterTheRetries(string code, string message)
	{
		RewardSample coupons = BootWithCouponUI(out AlertLayer alert);
		var coupon = new Coupon { Code = "PROMO7", Rewards = { new Reward { CompIdx = 0, CompCnt = 100 } } };
		// IC leaves the coupon off the server, CUA marks it used by another user, and CEA makes it
		// expire a day ago.
		if (code == "CUA") coupon.UsedBy.Add("another-user");
		if (code == "CEA") coupon.Expires = DateTime.UtcNow.AddDays(-1);
		if (code != "IC") server.AddCoupon(coupon);
		int gold = PDataBase.asset[0].Value;

		coupons.checkCoupon("PROMO7");

		Assert.True(Host.RunUntil(() => alert.gameObject.activeSelf, 10f));
		Assert.Equal(message, alert.label.text);
		// Four checks are the first ask plus three retries; no use request follows a refusal.
		Assert.Equal(4, RequestCount("excuteChkCoupon.ctv"));
		Assert.Equal(0, RequestCount("excuteUseCoupon.ctv"));
		Assert.False(server.IsCouponUsed("PROMO7", CouponID.Instance.UserID));
		Assert.Equal(gold, PDataBase.asset[0].Value);
	}

	// ---- Time events ----

	[Fact]
	public void ActiveTimeEventIsHandedToListenersAndConfirmedOnce()
	{
		new GameObject("TimeEvent").AddComponent<TimeEventRewardSample>();
		string user = CouponID.Instance.UserID, package = Application.identifier;
		// Window runs from an hour before to an hour after local now, so the event is active.
		server.AddTimeEvent(package, "evt1", DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1), 0, 30, "30 gold", "Weekend");
		var received = new System.Collections.Generic.List<DataServerEvent>();
		int failures = 0;
		TimeEventManager.Instance.OnHasEvent += received.Add;
		TimeEventManager.Instance.OnConnectionFailed += () => failures++;

		TimeEventManager.Instance.CheckEvent();

		Assert.True(Host.RunUntil(() => server.IsEventConfirmed(package, "evt1", user), 10f));
		DataServerEvent e = Assert.Single(received);
		Assert.Equal(new object[] { "evt1", "Weekend", package, 0, 30 }, new object[] { e.evtId, e.evtName, e.appId, e.compList[0].compIdx, e.compList[0].compCnt });
		Assert.Contains("Log: 골드 지급 : 30", logs);

		// A confirmed event is not served again.
		TimeEventManager.Instance.CheckEvent();
		// Waits for the second GetEvt, then runs extra frames so a late OnHasEvent would still
		// show up before the Single check.
		Assert.True(Host.RunUntil(() => RequestCount("excuteGetEvt.ctv") == 2, 10f));
		Host.Frame(5);
		Assert.Single(received);
		Assert.Equal(1, RequestCount("excuteConfEvtOne.ctv"));
		Assert.Equal(0, failures);
	}

	// ---- Server down: both coupon and time-event clients give up after their retries ----

	[Fact]
	public void ServerDownEndsInConnectionErrorAlertAndOnConnectionFailed()
	{
		RewardSample coupons = BootWithCouponUI(out AlertLayer alert);
		int failures = 0;
		TimeEventManager.Instance.OnConnectionFailed += () => failures++;
		// Stopping before any request makes every coupon and time-event request fail.
		server.Stop();

		coupons.checkCoupon("GOLD100");
		TimeEventManager.Instance.CheckEvent();

		Assert.True(Host.RunUntil(() => alert.gameObject.activeSelf && failures > 0, 10f));
		Assert.Equal(ConnectionErrorText + " (ConnectionError)", alert.label.text);
		// Each client logs four errors, one plus three retries.
		Assert.Equal(4, logs.Count(l => l.StartsWith("Log: www error:")));
		Assert.Equal(4, logs.Count(l => l.StartsWith("Log: TimeEventManager CheckEvent_Process www error:")));
		Host.Frame(5);
		// Extra frames check that OnConnectionFailed fires only once, not once per retry.
		Assert.Equal(1, failures);
	}

	// ---- The Facebook like (evt5) ----

	/// <summary>Opens the like page with the sample's button and returns the opened URL.</summary>
	string OpenLikePage()
	{
		int opened = Host.OpenedUrls.Count;
		Host.ClickButton(FacebookButton);
		Host.Frame();
		// One click must open exactly one URL; the new entry is returned.
		Assert.Equal(opened + 1, Host.OpenedUrls.Count);
		return Host.OpenedUrls[opened];
	}

	static string AuthKey(string url)
	{
		string query = new Uri(url).Query.TrimStart('?');
		// For "?authKey=abc&x=1" this yields "abc"; First throws if the query has no authKey.
		return query.Split('&').First(p => p.StartsWith("authKey=")).Substring("authKey=".Length);
	}

	[Fact]
	public void FacebookLikeIsRewardedOnceWhenTheAppResumes()
	{
		Boot();
		new GameObject("FacebookSample").AddComponent<Day7FacebookAPISample>();
		int gold = PDataBase.asset[0].Value;

		string url = OpenLikePage();
		Assert.StartsWith("https://ads.example/facebook/like/like21gClickView.ctv?authKey=", url);
		string key = AuthKey(url);
		// The user presses the like link on the page.
		using (var http = new HttpClient())
			http.Send(new HttpRequestMessage(HttpMethod.Get, server.BaseUrl + new Uri(url).PathAndQuery + "&like=1")).EnsureSuccessStatusCode();
		// The server records the like under the same key that later tracks the reward.
		Assert.True(server.IsLiked(key));

		// Resuming from a pause is what makes the game ask the server about the like.
		Host.Pause();
		Host.Resume();
		Assert.True(Host.RunUntil(() => server.IsLikeRewarded(key), 10f));
		// Slot 5 is the evt5 like event.
		Assert.True(PDataBase.isClearAssetEvent[5]);
		Assert.Equal(gold + Constants.EventReward[0], PDataBase.asset[0].Value);

		// Another resume asks nothing, and the cleared evt5 button opens no page.
		int requests = server.Requests.Length;
		Host.Pause();
		Host.Resume();
		// Sends OnClick to UIManager with an object named evt5, as the evt5 button would.
		GameObject ui = GameObject.Find("FrameworkRoot/UIManager");
		ui.SendMessage("OnClick", new GameObject("evt5"));
		Host.Frame(5);
		// The second resume and the click made no server requests, and no second page was opened.
		Assert.Equal(requests, server.Requests.Length);
		Assert.Single(Host.OpenedUrls);
		Assert.Equal(gold + Constants.EventReward[0], PDataBase.asset[0].Value);
	}

	[Fact]
	public void FacebookResumeWithoutALikeAsksFourTimesAndPaysNothing()
	{
		Boot();
		new GameObject("FacebookSample").AddComponent<Day7FacebookAPISample>();
		int gold = PDataBase.asset[0].Value;

		OpenLikePage();
		Host.Pause();
		Host.Resume();

		// The over-retry error log marks that the like check has given up.
		Assert.True(Host.RunUntil(() => logs.Contains("Error: over retry"), 10f));
		// Four like checks and no confirmation, so the event stays uncleared.
		Assert.Equal(4, RequestCount("excuteGetLike.ctv"));
		Assert.Equal(0, RequestCount("excuteConfLike.ctv"));
		Assert.False(PDataBase.isClearAssetEvent[5]);
		Assert.Equal(gold, PDataBase.asset[0].Value);
	}
}
