/*
 * Calls the framework helpers directly: asset checks and payment, name parsing and index wrapping,
 * page and tween helpers, timers and the clock, singletons, and UIManager's UI stack, panel
 * switching, grid building, camera input and audio. Tests that need the framework popup or
 * managers call Boot first, and the others build bare objects. UNITY_DEBUG_BUILD is set inside try
 * and cleared in finally because the variable is shared by the whole process.
 */
using System;
using System.Linq;
using FenbeNia;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework library the screens call: assets, helpers, timers, singletons and UIManagerBase.
/// </summary>
public class FrameworkTests : GameTest
{
	[Fact]
	public void CheckAssetPaysOnlyWhenAskedAndOpensTheShortagePopupWithItsCallback()
	{
		Boot();
		UIFramework ui = UIFramework.Instance;
		PDataBase.asset[0].Value = 1000;

		// Without the pay flag CheckAsset only checks: 400 of 1000 passes and the gold stays at
		// 1000.
		Assert.Equal(Constants.ErrorCode.S_OK, AssetInfo.CheckAsset(new AssetInfo(AssetInfo.Type.gold, 400)));
		Assert.Equal(1000, PDataBase.asset[0].Value);
		// In C# the literal 0 converts implicitly to any enum, so new AssetInfo(0, 400) has the
		// gold type; with pay set to true 400 is taken, leaving 600.
		Assert.Equal(Constants.ErrorCode.S_OK, AssetInfo.CheckAsset(new AssetInfo(0, 400), true));
		Assert.Equal(600, PDataBase.asset[0].Value);
		Assert.False(ui.popup.activeSelf);

		bool shortageClosed = false;
		// 700 exceeds the 600 left, so the call returns E_NoGold, takes nothing and opens the
		// shortage popup, whose OK runs the callback.
		Assert.Equal(Constants.ErrorCode.E_NoGold, AssetInfo.CheckAsset(new AssetInfo(0, 700), true, o => shortageClosed = true));
		Assert.Equal(600, PDataBase.asset[0].Value);
		Assert.True(ui.popup.activeSelf);
		Assert.Equal("Not enough Gold.", ui.label.GetComponent<UILabel>().text);
		ui.SendMessage("OnClick", ui.btn[0].transform.Find("PRINOTO_PopupOk").gameObject);
		Assert.True(shortageClosed);
		Assert.False(ui.popup.activeSelf);

		// A cost of 1 cash already fails, so cash is below 1 after boot.
		Assert.Equal(Constants.ErrorCode.E_NoCash, AssetInfo.CheckAsset(new AssetInfo(AssetInfo.Type.cash, 1), true));
		Assert.Equal("Not enough Cash.", ui.label.GetComponent<UILabel>().text);

		// Value only changes memory; Value4Save also saves the player base.
		Host.Advance(1f);
		// The key name is keyNameBase plus the asset index, here 0.
		Assert.False(PlayerPrefs.HasKey(StorageManager.keyNameBase + 0));
		PDataBase.asset[0].Value4Save = 50;
		Host.Advance(1f);
		Assert.True(PlayerPrefs.HasKey(StorageManager.keyNameBase + 0));
	}

