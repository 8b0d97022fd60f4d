using FenbeNia;

// Rows of the XML tables that XMLTableManager reads with XmlSerializer from
// Resources/localization/<language>/xml/<class name>.xml (root <ArrayOf<class name>>). Every class
// stays public with a parameterless constructor and public fields, and arrays stay jagged.
namespace XMLTable {

	/// <summary>
	/// One dialog line. "0" keeps the scene or music and clears the name; Char "1" is the main
	/// character; Dir 1 is left, 2 right; ani is a Constants.DialogAniType.
	/// </summary>
	public class DialogTable {
		public string scene;
		public int ani;
		public string name;
		public string line;
		public string[] Char;
		public int[] Dir;
		public string bgm;
		public string sfx;
	}

	/// <summary>
	/// Row = item upgrade level. Name and Desc are indexed by item type 0 to 2; Price is the gold
	/// cost of reaching this row and BP what one collected item gives at it.
	/// </summary>
	public class ItemTable {
		public string[] Name;
		public string[] Desc;
		public string descPu;
		public int Price;
		public int BP;
	}

	/// <summary>
	/// Row = level - 2 (levels 2 to 5); names indexed [earlier card][current card].
	/// </summary>
	public class HairTable {
		public string[][] ImgFileNameF;
		public string[][] ImgFileNameB;
	}

	public class FaceTable {
		public string[][] ImgFileName;
	}

	public class StyleTable {
		public string[][] ImgFileName;
	}

	/// <summary>
	/// Card tables: row = level (0 to 4), Name and ImgFileName indexed by card 0 to 2.
	/// </summary>
	public class CardTable {
		public string[] Name;
		public string[] ImgFileName;
	}

	public class HairCardTable : CardTable {
	}

	public class FaceCardTable : CardTable {
	}

	public class StyleCardTable : CardTable {
	}

	/// <summary>
	/// Row = level 0 to 5. The apple BP values are numbers kept as strings; ment may hold literal
	/// "\n" line breaks.
	/// </summary>
	public class LvTable {
		public string title;
		public string titleDesc;
		public string appleBPtrue;
		public string appleBPfalse;
		public int ReqBP;
		public string ment;
	}

	/// <summary>
	/// One row per look a run can end level 5 with, matched on all four conditions. endingIdx is
	/// the 1-based ending number (1 to 24; 25 to 27 are the level-6 finals).
	/// </summary>
	public class EndingTable {
		public int endingIdx;
		public string title;
		public string condFace;
		public string condHair0;
		public string condHair1;
		public string condStyle;
	}

	/// <summary>
	/// One analytics event token per type and index (a level, an upgrade level or a product).
	/// </summary>
	public class AdjustCodeTable {
		public Constants.AdjustCodeTableType type;
		public int idx;
		public string code;

		/// <summary>
		/// The token of the row for type and idx, or an empty string when there is none.
		/// </summary>
		public static string GetValue (Constants.AdjustCodeTableType type, int idx = 0) {
			XMLTableManager manager = PrinoToSingletonGameObject<XMLTableManager>.Instance;

			if (manager != null && manager.adjustCodeTable != null) {
				foreach (AdjustCodeTable row in manager.adjustCodeTable) {
					if (row.type == type && row.idx == idx) {
						return row.code;
					}
				}
			}

			return string.Empty;
		}
	}
}
