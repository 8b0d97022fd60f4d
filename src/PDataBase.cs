/*
 * Holds player progress as static state: gold and cash assets, prologue, tutorial and asset-event
 * flags, and the asset bundle file version. The static constructor fills defaults on first use,
 * and each Clear method sets a flag and then saves through StorageManager.
 */
using UnityEngine;

using FenbeNia;

public class PDataBase
{
	public static AssetInfo[] asset { get; set; }
	public static bool isClearProlog { get; set; }
	public static bool[] isClearTutorial { get; set; }
	public static bool[] isClearAssetEvent { get; set; }
	public static bool isADFree { get; set; }
	
	protected static string lv = "0", exp = "0";
	public static string fileVersion { get; set; }		// Update에 사용할 현재 에셋 번들 파일 버전

	
	static PDataBase() 
	{
		UnityEngine.Debug.LogWarning("[ PrinoTo F/W Log ] " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		Init();
	}

	public static void Init()
	{
		UnityEngine.Debug.LogWarning("[ PrinoTo F/W Log ] " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		// Entries are read by (int)AssetInfo.Type, so the array order must follow the enum values.
		asset = new AssetInfo[] { new AssetInfo(AssetInfo.Type.gold, 0), new AssetInfo(AssetInfo.Type.cash, 0) };
		
		isClearProlog = false;
		// Ten slots each; an index outside 0 to 9 throws IndexOutOfRangeException in the Clear
		// methods.
		isClearTutorial = new bool[10];
		isClearAssetEvent = new bool[10];
		fileVersion = "1.0.0";		// Update에 사용할 현재 에셋 번들 파일 버전
	}

	/// <summary>
	/// Clears the tutorial.
	/// </summary>
	/// <param name="idx">The index.</param>
	public static void ClearTutorial (int idx)
	{
		isClearTutorial[idx] = true;
		PrinoToSingletonGameObject<StorageManager>.Instance.Save(StorageManager.SaveData.PDataBase);
	}
	
	public static void ClearProlog ()
	{
		isClearProlog = true;
		PrinoToSingletonGameObject<StorageManager>.Instance.Save(StorageManager.SaveData.PDataBase);
	}

	/// <summary>
	/// Clears the Asset-Event. 
	/// </summary>
	/// <param name="rewardIdx">Reward index.</param>
	public static void ClearAssetEvent (int idx, int rewardIdx = 0)
	{
		// The early return grants the gold reward once per event index, e.g. a second
		// ClearAssetEvent(3) adds nothing and does not save.
		if (isClearAssetEvent[idx] == true)
			return;
		
		asset[(int)AssetInfo.Type.gold].Value += Constants.EventReward[rewardIdx];
		isClearAssetEvent[idx] = true;
		PrinoToSingletonGameObject<StorageManager>.Instance.Save(StorageManager.SaveData.PDataBase);
	}
}
