/*
 * Holds game-wide tuning values, lookup tables and the enums that index them. Most numbers are
 * kept as strings and turned into ints by a property that parses them on every read. Localized
 * strings are fetched through Localization.Get once, when the static fields are initialized.
 * ItemMaxCnt and GetLvTitleInfo also read PData, so their results follow the player's current
 * level and item experience.
 */
using UnityEngine;

public class Constants {

	public const string		fwLog					= "[ PrinoTo F/W Log ] ";

	/**************************************************

	 * 공용 상수

	 **************************************************/
	public static string		productName				= Localization.Get("text17");
	/// <summary>
	/// Indexed by (int)AssetInfo.Type: 0 for gold, 1 for cash, as CheckAsset does when naming the
	/// missing currency.
	/// </summary>
	public static string[]		AssetKorString			= {Localization.Get("text18"),Localization.Get("text19")};
	public static string[]		IABAsset				= {"12000","32500","75000"};
	private static string[]		eventReward				= {"50","80"};
	/// <summary>
	/// A new array is built and parsed on each read, so callers may change the result without
	/// touching eventReward, e.g. {50, 80}.
	/// </summary>
	public static int[]			EventReward {
		get {
			int[] values = new int[eventReward.Length];

			for (int i = 0; i < eventReward.Length; i++) {
				values [i] = int.Parse (eventReward [i]);
			}

			return values;
		}
	}
	private const string		reviewReward			= "100";
	public static int			ReviewReward {
		get { return int.Parse (reviewReward); }
	}
	private const string		kkoShareReward_Char		= "30";
	public static int			KkoShareReward_Char {
		get { return int.Parse (kkoShareReward_Char); }
	}
	private const string		kkoShareReward_Ending	= "50";
	public static int			KkoShareReward_Ending {
		get { return int.Parse (kkoShareReward_Ending); }
	}
	private const string		itemRewardGold			= "1";
	public static int			ItemRewardGold {
		// The stored value is multiplied, so "1" yields 5000.
		get { return int.Parse (itemRewardGold) * 5000; }
	}
	private const string		applePrice				= "150";
	public static int			ApplePrice {
		get { return int.Parse (applePrice); }
	}
	private const string		appleRegenTimeSec		= "360";
	/// <summary>
	/// PData.ResetAppleTimer refills appleTimer with this many seconds.
	/// </summary>
	public static int			AppleRegenTimeSec {
		get { return int.Parse (appleRegenTimeSec); }
	}
	private const string		openLv6Price			= "1000";
	public static int			OpenLv6Price {
		get { return int.Parse (openLv6Price); }
	}
	private const string		endingPrice				= "600";
	public static int			EndingPrice {
		get { return int.Parse (endingPrice); }
	}
	private const string		endingCount				= "27";
	public static int			EndingCount {
		get { return int.Parse (endingCount); }
	}
	private static string[]		itemMaxCnt				= {"15","10"};
	/// <summary>
	/// Picks the first entry while PData.Lv is 0 or below (15), and the second for any higher level
	/// (10).
	/// </summary>
	public static int			ItemMaxCnt {
		get {
			if (PData.Lv <= 0) {
				return int.Parse (itemMaxCnt [0]);
			} else {
				return int.Parse (itemMaxCnt [1]);
			}
		}
	}
	private const string		dailyReward				= "30";
	public static int			DailyReward {
		get { return int.Parse (dailyReward); }
	}
	public static string		playStoreURL			= "http://play.google.com/store/apps/details?id=com.dalrovan.realgirlfriend2";

	public static string[]		kasMent					= {Localization.Get("text20"),Localization.Get("text21")};
	public static string		kasURL					= "http://new.becomead.com/becomead/Story.php?BoardKey=YOUR_BOARD_KEY";

	public static string		mainBGM					= "playbgm_main_endingalbum";

	public static int			feverCnt				= 100;

	public static int			ADCnt					= 170;

	public static string[][]	itemName = {
		new string[]{ Localization.Get("text7"),	"hair"	},
		new string[]{ Localization.Get("text8"),	"face"	},
		new string[]{ Localization.Get("text9"),	"fasion"},
		new string[]{ Localization.Get("text10"),	""		}
	};

	public static string[][]	lvTitleInfo				= {
		new string[]{ Localization.Get("text22"), Localization.Get("text25") },
		new string[]{ Localization.Get("text23"), Localization.Get("text26") },
		new string[]{ Localization.Get("text24"), Localization.Get("text27") }
	};