	[Fact]
	public void UtilParsesButtonNamesWrapsIndicesAndMovesPanels()
	{
		// The prefix is removed and the rest is parsed as an int, so leading zeros drop ("012"
		// gives 12) and a non-numeric rest throws FormatException.
		Assert.Equal(12, "btn_num_012".StringRemoveStartToInt("btn_num_"));
		Assert.Equal(2, "IAB2".StringRemoveStartToInt("IAB"));
		Assert.Throws<FormatException>(() => "evtX".StringRemoveStartToInt("evt"));

		// GetCircularIdx wraps over 0..max inclusive: true steps down (0 wraps to 4, 3 gives 2)
		// and false steps up (4 wraps to 0, 1 gives 2).
		Assert.Equal(4, Util.GetCircularIdx(0, true, 4));
		Assert.Equal(2, Util.GetCircularIdx(3, true, 4));
		Assert.Equal(0, Util.GetCircularIdx(4, false, 4));
		Assert.Equal(2, Util.GetCircularIdx(1, false, 4));

		GameObject panel = new GameObject("panel");
		Util.SetPage(panel, 2);
		Host.Advance(3f);
		Assert.Equal(-1440f, panel.transform.localPosition.x);

		GameObject badge = new GameObject("badge");
		TweenPosition tween = badge.AddComponent<TweenPosition>();
		tween.to = new Vector3(100f, 0f);
		badge.SetActive(false);
		// TweenResetStart activates the inactive object, applies the 0.5 s duration and replays
		// the tween from its start, so 0.6 s later the badge sits at its end, x 100.
		Util.TweenResetStart(badge, false, 0.5f);
		Assert.True(badge.activeSelf);
		Assert.Equal(0.5f, tween.duration);
		Host.Advance(0.6f);
		Assert.Equal(100f, badge.transform.localPosition.x);

		Animation animation = badge.AddComponent<Animation>();
		// Passing true plays the clip in reverse, at speed -1.
		Util.AnimationPlay(badge, "open", true);
		Assert.True(animation.IsPlaying("open"));
		Assert.Equal(-1f, animation["open"].speed);

		// IsDebugBuild follows the UNITY_DEBUG_BUILD variable, and when it is on the call logs the
		// development-build warning checked below.
		Assert.False(Util.IsDebugBuild(false));
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
		try
		{
			Assert.True(Util.IsDebugBuild(false));
			Assert.Contains(logs, line => line.StartsWith("Error: [ PrinoTo F/W Log ] Warning! development build"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
		}
	}

	[Fact]
	public void TimersCountDownToTheirExpiry()
	{
		Timer apple = new Timer(1, "apple", 100);
		Assert.Equal(100, apple.setTimeSec);
		Assert.False(apple.IsTimeOver());
		// Two strings are accepted because a second may tick between construction and the check:
		// 100 s left reads 01:40 or 01:39.
		Assert.Contains(apple.RemainingTimeMS, new[] { "01:39", "01:40" });
		// ProgressValue starts near 1, and passing true gives the complement, near 0.
		Assert.InRange(apple.ProgressValue(), 0.98, 1.0);
		Assert.InRange(apple.ProgressValue(true), 0.0, 0.02);

		// Minutes and seconds only: an hour and five minutes reads as five minutes.
		Timer daily = new Timer("daily", DateTime.Now.AddHours(1).AddMinutes(5).AddSeconds(30));
		Assert.Contains(daily.RemainingTimeMS, new[] { "05:29", "05:30" });
		// RemainingTimeDHMS still holds the hour that the minutes-and-seconds string leaves out.
		Assert.Equal(1, daily.RemainingTimeDHMS.Hours);
		// Progress counts whole days too.
		Timer days = new Timer("days", DateTime.Now.AddDays(2).AddHours(3));
		Assert.InRange(days.ProgressValue(), 0.99, 1.0);
		Assert.InRange(days.ProgressValue(true), 0.0, 0.01);

		// A past expiry is already over: the string stops at 00:00 while setTimeSec goes negative,
		// to about -5.
		Timer past = new Timer(2, DateTime.Now.AddSeconds(-5));
		Assert.True(past.IsTimeOver());
		Assert.Equal("00:00", past.RemainingTimeMS);
		Assert.InRange(past.setTimeSec, -6, -4);

		// DateTime ticks are 100 ns units, so multiplying by 1e-7 gives seconds, the scale at
		// which SystemTime.time is compared.
		double now = DateTime.UtcNow.Ticks * 1.0e-7;
		Assert.InRange(SystemTime.time, now - 1, now + 1);
		double sinceLaunch = SystemTime.timeSinceLaunch;
		System.Threading.Thread.Sleep(20);
		// A 20 ms sleep must show as at least 15 ms, which leaves room for timer granularity.
		Assert.InRange(SystemTime.timeSinceLaunch - sinceLaunch, 0.015, 1.0);
	}

	[Fact]
	public void SingletonsKeepTheFirstObjectAndCreateAMissingOne()
	{
		FrameworkRoot first = new GameObject("FirstRoot").AddComponent<FrameworkRoot>();
		new GameObject("SecondRoot").AddComponent<FrameworkRoot>();
		// The second FrameworkRoot's object is gone at once, and the first one stays the instance.
		Assert.Null(GameObject.Find("SecondRoot"));
		Assert.Same(first, FrameworkRoot.Instance);

		Assert.Null(GameObject.Find("PopupManager"));
		// No PopupManager exists yet; reading Instance creates an object by that name and returns
		// the same component on later reads.
		PopupManager created = PopupManager.Instance;
		Assert.Same(created, GameObject.Find("PopupManager").GetComponent<PopupManager>());
		Assert.Same(created, PopupManager.Instance);
	}

	[Fact]
	public void UIManagerKeepsTheUIStackAndBuildsChildren()
	{
		Boot();
		UIManager ui = UIManager.Instance;
		// StartUI pushes and EndUI pops, returning the id it removed; an empty stack answers -1
		// from both EndUI and GetCurUI.
		ui.StartUI(2);
		ui.StartUI(5);
		Assert.Equal(5, ui.GetCurUI());
		Assert.Equal(5, ui.EndUI());
		Assert.Equal(2, ui.EndUI());
		Assert.Equal(-1, ui.EndUI());
		Assert.Equal(-1, ui.GetCurUI());

		GameObject[] panels = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
		// SetActive turns on only the given index, and -1 matches none, so every panel is hidden.
		UIManager.SetActive(panels, 1);
		Assert.Equal(new[] { false, true, false }, panels.Select(p => p.activeSelf));
		UIManager.SetActive(panels, -1);
		Assert.All(panels, p => Assert.False(p.activeSelf));

		GameObject prefab = Host.CreatePrefab("cell");
		UIGrid grid = new GameObject("grid").AddComponent<UIGrid>();
		ui.StartCoroutine(UIManager.AddGridChild(grid, prefab, 3));
		// Three frames pass before the grid is read, and the children then sit 200 apart starting
		// at 0.
		Host.Frame(3);
		Assert.Equal(new[] { 0f, 200f, 400f }, grid.GetChildList().Select(t => t.localPosition.x));

		// AddChildParticle parents the clone under the target at local zero, the same placement
		// ParticleControl gives.
		GameObject fx = UIManager.AddChildParticle(panels[0], prefab);
		Assert.Same(panels[0].transform, fx.transform.parent);
		Assert.Equal(Vector3.zero, fx.transform.localPosition);
	}

	[Fact]
	public void UIManagerSwitchesCameraInputAndDrivesTheAudio()
	{
		Boot();
		// With no camera tagged MainCamera the call logs an error and leaves isCameraInput at
		// true.
		UIManager.CameraInput(false);
		Assert.True(UIManager.isCameraInput);
		Assert.Contains("Error: No MainCamera(Tag).", logs);
		GameObject cameraObject = new GameObject("Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		UICamera uiCamera = cameraObject.AddComponent<UICamera>();
		// Once a camera is tagged, the flag and the UICamera's mouse and touch input switch
		// together.
		UIManager.CameraInput(false);
		Assert.False(UIManager.isCameraInput);
		Assert.False(uiCamera.useMouse || uiCamera.useTouch);
		UIManager.CameraInput(true);
		Assert.True(UIManager.isCameraInput && uiCamera.useMouse && uiCamera.useTouch);

		UIManager.SetMusic(false);
		Assert.False(AudioController.IsMusicEnabled());
		UIManager.SetMusic(true);
		UIManager.SetSFX(false);
		Assert.True(AudioController.IsSoundMuted());
		UIManager.SetSFX(true);
		UIManager.AudioPlay("click");
		Assert.True(AudioController.IsPlaying("click"));
		UIManager.AudioPlayMusic("bgm_test");
		Assert.Equal("bgm_test", AudioController.CurrentMusicID);
		// Music plays looped, checked on the AudioSource object named after the music id.
		Assert.True(GameObject.Find("AudioObject bgm_test").GetComponent<AudioSource>().loop);

		// A 2 s pause is still on at 1.5 s and has been lifted by 2.5 s.
		UIManager.Instance.AudioPauseMusic(2f);
		Assert.True(AudioController.IsMusicPaused());
		Host.Advance(1.5f);
		Assert.True(AudioController.IsMusicPaused());
		Host.Advance(1f);
		Assert.False(AudioController.IsMusicPaused());
	}
}
