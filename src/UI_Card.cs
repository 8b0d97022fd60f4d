using UnityEngine;
using System;

using FenbeNia;

/// <summary>
/// One card on the card popup grid or in the room. goCardSel is the selection mark that
/// UI_Ingame switches on for the picked card.
/// </summary>
public class UI_Card : MonoBehaviour
{
    public GameObject goCardSel;
    public UILabel lblName;
    public UISprite spCard;

    /// <summary>
    /// Shows card idx (0 to 2) of tab's card table (0 hair, 1 face, 2 fashion) at the current
    /// level. Levels past the table use its last row.
    /// </summary>
    public void SetInfo(int tab, int idx)
    {
        string[] name;
        string[] img;

        switch ((Constants.Tab)tab)
        {
        case Constants.Tab.헤어:
        {
            XMLTable.HairCardTable[] table = XMLTableManager.Instance.hairCardTable;
            XMLTable.HairCardTable row = table[Math.Min(PData.Lv, table.Length - 1)];
            name = row.Name;
            img = row.ImgFileName;
        }
        break;

        case Constants.Tab.얼굴:
        {
            XMLTable.FaceCardTable[] table = XMLTableManager.Instance.faceCardTable;
            XMLTable.FaceCardTable row = table[Math.Min(PData.Lv, table.Length - 1)];
            name = row.Name;
            img = row.ImgFileName;
        }
        break;

        default:
        {
            XMLTable.StyleCardTable[] table = XMLTableManager.Instance.styleCardTable;
            XMLTable.StyleCardTable row = table[Math.Min(PData.Lv, table.Length - 1)];
            name = row.Name;
            img = row.ImgFileName;
        }
        break;
        }

        if (lblName != null)
        {
            lblName.text = name[idx];
        }
        if (spCard != null)
        {
            spCard.spriteName = img[idx];
        }
    }
}
