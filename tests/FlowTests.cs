/*
 * Drives whole in-game flows after boot or game start by clicking named buttons, advancing time
 * and then checking panels, popups, saved player data and HUD labels. Small helpers click buttons
 * by name, press the framework popup's OK, read the first line of a dialog table for comparison
 * and wait for the intro screen. Save data is seeded through the lambda given to StartGame, and
 * its optional second argument picks the panel the game opens on, as the back-key rows show. The
 * process-wide UNITY_DEBUG_BUILD variable is cleared around every test because the cheat buttons
 * react to it.
 */
using System;
using System.Linq;
using FenbeNia;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Panel = UI_Ingame.Panel;

/// <summary>
/// The shared popup and cheats, and the in-game flows around the main panel: daily reward,
/// dialogs, the final, the ending album, gallery and history, tutorials, the gold popup and the
/// back key.
/// </summary>
public class FlowTests : GameTest
{
	public FlowTests()
	{
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
	}

	public override void Dispose()
	{
		// It is cleared again after each test because an environment variable is shared by the
		// whole process and would otherwise put later tests into debug behaviour.
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
		base.Dispose();
	}

	void Click(string buttonName)
	{
		Scenes.Click(ui, buttonName);
	}

	static void PopupOk()
	{
		// This presses the OK button through the framework singleton rather than through the
		// in-game screen.
		Scenes.Click(UIFramework.Instance, "PRINOTO_PopupOk");
	}

	static string Line(string table)
	{
		// Tests compare against the table's first line instead of a literal, so the expected text
		// always comes from the loaded dialog data.
		return XMLTableManager.Load<XMLTable.DialogTable>(table)[0].line;
	}

	bool WaitForIntro()
	{
		// Gives the intro up to five seconds of frames to appear, and callers assert on the
		// returned bool.
		return Host.RunUntil(() => Object.FindObjectOfType<UI_Intro>() != null, 5f);
	}

	static void ClickPopup(int set, string buttonName)
	{
		// Sends OnClick straight to UIFramework with the named child of the button set at index
		// set; set 0 holds the single OK button and set 1 the two-button row, as the popup test
		// shows.
		UIFramework.Instance.SendMessage("OnClick", UIFramework.Instance.btn[set].transform.Find(buttonName).gameObject);
	}

	// The shared popup: one or two buttons and the OK callback.
	[Fact]
	public void PopupShowsItsButtonSetAndRunsTheOkCallbackOnlyOnOk()
	{
		BootToIntro();
		UIFramework ui = UIFramework.Instance;
		object received = null;

		// The arguments are the message, the button type, the OK callback, the value handed to
		// that callback (7 here) and true, under which litRotAni is shown as well.
		ui.OpenPopup("Sure?", UIFramework.ButtonType.two, o => received = o, 7, true);
		Assert.True(ui.popup.activeSelf && ui.litRotAni.activeSelf && ui.btn[1].activeSelf);
		Assert.False(ui.btn[0].activeSelf);
		Assert.Equal("Sure?", ui.label.GetComponent<UILabel>().text);
		ClickPopup(1, "PRINOTO_PopupCancel");
		Assert.False(ui.popup.activeSelf || ui.litRotAni.activeSelf);
		Assert.Null(received);

		// A later popup replaces the callback; one without any closes with OK and calls nothing.
		ui.OpenPopup("Done");
		Assert.True(ui.btn[0].activeSelf);
		Assert.False(ui.btn[1].activeSelf);
		ClickPopup(0, "PRINOTO_PopupOk");
		Assert.False(ui.popup.activeSelf);
		Assert.Null(received);

		// The callback runs after the popup is hidden, so it may open the next one.
		ui.OpenPopup("Buy?", UIFramework.ButtonType.two, o => { received = o; ui.OpenPopup("Bought"); }, 7);
		ClickPopup(1, "PRINOTO_PopupOk");
		// The callback receives the 7 that was passed to OpenPopup.
		Assert.Equal(7, received);
		Assert.True(ui.popup.activeSelf);
		Assert.Equal("Bought", ui.label.GetComponent<UILabel>().text);
	}

