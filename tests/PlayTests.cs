/*
 * Plays the logo, intro and in-game screens through their button handlers. Scenes.Click sends
 * OnClick with a named GameObject, or the test sends OnClick and OnDragOver to the in-game UI with
 * the item object. Each test boots on its own temporary data folder through GameTest.
 * Host.RunUntil and Host.Advance move simulated time until the character's walk, item spawning or
 * a dialog reaches the asserted state. Engine log lines captured by GameTest are checked for
 * errors. The apple results depend on UnityEngine.Random, which is seeded right before the result
 * is drawn.
 */
using System;
using System.Linq;
using FenbeNia;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The permission screen, the intro and the main play of the in-game scene, driven by the buttons
/// a player presses.
/// </summary>
public class PlayTests : GameTest
{
	void AssertNoErrors()
	{
		// Log lines are stored as "Type: message", so matching the prefix catches only the
		// Exception and Error log types; warnings and plain logs pass.
		Assert.DoesNotContain(logs, line => line.StartsWith("Exception") || line.StartsWith("Error"));
	}

	/// <summary>
	/// The character is looked up again on each use rather than cached across the test.
	/// </summary>
	UI_Char Character => Object.FindObjectOfType<UI_Char>();

	/// <summary>
	/// This is the "item" child of the index-th entry in the tab, which is the object the in-game
	/// click and drag handlers receive.
	/// </summary>
	GameObject Item(int tab, int index = 0) => ui.main_tabs[tab].transform.GetChild(index).Find("item").gameObject;


