/*
 * Keeps the player's progress in static members: level and experience, item and card state, the
 * apple timer, and gallery and ending records. The static constructor runs Init, so the arrays
 * exist before any member is used. NewGame resets per-run progress and moves beautyLine to a new
 * gallery slot. LvUp raises the level, records the appearance chosen through cards with
 * SetCharSetData, and saves. GetEndingIdx derives an ending either from the final type or from the
 * recorded appearance matched against the ending table.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;

using FenbeNia;
using XMLTable;

public partial class PData : PDataBase {

	static PData () {
		// The created instance is not kept.
		new PDataBase ();

		Debug.LogWarning (	"[ PrinoTo F/W Log ] " +
							MethodBase.GetCurrentMethod ().Name + " " +
							MethodBase.GetCurrentMethod ().DeclaringType
						);

		Init ();
	}

	private Sample sample;

	/// <summary>
	/// Parses the lv string from PDataBase on every access.
	/// </summary>
	public static int Lv {
		get { return int.Parse (lv); }
		set { lv = value.ToString (); }
	}
	public static int Exp {
		get { return int.Parse (exp); }
		set { exp = value.ToString (); }
	}

	public static int		beautyLine		{ get; set; }
	public static GameData.CharSetData	charSetData		{ get; set; }
	public static bool		isOpenLv5		{ get; set; }
	private static string	appleLv			= "0";
	public static int		AppleLv {
		get { return int.Parse (appleLv); }
		set { appleLv = value.ToString (); }
	}
	private static string	itemRegenLv		= "0";
	public static int		ItemRegenLv {
		get { return int.Parse (itemRegenLv); }
		set { itemRegenLv = value.ToString (); }
	}
	public static GameData.ItemData[]	itemData {
		get; set;
	}
	public static GameData.CardData[]	cardData { get; set; }
	public static int[]		preCardDataIdx	{ get; set; }
	public static int		appleTimer		{ get; set; }
	
	public static GameData.GalleryData[]	galleryData	{ get; set; }
	public static GameData.EndingData[]		endingData	{ get; set; }
	public static System.DateTime			dailyReward	{ get; set; }

	public static void Init () {
		Debug.LogWarning (	"[ PrinoTo F/W Log ] " +
							MethodBase.GetCurrentMethod ().Name + " " +
							MethodBase.GetCurrentMethod ().DeclaringType
						);

		beautyLine = 0;
		// One slot per beautyLine, which NewGame raises by one, adding a slot once it passes these.
		galleryData = new GameData.GalleryData[100];
		// Indexed by GetEndingIdx() - 1 in SetEndingData.
		endingData = new GameData.EndingData[50];
		for (int i = 0; i < galleryData.Length; i++) {
			galleryData [i] = new GameData.GalleryData (i);
		}
		charSetData = new GameData.CharSetData ();

		itemData = new GameData.ItemData[] {
			new GameData.ItemData (0),
			new GameData.ItemData (1),
			new GameData.ItemData (2),
			new GameData.ItemData (3)
		};
		cardData = new GameData.CardData[] {
			new GameData.CardData (0),
			new GameData.CardData (1),
			new GameData.CardData (2)
		};
		// Holds the previous card choice for hair, face and style, which serves as the first index
		// into the image-name tables.
		preCardDataIdx = new int[3];
	}

	/// <summary>
	/// Resets level, appearance, items and cards, but leaves currency, AppleLv, ItemRegenLv, and
	/// the gallery and ending records as they are.
	/// </summary>
	public static void NewGame () {
		Lv = 0;
		charSetData = new GameData.CharSetData ();
		foreach (GameData.ItemData item in itemData) {
			item.Exp = 0;
			item.Count = 0;
		}
		cardData = new GameData.CardData[] {
			new GameData.CardData (0),
			new GameData.CardData (1),
			new GameData.CardData (2)
		};
		preCardDataIdx = new int[3];

		ResetAppleTimer ();

		beautyLine++;
		// For example, the 100th call makes beautyLine 100, which equals Length, so the array
		// grows to 101 entries with GalleryData(100).
		if (beautyLine >= galleryData.Length) galleryData = galleryData.Concat (new [] { new GameData.GalleryData (beautyLine) }).ToArray ();
		PDataBase.isClearProlog = false;
	}

	/// <summary>
	/// Type 3 upgrades item regeneration and type 4 upgrades apples. Any other type only saves. The
	/// cost comes from the next table row, e.g. ItemRegenLv 0 costs 500 gold.
	/// </summary>
	public static void Upgrade (int type) {
		if (type == 3) {
			AssetInfo ai3 = new AssetInfo (AssetInfo.Type.gold, int.Parse (Constants.itemRegenTable [ItemRegenLv + 1] [1]));

			AssetInfo.CheckAsset (ai3, true);
			ItemRegenLv++;
		} else if (type == 4) {
			AssetInfo ai4 = new AssetInfo (AssetInfo.Type.gold, int.Parse (Constants.appleTable [AppleLv + 1] [1]));

			AssetInfo.CheckAsset (ai4, true);
			AppleLv++;
		}

		PrinoToSingletonGameObject<StorageManager>.Instance.Save (StorageManager.SaveData.All);
	}

	public static void ResetAppleTimer () {
		appleTimer = Constants.AppleRegenTimeSec;
		// Persists the timer under the "appleTimer" key and writes it to disk at once.
		PlayerPrefs.SetInt ("appleTimer", appleTimer);
		PlayerPrefs.Save ();
	}

	public static void LvUp (bool isFinal = false) {
		Lv++;
		// Lv is raised first because SetCharSetData reads the new level. It runs before the reset
		// below so that it still sees the current card indexes and item experience.
		SetCharSetData ();

		if (!isFinal) {
			foreach (GameData.ItemData item in itemData) {
				item.Exp = 0;
				item.Count = 0;
			}

			foreach (GameData.CardData card in cardData) {
				card.Init ();
			}
		}

		PrinoToSingletonGameObject<StorageManager>.Instance.Save (StorageManager.SaveData.All);

		//레벨업
		if (Lv == 1) {
			// Reaching level 1 empties the apple timer and persists that value.
			appleTimer = 0;

			PlayerPrefs.SetInt ("appleTimer", appleTimer);
			PlayerPrefs.Save ();
		}
	}

	private static void SetCharSetData () {
		// Levels 0 and 1 record no appearance and update no gallery entry.
		if (Lv <= 1) {
			return;
		}

		if (Lv >= 2 && Lv <= 5) {
			// Levels 2–5 map to table rows 0–3 through Lv - 2.
			XMLTable.HairTable hairTable = PrinoToSingletonGameObject<XMLTableManager>.Instance.hairTable [Lv - 2];
			XMLTable.FaceTable faceTable = PrinoToSingletonGameObject<XMLTableManager>.Instance.faceTable [Lv - 2];
			XMLTable.StyleTable styleTable = PrinoToSingletonGameObject<XMLTableManager>.Instance.styleTable [Lv - 2];

			if (Lv == 2) {
				// Image names are indexed by the previous card index first and the current card
				// index second.
				charSetData.hair [0] = hairTable.ImgFileNameF [preCardDataIdx [0]][cardData [0].idx];
				charSetData.hair [1] = hairTable.ImgFileNameB [preCardDataIdx [0]][cardData [0].idx];

				charSetData.face [0] = faceTable.ImgFileName [preCardDataIdx [1]][cardData [1].idx];
				charSetData.face [1] = "d_f_basic_1";
				charSetData.face [2] = "d_f_basic_2";

				charSetData.style [0] = "e_t_basic0";
				charSetData.style [1] = "e_b_basic0";
				charSetData.style [2] = styleTable.ImgFileName [preCardDataIdx [2]][cardData [2].idx];

				// At level 2 only the hair and style history is advanced; the face history moves
				// forward at level 4.
				preCardDataIdx [0] = cardData [0].idx;
				preCardDataIdx [2] = cardData [2].idx;
			} else if (Lv == 3) {
				charSetData.hair [0] = hairTable.ImgFileNameF [preCardDataIdx [0]][cardData [0].idx];
				charSetData.hair [1] = hairTable.ImgFileNameB [preCardDataIdx [0]][cardData [0].idx];

				charSetData.face [1] = faceTable.ImgFileName [preCardDataIdx [1]][cardData [1].idx];

				charSetData.style [0] = styleTable.ImgFileName [preCardDataIdx [2]][cardData [2].idx];
			} else if (Lv == 4) {
				// Appends the card index, e.g. index 2 adds "_2".
				charSetData.hair [0] += "_" + cardData [0].idx;
				charSetData.hair [1] += "_" + cardData [0].idx;

				charSetData.face [2] = faceTable.ImgFileName [preCardDataIdx [1]][cardData [1].idx];

				charSetData.style [1] = styleTable.ImgFileName [preCardDataIdx [2]][cardData [2].idx];

				preCardDataIdx [1] = cardData [1].idx;
			} else if (Lv == 5) {
				charSetData.hair [2] = hairTable.ImgFileNameF [preCardDataIdx [0]][cardData [0].idx];
				charSetData.face [2] = faceTable.ImgFileName [preCardDataIdx [1]][cardData [1].idx];
				charSetData.style [3] = styleTable.ImgFileName [preCardDataIdx [2]][cardData [2].idx];
			}
		// 6단계는 Finaltype에 따라 변경됨.
		} else if (Lv >= 6) {
			// Uses the same thresholds as GetLvTitleInfo, so 800 experience gives 존예보스 and 2000
			// gives 성괴녀.
			charSetData.finalType = (int)Constants.FinalType.화떡녀;
			if (Constants.lvTitleExp [1] <= itemData [(int)Constants.Tab.비책].Exp) {
				charSetData.finalType = (int)Constants.FinalType.성괴녀;
			} else if (Constants.lvTitleExp [0] <= itemData [(int)Constants.Tab.비책].Exp) {
				charSetData.finalType = (int)Constants.FinalType.존예보스;
			}
		}

		// Stores the snapshot under Lv - 2, so level 2 fills slot 0 and level 6 fills slot 4.
		galleryData[beautyLine].SetCurCharSetData (Lv-2);
	}

	public static void SetEndingData () {
		// Ending numbers start at 1, so the slot is one less, e.g. ending 25 is stored in slot 24.
		int endingIdx = GetEndingIdx () - 1;

		endingData [endingIdx] = new GameData.EndingData (endingIdx, charSetData);
	}

	public static int GetEndingIdx () {
		if (charSetData.finalType != (int)Constants.FinalType.none) {
			// For example, 성괴녀 (ordinal 2) gives ending 27.
			return 25 + charSetData.finalType;
		}
		//만약 값을 하나도 충족하지 못하면 예외에 막혀서 튕길 것.
		else{
			// Reads snapshot entries 2 and 0 of the current gallery slot instead of the live
			// charSetData.
			string face 	= galleryData[beautyLine].charSetData[2].face[2];
			string hair0	= galleryData[beautyLine].charSetData[0].hair[0];
			string hair1	= galleryData[beautyLine].charSetData[0].hair[1];
			string style	= galleryData[beautyLine].charSetData[0].style[2];

			Debug.Log("face:"+face);
			Debug.Log("hair0:"+hair0);
			Debug.Log("hair1:"+hair1);
			Debug.Log("style:"+style);

			// SingleOrDefault throws InvalidOperationException if more than one ending row matches
			// all four conditions.
			return PrinoToSingletonGameObject<XMLTableManager>.Instance.endingTable.SingleOrDefault((et) => 
		 		et.condFace	== face
				&& et.condHair0 == hair0
				&& et.condHair1 == hair1
				&& et.condStyle == style
			).endingIdx;
		}
	}
}
