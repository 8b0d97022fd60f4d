using System;

using FenbeNia;

// The player's saved game objects. StorageManager keeps them with BinaryFormatter, so every class
// here is [Serializable] and keeps its state in fields (auto-properties included).
namespace GameData {

	/// <summary>
	/// One tab's items: tabs 0 to 2 fill towards the level's ReqBP, tab 3 is the bonus tab with no
	/// target. Lv is the item's upgrade level, a row of the item table.
	/// </summary>
	[Serializable]
	public class ItemData {
		private int idx;

		public int Exp { get; set; }
		public int Count { get; set; }
		public int Lv { get; private set; }

		public ItemData (int idx) {
			this.idx = idx;
		}

		/// <summary>
		/// Adds one item while the tab holds fewer than Constants.ItemMaxCnt, so a loop of calls
		/// stops at the cap.
		/// </summary>
		public bool Create () {
			if (Count >= Constants.ItemMaxCnt) {
				return false;
			}

			Count++;
			return true;
		}

		/// <summary>
		/// True once Exp reaches the current level's ReqBP. Tab 3 has no target (it has no card
		/// either), so it is never full. Levels past the table use its last row.
		/// </summary>
		public bool IsMaxExp () {
			if (idx == (int)Constants.Tab.비책) {
				return false;
			}

			XMLTable.LvTable[] lvTable = PrinoToSingletonGameObject<XMLTableManager>.Instance.lvTable;

			return Exp >= lvTable [Math.Min (PData.Lv, lvTable.Length - 1)].ReqBP;
		}

		/// <summary>
		/// Pays the next item table row's gold price, raises Lv and saves, as PData.Upgrade does for
		/// the regen and apple levels. The caller has already checked the funds.
		/// </summary>
		public void Upgrade () {
			AssetInfo ai = new AssetInfo (AssetInfo.Type.gold, PrinoToSingletonGameObject<XMLTableManager>.Instance.itemTable [Lv + 1].Price);

			AssetInfo.CheckAsset (ai, true);
			Lv++;

			PrinoToSingletonGameObject<StorageManager>.Instance.Save (StorageManager.SaveData.All);
		}
	}

	/// <summary>
	/// The card chosen on one tab (0 hair, 1 face, 2 fashion) at the current level: 0 to 2, or -1
	/// for none yet.
	/// </summary>
	[Serializable]
	public class CardData {
		private int type;

		public int idx { get; set; }

		public CardData (int type) {
			this.type = type;
			Init ();
		}

		public void Init () {
			idx = -1;
		}
	}

	/// <summary>
	/// The sprite names of one look. finalType stays 3 (FinalType.none) until level 6 sets 0 to 2,
	/// so a run ended at level 5 finds its ending through the ending table.
	/// </summary>
	[Serializable]
	public class CharSetData {
		public string[] hair = new string[3];
		public string[] face = new string[3];
		public string[] style = new string[4];
		public int finalType = (int)Constants.FinalType.none;
	}

	/// <summary>
	/// One beauty line's looks: slot i holds the look reached at level i + 2 (level 6 in slot 4).
	/// </summary>
	[Serializable]
	public class GalleryData {
		public int beautyLine;
		public CharSetData[] charSetData = new CharSetData[5];

		public GalleryData (int beautyLine) {
			this.beautyLine = beautyLine;

			for (int i = 0; i < charSetData.Length; i++) {
				charSetData [i] = new CharSetData ();
			}
		}

		/// <summary>
		/// Stores a copy, because PData keeps changing its own set on later levels.
		/// </summary>
		public void SetCurCharSetData (int idx) {
			CharSetData cur = PData.charSetData;
			CharSetData copy = new CharSetData ();

			copy.hair = (string[])cur.hair.Clone ();
			copy.face = (string[])cur.face.Clone ();
			copy.style = (string[])cur.style.Clone ();
			copy.finalType = cur.finalType;

			charSetData [idx] = copy;
		}
	}

	/// <summary>
	/// An unlocked ending, stored at its number minus 1. Endings 1 to 24 take their title from their
	/// ending table row, the level-6 finals 25 to 27 from the final type's title.
	/// </summary>
	[Serializable]
	public class EndingData {
		public int idx;
		public bool isBought;
		public string EndingTitle;
		public CharSetData charSetData;

		/// <summary>
		/// An ending reached in play, with the look it was reached with.
		/// </summary>
		public EndingData (int idx, CharSetData charSetData) {
			this.idx = idx;
			this.charSetData = charSetData;
			EndingTitle = GetTitle (idx);
		}

		/// <summary>
		/// An ending bought in the album. Its look is built from the table row's conditions.
		/// </summary>
		public EndingData (int idx, bool isBought) {
			this.idx = idx;
			this.isBought = isBought;
			EndingTitle = GetTitle (idx);
			charSetData = new CharSetData ();

			XMLTable.EndingTable row = GetRow (idx);

			if (row != null) {
				charSetData.hair [0] = row.condHair0;
				charSetData.hair [1] = row.condHair1;
				charSetData.face [2] = row.condFace;
				charSetData.style [2] = row.condStyle;
			}
		}

		private static XMLTable.EndingTable GetRow (int idx) {
			XMLTableManager manager = PrinoToSingletonGameObject<XMLTableManager>.Instance;

			if (manager == null || manager.endingTable == null) {
				return null;
			}

			return Array.Find (manager.endingTable, (et) => et.endingIdx == idx + 1);
		}

		private static string GetTitle (int idx) {
			if (idx >= 24) {
				return Constants.lvTitleInfo [idx - 24][0];
			}

			XMLTable.EndingTable row = GetRow (idx);

			return row != null ? row.title : string.Empty;
		}
	}
}