	[Fact]
	public void PermissionScreenOpensTermsAsksPermissionAndGoesToTheIntro()
	{
		// Without permission the boot stops at the permission screen rather than the intro.
		BootToIntro(false);
		permission screen = Object.FindObjectOfType<permission>();

		// While the language is English, the opened terms link ends in lang=en.
		screen.OnProcessing();
		Assert.EndsWith("lang=en", Host.OpenedUrls.Last());
		// GameTest set GrantWhenAsked, so a single request grants permission.
		screen.ReqPermission();
		Assert.Equal(1, PelraRaPlugin.PermissionRequests);
		Assert.True(PelraRaPlugin.PermissionGranted);
		Assert.True(screen.layer.activeSelf);
		screen.LoadIntro();
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType<UI_Intro>() != null, 10f));
		Assert.Equal(new[] { "logo", "intro" }, Host.LoadedScenes);
	}

	[Theory]
	[InlineData("Korean", "ko")]
	[InlineData("Japanese", "jp")]
	[InlineData("ChineseSimplified", "en")]
	[InlineData("ChineseTraditional", "en")]
	[InlineData("French", "en")]
	public void TermsPageFollowsTheLanguage(string language, string code)
	{
		BootToIntro(false);
		try
		{
			// The language is static and outlives the test, so the finally block restores English
			// for the tests that follow.
			Localization.language = language;
			Object.FindObjectOfType<permission>().OnProcessing();
		}
		finally
		{
			Localization.language = "English";
		}
		Assert.EndsWith("lang=" + code, Host.OpenedUrls.Last());
	}

	[Theory]
	[InlineData("시작하기", 0, UI_Ingame.Panel.main)]
	[InlineData("미녀갤러리", 1, UI_Ingame.Panel.gallery)]
	[InlineData("엔딩도감", 2, UI_Ingame.Panel.ending)]
	public void IntroStartButtonsOpenTheInGamePanel(string button, int startType, UI_Ingame.Panel panel)
	{
		// The intro's start buttons are found by their Korean labels. Each records its start type
		// 0, 1 or 2 in a static field.
		StartGame(null, button);
		// Extra frames let the in-game scene open the panel chosen by the start type.
		Host.Frame(3);

		Assert.Equal(startType, UI_Ingame.startType);
		Assert.Equal("ingame", Host.LoadedScenes.Last());
		Assert.Equal(panel, ui.curPanel);
		Assert.True(PanelOpen(panel));
		if (panel == UI_Ingame.Panel.ending)
			Assert.Equal(Constants.EndingCount, ui.ending_GoGrid.transform.childCount);
		AssertNoErrors();
	}

	[Fact]
	public void IntroGoldLabelsAndClearMarksFollowTheGold()
	{
		BootToIntro();
		UI_Intro intro = Object.FindObjectOfType<UI_Intro>();
		// A new install shows 0 gold in both intro labels.
		Assert.All(intro.assetChgPu_LblPDAsset, label => Assert.Equal("0", label.text));

		// Event 4 adds gold and turns on only the third of the four clear marks.
		PDataBase.ClearAssetEvent(4);
		intro.AssetChgPu_UpdateUI();

		string gold = PDataBase.asset[0].ValueToString;
		Assert.NotEqual("0", gold);
		Assert.All(intro.assetChgPu_LblPDAsset, label => Assert.Equal(gold, label.text));
		Assert.Equal(new[] { false, false, true, false }, intro.assetChgPu_GoClear.Select(go => go.activeSelf));
	}

	[Fact]
	public void TappingAnItemWalksTheCharacterThereAndCollectsIt()
	{
		StartGame();
		// Tab 0 is given time to spawn up to the item cap before a tap.
		Assert.True(Host.RunUntil(() => ui.main_tabs[0].transform.childCount == Constants.ItemMaxCnt, 5f));
		int bp = XMLTableManager.Instance.itemTable[0].BP;
		GameObject item = Item(0);

		ui.SendMessage("OnClick", item);
		Assert.True(Host.RunUntil(() => Character.state == UI_Char.State.Move, 1f));
		// A global button pressed while the character walks is ignored, so the panel stays on
		// main.
		Scenes.Click(ui, "upgrade");
		Assert.Equal(UI_Ingame.Panel.main, ui.curPanel);

		// The item object is destroyed when the character arrives. Tab 0 items give 10 BP each
		// against a bar of 30, so the label reads "BP : 10/30" and the bar is about 0.333.
		Assert.True(Host.RunUntil(() => item == null, 3f));
		Assert.Equal(bp, PData.itemData[0].Exp);
		Assert.Equal("BP : " + bp + "/30", ui.main_LblItemExp.text);
		Assert.Equal(bp / 30f, ui.main_bar.value, 3);
		Assert.True(Host.RunUntil(() => Character.state != UI_Char.State.Move, 3f));
		// After the walk ends, the same button opens its panel.
		Scenes.Click(ui, "upgrade");
		Assert.Equal(UI_Ingame.Panel.upgradePu, ui.curPanel);
		AssertNoErrors();
	}

	[Fact]
	public void DraggingOverItemsCollectsEachInTurn()
	{
		StartGame();
		Assert.True(Host.RunUntil(() => ui.main_tabs[0].transform.childCount == Constants.ItemMaxCnt, 5f));

		ui.SendMessage("OnDragOver", Item(0, 0));
		ui.SendMessage("OnDragOver", Item(0, 1));
		// A drag over the tab object itself is not an item and collects nothing, so the bar ends
		// at 2 × 10 = 20.
		ui.SendMessage("OnDragOver", ui.main_tabs[0]);

		Assert.True(Host.RunUntil(() => PData.itemData[0].Exp == 20 && Character.state != UI_Char.State.Move, 5f));
		Assert.Equal(Constants.ItemMaxCnt - 2, ui.main_tabs[0].transform.childCount);
		Assert.Equal(Constants.ItemMaxCnt - 2, PData.itemData[0].Count);
	}

	[Fact]
	public void TabsSwitchTheItemsShownAndTheRewardTabIsLockedBelowLevelFive()
	{
		StartGame();
		Scenes.Click(ui, "tab1");
		Assert.Equal(1, ui.curTab);
		Assert.Equal(new[] { false, true, false, false }, ui.main_tabs.Select(tab => tab.activeSelf));
		// The HUD label changes with the selected tab.
		Assert.Equal(Localization.Get("text8"), ui.lblHUD[2].text);
		// Waits until tab 1 has spawned items and every shown item belongs to tab 1.
		Assert.True(Host.RunUntil(() => ui.main_tabs[1].GetComponentsInChildren<UI_Item>().All(item => item.idx == 1) && ui.main_tabs[1].transform.childCount > 0, 2f));

		// Below level 5 the reward tab refuses: the current tab stays 1, a notice pops up and that
		// toggle is disabled.
		Scenes.Click(ui, "tab3");
		Assert.Equal(1, ui.curTab);
		Assert.Equal(Localization.Get("text60"), PopupText);
		Assert.False(GameObject.Find("tab3").GetComponent<UIToggle>().enabled);

		// No tab switch while the character walks to an item; the toggles go off until the next tap.
		Scenes.Click(ui, "tab0");
		Assert.True(Host.RunUntil(() => ui.main_tabs[0].transform.childCount > 0, 2f));
		ui.SendMessage("OnClick", Item(0));
		Assert.True(Host.RunUntil(() => Character.state == UI_Char.State.Move, 1f));
		Scenes.Click(ui, "tab2");
		// The tab stays 0 because the character is still walking.
		Assert.Equal(0, ui.curTab);
		Assert.All(ui.main_tabBtnGrid.GetComponentsInChildren<UIToggle>(), toggle => Assert.False(toggle.enabled));

		Assert.True(Host.RunUntil(() => Character.state != UI_Char.State.Move, 3f));
		Scenes.Click(ui, "tab2");
		Assert.Equal(2, ui.curTab);
		// Once the walk ends, a tab press works again and the toggles are enabled.
		Assert.All(ui.main_tabBtnGrid.GetComponentsInChildren<UIToggle>(), toggle => Assert.True(toggle.enabled));
	}

	[Theory]
	[InlineData("upgrade", UI_Ingame.Panel.upgradePu)]
	[InlineData("room", UI_Ingame.Panel.room)]
	[InlineData("history", UI_Ingame.Panel.history)]
	[InlineData("pdAsset", UI_Ingame.Panel.assetChgPu)]
	public void GlobalButtonsWaitWhileTheCharacterWalks(string button, UI_Ingame.Panel panel)
	{
		StartGame();
		Assert.True(Host.RunUntil(() => ui.main_tabs[0].transform.childCount > 0, 2f));
		ui.SendMessage("OnClick", Item(0));
		Assert.True(Host.RunUntil(() => Character.state == UI_Char.State.Move, 1f));
		Scenes.Click(ui, button);
		// The panel did not open during the walk.
		Assert.False(PanelOpen(panel));

		Assert.True(Host.RunUntil(() => Character.state != UI_Char.State.Move, 3f));
		Scenes.Click(ui, button);
		Assert.Equal(panel, ui.curPanel);
		Assert.True(PanelOpen(panel));
		AssertNoErrors();
	}

	[Fact]
	public void FullBarOpensTheCardPopupAndThreeCardsMakeReady()
	{
		StartGame(() =>
		{
			// A bar of 20 plus one tab-0 item reaches 30, which fills the bar. Tabs 1 and 2
			// already hold a card, so choosing tab 0's card completes all three.
			PData.itemData[0].Exp = 20;
			PData.itemData[0].Count = 3;
			PData.cardData[1].idx = 0;
			PData.cardData[2].idx = 0;
		});
		Assert.True(Host.RunUntil(() => ui.main_tabs[0].transform.childCount == 3, 2f));
		Assert.False(ui.main_GoReady.activeSelf);

		// The first item fills the bar; the two after it are collected under the open card popup.
		for (int i = 0; i < 3; i++)
			ui.SendMessage("OnClick", Item(0, i));
		Assert.True(Host.RunUntil(() => PData.itemData[0].Count == 0 && Character.state != UI_Char.State.Move, 5f));
		Assert.Equal(UI_Ingame.Panel.cardPu, ui.curPanel);
		var cards = ui.cardPu_Grid.GetChildList();
		// The card popup shows only the middle card of three. Its name is the first name in the
		// level-0 row of the hair card table.
		Assert.Equal(new[] { false, true, false }, cards.Select(card => card.gameObject.activeSelf));
		Assert.Equal(XMLTableManager.Instance.hairCardTable[0].Name[0], cards[1].GetComponent<UI_Card>().lblName.text);

		// OK with no card selected only shows a notice; the card popup stays open.
		Scenes.Click(ui, "ok");
		Assert.Equal(Localization.Get("text56"), PopupText);
		Assert.Equal(UI_Ingame.Panel.cardPu, ui.curPanel);
		Scenes.Click(UIFramework.Instance, "PRINOTO_PopupOk");

		Scenes.Click(ui, "card1");
		Assert.True(cards[1].GetComponent<UI_Card>().goCardSel.activeSelf);
		Scenes.Click(ui, "ok");

		Assert.Equal(UI_Ingame.Panel.main, ui.curPanel);
		Assert.Equal(0, PData.cardData[0].idx);
		// With every tab holding a card, the ready marker is shown and can be clicked, and it uses
		// the second ready texture.
		Assert.True(ui.main_GoReady.activeSelf);
		Assert.True(ui.main_GoReady.GetComponent<Collider>().enabled);
		Assert.Equal(Localization.Get("text16"), ui.main_LblReady.text);
		Assert.Same(ui.main_TxReadyRes[1], ui.main_TxReady.mainTexture);
		Assert.False(PanelOpen(UI_Ingame.Panel.cardPu));
		Scenes.Click(ui, "upgrade");
		Assert.Equal(UI_Ingame.Panel.upgradePu, ui.curPanel);
		AssertNoErrors();
	}

	[Fact]
	public void OneCardOfThreeShowsReadyWithoutTheButton()
	{
		// A bar already at 30 opens the card popup as soon as the in-game scene starts.
		StartGame(() => PData.itemData[0].Exp = 30);
		Assert.Equal(UI_Ingame.Panel.cardPu, ui.curPanel);
		Scenes.Click(ui, "card1");
		Scenes.Click(ui, "checkRoom");

		Assert.Equal(UI_Ingame.Panel.room, ui.curPanel);
		Assert.True(ui.main_GoReady.activeSelf);
		// Only one tab has a card, so the ready marker is shown without a working collider and the
		// room's style-up button is hidden.
		Assert.False(ui.main_GoReady.GetComponent<Collider>().enabled);
		Assert.Equal(Localization.Get("text35"), ui.main_LblReady.text);
		Assert.False(ui.room_GoBtn.activeSelf);
	}

	[Fact]
	public void StyleUpInTheRoomLevelsUpAndLeadsToTheMidDialog()
	{
		StartGame(() =>
		{
			PData.Lv = 1;
			for (int tab = 0; tab < 3; tab++)
			{
				// At level 1 a bar of 50 counts as full, and each tab's card index equals the tab
				// number.
				PData.itemData[tab].Exp = 50;
				PData.cardData[tab].idx = tab;
			}
		});
		Scenes.Click(ui, "room");
		Assert.Equal(UI_Ingame.Panel.room, ui.curPanel);
		Assert.True(ui.room_GoBtn.activeSelf);
		for (int tab = 0; tab < 3; tab++)
			Assert.Single(ui.room_GoCardParent[tab].GetComponentsInChildren<UI_Card>());
		// Card tables are read at the current level's row and by card index: level 1 with face
		// card 1 gives faceCardTable[1].Name[1].
		Assert.Equal(XMLTableManager.Instance.faceCardTable[1].Name[1], ui.room_GoCardParent[1].GetComponentInChildren<UI_Card>().lblName.text);

		Scenes.Click(ui, "styleUp");
		Assert.True(Host.RunUntil(() => ui.curPanel == UI_Ingame.Panel.lvupPu, 3f));
		Host.Frame();

		Assert.Equal(2, PData.Lv);
		// The new look comes from row 0 of each look table, with the column picked by the card:
		// hair card 0, face card 1 and style card 2.
		Assert.Equal(XMLTableManager.Instance.hairTable[0].ImgFileNameF[0][0], PData.charSetData.hair[0]);
		Assert.Equal(XMLTableManager.Instance.faceTable[0].ImgFileName[0][1], PData.charSetData.face[0]);
		Assert.Equal(XMLTableManager.Instance.styleTable[0].ImgFileName[0][2], PData.charSetData.style[2]);
		Assert.All(PData.cardData, card => Assert.Equal(-1, card.idx));
		Assert.All(ui.room_GoCardParent, parent => Assert.Equal(0, parent.transform.childCount));
		Assert.Contains(XMLTableManager.Instance.lvTable[2].title, ui.lvupPu_LblInfo[0].text);
		Assert.True(PanelOpen(UI_Ingame.Panel.lvupPu));

		// Closing the level-up popup moves on to the dialog panel. The dialog shows the first line
		// of the first mid-game dialog table.
		Scenes.Click(UIManager.Instance, "close");
		Assert.Equal(UI_Ingame.Panel.dialog, ui.curPanel);
		string firstLine = XMLTableManager.Load<XMLTable.DialogTable>("MidDialog1")[0].line;
		Assert.True(Host.RunUntil(() => PanelOpen(UI_Ingame.Panel.dialog) && ui.dialog_LblLine.text == firstLine, 5f));
		AssertNoErrors();
	}

	[Theory]
	[InlineData(0)]
	[InlineData(3)]
	[InlineData(4)]
	public void UpgradeAsksForGoldThenPaysRaisesTheLevelAndSaves(int index)
	{
		StartGame();
		// The price is that of the next row. Items use row 1 of the item table; regen and apple
		// upgrades parse the second column of their tables' row 1.
		int price = index < 3 ? XMLTableManager.Instance.itemTable[1].Price
			: int.Parse((index == 3 ? Constants.itemRegenTable : Constants.appleTable)[1][1]);
		Func<int> level = () => index < 3 ? PData.itemData[index].Lv : index == 3 ? PData.ItemRegenLv : PData.AppleLv;
		Scenes.Click(ui, "upgrade");
		Assert.Equal(price.ToString("n0"), ui.upgradePu_LblPrice[index].text);

		// With 0 gold the first press only shows the not-enough-gold notice.
		Scenes.Click(ui, "upgrade" + index);
		Assert.Equal(string.Format(Localization.Get("text71"), Constants.AssetKorString[0]), PopupText);
		Assert.Equal(0, level());

		// Gold is set to 5 above the price, so paying leaves exactly 5.
		PDataBase.asset[0].Value = price + 5;
		Scenes.Click(ui, "upgrade" + index);
		Assert.Equal(Localization.Get(index < 3 ? "text68" : index == 3 ? "text69" : "text70"), PopupText);
		Scenes.Click(UIFramework.Instance, "PRINOTO_PopupOk");

		Assert.Equal(1, level());
		Assert.Equal(5, PDataBase.asset[0].Value);
		Assert.Equal("5", ui.lblHUD[3].text);
		Assert.Equal(1, ui.upgradeCount);
		AssertNoErrors();

		// The reboot skips NewProcess, so static values are not cleared before the boot loads the
		// save.
		Host.Reset();
		Scenes.LoadOnRequest();
		Boot();
		Assert.Equal(1, level());
		Assert.Equal(5, PDataBase.asset[0].Value);
	}

	[Fact]
	public void UpgradeButtonsStopAtTheLastRow()
	{
		StartGame(() =>
		{
			// Regen and apple are set to their last row; their buttons are disabled and their
			// price text is blank.
			PData.ItemRegenLv = Constants.itemRegenTable.Length - 1;
			PData.AppleLv = Constants.appleTable.Length - 1;
			PDataBase.asset[0].Value = 100000;
		});
		Scenes.Click(ui, "upgrade");
		Assert.False(ui.upgradePu_GoBtn[3].GetComponent<UIButton>().isEnabled);
		Assert.False(ui.upgradePu_GoBtn[4].GetComponent<UIButton>().isEnabled);
		Assert.Equal("", ui.upgradePu_LblPrice[3].text);

		for (int row = 1; row < XMLTableManager.Instance.itemTable.Length; row++)
		{
			Assert.True(ui.upgradePu_GoBtn[0].GetComponent<Collider>().enabled);
			Scenes.Click(ui, "upgrade0");
			Scenes.Click(UIFramework.Instance, "PRINOTO_PopupOk");
			Scenes.Click(ui, "ok");
			Assert.Equal(row, PData.itemData[0].Lv);
		}
		Assert.False(ui.upgradePu_GoBtn[0].GetComponent<Collider>().enabled);
		Assert.Equal("", ui.upgradePu_LblPrice[0].text);
		Assert.Equal("iteam_hair4", ui.upgradePu_SpLvup.spriteName);
	}

	[Fact]
	public void AppleCountsDownIsBoughtForGoldAndUsedOnTheCurrentTab()
	{
		StartGame(() =>
		{
			PData.Lv = 1;
			PData.appleTimer = 5;
			PDataBase.asset[0].Value = Constants.ApplePrice;
		});
		Assert.True(ui.main_GoApple.activeSelf);
		// Just over one second of simulated time lowers the timer by one, from 5 to 4. The apple
		// icon's fill follows the timer's share of the full regen time.
		Host.Advance(1.05f);
		Assert.Equal(4, PData.appleTimer);
		Assert.Equal(4f / Constants.AppleRegenTimeSec, ui.main_SpApple.fillAmount, 4);

		Scenes.Click(ui, "apple");
		Assert.Equal(UI_Ingame.Panel.applePu, ui.curPanel);
		Assert.True(ui.applePu_GoType[1].activeSelf);
		Assert.Equal("00:00:04", ui.applePu_LblTimerPu[0].text);

		// Buying spends the full apple price, which sets gold from ApplePrice to 0. It also clears
		// the timer and switches the popup from its waiting view to its start view.
		Scenes.Click(ui, "buyApple");
		Assert.Equal(0, PDataBase.asset[0].Value);
		Assert.Equal(0, PData.appleTimer);
		Assert.Equal(UI_Ingame.Panel.applePu, ui.curPanel);
		Assert.True(ui.applePu_GoType[0].activeSelf);
		Assert.False(ui.applePu_GoType[1].activeSelf);

		Scenes.Click(ui, "call");
		Assert.True(ui.applePu_GoType[2].activeSelf);
		// The seed is set right before the result so that the random draw inside the result takes
		// the success branch.
		UnityEngine.Random.InitState(SuccessSeed);
		ui.ApplePu_Result();

		Assert.True(ui.applePu_GoTypeResult[0].activeSelf);
		// Success adds 30 BP to the current tab and restarts the timer at the full regen time.
		Assert.Equal(30, PData.itemData[0].Exp);
		Assert.Equal("BP +30", ui.applePu_LblResultPu.text);
		Assert.Equal(Constants.AppleRegenTimeSec, PData.appleTimer);
		Scenes.Click(UIManager.Instance, "close");
		Assert.Equal(UI_Ingame.Panel.main, ui.curPanel);
		AssertNoErrors();
	}

	// UnityEngine.Random.Range(0, 100) after InitState with these seeds: below and above 40.
	const int SuccessSeed = 1, FailureSeed = 2;

	[Fact]
	public void AppleFailureGivesTheSmallRewardAndCancelResetsTheTimer()
	{
		StartGame(() =>
		{
			PData.Lv = 1;
			PData.appleTimer = 0;
		});
		// The reward goes to the current tab, so tab 2 is selected first.
		Scenes.Click(ui, "tab2");
		Scenes.Click(ui, "apple");
		Assert.True(ui.applePu_GoType[0].activeSelf);
		// The start view shows the chance as "40%".
		Assert.Equal("40%", ui.applePu_LblStartPu[0].text);
		Scenes.Click(ui, "call");
		UnityEngine.Random.InitState(FailureSeed);
		ui.ApplePu_Result();

		Assert.True(ui.applePu_GoTypeResult[1].activeSelf);
		// A failure adds only 10 BP to tab 2 and shows the popup character with the "fail" hair
		// sprite.
		Assert.Equal(10, PData.itemData[2].Exp);
		Assert.Equal("fail", ui.applePu_GoTypeChar[0].GetComponent<UI_Char>().hair[0].spriteName);
		Scenes.Click(UIManager.Instance, "close");

		// The timer is cleared again so the apple can be opened for a second time.
		PData.appleTimer = 0;
		Scenes.Click(ui, "apple");
		Scenes.Click(ui, "cancel");
		Assert.Equal(Localization.Get("text55"), PopupText);
		Scenes.Click(UIFramework.Instance, "PRINOTO_PopupOk");
		Assert.Equal(UI_Ingame.Panel.main, ui.curPanel);
		// Cancelling after the confirmation puts the full regen time back and turns off the
		// apple's animation on the main panel.
		Assert.Equal(Constants.AppleRegenTimeSec, PData.appleTimer);
		Assert.False(ui.main_GoAppleAni.activeSelf);
		AssertNoErrors();
	}
}
