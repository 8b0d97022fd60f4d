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
        XMLTableManager tables = XMLTableManager.Instance;
        XMLTable.CardTable[] table = tab == (int)Constants.Tab.헤어 ? tables.hairCardTable
            : tab == (int)Constants.Tab.얼굴 ? (XMLTable.CardTable[])tables.faceCardTable : tables.styleCardTable;
        XMLTable.CardTable row = table[Math.Min(PData.Lv, table.Length - 1)];

        if (lblName != null)
        {
            lblName.text = row.Name[idx];
        }
        if (spCard != null)
        {
            spCard.spriteName = row.ImgFileName[idx];
        }
    }
}
