/*
 * Drives the player model directly: each test boots the first scene, calls the model's statics the
 * way the game would, and checks values and storage. Restart stands in for ending and relaunching
 * the app. The host's objects and the static state are cleared, while the persistent data folder
 * that GameTest set for the test is kept. The next boot can therefore only find what the save
 * wrote. A test that moves a shipped table file aside puts it back in a finally block, so later
 * tests see the shipped data.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using FenbeNia;
using GameData;
using UnityEngine;
using Xunit;

/// <summary>
/// The player model (PData, PDataBase, GameData) with its save (StorageManager) and tables
/// (XMLTableManager) on the shipped data.
/// </summary>
public class ModelTests : GameTest
{
	static void BootWith(bool encrypted)
	{
		// The encryption flag is set after the scene is built but before RunUntil runs any frame,
		// so the frames of the boot use it.
		MainScene.Build().GetComponentInChildren<StorageManager>().encrpytion = encrypted;
		Assert.True(Host.RunUntil(() => Host.LoadedScenes.Count > 0, 10f));
	}

	/// <summary>Lets the savers finish, ends the app and starts it again on the same data.</summary>
	static void Restart(bool encrypted = false)
	{
		// Order matters: time first, so pending saves complete; then host reset and static reset,
		// so nothing from the old run survives except what was stored.
		Host.Advance(1f);
		Host.Reset();
		NewProcess();
		BootWith(encrypted);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ProgressSurvivesARestart(bool encrypted)
	{
		BootWith(encrypted);
		// Gold ends at 1200, which is 800 below this. That is what these calls paid in total
		// before the restart.
		PDataBase.asset[0].Value4Save = 2000;
		PData.LvUp();
		PData.itemData[0].Upgrade();
		for (int i = 0; i < 3; i++)
			PData.itemData[1].Create();
		PData.Upgrade(3);

		Restart(encrypted);

		Assert.Equal(1200, Gold);
		Assert.Equal(1, PData.Lv);
		Assert.Equal(1, PData.itemData[0].Lv);
		Assert.Equal(3, PData.itemData[1].Count);
		Assert.Equal(1, PData.ItemRegenLv);
		// Encrypted saves are kept under hashed keys only.
		Assert.Equal(!encrypted, PlayerPrefs.HasKey(StorageManager.keyName + 0));
		Assert.Equal(!encrypted, PlayerPrefs.HasKey(StorageManager.keyNameBase + 0));
	}

	[Fact]
	public void ItemsRegeneratedWhileAwayAreAddedUpToTheCap()
	{
		Boot();
		// Starting counts per tab. They are chosen so that one tab lands just under the cap of 15
		// and one starts empty.
		int[] before = { 2, 9, 14, 0 };
		for (int tab = 0; tab < before.Length; tab++)
			for (int i = 0; i < before[tab]; i++)
				PData.itemData[tab].Create();
		// Upgrade is called for the save the game makes on its own, so the created counts are
		// stored before the restart.
		PData.Upgrade(0);
		// One item per 15 s at regen level 0: 61 s away gives 4 per tab.
		PlayerPrefs.SetString("itemRegenTime", DateTime.Now.AddSeconds(-61).ToString());
		PlayerPrefs.Save();

		Restart();

		// Adding 4 per tab to {2, 9, 14, 0} gives {6, 13, 18, 4}; the third tab is held at the cap
		// of 15.
		Assert.Equal(new[] { 6, 13, 15, 4 }, Array.ConvertAll(PData.itemData, item => item.Count));
	}

	[Fact]
	public void EveryTableLoadsAndAMissingOneWritesItsTemplate()
	{
		string path = "Assets/Resources/localization/English/xml/AdjustCodeTable.xml";
		// The table is moved aside so the boot finds it missing, and only the English copy is
		// touched.
		File.Move(path, path + ".kept");
		try
		{
			Boot();
			XMLTableManager tables = XMLTableManager.Instance;
			// Row counts of the shipped item, look, card, level and ending tables.
			Assert.Equal(new[] { 4, 4, 4, 4, 5, 5, 5, 6, 27 }, new[] {
				tables.itemTable.Length, tables.hairTable.Length, tables.faceTable.Length, tables.styleTable.Length,
				tables.hairCardTable.Length, tables.faceCardTable.Length, tables.styleCardTable.Length,
				tables.lvTable.Length, tables.endingTable.Length });
			// On a missing table the manager's field stays null and a two-row template is written
			// at the same path.
			Assert.Null(tables.adjustCodeTable);
			using (FileStream template = File.OpenRead(path))
			{
				XMLTable.AdjustCodeTable[] rows = (XMLTable.AdjustCodeTable[])new XmlSerializer(typeof(XMLTable.AdjustCodeTable[])).Deserialize(template);
				Assert.Equal(2, rows.Length);
				Assert.Null(rows[0].code);
			}
			// A later load, here the asynchronous one, fills the manager's table from the template.
			tables.LoadAsync(tables.adjustCodeTable, "AdjustCodeTable");
			Assert.True(Host.RunUntil(() => tables.adjustCodeTable != null, 2f));
			Assert.Equal(2, tables.adjustCodeTable.Length);
		}
		finally
		{
			// The copy has to overwrite, because the boot has already created a template file
			// where the original stood.
			File.Copy(path + ".kept", path, true);
			File.Delete(path + ".kept");
		}
	}

	/// <summary>Chooses the cards (hair, face, style), fills the tabs and levels up, as the room does.</summary>
	static void StyleUp(int hair, int face, int style)
	{
		// Each tab gets its card index, a bar set to 130 and one created item; tab 3 is left
		// alone.
		int[] cards = { hair, face, style };
		for (int tab = 0; tab < 3; tab++)
		{
			PData.cardData[tab].idx = cards[tab];
			PData.itemData[tab].Exp = 130;
			PData.itemData[tab].Create();
		}
		PData.LvUp();
	}

	[Fact]
	public void ANewGamePlayedToAnEndingRecordsItAndARestartRestoresIt()
	{
		Boot();
		PDataBase.asset[0].Value4Save = 900;

		// The first level-up, from 0 to 1, sets no hair.
		StyleUp(0, 0, 0);
		Assert.Equal(new string[3], PData.charSetData.hair);
		StyleUp(1, 2, 0);
		Assert.Equal(new[] { "f_h2_01", "a_h2_01", null }, PData.charSetData.hair);
		Assert.Equal(new[] { "d_f2_02", "d_f_basic_1", "d_f_basic_2" }, PData.charSetData.face);
		Assert.Equal(new[] { "e_t_basic0", "e_b_basic0", "e_s2_00", null }, PData.charSetData.style);
		// Rows follow the level-2 hair and style choices; the face row stays 0 until level 4.
		StyleUp(2, 0, 1);
		Assert.Equal(new[] { "f_h3_12", "a_h3_12", null }, PData.charSetData.hair);
		Assert.Equal("d_f3_00", PData.charSetData.face[1]);
		Assert.Equal("e_s3_01", PData.charSetData.style[0]);
		StyleUp(1, 2, 2);
		Assert.Equal(new[] { "f_h3_12_1", "a_h3_12_1", null }, PData.charSetData.hair);
		Assert.Equal("d_f4_02", PData.charSetData.face[2]);
		Assert.Equal("e_s4_02", PData.charSetData.style[1]);
		// The fifth call brings the level to 5. Only at this level does the third hair slot get a
		// value.
		StyleUp(0, 1, 2);
		Assert.Equal(new[] { "f_h3_12_1", "a_h3_12_1", "f_h5_10" }, PData.charSetData.hair);
		Assert.Equal("d_f5_21", PData.charSetData.face[2]);
		Assert.Equal("e_s5_02", PData.charSetData.style[3]);
		Assert.Equal(5, PData.Lv);
		// Below level 6, every level-up empties each tab's items and bar and clears every card
		// choice. The level-6 test shows the opposite for items.
		Assert.All(PData.itemData, item => Assert.Equal(0, item.Exp + item.Count));
		Assert.All(PData.cardData, card => Assert.Equal(-1, card.idx));

		// Level-5 look: level-2 hair and style with the level-4 face.
		Assert.Equal(12, PData.GetEndingIdx());
		// As the ending dialog does.
		PData.SetEndingData();
		// SetEndingData has to run before NewGame, which resets the level and the look. Save(All)
		// then stores both the ending and the new line before the restart.
		PData.NewGame();
		StorageManager.Instance.Save(StorageManager.SaveData.All);
		Assert.Equal(0, PData.Lv);
		Assert.Equal(1, PData.beautyLine);
		Assert.Equal((int)Constants.FinalType.none, PData.charSetData.finalType);
		Assert.Null(PData.charSetData.hair[0]);

		Restart();

		Assert.Equal(900, Gold);
		Assert.Equal(1, PData.beautyLine);
		// Ending index 12 is kept at endingData[11], one below the index. Ending 1 was never
		// reached, so endingData[0] stays null.
		Assert.Equal("Winter Glow", PData.endingData[11].EndingTitle);
		Assert.Equal("d_f5_21", PData.endingData[11].charSetData.face[2]);
		// Gallery entry n holds the look after level n + 2: entry 0 is level 2's style, and entry
		// 3 is level 5's third hair.
		Assert.Equal("e_s2_00", PData.galleryData[0].charSetData[0].style[2]);
		Assert.Equal("f_h5_10", PData.galleryData[0].charSetData[3].hair[2]);
		Assert.Null(PData.endingData[0]);
	}

	[Fact]
	public void TheBackupFileKeepsItsGraphThroughTheGamesSavesAndLoadsIt()
	{
		Boot();
		StorageManager storage = StorageManager.Instance;
		storage.saveBackupFile = true;
		PData.Lv = 2;
		// Every static property of PData, public or not, is read into a table of name and value
		// rows. This table is the graph written to the backup file.
		PropertyInfo[] properties = typeof(PData).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		object[,] graph = new object[properties.Length, 2];
		for (int i = 0; i < properties.Length; i++)
		{
			graph[i, 0] = properties[i].Name;
			graph[i, 1] = properties[i].GetValue(null, null);
		}
		Assert.True(storage.SaveFile(graph));
		PData.Lv = 0;

		// The game's own saves hand no graph.
		PData.Upgrade(0);
		Host.Advance(1f);

		// Lv comes back as 2 from the backup, even though Lv was 0 when the game's own save ran
		// after it.
		Assert.True(storage.Load());
		Assert.Equal(2, PData.Lv);
	}

	[Fact]
	public void ANewGamePastTheHundredthLineGetsItsOwnGallerySlot()
	{
		Boot();
		// NewGame raises the line from 99 to 100. The looks that follow go to gallery slot 100,
		// not to slot 99.
		PData.beautyLine = 99;
		PData.NewGame();
		StyleUp(0, 0, 0);
		StyleUp(1, 2, 0);
		Assert.Equal(100, PData.beautyLine);
		Assert.Equal("e_s2_00", PData.galleryData[100].charSetData[0].style[2]);
		Assert.Null(PData.galleryData[99].charSetData[0].style[2]);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(700, 1)]
	[InlineData(2000, 2)]
	public void LevelSixFinalTypeFollowsTheBonusTabAndGivesItsFixedEnding(int bonusExp, int finalType)
	{
		Boot();
		PData.Lv = 5;
		// The bonus tab's bar picks the final type: 0 gives type 0, 700 gives type 1, and 2000
		// gives type 2.
		PData.itemData[3].Exp = bonusExp;
		PData.itemData[0].Create();

		PData.LvUp(true);

		Assert.Equal(6, PData.Lv);
		Assert.Equal(finalType, PData.charSetData.finalType);
		Assert.Equal(finalType, PData.galleryData[0].charSetData[4].finalType);
		// The final level-up keeps the items.
		Assert.Equal(1, PData.itemData[0].Count);
		// Final type t gives ending 25 + t, which is stored at endingData[24 + t]; type 2, for
		// example, is ending 27 in endingData[26].
		Assert.Equal(25 + finalType, PData.GetEndingIdx());
		PData.SetEndingData();
		Assert.Equal(Constants.lvTitleInfo[finalType][0], PData.endingData[24 + finalType].EndingTitle);
	}

	[Fact]
	public void UpgradesPayTheNextRowAndRaiseTheLevel()
	{
		Boot();
		// The three calls take 1000 together, from 1500 down to 500. The item upgrade that follows
		// costs 300 more.
		PDataBase.asset[0].Value = 1500;

		PData.Upgrade(3);
		PData.Upgrade(4);
		PData.Upgrade(0);
		Assert.Equal(500, Gold);
		Assert.Equal(1, PData.ItemRegenLv);
		Assert.Equal(1, PData.AppleLv);

		PData.itemData[1].Upgrade();
		Assert.Equal(200, Gold);
		Assert.Equal(1, PData.itemData[1].Lv);
	}

	[Fact]
	public void CreateStopsAtTheItemCapOfTheLevel()
	{
		// This runs without a boot, at the level 0 that NewProcess set. Create returns false once
		// the item count reaches the cap.
		ItemData first = new ItemData(0);
		for (int i = 0; i < 20; i++)
			first.Create();
		Assert.Equal(15, first.Count);
		Assert.False(first.Create());

		// PData.Lv is static: with it at 1, the same twenty Create calls stop at 10.
		PData.Lv = 1;
		ItemData later = new ItemData(1);
		for (int i = 0; i < 20; i++)
			later.Create();
		Assert.Equal(10, later.Count);
	}
}
