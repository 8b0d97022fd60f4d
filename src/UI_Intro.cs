using UnityEngine;
using System;

/// <summary>
/// The intro scene: its start buttons choose how the in-game scene opens, and its gold popup shows
/// the gold. The popup's own buttons (IAB, free, evt, coupon) go to UIManager.OnClick.
/// </summary>
public class UI_Intro : MonoBehaviour
{
    // assetChgPu
    public UILabel[] assetChgPu_LblPDAsset = new UILabel[0];
    public GameObject[] assetChgPu_GoClear = new GameObject[0];

    void Start()
    {
        AssetChgPu_UpdateUI();
    }

    /// <summary>
    /// Start buttons are named after the Constants.StartType members: 시작하기 (play), 미녀갤러리
    /// (gallery) and 엔딩도감 (ending album). UI_Ingame.InitUI opens the matching panel.
    /// </summary>
    void OnClick(GameObject gui)
    {
        Debug.Log("gui.name : " + gui.name);

        if (gui.name == string.Empty)
            return;

        if (Enum.IsDefined(typeof(Constants.StartType), gui.name))
        {
            UI_Ingame.startType = (int)(Constants.StartType)Enum.Parse(typeof(Constants.StartType), gui.name);
            UIManager.Instance.StartGame();
        }
    }

    /// <summary>
    /// Same as UI_Ingame.AssetChgPu_UpdateUI: gold on every label, and a clear mark for each of
    /// asset events 2 to 5 that is cleared.
    /// </summary>
    public void AssetChgPu_UpdateUI()
    {
        foreach (UILabel label in assetChgPu_LblPDAsset)
        {
            label.text = PDataBase.asset[(int)FenbeNia.AssetInfo.Type.gold].ValueToString;
        }
        for (int i = 0; i < assetChgPu_GoClear.Length; i++)
        {
            if (PDataBase.isClearAssetEvent[i + 2])
            {
                assetChgPu_GoClear[i].SetActive(true);
            }
        }
    }
}