	/// <summary>
	/// Experience thresholds for the Tab.비책 item: below 700 is tier 0, 700–1999 is tier 1, and 2000
	/// or more is tier 2. GetLvTitleInfo and PData.SetCharSetData both use them.
	/// </summary>
	public static int[]			lvTitleExp				= { 700, 2000 };

	/// <summary>
	/// PData.Upgrade(3) reads column 1 of row ItemRegenLv + 1 as the gold cost, so level 0 costs
	/// 500 to upgrade. The seven rows give levels 0–6.
	/// </summary>
	public static string[][]	itemRegenTable = {
		new string[] { "15000", 	"0" 	},
		new string[] { "13000", 	"500" 	},
		new string[] { "11000", 	"900" 	},
		new string[] { "9000", 	"1400" 	},
		new string[] { "7000", 	"2000" 	},
		new string[] { "5000", 	"2700" 	},
		new string[] { "3000", 	"3500" 	}
	};

	/// <summary>
	/// PData.Upgrade(4) reads the same way, using AppleLv. For example, AppleLv 2 costs 1400.
	/// </summary>
	public static string[][]	appleTable = {
		new string[] { "40",	"0"},
		new string[] { "50",	"500"},
		new string[] { "60",	"900"},
		new string[] { "70",	"1400"},
		new string[] { "80",	"2000"},
		new string[] { "90",	"2700"},
	};

	public static string[] GetLvTitleInfo () {
		Debug.Log (PData.itemData [(int)Tab.비책].Exp);

		// The higher threshold is tested first, so 2500 experience picks row 2, not row 1.
		// Experience of 1000 picks row 1, and 300 keeps row 0.
		string[] titleInfo = lvTitleInfo [0];

		if (PData.itemData [(int)Tab.비책].Exp >= lvTitleExp [1]) {
			titleInfo = lvTitleInfo [2];
		} else if (PData.itemData [(int)Tab.비책].Exp >= lvTitleExp [0]) {
			titleInfo = lvTitleInfo [1];
		}

		return titleInfo;
	}

	public static string GetItemTypeName (int idx) {
		string[] typeNames = { "hair", "face", "fashion", "time", "apple" };

		// Valid indexes are 0–4. Any other index throws IndexOutOfRangeException.
		return typeNames [idx];
	}

	public enum AssetEvent {
		rec_kkoTalk, rec_kkoStory, rec_facebook, rec_twitter, sub_kkoStory, sub_facebook
	}

	public enum AdjustCodeTableType {
		lv, inapp, hair, face, fashion, itemRegen, apple, buyApple, openLv6, buyEnding
	}

	public enum CharType {
		parts, one
	}

	public enum DialogType {
		prolog, mid, ending
	}

	/// <summary>
	/// AssetInfo.CheckAsset returns one of these values; only S_OK means the balance covered the
	/// cost.
	/// </summary>
	public enum ErrorCode {
		S_OK, E_NoGold, E_NoCash
	}

	/// <summary>
	/// PData stores the ordinal in charSetData.finalType, and GetEndingIdx adds 25 to it.
	/// Declaration order therefore fixes the ending numbers: 25, 26 and 27, with none meaning no
	/// final type.
	/// </summary>
	public enum FinalType {
		화떡녀, 존예보스, 성괴녀, none
	}

	public enum Language {
		Korean, Japanese, ChineseTraditional
	}

	public enum ShareFB {
		변태과정, 레벨업, 엔딩
	}

	public static string[][] tutorialTable = {
		new string[]{ "intro", 		"-1", 	""},
		new string[]{ "upgrade",	"0", 	Localization.Get("text28")},
		new string[]{ "apple", 		"1", 	Localization.Get("text29")},
		new string[]{ "room", 		"1", 	Localization.Get("text30")},
		new string[]{ "history", 	"0", 	Localization.Get("text31")}
	};

	public enum Tutorial {
		main, upgrade, apple, room, history
	}

	public enum StartType {
		시작하기, 미녀갤러리, 엔딩도감
	}

	/// <summary>
	/// The ordinals index PData.itemData, which Init fills with four entries, so 비책 is entry 3.
	/// </summary>
	public enum Tab {
		헤어, 얼굴, 패션, 비책
	}

	public enum DialogAniType {
		none, FI, FO, bang, aura
	}

	public enum DialogDirType {
		none, left, right
	}
}
