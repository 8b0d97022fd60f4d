using UnityEngine;
using System;
using System.Collections;

using FenbeNia;

/// <summary>
/// One item on a main tab, made from UI_Ingame.itemPrefab under main_tabs[tab]. Its child named
/// "item" takes the tap; UI_Char walks to this object and calls GetItem.
/// </summary>
public class UI_Item : MonoBehaviour
{
    public enum State
    {
        Idle,
        Get,
    }

    public State state;
    /// <summary>
    /// The tab (Constants.Tab) the item lies on: the index of its parent in UI_Ingame.main_tabs.
    /// UI_Char also uses it as the index into particleGetItem.
    /// </summary>
    public int idx;

    /// <summary>
    /// Runs after Main_AddChild has put the item under its tab.
    /// </summary>
    void Start()
    {
        UI_Ingame ui = FindObjectOfType<UI_Ingame>();
        if (ui != null && transform.parent != null)
        {
            int tab = Array.IndexOf(ui.main_tabs, transform.parent.gameObject);
            if (tab != -1)
            {
                idx = tab;
            }
        }
    }

    /// <summary>
    /// A collected item keeps its Get state until it is gone.
    /// </summary>
    public void SetState(State state)
    {
        if (this.state == State.Get)
            return;

        this.state = state;
    }

    /// <summary>
    /// Credits the BP of the tab's item level (itemTable row PData.itemData[idx].Lv) to the tab,
    /// takes the item off the tab's count and redraws the main panel, which opens the card popup
    /// when the bar is full. The object goes a moment later, after UI_Char has read idx for the
    /// pickup effect. A second call does nothing.
    /// </summary>
    public void GetItem()
    {
        if (state == State.Get)
            return;

        state = State.Get;

        GameData.ItemData item = PData.itemData[idx];
        item.Exp += XMLTableManager.Instance.itemTable[item.Lv].BP;
        item.Count = Math.Max(item.Count - 1, 0);

        UI_Ingame ui = FindObjectOfType<UI_Ingame>();
        if (ui != null && ui.curPanel != UI_Ingame.Panel.cardPu)
        {
            ui.Main_UpdateInfo();
        }

        StartCoroutine(_GetItem());
    }

    IEnumerator _GetItem()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy();
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