	[Fact]
	public void SceneLoadsFillTheLoadingBarThenHideIt()
	{
		BootToIntro();
		UIFramework ui = UIFramework.Instance;
		GameObject bar = ui.loading.transform.parent.gameObject;
		// Two frames let the boot load finish, and a finished load leaves the value at 1 with the
		// bar hidden.
		Host.Frame(2);
		Assert.Equal(1f, ui.loading.value);
		Assert.False(bar.activeSelf);

		// Progress below full shows the bar and keeps it; only a full bar asked to hide goes.
		ui.StartCoroutine(ui.Loading(0.4f));
		Assert.True(bar.activeSelf);
		Assert.Equal(0.4f, ui.loading.value);
		ui.StartCoroutine(ui.Loading(1f));
		Host.Frame(2);
		Assert.True(bar.activeSelf);
	}

	[Fact]
	public void CheatButtonsAddGoldAndCashOnlyInDebugBuilds()
	{
		BootToIntro();
		Host.ClickButton("++Gold");
		Host.Frame();
		Assert.Equal(0, PDataBase.asset[0].Value);

		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
		Host.ClickButton("++Gold");
		Host.Frame();
		Host.ClickButton("++Cash");
		Host.Frame();
		// Outside the game scene the EXP and fever buttons find no game UI and do nothing.
		Host.ClickButton("++EXP");
		Host.Frame();
		Host.ClickButton("FEVER MODE");
		Host.Frame();
		// Each cheat adds 10000 to its own asset, gold in slot 0 and cash in slot 1, starting from
		// the zero left by the first press.
		Assert.Equal(10000, PDataBase.asset[0].Value);
		Assert.Equal(10000, PDataBase.asset[1].Value);
		// Any exception thrown by the clicks outside the game scene would appear in logs with this
		// prefix.
		Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void CheatButtonsInTheGameAddExpAndStartFeverAfterTheSceneStartFade()
	{
		Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", "1");
		StartGame();
		Assert.True(UIFramework.Instance.bgAlphaSceneStart.activeSelf);
		Host.ClickButton("++Gold");
		Host.Frame();
		// Formatting with n0 on both sides keeps the check independent of the current culture's
		// group separator.
		Assert.Equal(10000.ToString("n0"), ui.lblHUD[3].text);

		// Waits up to ten seconds of game time for the first item to reach ItemMaxCnt before the
		// tab's child count is recorded.
		Assert.True(Host.RunUntil(() => PData.itemData[0].Count == Constants.ItemMaxCnt, 10f));
		int items = ui.main_tabs[0].transform.childCount;
		Host.ClickButton("FEVER MODE");
		Host.Frame();
		Assert.Equal(items + 1, ui.main_tabs[0].transform.childCount);
		Assert.Equal(Constants.feverCnt, ui.main_feverCnt);

		Host.ClickButton("++EXP");
		Host.Frame();
		Assert.Equal(500, PData.itemData[0].Exp);
		Assert.Equal(1f, ui.main_bar.value);
	}

	[Theory]
	[InlineData(25, true)]
	[InlineData(23, false)]
	public void DailyRewardPopsUpAfter24HoursAndClosingItAddsTheReward(int hoursAgo, bool shown)
	{
		// The rows put the last reward 25 and 23 hours back, one on each side of the 24-hour
		// threshold.
		StartGame(() => PData.dailyReward = DateTime.Now.AddHours(-hoursAgo));
		Assert.Equal(shown, ui.main_GoPuDaily.activeSelf);
		if (!shown)
			return;

		Scenes.Click(UIManager.Instance, "dailyClose");
		Assert.False(ui.main_GoPuDaily.activeSelf);
		// Gold equals exactly one DailyReward, so the reward was added once to the starting zero.
		Assert.Equal(Constants.DailyReward, PDataBase.asset[0].Value);
		Assert.Equal(Constants.DailyReward.ToString("n0"), ui.lblHUD[3].text);
		// The stored time moves to about now, which restarts the 24-hour wait.
		Assert.True(PData.dailyReward > DateTime.Now.AddMinutes(-1));
	}

	// prolog on first start, next through its lines.
	[Fact]
	public void PrologOnFirstStartStepsWithNextAndClearsAtItsEnd()
	{
		StartGame(() => PDataBase.isClearProlog = false);
		Assert.Equal(Panel.dialog, ui.curPanel);
		Host.Frame(2);
		Assert.Equal("Welcome to the studio! Let's find your look.", ui.dialog_LblLine.text);
		Click("next");
		Host.Frame(2);
		Assert.Equal("Mia", ui.dialog_LblName.text);
		Assert.Equal("I'm ready. Where do we start?", ui.dialog_LblLine.text);

		// Past the last line the dialog fades out, the prolog is cleared and main comes back.
		Click("next");
		// The 1.2 s covers the dialog's fade-out before the saved flag and the panel are checked.
		Host.Advance(1.2f);
		Assert.True(PDataBase.isClearProlog);
		Assert.Equal(Panel.main, ui.curPanel);
		Assert.False(PanelOpen(Panel.dialog));
	}

	// the mid dialog after a level-up, then the review prompt (levels 1 and 4) or the final panel (level 5).
	[Theory]
	[InlineData(0, "MidDialog0", Panel.main, true)]
	[InlineData(4, "MidDialog4", Panel.final, false)]
	public void MidDialogFollowsEachLevelUp(int level, string dialog, Panel after, bool reviewPrompt)
	{
		// Every card's idx is zeroed in setup, the state in which styleUp on the room panel levels
		// the player up here. Level 0 becomes 1 and returns to main with the text67 prompt; level
		// 4 becomes 5 and lands on the final panel with no prompt.
		StartGame(() =>
		{
			PData.Lv = level;
			foreach (GameData.CardData card in PData.cardData) card.idx = 0;
		});
		Click("room");
		Click("styleUp");
		// The 1.1 s lets the level-up play out before the panel check, and the 0.6 s after close
		// brings in the dialog.
		Host.Advance(1.1f);
		Assert.Equal(Panel.lvupPu, ui.curPanel);
		Assert.Equal(level + 1, PData.Lv);

		Scenes.Click(UIManager.Instance, "close");
		Host.Advance(0.6f);
		Assert.Equal(Panel.dialog, ui.curPanel);
		Assert.Equal(Line(dialog), ui.dialog_LblLine.text);
		Click("skip");
		Host.Advance(1.2f);
		Assert.False(PanelOpen(Panel.dialog));
		Assert.Equal(after, ui.curPanel);
		// PopupText equals text67 only while that prompt is open.
		Assert.Equal(reviewPrompt, PopupText == Localization.Get("text67"));
	}

	[Fact]
	public void FinalOpensLevel6ForGoldThenStopLevelsUpAndTheEndingStartsANewGame()
	{
		// Level 5 with item 3 at lvTitleExp[1] experience and gold 100 above OpenLv6Price opens
		// straight on the final panel's tab 3, and paying leaves exactly 100.
		StartGame(() =>
		{
			PData.Lv = 5;
			PData.itemData[3].Exp = Constants.lvTitleExp[1];
			PData.itemData[3].Create();
			PDataBase.asset[0].Value = Constants.OpenLv6Price + 100;
		});
		Assert.Equal(Panel.final, ui.curPanel);
		Assert.Equal(3, ui.curTab);
		Assert.Equal(Constants.OpenLv6Price.ToString("n0"), ui.final_LblLv6Price.text);

		Click("openLv6");
		Assert.Equal(Localization.Get("text66"), PopupText);
		PopupOk();
		Assert.Equal(100, PDataBase.asset[0].Value);
		Assert.True(PData.isOpenLv5 && ui.final_GoNotiPu.activeSelf);
		// Once open, the button only shows the notice again.
		ui.final_GoNotiPu.SetActive(false);
		Click("openLv6");
		Assert.True(ui.final_GoNotiPu.activeSelf);
		// A null PopupText shows that no second confirmation opened and nothing more was charged.
		Assert.Null(PopupText);
		Assert.Equal(100, PDataBase.asset[0].Value);

		Click("closeLv6Pu");
		Assert.Equal(Panel.main, ui.curPanel);
		// The saved reward-tab item stands once, not again for the second start of the tab.
		Host.Frame(3);
		Assert.Equal(1, ui.main_tabs[3].transform.childCount);
		Click("stop");
		Assert.True(ui.main_GoPuStop.activeSelf);
		Click("goLvupPu");
		// goLvupPu from the stop popup raises level 5 to 6 and opens the level-up panel in its
		// ending form.
		Assert.Equal(6, PData.Lv);
		Assert.Equal(Panel.lvupPu, ui.curPanel);
		Assert.True(ui.lvupPu_GoEndingBtn[0].activeSelf);
		Assert.False(ui.lvupPu_GoCloseBtn.activeSelf);
		// Enough reward BP makes the final type 2: the live character with the surgery face.
		Assert.Equal("0_e0", ui.lvupPu_UIChar.face[0].spriteName);

		Click("endingDialog");
		Host.Advance(0.6f);
		Assert.Equal(Panel.dialog, ui.curPanel);
		Assert.Equal(Line("EndingDialog26"), ui.dialog_LblLine.text);
		// Ending 26 is the one reached here, and its title appears in the dialog HUD.
		Assert.Equal(PData.endingData[26].EndingTitle, ui.dialog_LblHUD[1].text);
		Assert.False(ui.dialog_char[0].GetComponent<UI_Char>().face[1].gameObject.activeSelf);
		// Reaching the ending resets the run at once: level 0, the beauty line advanced to 1 and
		// the prolog marked as not cleared, so the next game starts with the prolog.
		Assert.Equal(0, PData.Lv);
		Assert.Equal(1, PData.beautyLine);
		Assert.False(PDataBase.isClearProlog);

		Click("next");
		Assert.True(ui.dialog_GoBtnSet.activeSelf);
		Click("restart");
		// restart leaves the game scene, and WaitForIntro fails the test if the intro does not
		// appear within five seconds.
		Assert.True(WaitForIntro());
		Assert.Equal("intro", Host.LoadedScenes.Last());
	}

	[Fact]
	public void EndingAlbumSellsLockedEndingsOnceThreeAreUnlockedAndReplaysThem()
	{
		// Gold is exactly EndingPrice, so the purchase below leaves 0; the second argument opens
		// the game on the ending album.
		StartGame(() => PDataBase.asset[0].Value = Constants.EndingPrice, "엔딩도감");
		Host.Frame();
		Assert.Equal(Panel.ending, ui.curPanel);
		Assert.Equal(Constants.EndingCount, ui.ending_GoGrid.transform.childCount);
		// Child indices are zero-based, so index 5 is the sixth ending, labelled NO.6, and index
		// 26 is the last item the test uses.
		UI_EndingGridItem sixth = ui.ending_GoGrid.transform.GetChild(5).GetComponent<UI_EndingGridItem>();
		UI_EndingGridItem last = ui.ending_GoGrid.transform.GetChild(26).GetComponent<UI_EndingGridItem>();
		Assert.True(sixth.goType[0].activeSelf);
		Assert.Equal("NO.6", sixth.lblNo.text);
		Assert.Equal(Constants.EndingPrice.ToString(), sixth.lblPrice.text);
		Assert.Equal(Localization.Get("text1"), last.lblPrice.text);
		Assert.Equal("btn_p14_3", last.lblPrice.transform.parent.GetComponent<UISprite>().spriteName);

		// Grid items are clicked by their clone name with the index appended.
		Click("endingGridItem(Clone)5");
		// While fewer than three endings are unlocked, a locked ending answers with text59 instead
		// of offering a sale.
		Assert.Equal(Localization.Get("text59"), PopupText);
		PopupOk();
		for (int i = 0; i < 3; i++) PData.endingData[i] = new GameData.EndingData(i, true);
		// Ending 26 gets its own refusal, text58, even after three unlocks.
		Click("endingGridItem(Clone)26");
		Assert.Equal(Localization.Get("text58"), PopupText);
		PopupOk();

		Click("endingGridItem(Clone)5");
		// With three unlocked, ending 5 offers the sale (text66), and OK spends the whole
		// EndingPrice.
		Assert.Equal(Localization.Get("text66"), PopupText);
		PopupOk();
		Assert.Equal(0, PDataBase.asset[0].Value);
		Assert.True(PData.endingData[5].isBought);
		Assert.False(sixth.goType[0].activeSelf);
		Assert.Equal(PData.endingData[5].EndingTitle, sixth.lblTitle.text);

		// The bought ending replays at once, then the album returns.
		Host.Advance(0.6f);
		Assert.Equal(Panel.dialog, ui.curPanel);
		Assert.Equal(Line("EndingDialog5"), ui.dialog_LblLine.text);
		Click("skip");
		Host.Advance(1.2f);
		Assert.Equal(Panel.ending, ui.curPanel);
		// A replay records nothing and leaves the run alone.
		Assert.Equal(4, PData.endingData.Count(e => e != null));
		Assert.Equal(0, PData.beautyLine);
	}

	[Fact]
	public void GalleryBrowsesFinishedLinesAndHistoryShowsALinesSixLooksWithLocks()
	{
		StartGame(() =>
		{
			PData.beautyLine = 2;
			PData.galleryData[0].charSetData[4].finalType = (int)Constants.FinalType.존예보스;
			for (int i = 0; i < 4; i++) PData.galleryData[1].charSetData[i].hair[0] = "hair" + (i + 2);
		}, "미녀갤러리");
		Assert.Equal(Panel.gallery, ui.curPanel);
		Assert.Equal(string.Format(Localization.Get("text15"), 1), ui.gallery_LblInfo.text);
		Assert.True(ui.gallery_GoFinal.gameObject.activeSelf);
		// The final picture uses finalCharTxSource[1], the texture for the final type set in
		// setup.
		Assert.Same(ui.finalCharTxSource[1], ui.gallery_GoFinal.mainTexture);

		Click("right");
		Assert.False(ui.gallery_GoFinal.gameObject.activeSelf);
		// The look shown now carries hair5, the value written for i = 3 in setup.
		Assert.Equal("hair5", ui.gallery_char.hair[0].spriteName);
		Click("right");
		Assert.Equal(string.Format(Localization.Get("text15"), 1), ui.gallery_LblInfo.text);
		Click("left");
		Assert.Equal(string.Format(Localization.Get("text15"), 2), ui.gallery_LblInfo.text);

		// From the gallery every look of the line is open; the sixth stays locked without a final type.
		Click("goHistory");
		Assert.Equal(Panel.history, ui.curPanel);
		Assert.Equal("a_h_basic1", ui.history_char.hair[1].spriteName);
		Click("right");
		// This look carries hair2, the value written for i = 0.
		Assert.Equal("hair2", ui.history_char.hair[0].spriteName);
		Assert.Equal("slide_p10_1", ui.history_grid.GetChild(0).GetComponent<UISprite>().spriteName);
		Assert.Equal("slide_p10_2", ui.history_grid.GetChild(1).GetComponent<UISprite>().spriteName);
		Assert.False(ui.history_GoType[1].activeSelf);
		Click("left");
		Click("left");
		Assert.True(ui.history_GoType[1].activeSelf);
		Assert.Equal("bg_p10_lock_2", ui.history_GoType[1].transform.GetChild(0).GetComponent<UISprite>().spriteName);

		Click("goBack");
		Assert.Equal(Panel.gallery, ui.curPanel);
	}

	// a tutorial shows until cleared.
	[Fact]
	public void TutorialShowsUntilCleared()
	{
		// Only the room tutorial is marked as not cleared, so opening the room triggers it.
		StartGame(() => PDataBase.isClearTutorial[(int)Constants.Tutorial.room] = false);
		Click("room");
		Assert.Equal(Panel.tutorial, ui.curPanel);
		Assert.True(ui.tutorial_GoType[1].activeSelf);
		Assert.Equal(Constants.tutorialTable[3][2], ui.tutorial_LblMent[1].text);
		// The close button clears the tutorial and closes its panel.
		Click("close");
		Scenes.Click(UIManager.Instance, "close");
		Assert.True(PDataBase.isClearTutorial[(int)Constants.Tutorial.room]);
		Assert.Equal(Panel.room, ui.curPanel);

		Click("goBack");
		Click("room");
		Assert.Equal(Panel.room, ui.curPanel);
		Assert.False(PanelOpen(Panel.tutorial));
	}

	// after a skipped prolog the pages show without the banner; game start shows it.
	[Fact]
	public void TutorialPagesSlideAndGameStartShowsTheBanner()
	{
		StartGame(() =>
		{
			PDataBase.isClearProlog = false;
			PDataBase.isClearTutorial[0] = false;
		});
		// Skipping the prolog clears it just as reaching its end does, and the uncleared first
		// tutorial then shows as pages.
		Click("skip");
		Host.Advance(1.2f);
		Assert.True(PDataBase.isClearProlog);
		Assert.Equal(Panel.tutorialPage, ui.curPanel);
		Assert.Null(Singleton<BecomeAdPlugin>.Instance.banner);

		Click("next1");
		Host.Advance(2f);
		// After next1 and 2 s the page spring has slid the panel to x = -1440, the same offset
		// Util.SetPage gives page 2 in FrameworkTests.
		Assert.Equal(-1440f, ui.tutorialPage_GoPanelSpring.transform.localPosition.x);
		Click("gameStart");
		Assert.True(PDataBase.isClearTutorial[0]);
		Assert.Equal(Panel.main, ui.curPanel);
		Assert.Equal("ingame", Singleton<BecomeAdPlugin>.Instance.banner);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GoldPopupShowsGoldClearedEventsAndFreeButtonsWhenTheAdPluginIsUsed(bool adPluginUsed)
	{
		// Gold 12345 with events 3 and 5 cleared; the theory runs once with the ad plugin in use
		// and once without it.
		StartGame(() =>
		{
			PDataBase.asset[0].Value = 12345;
			PDataBase.isClearAssetEvent[3] = true;
			PDataBase.isClearAssetEvent[5] = true;
			Singleton<BecomeAdPlugin>.Instance.useBecomeAd = adPluginUsed;
		});
		Click("pdAsset");
		Assert.Equal(Panel.assetChgPu, ui.curPanel);
		Assert.All(ui.assetChgPu_LblPDAsset, l => Assert.Equal(12345.ToString("n0"), l.text));
		// With events 3 and 5 cleared, the four clear marks read off, on, off, on.
		Assert.Equal(new[] { false, true, false, true }, ui.assetChgPu_GoClear.Select(g => g.activeSelf));
		Assert.All(ui.assetChgPu_GoBtnFree, g => Assert.Equal(adPluginUsed, g.activeSelf));
		Assert.Equal(adPluginUsed, ui.adRemoveMent.activeSelf);
		Assert.Equal(adPluginUsed, ui.coupon.activeSelf);

		// Gold earned while the app was away shows when it returns.
		PDataBase.asset[0].Value = 20000;
		// No frame runs between the value change and the checks, so the refresh comes from the
		// pause and resume calls themselves.
		Host.Pause();
		Host.Resume();
		Assert.Equal(20000.ToString("n0"), ui.assetChgPu_LblPDAsset[0].text);
		Assert.Equal(20000.ToString("n0"), ui.lblHUD[3].text);
	}

	[Theory]
	[InlineData("시작하기", null, Panel.main)]
	[InlineData("미녀갤러리", null, Panel.gallery)]
	[InlineData("엔딩도감", null, Panel.ending)]
	[InlineData("시작하기", "room", Panel.room)]
	[InlineData("시작하기", "history", Panel.history)]
	[InlineData("시작하기", "upgrade", Panel.upgradePu)]
	[InlineData("시작하기", "pdAsset", Panel.assetChgPu)]
	public void BackKeyLeavesMainGalleryAndEndingForTheIntroAndClosesPopups(string startButton, string openButton, Panel panel)
	{
		// A null setup keeps the default save data. The start button decides the first panel, and
		// the open button, when given, opens a panel or popup over main.
		StartGame(null, startButton);
		if (openButton != null) Click(openButton);
		Assert.Equal(panel, ui.curPanel);

		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		// Rows without an open button sit on a top-level panel, so Escape leaves for the intro.
		if (openButton == null)
		{
			Assert.True(WaitForIntro());
			return;
		}
		Assert.Equal(Panel.main, ui.curPanel);
		Assert.False(PanelOpen(panel));
		// Closing a popup loads no scene: the list still holds only the intro and game loads.
		Assert.Equal(new[] { "intro", "ingame" }, Host.LoadedScenes);
	}

	// UI_Char looks by level and the failure hair.
	[Fact]
	public void CharacterShowsTheSavedLookFromLevel2AndTheFailureHair()
	{
		StartGame(() =>
		{
			PData.Lv = 5;
			PData.charSetData.hair = new[] { "hair0", "hair1", "hair2" };
			PData.charSetData.face = new[] { "face0", "face1", "face2" };
			PData.charSetData.style = new[] { "top", "bottom", "dress", "h_a1" };
		});
		UI_Char character = ui.main_char;
		// At level 5 the body is c_b1, against c_b0 at the default level in the next test.
		Assert.Equal("c_b1", character.body[0].spriteName);
		Assert.Equal(new[] { "hair0", "hair1", "hair2" }, character.hair.Take(3).Select(s => s.spriteName));
		Assert.Equal("face2", character.face[2].spriteName);
		Assert.Equal("dress", character.style_after.spriteName);
		// Level 5 shows the third hair and the fourth style, whose extra part belongs to "h_a1".
		Assert.True(character.hair[2].gameObject.activeSelf && character.style[3].gameObject.activeSelf);
		Assert.True(character.style[3].transform.GetChild(0).gameObject.activeSelf);

		// FailHair swaps the first hair sprite and hides the second, and ResetFailHair restores
		// both from the saved look.
		character.FailHair();
		Assert.Equal("fail", character.hair[0].spriteName);
		Assert.False(character.hair[1].gameObject.activeSelf);
		character.ResetFailHair();
		Assert.Equal("hair0", character.hair[0].spriteName);
		Assert.True(character.hair[1].gameObject.activeSelf);
	}

	// UI_Char wanders and walks to a tapped item.
	[Fact]
	public void CharacterWandersAndWalksToATappedItemThenPicksItUp()
	{
		StartGame();
		UI_Char character = ui.main_char;
		TweenPosition mover = character.character.GetComponent<TweenPosition>();
		Assert.Equal("c_b0", character.body[0].spriteName);
		Assert.Equal("d_f_basic", character.face[0].spriteName);
		Vector3 start = character.character.transform.localPosition;
		Host.Advance(1f);
		Assert.NotEqual(start, character.character.transform.localPosition);
		// Each wander step spans 10 units in x, checked to three decimal places.
		Assert.Equal(10f, Math.Abs(mover.to.x - mover.from.x), 3);

		// Waits up to 5 s for an item to appear in the first tab so there is something to tap.
		Assert.True(Host.RunUntil(() => ui.main_tabs[0].transform.childCount > 0, 5f));
		GameObject item = ui.main_tabs[0].transform.GetChild(0).gameObject;
		item.transform.localPosition = new Vector3(100f, -250f, 0f);
		// Wandered away from the panel's middle.
		character.character.transform.localPosition = mover.to = new Vector3(200f, 100f, 0f);
		ui.SendMessage("OnClick", item.transform.Find("item").gameObject);
		Assert.Equal(UI_Char.State.Move, character.state);

		// The walk starts where the character stands and ends beside the item, kept off the
		// bottom edge.
		Assert.True(Host.RunUntil(() => mover.to.x == 160f, 2f));
		// For an item at (100, -250) the walk ends at x 160 and y -200, not at the item's -250.
		Assert.Equal(-200f, mover.to.y);
		Assert.InRange(Vector3.Distance(mover.from, new Vector3(200f, 100f, 0f)), 0f, 30f);
		Assert.True(Host.RunUntil(() => character.transform.Find("particleGetItem0(Clone)") != null, 2f));
		Assert.True(character.getItemHairAni.activeSelf);
		Assert.Equal("d_f_basic_3", character.face[0].spriteName);
		Assert.True(Host.RunUntil(() => character.state == UI_Char.State.AutoMove, 2f));
		Assert.False(character.getItemHairAni.activeSelf);
		Assert.Equal("d_f_basic", character.face[0].spriteName);
		// Unity's == reports a destroyed object as null, so this confirms the item was destroyed
		// on pickup.
		Assert.True(item == null);
	}
}
