/*
 * Runs every panel of the in-game scene from one MonoBehaviour: the main item-tapping screen, its
 * popups, dialogs, gallery, history, ending list and tutorials. InitPanel sets curPanel, passes it
 * as an int to UIManager.StartUI and calls that panel's Init_ method, which activates the goPanel
 * child named "Panel_" plus the panel name. ClosePanel calls UIManager.EndUI, hides that object,
 * runs a per-panel follow-up and reads curPanel back from UIManager.GetCurUI. OnClick and
 * OnDragOver route NGUI messages by GameObject name, first for the shared HUD buttons, then by
 * curPanel. Progress lives in static PData and PDataBase, saved through StorageManager or
 * PlayerPrefs, while coroutines keep regenerating items and counting down the apple timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using com.adjust.sdk;
using SA.Common.Pattern;

using FenbeNia;

public class UI_Ingame : MonoBehaviour
{
    /// <summary>
    /// Each member's name is joined to "Panel_" to find or activate its scene object, and its int
    /// value goes to UIManager.StartUI and comes back from GetCurUI, so renaming a member means
    /// renaming the matching scene object.
    /// </summary>
    public enum Panel
    {
        main,
        room,
        history,
        dialog,
        upgradePu,
        applePu,
        cardPu,
        lvupPu,
        final,
        gallery,
        ending,
        assetChgPu,
        tutorial,
        tutorialPage,
    }

    /// <summary>
    /// Set by InitPanel and, after a close, by UIManager.GetCurUI. Update, OnClick, OnDragOver,
    /// ClosePanel and the apple timer all branch on it, so it has to name the panel actually in
    /// front.
    /// </summary>
    public Panel curPanel;
    int idx;
    /// <summary>
    /// A Constants.StartType value, kept as an int.
    /// </summary>
    public static int startType;
    public static Constants.ShareFB shareFB;
    public GameObject goPanel;
    /// <summary>
    /// Index 0 shows the level, 1 the level title, 2 the caption of the current panel and 3 the
    /// gold amount, as UpdateHUD fills them.
    /// </summary>
    public UILabel[] lblHUD;
    /// <summary>
    /// The parent of goHUD[0] is the HUD block that UpdateHUD slides between x 0 and x 35. History
    /// and gallery hide every entry, and closing history turns them all back on.
    /// </summary>
    public GameObject[] goHUD;
    /// <summary>
    /// Indexed by the int value of Constants.FinalType in the gallery, history and level-up popup,
    /// so its order has to follow that enum.
    /// </summary>
    public Texture[] finalCharTxSource;

    #region[PanelFields]
    // applePu
    public GameObject[] applePu_GoType;
    /// <summary>
    /// Index 0 shows the success percent, and 1 and 2 show the BP granted on success and on
    /// failure, as filled by ApplePu_UpdateInfo(0).
    /// </summary>
    public UILabel[] applePu_LblStartPu;
    /// <summary>
    /// Index 0 holds the remaining time and 1 holds the gold price of an instant apple, as filled
    /// by ApplePu_UpdateInfo(1).
    /// </summary>
    public UILabel[] applePu_LblTimerPu;
    public GameObject[] applePu_GoTypeResult; // 0 성공, 1 실패
    public GameObject[] applePu_GoTypeChar;
    public UI2DSprite applePu_Sp2dMent;
    public GameObject applePu_GoInfo;
    public UILabel applePu_LblResultPu;

    // assetChgPu
    public UILabel[] assetChgPu_LblPDAsset;
    /// <summary>
    /// One marker each for rec_facebook, rec_twitter, sub_kkoStory and sub_facebook, in that order,
    /// as AssetChgPu_UpdateUI checks them.
    /// </summary>
    public GameObject[] assetChgPu_GoClear;
    public GameObject[] assetChgPu_GoBtnFree;
    public GameObject adRemoveMent;
    public GameObject coupon;

    // cardPu
    int selCard;
    public UISprite[] cardPu_Sp;
    public UI2DSprite cardPu_Sp2d;
    public UIGrid cardPu_Grid;

    // dialog
    Constants.DialogType dialog_type;
    /// <summary>
    /// Lines of the running dialog, loaded by Dialog_LoadTable. dialog_curIdx walks it from 0, and
    /// an index at or past its Length ends the dialog.
    /// </summary>
    public XMLTable.DialogTable[] dialog_dialogTable;
    int dialog_curIdx;
    /// <summary>
    /// Zero-based index of the ending whose dialog is shown. It picks the table, the HUD number and
    /// text, and the special character handling in Dialog_SetChar.
    /// </summary>
    int dialog_EndingIdx;
    /// <summary>
    /// Set by EndUI_Dialog before the closing coroutine starts and cleared by End_Dialog right
    /// after, so a nested EndUI_Dialog call in between returns at once.
    /// </summary>
    bool dialog_isEndProc;
    public GameObject dialog_GoHUD;
    public Transform dialog_TrHUDType;
    public UILabel[] dialog_LblHUD;
    public GameObject dialog_GoBtnSet;
    public UITexture dialog_scene;
    public GameObject[] dialog_char; // 0 메인캐릭, 1 왼쪽캐릭, 2 오른쪽캐릭
    public GameObject[] dialog_bangAni;
    public GameObject[] dialog_auraAni;
    public UILabel dialog_LblName;
    public UILabel dialog_LblLine;
    /// <summary>
    /// Only index 1 is used in this class: it is switched on to fade, and its UITweener duration
    /// sets the length of every wait around dialog and ending transitions.
    /// </summary>
    public GameObject[] dialog_GoFade;
    public Transform dialog_btnSkip;

    // ending
    int ending_idx;
    public GameObject ending_GoGrid;
    public GameObject ending_GoGridItem;

    // final
    public GameObject final_GoNotiPu;
    public UILabel final_LblLv6Price;
    public Texture final_TxBtnLv6;

    // gallery
    int gallery_curIdx;
    public UI_Char gallery_char;
    public UITexture gallery_GoFinal;
    public UILabel gallery_LblInfo;

    // history
    int history_curIdx;
    /// <summary>
    /// Gallery line that history shows: PData.beautyLine when opened from the HUD, gallery_curIdx
    /// when opened from the gallery.
    /// </summary>
    int history_beautyLine;
    public UI_Char history_char;
    public GameObject[] history_GoType;
    public UILabel[] history_LblInfo; // 0 터치시작 / 1 ment / 2 타이틀 / 3 타이틀Desc / 4, 5 공유보상
    public UIGrid history_grid;
    public UITexture history_GoFinal;
    bool isShareFB;

    // lvupPu
    public UI_Char lvupPu_UIChar;
    public GameObject[] lvupPu_GoTypeLv6;
    public UITexture lvupPu_TxLv6;
    public UILabel[] lvupPu_LblInfo; // 0 Lv & Title, 1 TitleDesc
    public GameObject[] lvupPu_GoEvtReward;
    public UILabel[] lvupPu_LblEvtReward;
    /// <summary>
    /// Shown only at level 6 or above. Dialog_EndCoroutine reads the active state of index 0 after
    /// a mid dialog to decide whether the final panel still has to open.
    /// </summary>
    public GameObject[] lvupPu_GoEndingBtn;
    public GameObject lvupPu_GoCloseBtn;

    // main
    public int curTab;
    /// <summary>
    /// PlayerPrefs key for a comma-joined set of "tab_level" flags, so each flagged ReqADMid call
    /// happens once per tab and level. It is deleted after a played ending, so the flags start over
    /// with the new game.
    /// </summary>
    string midAdKey = "tabMidAdKey";
    /// <summary>
    /// Incremented on each item tap. Only the tap on which it equals Constants.feverCnt adds an
    /// extra item through that condition.
    /// </summary>
    public int main_feverCnt;
    public bool main_isFever;
    bool toggleAD;
    /// <summary>
    /// Set once Main_InitFinal has started the reward tab's item coroutine.
    /// </summary>
    bool main_isAddItemFinal;
    /// <summary>
    /// Counts item taps when ads are not removed. A multiple of Constants.ADCnt opens the fever
    /// popup, and the value 31 triggers the upgrade tutorial.
    /// </summary>
    public int main_ADCnt;
    public UI_Char main_char;
    public GameObject panelSpring;
    public GameObject itemPrefab;
    public UIGrid main_tabBtnGrid;
    public GameObject[] main_tabs;
    public UILabel main_LblItemExp;
    public UIProgressBar main_bar;
    public GameObject main_GoApple;
    public UISprite main_SpApple;
    public GameObject main_GoAppleAni;
    public GameObject main_GoReady;
    public UI2DSprite main_Sp2dReady;
    public UILabel main_LblReady;
    public Texture[] main_TxReadyRes; // 0 unused, 1 used
    public UITexture main_TxReady;
    public GameObject main_GoStop;
    public GameObject main_GoPuStop;
    public GameObject main_GoPuDaily;
    public GameObject main_GoPuFever;
    public GameObject[] main_GoFeverAni;
    public GameObject main_GoPuFinalGuide;
    public GameObject[] main_GoFinalGuideType;
    public GameObject main_GoBtnBack;
    public GameObject main_GoParticleGetItem;
    /// <summary>
    /// One flag per final-guide popup type, set when that popup first opens. It is kept only in
    /// memory, so each guide shows at most once per scene.
    /// </summary>
    bool[] main_isClearFGPu = new bool[2] { false, false };

    // room
    public GameObject room_GoGrid;
    public GameObject room_GoBtn;
    public GameObject[] room_GoCardParent;
    public UILabel[] room_LblInfo;
    public GameObject room_GoCardPrefab;
    public GameObject room_GoParticleVortex;

    // tutorial
    int tutorial_tutorialIdx;
    public GameObject[] tutorial_GoType;
    public UILabel[] tutorial_LblMent;

    // tutorialPage
    public GameObject tutorialPage_GoPanelSpring;

    // upgradePu
    public GameObject[] upgradePu_goType;
    public UILabel upgradePu_LblPdAsset;
    public UISprite[] upgradePu_SpItem;
    public UILabel[] upgradePu_LblLv;
    public UILabel[] upgradePu_LblDesc;
    public UILabel[] upgradePu_LblPrice;
    public GameObject[] upgradePu_GoBtn;
    public UISprite upgradePu_SpLvup;
    public UILabel[] upgradePu_LblLvup;
    public GameObject upgradePu_GoLitRotAni;
    public GameObject[] upgradePu_GoBtnFree;

    /// <summary>
    /// PlayerPrefs key behind upgradeCount.
    /// </summary>
    string upgradeCountKey = "upgradeCountKey";
    /// <summary>
    /// Count of completed purchases in the upgrade popup, stored in PlayerPrefs, where a missing
    /// key reads as 0. Every assignment saves at once, and a new value of 6, 9, 12 and so on up to
    /// 27 calls BC21ADLib.ReqADMid. Raising the count from 8 to 9 makes the call; going from 9 to
    /// 10 does not.
    /// </summary>
    public int upgradeCount
    {
        get
        {
            if (PlayerPrefs.HasKey(upgradeCountKey))
                return PlayerPrefs.GetInt(upgradeCountKey);

            return 0;
        }
        set
        {
            PlayerPrefs.SetInt(upgradeCountKey, value);
            PlayerPrefs.Save();
            switch (value)
            {
            case 6: case 9: case 12: case 15: case 18: case 21: case 24: case 27:
                BC21ADLib.ReqADMid();
                break;

            case 25:
                break;

            case 26:
                break;
            }
        }
    }

    // others
    public GameObject[] sample_Go;
    public UILabel[] sample_Lbl;

    #endregion[PanelFields]

    void Awake()
    {
        // Runs in Awake, so the scene-start animation is under way before Start builds the first
        // panel.
        UIFramework.Instance.SceneStartAni();
    }

    void Start()
    {
        // Init runs before InitUI picks the opening panel from startType.
        Init();
        InitUI();
    }

    /// <summary>
    /// Maps the Escape key to a back action for the panel in front. Nothing happens while
    /// UIManagerBase.isCameraInput is false or a scene is loading. Panels with empty cases, and
    /// dialog, which has no case, ignore the key.
    /// </summary>
    void Update()
    {
        if (!FenbeNia.UIManagerBase<UIManager>.isCameraInput)
            return;

        if (SceneManager.isLoading)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (curPanel)
            {
            case Panel.main:
            {
                // From main, gallery or ending, Escape leaves for the intro scene instead of
                // closing a panel.
                UIManager.Instance.LoadLevel(UIManager.Scene.intro);
            }
            break;

            case Panel.room:
            {
                // The room's card objects are created fresh by each InitUI_Room, so they are
                // destroyed before closing; otherwise a reopened room would stack a second card
                // under each parent.
                Room_DestroyCards();
                ClosePanel();
            }
            break;

            case Panel.history:
            {
                ClosePanel();
            }
            break;

            case Panel.upgradePu:
            {
                ClosePanel();
            }
            break;

            case Panel.applePu:
            {
            }
            break;

            case Panel.cardPu:
            {
            }
            break;

            case Panel.lvupPu:
            {
            }
            break;

            case Panel.final:
            {
            }
            break;

            case Panel.gallery:
            {
                UIManager.Instance.LoadLevel(UIManager.Scene.intro);
            }
            break;

            case Panel.ending:
            {
                UIManager.Instance.LoadLevel(UIManager.Scene.intro);
            }
            break;

            case Panel.assetChgPu:
            {
                ClosePanel();
            }
            break;

            case Panel.tutorial:
            {
            }
            break;

            case Panel.tutorialPage:
            {
            }
            break;
            }
        }
    }

    /// <summary>
    /// On resume (b false), refreshes every gold and upgrade display, since the amounts may have
    /// changed while paused. It stops if lvTable is not loaded yet, because UpdateHUD indexes it by
    /// PData.Lv.
    /// </summary>
    void OnApplicationPause(bool b)
    {
        if (!b)
        {
            print("OnApplicationPause : " + b);

            if (XMLTableManager.Instance.lvTable == null)
                return;

            UpdateHUD();
            AssetChgPu_UpdateUI();
            UpgradePu_UpdateInfo();
        }
    }

    #region[Panels]

    #region[공통함수]

    void Init()
    {
        if (Util.IsDebugBuild(true))
        {
        }
    }

    /// <summary>
    /// Chooses the first panels from startType. 시작하기 always opens main, then either the prolog
    /// dialog on top or, once the prolog is cleared, the daily-reward check and level music. 미녀갤러리
    /// opens the gallery and 엔딩도감 opens the ending list, with no main panel underneath.
    /// </summary>
    void InitUI()
    {
        switch ((Constants.StartType)startType)
        {
        case Constants.StartType.시작하기:
        {
            InitPanel(Panel.main);
            if (!PDataBase.isClearProlog)
            {
                InitPanel(Panel.dialog, (int)Constants.DialogType.prolog);
            }
            else
            {
                Main_CheckDailyReward();
                SetMainMusic();
            }

            // Checked even when the prolog was just opened, so at level 5 or above without
            // isOpenLv5 the final panel is pushed on top right away.
            if (PData.Lv >= 5 && !PData.isOpenLv5) {
                InitPanel(Panel.final);
            }
        }
        break;

        case Constants.StartType.미녀갤러리:
        {
            InitPanel(Panel.gallery);
        }
        break;

        case Constants.StartType.엔딩도감:
        {
            InitPanel(Panel.ending);
        }
        break;
        }
    }

    /// <summary>
    /// Picks one of three tracks by level, and every int falls into exactly one branch: level 0 or
    /// below and 3 play stage0_3, levels 1 and 4 play stage1_4, and level 2 and anything from 5 up
    /// play stage2_5. For example, level 4 plays playbgm_stage1_4.
    /// </summary>
    static void SetMainMusic()
    {
        if (PData.Lv <= 0 || PData.Lv == 3)
        {
            FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic("playbgm_stage0_3");
        }
        else if (PData.Lv == 1 || PData.Lv == 4)
        {
            FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic("playbgm_stage1_4");
        }
        else if (PData.Lv == 2 || PData.Lv >= 5)
        {
            FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic("playbgm_stage2_5");
        }
    }

    /// <summary>
    /// Routes a click by the clicked object's name. The HUD buttons upgrade, room, history and
    /// pdAsset work over any panel, and every other name goes to the handler of the panel in front.
    /// </summary>
    void OnClick(GameObject gui)
    {
        Debug.Log("gui.name : " + gui.name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name == "upgrade")
        {
            // The HUD panels refuse to open while the first UI_Char found is in State.Move, so no
            // panel opens while the character is moving toward an item.
            if (FindObjectOfType<UI_Char>().state == UI_Char.State.Move)
                return;

            InitPanel(Panel.upgradePu);
            return;
        }
        else if (gui.name == "room")
        {
            if (FindObjectOfType<UI_Char>().state == UI_Char.State.Move)
                return;

            InitPanel(Panel.room);
            return;
        }
        else if (gui.name == "history")
        {
            if (FindObjectOfType<UI_Char>().state == UI_Char.State.Move)
                return;

            InitPanel(Panel.history, PData.beautyLine);
            return;
        }
        else if (gui.name == "pdAsset")
        {
            if (FindObjectOfType<UI_Char>().state == UI_Char.State.Move)
                return;

            // Unlike the three cases above it has no return, but nothing follows the if chain, so
            // the effect is the same.
            InitPanel(Panel.assetChgPu);
        }
        else if (gui.name.Contains("asdf"))
        {
        }
        else
        {
            // Names such as "close", "goBack" or "cancel" mean different things per panel, so this
            // dispatch by curPanel decides which meaning applies.
            switch (curPanel)
            {
            case Panel.main:
            {
                OnClick_Main(gui);
            }
            break;

            case Panel.room:
            {
                OnClick_Room(gui);
            }
            break;

            case Panel.history:
            {
                OnClick_History(gui);
            }
            break;

            case Panel.dialog:
            {
                OnClick_Dialog(gui);
            }
            break;

            case Panel.upgradePu:
            {
                OnClick_UpgradePu(gui);
            }
            break;

            case Panel.applePu:
            {
                OnClick_ApplePu(gui);
            }
            break;

            case Panel.cardPu:
            {
                OnClick_CardPu(gui);
            }
            break;

            case Panel.lvupPu:
            {
                OnClick_lvupPu(gui);
            }
            break;

            case Panel.final:
            {
                OnClick_Final(gui);
            }
            break;

            case Panel.gallery:
            {
                OnClick_Gallery(gui);
            }
            break;

            case Panel.ending:
            {
                OnClick_Ending(gui);
            }
            break;

            case Panel.assetChgPu:
            {
                OnClick_AssetChgPu(gui);
            }
            break;

            case Panel.tutorial:
            {
                OnClick_Tutorial(gui);
            }
            break;

            case Panel.tutorialPage:
            {
                OnClick_TutorialPage(gui);
            }
            break;
            }
        }
    }

    /// <summary>
    /// Only the main panel reacts to drag-over. Items and gold are forwarded to OnClick_Main, so
    /// dragging across items collects them as taps would.
    /// </summary>
    void OnDragOver(GameObject gui)
    {
        Debug.Log("gui.name : " + gui.name);

        if (gui.name == string.Empty)
            return;

        switch (curPanel)
        {
        case Panel.main:
        {
            OnDragOver_Main(gui);
        }
        break;
        }
    }

    /// <summary>
    /// curPanel is updated before StartUI, so the id pushed to UIManager is the new panel's. param
    /// is read only for history (gallery line), dialog (a Constants.DialogType value) and tutorial
    /// (a Constants.Tutorial value); the other panels ignore the default -1.
    /// </summary>
    void InitPanel(Panel panel, int param = -1)
    {
        // 이전에 변경된 panel은 이전 값으로 파악하기 때문에 :
        if (curPanel != panel)
        {
            curPanel = panel;
        }
        // StartUI runs even when panel already equals curPanel.
        UIManager.Instance.StartUI((int)curPanel);

        // The looping ready-to-level-up sound belongs to main only; ClosePanel starts it again
        // when main comes back with the ready button clickable.
        if (curPanel != Panel.main)
            if (AudioController.IsPlaying("effect_readytolevelup"))
                AudioController.Stop("effect_readytolevelup");

        // Each Init_ method activates its panel object, so the panel is visible only after this
        // switch.
        switch (panel)
        {
        case Panel.main:
        {
            Init_Main();
        }
        break;

        case Panel.room:
        {
            Init_Room();
        }
        break;

        case Panel.history:
        {
            Init_History(param);
        }
        break;

        case Panel.dialog:
        {
            Init_Dialog(param);
        }
        break;

        case Panel.upgradePu:
        {
            Init_UpgradePu();
        }
        break;

        case Panel.applePu:
        {
            Init_ApplePu();
        }
        break;

        case Panel.cardPu:
        {
            Init_CardPu();
        }
        break;

        case Panel.lvupPu:
        {
            Init_lvupPu();
        }
        break;

        case Panel.final:
        {
            Init_Final();
        }
        break;

        case Panel.gallery:
        {
            Init_Gallery();
        }
        break;

        case Panel.ending:
        {
            Init_Ending();
        }
        break;

        case Panel.assetChgPu:
        {
            Init_AssetChgPu();
        }
        break;

        case Panel.tutorial:
        {
            Init_Tutorial(param);
        }
        break;

        case Panel.tutorialPage:
        {
            Init_TutorialPage();
        }
        break;
        }
    }

    /// <summary>
    /// Closes the panel in front. Main can never be closed; it only logs a warning.
    /// </summary>
    public void ClosePanel()
    {
        if (curPanel == Panel.main)
        {
            Debug.LogWarning("try close main");
            return;
        }

        UIManager.Instance.EndUI();

        // This runs before curPanel is reassigned, so it hides the panel being closed.
        // GameObject.Find only finds active objects, so that panel object has to still be active
        // here.
        GameObject.Find("Panel_" + curPanel).SetActive(false);

        switch (curPanel)
        {
        case Panel.main:
        {
        }
        break;

        case Panel.room:
        {
            SetMainMusic();
        }
        break;

        case Panel.history:
        {
            foreach (GameObject go in goHUD)
            {
                go.SetActive(true);
            }

            // 미녀갤러리 marks a history opened from the gallery, so closing returns there.
            if (startType == (int)Constants.StartType.미녀갤러리) // 갤러리에서 왔으면
            {
                InitPanel(Panel.gallery);
            }
            else
            {
                // History opened from the HUD returns to main and its music. From the gallery, the
                // gallery is reopened instead and plays its own track.
                SetMainMusic();
            }
        }
        break;

        case Panel.dialog:
        {
            SetMainMusic();
        }
        break;

        case Panel.upgradePu:
        {
        }
        break;

        case Panel.applePu:
        {
            Main_UpdateInfo();
        }
        break;

        case Panel.cardPu:
        {
        }
        break;

        case Panel.lvupPu:
        {
            // At level 5 or below a level-up is followed by that level's mid dialog.
            // Dialog_LoadTable loads "MidDialog" plus Lv - 1, so reaching level 3 plays
            // MidDialog2.
            if (PData.Lv <= 5)
            {
                InitPanel(Panel.dialog, (int)Constants.DialogType.mid);
            }

            // ReqADMid is called on every close of the level-up popup, after the mid dialog has
            // been pushed.
            BC21ADLib.ReqADMid();
        }
        break;

        case Panel.final:
        {
        }
        break;

        case Panel.gallery:
        {
        }
        break;

        case Panel.ending:
        {
        }
        break;

        case Panel.assetChgPu:
        {
        }
        break;

        case Panel.tutorial:
        {
            // Closing the upgrade tutorial opens the upgrade popup it describes.
            if (tutorial_tutorialIdx == (int)Constants.Tutorial.upgrade)
            {
                InitPanel(Panel.upgradePu);
            }
        }
        break;
        }

        // curPanel is taken from UIManager rather than assumed to be main, since popups can be
        // stacked over other panels.
        curPanel = (Panel)UIManager.Instance.GetCurUI();

        UpdateHUD();

        // Restarts the ready sound that InitPanel stopped, but only when all three cards are
        // chosen, which Main_CheckReady marks by enabling the ready collider.
        if (curPanel == Panel.main && main_GoReady.activeSelf && main_GoReady.GetComponent<Collider>().enabled)
        {
            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_readytolevelup", false);
        }
    }

    /// <summary>
    /// Rewrites the top HUD for the current panel. The level title comes from lvTable up to level 5
    /// and from the first final title above that. The label position and back button are first
    /// reset, then shifted or shown for the panels that want them.
    /// </summary>
    public void UpdateHUD()
    {
        lblHUD[0].text = string.Format(Localization.Get("text0"), PData.Lv);
        if (PData.Lv <= 5)
        {
            lblHUD[1].text = XMLTableManager.Instance.lvTable[PData.Lv].title;
        }
        else
        {
            lblHUD[1].text = Constants.GetLvTitleInfo()[0];
        }

        goHUD[0].transform.parent.localPosition = new Vector2(0f, -35f);
        main_GoBtnBack.SetActive(false);

        switch (curPanel)
        {
        case Panel.main:
        {
            // Four captions, one for each tab index 0 to 3, so curTab has to stay inside that
            // range.
            string[] tabNames = new string[]{
                Localization.Get("text7"),
                Localization.Get("text8"),
                Localization.Get("text9"),
                Localization.Get("text10"),
            };
            lblHUD[2].text = tabNames[curTab];
            goHUD[0].transform.parent.localPosition = new Vector2(35f, -35f);
            main_GoBtnBack.SetActive(true);
        }
        break;

        case Panel.room:
        {
            lblHUD[2].text = Localization.Get("text2");
            goHUD[0].transform.parent.localPosition = new Vector2(35f, -35f);
            main_GoBtnBack.SetActive(true);
        }
        break;

        case Panel.history:
        {
            foreach (GameObject go in goHUD)
            {
                go.SetActive(false);
            }
            lblHUD[2].text = Localization.Get("text3");
            main_GoBtnBack.SetActive(true);
        }
        break;

        case Panel.upgradePu:
        {
        }
        break;

        case Panel.applePu:
        {
        }
        break;

        case Panel.cardPu:
        {
        }
        break;

        case Panel.final:
        {
            lblHUD[2].text = Localization.Get("text4");
            goHUD[0].transform.parent.localPosition = new Vector2(35f, -35f);
            main_GoBtnBack.SetActive(true);
        }
        break;

        case Panel.gallery:
        {
            foreach (GameObject go in goHUD)
            {
                go.SetActive(false);
            }
            lblHUD[2].text = Localization.Get("text5");
            main_GoBtnBack.SetActive(true);
        }
        break;

        case Panel.ending:
        {
            // Ending hides only goHUD[0] and keeps the other HUD parts, unlike history and
            // gallery.
            goHUD[0].SetActive(false);
            lblHUD[2].text = Localization.Get("text6");
            main_GoBtnBack.SetActive(true);
        }
        break;

        case Panel.assetChgPu:
        {
        }
        break;
        }

        // Gold is shown with "n0", which adds group separators and no decimals, so 12345 shows as
        // "12,345" in an English culture.
        lblHUD[3].text = PDataBase.asset[(int)AssetInfo.Type.gold].Value.ToString("n0");
    }

    /// <summary>
    /// Callback handed to AssetInfo.CheckAsset and CheckAssetPu. It ignores its argument and calls
    /// BecomeOfferwallAds.ShowOfferwall4.
    /// </summary>
    void OpenAssetChgPu(System.Object o)
    {
        BecomeOfferwallAds.Instance.ShowOfferwall4();
    }

    /// <summary>
    /// Opens the tutorial panel over whatever is in front, only while that tutorial is not marked
    /// cleared. OnClick_Tutorial and OnClick_TutorialPage set the mark, so each tutorial is shown
    /// until then.
    /// </summary>
    public void CheckTutorial(Constants.Tutorial ttIdx)
    {
        if (!PDataBase.isClearTutorial[(int)ttIdx])
        {
            InitPanel(Panel.tutorial, (int)ttIdx);
        }
    }
    #endregion[공통함수]

    #region[ApplePu]

    void Init_ApplePu ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_ApplePu();
    }

    /// <summary>
    /// A timer at or below zero means an apple is ready, so the start view (type 0) opens with a
    /// sound. Otherwise the timer view (type 1) shows the time left and the buy price.
    /// </summary>
    void InitUI_ApplePu ()
    {
        goPanel.transform.Find("Panel_applePu").gameObject.SetActive(true);

        print(PData.appleTimer);

        if (PData.appleTimer <= 0)
        {
            ApplePu_SetActive(0);
            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_itemupgrade_applepopup");
        }
        else
        {
            ApplePu_SetActive(1);
        }

        // The result info stays hidden until ApplePu_Result shows it.
        applePu_GoInfo.SetActive(false);
    }

    void Update_ApplePu ()
    {
    }

    void OnClick_ApplePu (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name == "cancel")
        {
            // ApplePu_Cancel is handed to the two-button popup as its callback.
            UIFramework.Instance.OpenPopup(Localization.Get("text55"), UIFramework.ButtonType.two, ApplePu_Cancel);
        }
        else if (gui.name == "call")
        {   // timer 사과 처리
            // Calling ApplePu_SetActive with no argument hides all three views, including [2],
            // before [2] is shown again, so its animation starts from inactive. The hair is reset
            // because a failed try leaves the character with FailHair.
            ApplePu_SetActive();
            applePu_GoType[2].SetActive(true);
            applePu_GoTypeChar[0].GetComponent<UI_Char>().ResetFailHair();
            applePu_GoTypeChar[0].GetComponent<UI_Char>().UpdateCharUI();
            applePu_Sp2dMent.sprite2D = Sp2dLocalize.GetSp2D("popup_p6_txt2");
            applePu_Sp2dMent.MakePixelPerfect();
            FenbeNia.UIManagerBase<UIManager>.SetActive(applePu_GoTypeResult, -1);
            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_magicapplepage");
            // Music is paused for the effect's playing time as reported by GetPlayingAudioTime, so
            // the effect is heard alone.
            UIManager.Instance.AudioPauseMusic(FenbeNia.UIManagerBase<UIManager>.GetPlayingAudioTime("effect_magicapplepage"), 0f);
        }
        else if (gui.name == "buyApple")
        {
            // The first CheckAsset call, with false, decides whether to go on, and OpenAssetChgPu
            // is passed for that step. Only on S_OK is the same AssetInfo passed with true, and
            // then the timer is zeroed and saved.
            AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, Constants.ApplePrice);
            Constants.ErrorCode ec = AssetInfo.CheckAsset(ai, false, OpenAssetChgPu);
            if (ec == Constants.ErrorCode.S_OK)
            {
                AssetInfo.CheckAsset(ai, true);
                PData.appleTimer = 0;
                PlayerPrefs.SetInt("appleTimer", PData.appleTimer);
                PlayerPrefs.Save();
                UpdateHUD();
                ClosePanel();
                // Closing and reopening the popup runs InitUI_ApplePu again, which now sees a zero
                // timer and shows the start view.
                InitPanel(Panel.applePu);

                // 구매하기
                AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.buyApple));
                Adjust.trackEvent(adjustEvent);
            }
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    /// <summary>
    /// Giving up restarts the apple timer just as a finished try does, saves, and hides the
    /// ready-apple animation on the main screen.
    /// </summary>
    void ApplePu_Cancel (System.Object o)
    {
        // timer 사과 처리
        PData.ResetAppleTimer();
        StorageManager.Instance.Save(StorageManager.SaveData.All);

        main_GoAppleAni.SetActive(false);

        ClosePanel();
    }

    /// <summary>
    /// type -1 hides every view. 0 or 1 fills and shows that view and hides the other one through
    /// type ^ 1, which turns 0 into 1 and 1 into 0, and always hides the animation view [2]. So
    /// type 1 shows [1] and hides [0] and [2]. Only -1, 0 and 1 fit this scheme.
    /// </summary>
    void ApplePu_SetActive (int type = -1)
    {
        if (type == -1)
        {
            foreach (GameObject go in applePu_GoType)
            {
                go.SetActive(false);
            }
        }
        else
        {
            ApplePu_UpdateInfo(type);
            applePu_GoType[type].SetActive(true);
            applePu_GoType[type ^ 1].SetActive(false);
            applePu_GoType[2].SetActive(false);
        }
    }

    /// <summary>
    /// appleTable[AppleLv][0] is the success percent kept as a string, and lvTable gives the BP for
    /// success and failure at the current level.
    /// </summary>
    void ApplePu_UpdateInfo (int type)
    {
        if (type == 0)
        {
            applePu_LblStartPu[0].text = Constants.appleTable[PData.AppleLv][0] + "%";
            applePu_LblStartPu[1].text = string.Format(Localization.Get("text11"), XMLTableManager.Instance.lvTable[PData.Lv].appleBPtrue);
            applePu_LblStartPu[2].text = string.Format(Localization.Get("text12"), XMLTableManager.Instance.lvTable[PData.Lv].appleBPfalse);
        }
        else
        {
            // TimeSpan.ToString gives hours, minutes and seconds, so a timer of 90 shows
            // "00:01:30".
            applePu_LblTimerPu[0].text = TimeSpan.FromSeconds(PData.appleTimer).ToString();
            applePu_LblTimerPu[1].text = Constants.ApplePrice.ToString("n0");
        }
    }

    /// <summary>
    /// Resolves an apple try at random, shows success or failure art, adds BP and restarts the
    /// timer.
    /// </summary>
    public void ApplePu_Result ()
    {
        Util.AnimationReset(applePu_GoType[2]);

        applePu_GoInfo.SetActive(true);

        // Range over ints excludes 100, giving 0 to 99. Success when rand < p covers p values,
        // so p = 30 wins on 30 of 100.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < Int32.Parse(Constants.appleTable[PData.AppleLv][0]))
        {
            // 성공
            FenbeNia.UIManagerBase<UIManager>.SetActive(applePu_GoTypeChar, 1);
            FenbeNia.UIManagerBase<UIManager>.SetActive(applePu_GoTypeResult, 0);
            applePu_Sp2dMent.sprite2D = Sp2dLocalize.GetSp2D("txt_success_p6_2");
            applePu_LblResultPu.text = "BP +" + XMLTableManager.Instance.lvTable[PData.Lv].appleBPtrue;
            // BP goes to the item of curTab, the tab in front when the apple was used. A failure
            // still grants the smaller appleBPfalse amount.
            PData.itemData[curTab].Exp += Int32.Parse(XMLTableManager.Instance.lvTable[PData.Lv].appleBPtrue);
            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_congratulation");
        }
        else
        {
            // 실패
            FenbeNia.UIManagerBase<UIManager>.SetActive(applePu_GoTypeChar, 0);
            applePu_GoTypeChar[0].GetComponent<UI_Char>().FailHair();
            FenbeNia.UIManagerBase<UIManager>.SetActive(applePu_GoTypeResult, 1);
            // The three failure frames are replaced with localized sprites each time before the
            // animation restarts.
            var resultAni = applePu_GoTypeResult[1].transform.GetChild(1).GetComponent<UI2DSpriteAnimation>();
            resultAni.frames[0] = Sp2dLocalize.GetSp2D("animation_failure_p6_1");
            resultAni.frames[1] = Sp2dLocalize.GetSp2D("animation_failure_p6_2");
            resultAni.frames[2] = Sp2dLocalize.GetSp2D("animation_failure_p6_3");
            applePu_GoTypeResult[1].transform.GetChild(1).GetComponent<UI2DSpriteAnimation>().ResetToBeginning();
            applePu_Sp2dMent.sprite2D = Sp2dLocalize.GetSp2D("txt_failure_p6_1");
            applePu_LblResultPu.text = "BP +" + XMLTableManager.Instance.lvTable[PData.Lv].appleBPfalse;
            PData.itemData[curTab].Exp += Int32.Parse(XMLTableManager.Instance.lvTable[PData.Lv].appleBPfalse);
            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_magicapplefailbomb");
        }
        applePu_Sp2dMent.MakePixelPerfect();
        // Both outcomes restart the timer and save everything, so a try cannot be repeated by
        // leaving the popup.
        PData.ResetAppleTimer();
        StorageManager.Instance.Save(StorageManager.SaveData.All);

        main_GoAppleAni.SetActive(false);
    }
    #endregion[ApplePu]

    #region[AssetChgPu]

    void Init_AssetChgPu ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_AssetChgPu();
    }

    /// <summary>
    /// The free buttons, the ad-removal note and the coupon are all shown or hidden by the same
    /// isUseBecomeAd result.
    /// </summary>
    void InitUI_AssetChgPu ()
    {
        goPanel.transform.Find("Panel_assetChgPu").gameObject.SetActive(true);

        AssetChgPu_UpdateUI();

        foreach (GameObject go in assetChgPu_GoBtnFree)
        {
            go.SetActive(Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd());
        }
        adRemoveMent.SetActive(Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd());
        coupon.SetActive(Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd());
    }

    void Update_AssetChgPu ()
    {
    }

    void OnClick_AssetChgPu (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    public void AssetChgPu_PlaySFX() {
    }

    /// <summary>
    /// Puts the gold amount on every label and turns on the marker of each cleared social event.
    /// Markers are only switched on here, never off.
    /// </summary>
    public void AssetChgPu_UpdateUI ()
    {
        foreach (UILabel label in assetChgPu_LblPDAsset)
        {
            label.text = PDataBase.asset[(int)AssetInfo.Type.gold].ValueToString;
        }
        if (PDataBase.isClearAssetEvent[(int)Constants.AssetEvent.rec_facebook])
        {
            assetChgPu_GoClear[0].SetActive(true);
        }
        if (PDataBase.isClearAssetEvent[(int)Constants.AssetEvent.rec_twitter])
        {
            assetChgPu_GoClear[1].SetActive(true);
        }
        if (PDataBase.isClearAssetEvent[(int)Constants.AssetEvent.sub_kkoStory])
        {
            assetChgPu_GoClear[2].SetActive(true);
        }
        if (PDataBase.isClearAssetEvent[(int)Constants.AssetEvent.sub_facebook])
        {
            assetChgPu_GoClear[3].SetActive(true);
        }
    }

    void AssetChgPu_TestFunction ()
    {
    }
    #endregion[AssetChgPu]

    #region [CardPu]
    /// <summary>
    /// selCard starts at -1, so CloseCardPu refuses to close until a card is tapped.
    /// </summary>
    void Init_CardPu ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        selCard = -1;
        InitUI_CardPu();
    }

    void InitUI_CardPu ()
    {
        goPanel.transform.Find("Panel_cardPu").gameObject.SetActive(true);

        List<Transform> childList = cardPu_Grid.GetChildList();

        // At level 0 children 0 and 2 are hidden and only the middle child is filled, with card
        // index 0. From level 1 all children show, and child i gets card index i.
        if (PData.Lv <= 0)
        {
            cardPu_Sp[0].spriteName = "txt_p7_1";
            cardPu_Sp2d.sprite2D = Sp2dLocalize.GetSp2D("txt_p7_2");

            // 강제로 0, 2 block처리.
            childList[0].gameObject.SetActive(false);
            childList[2].gameObject.SetActive(false);

            childList[1].GetComponent<UI_Card>().SetInfo(curTab, 0);
        }
        else
        {
            cardPu_Sp[0].spriteName = "txt_p7_3";
            cardPu_Sp2d.sprite2D = Sp2dLocalize.GetSp2D("txt_p7_4");

            foreach (Transform child in childList)
            {
                child.gameObject.SetActive(true);
            }

            for (int i = 0; i < childList.Count; i++)
            {
                childList[i].GetComponent<UI_Card>().SetInfo(curTab, i);
            }
        }
        FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_warmingboostup");
        UIManager.Instance.AudioPauseMusic(UIManagerBase<UIManager>.GetPlayingAudioTime("effect_warmingboostup"), 0f);
    }

    void Update_CardPu ()
    {
    }

    void OnClick_CardPu (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name.Contains("card"))
        {
            // The number after "card" is used both as the grid child index and as the stored card
            // index, so the children's names have to follow grid order.
            selCard = Util.StringRemoveStartToInt(gui.name, "card");

            List<Transform> childList = cardPu_Grid.GetChildList();
            foreach (Transform child in childList)
            {
                child.GetComponent<UI_Card>().goCardSel.SetActive(false);
            }
            // Only the tapped card keeps its selection highlight.
            childList[selCard].GetComponent<UI_Card>().goCardSel.SetActive(true);

            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_button");
        }
        else if (gui.name == "ok")
        {
            CloseCardPu();
        }
        else if (gui.name == "checkRoom")
        {
            if (CloseCardPu())
            {
                InitPanel(Panel.room);
            }
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    /// <summary>
    /// Stores the chosen card for curTab, saves, clears highlights, closes the popup and refreshes
    /// the ready state. It returns false with a notice and stays open when nothing is chosen, and
    /// "checkRoom" opens the room only on true.
    /// </summary>
    bool CloseCardPu ()
    {
        if (selCard == -1)
        {
            UIFramework.Instance.OpenPopup(Localization.Get("text56"), UIFramework.ButtonType.one);
            return false;
        }

        // At level 0 the stored index is always 0, whichever visible card was tapped; the only
        // visible card is child 1.
        if (PData.Lv <= 0)
        {
            PData.cardData[curTab].idx = 0;
        }
        else
        {
            PData.cardData[curTab].idx = selCard;
        }

        StorageManager.Instance.Save(StorageManager.SaveData.All);

        foreach (var t in cardPu_Grid.GetChildList())
        {
            t.GetComponent<UI_Card>().goCardSel.SetActive(false);
        }
        ClosePanel();
        // Main_CheckReady sees the new card and switches the ready display and its items.
        Main_CheckReady();
        return true;
    }

    void CardPu_TestFunction ()
    {
    }
    #endregion[CardPu]

    #region[Dialog]

    /// <summary>
    /// The table is loaded before the coroutine starts, because InitUI_Dialog reads dialog_type and
    /// the first table line.
    /// </summary>
    void Init_Dialog (int type)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        Dialog_LoadTable(type);
        StartCoroutine(InitUI_Dialog());
    }

    void Update_Dialog ()
    {
    }

    void EndUI_Dialog ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        if (dialog_isEndProc)
            return;

        dialog_isEndProc = true;
        StartCoroutine(Dialog_EndCoroutine());
        End_Dialog();
    }

    void End_Dialog ()
    {
        dialog_isEndProc = false;
    }

    void Dialog_LoadTable (int type)
    {
        dialog_type = (Constants.DialogType)type;
        dialog_curIdx = 0;
        switch (dialog_type)
        {
        case Constants.DialogType.prolog:
            dialog_dialogTable = XMLTableManager.Load<XMLTable.DialogTable>("intro");
            break;

        case Constants.DialogType.mid:
            // A mid dialog is played after the level-up, so it uses Lv - 1. Reaching level 2 loads
            // MidDialog1.
            dialog_dialogTable = XMLTableManager.Load<XMLTable.DialogTable>("MidDialog" + (PData.Lv - 1));
            break;

        case Constants.DialogType.ending:
            if (startType == (int)Constants.StartType.엔딩도감) // 갤러리에서 왔으면
            {
                dialog_EndingIdx = ending_idx;
            }
            else
            {
                // A real ending first records the ending, then turns GetEndingIdx into a
                // zero-based index and starts and saves a new game. A value of 3 loads
                // EndingDialog2. Because NewGame runs before the dialog, the ending's character
                // comes from endingData, not PData.
                PData.SetEndingData();
                dialog_EndingIdx = PData.GetEndingIdx() - 1;
                PData.NewGame();
                StorageManager.Instance.Save(StorageManager.SaveData.All);
            }

            dialog_dialogTable = XMLTableManager.Load<XMLTable.DialogTable>("EndingDialog" + dialog_EndingIdx);
            break;
        }
    }

    void Dialog_Next (bool dialogStart = false)
    {
        if (!dialogStart)
            dialog_curIdx++;

        // Running past the last line ends prolog and mid dialogs at once. An ending instead shows
        // its button set and waits for "skip" or "restart".
        if (dialog_curIdx >= dialog_dialogTable.Length)
        {
            if (dialog_type == Constants.DialogType.ending)
            {
                dialog_GoBtnSet.SetActive(true);
            }
            else
            {
                EndUI_Dialog();
            }

            return;
        }

        XMLTable.DialogTable dt = dialog_dialogTable[dialog_curIdx];
        // Each line's Char and Dir arrays need at least two entries, because Dialog_SetDialog
        // reads indexes 0 and 1 of both.
        StartCoroutine(Dialog_SetDialog(dt.scene, (Constants.DialogAniType)dt.ani, dt.name, dt.line, dt.Char, dt.Dir, dt.bgm, dt.sfx));
    }

    void OnClick_Dialog (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == "next")
        {
            Dialog_Next();
        }
        else if (gui.name == "skip")
        {
            EndUI_Dialog();
        }
        else if (gui.name == "restart")
        {
            // Restart ends the dialog the same way skip does.
            EndUI_Dialog();
        }
        else if (gui.name.Contains("someString"))
        {
        }
    }

    /// <summary>
    /// A prolog activates the panel and shows its first line at once. A mid dialog, and an ending
    /// not started from the ending list, first turn on the fade and wait for its duration, set the
    /// panel up behind it, then wait again.
    /// </summary>
    IEnumerator InitUI_Dialog ()
    {
        switch (dialog_type)
        {
        case Constants.DialogType.prolog:
        {
            goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
            dialog_GoHUD.SetActive(false);
            dialog_char[0].GetComponent<UI_Char>().UpdateCharUI();
            dialog_char[0].GetComponent<UI_Char>().charType[0].SetActive(true);
            Dialog_Next(true);
        }
        break;

        case Constants.DialogType.mid:
        {
            dialog_GoFade[1].SetActive(true);
            yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);

            goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
            dialog_GoHUD.SetActive(false);

            // Up to level 1 the mid dialog shows the basic character; later levels show the saved
            // charSetData.
            if (PData.Lv <= 1)
            {
                dialog_char[0].GetComponent<UI_Char>().UpdateCharUI();
                dialog_char[0].GetComponent<UI_Char>().charType[0].SetActive(true);
            }
            else
            {
                dialog_char[0].GetComponent<UI_Char>().UpdateChar(PData.charSetData);
            }
            Dialog_Next(true);

            yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);
        }
        break;

        case Constants.DialogType.ending:
        {
            if (startType == (int)Constants.StartType.엔딩도감) // 갤러리에서 왔으면
            {
                goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
                Dialog_SetHUD(true);
                dialog_char[0].GetComponent<UI_Char>().SetEndingCharUI(PData.endingData[dialog_EndingIdx].charSetData);
                Dialog_Next(true);
                // Started from the ending list, the skip button is moved to y 520 and there is no
                // fade.
                dialog_btnSkip.localPosition = new Vector3(dialog_btnSkip.localPosition.x, 520f);
            }
            else
            {
                dialog_GoFade[1].SetActive(true);
                yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);

                goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
                Dialog_SetHUD(true);
                dialog_char[0].GetComponent<UI_Char>().SetEndingCharUI(PData.endingData[dialog_EndingIdx].charSetData);
                Dialog_Next(true);

                yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);
            }
        }
        break;
        }
    }
    /// <summary>
    /// Child 0 of dialog_TrHUDType is the normal HUD and child 1 the ending HUD, and exactly one of
    /// them is shown.
    /// </summary>
    void Dialog_SetHUD (bool ending)
    {
        UpdateHUD();
        dialog_TrHUDType.GetChild(0).gameObject.SetActive(!ending);
        dialog_TrHUDType.GetChild(1).gameObject.SetActive(ending);

        if (ending)
        {
            // The ending number is shown one-based, so index 0 shows as ending 1.
            dialog_LblHUD[0].text = Localization.Get("text14") + (dialog_EndingIdx + 1);
            dialog_LblHUD[1].text = PData.endingData[dialog_EndingIdx].EndingTitle;
        }
    }

    /// <summary>
    /// Plays one line. Input is off while Dialog_DialogAni runs, then background, name, text,
    /// characters, music and sound are applied.
    /// </summary>
    IEnumerator Dialog_SetDialog (string scene, Constants.DialogAniType ani, string name, string line, string[] chars, int[] dirs, string bgm, string sfx)
    {
        FenbeNia.UIManagerBase<UIManager>.CameraInput(false);
        yield return StartCoroutine(Dialog_DialogAni(scene, ani, dirs));
        FenbeNia.UIManagerBase<UIManager>.CameraInput(true);

        // "0" in scene, name or bgm means the line keeps its background, shows no name or keeps
        // the music. "bg_4" is the only background taken from the localized textures; the others
        // load from Resources/dialogBg.
        if (scene != "0")
        {
            if (scene == "bg_4")
            {
                dialog_scene.mainTexture = Sp2dLocalize.GetTexture(scene);
            }
            else
            {
                dialog_scene.mainTexture = Resources.Load("dialogBg/" + scene) as Texture;
            }
        }
        if (name != "0")
        {
            dialog_LblName.text = name;
        }
        else
        {
            dialog_LblName.text = string.Empty;
        }
        dialog_LblLine.text = line;
        Util.TweenResetStart(dialog_LblLine.gameObject);

        foreach (GameObject char_ in dialog_char)
        {
            char_.SetActive(false);
        }
        // All three character slots are hidden first, so only the two characters named by this
        // line stay visible.
        Dialog_SetChar(chars[0], dirs[0]);
        Dialog_SetChar(chars[1], dirs[1]);

        if (bgm != "0")
        {
            FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic(bgm);
        }

        // sfx has no "0" check and is always passed to AudioPlay.
        FenbeNia.UIManagerBase<UIManager>.AudioPlay(sfx);
    }

    /// <summary>
    /// "0" means no character. "1" is the main character in slot 0, placed at x -175 for left or x
    /// 175 for right. Any other value is a texture name for a side slot.
    /// </summary>
    void Dialog_SetChar (string chars, int dirs)
    {
        if (chars == "0")
            return;

        if (chars == "1")
        {
            dialog_char[0].SetActive(true);
            if (dirs == (int)Constants.DialogDirType.left)
            {
                dialog_char[0].transform.localPosition = new Vector2(-175f, 100f);
            }
            else if (dirs == (int)Constants.DialogDirType.right)
            {
                dialog_char[0].transform.localPosition = new Vector2(175f, 100f);
            }

            if((dialog_EndingIdx == 5 && dialog_curIdx >= 36) || ( dialog_EndingIdx == 9 && dialog_curIdx >= 35))
            {
                dialog_char[0].GetComponent<UI_Char>().SetBasicCharUI(0);
            }
        }
        else
        {
            if (dialog_char[1].activeSelf)
            {
                Dialog_SetSubChar(chars, dirs);
            }
            else
            {
                Dialog_SetSubChar(chars, dirs);
            }
        }
    }

    /// <summary>
    /// Left puts the texture in slot 1; any other direction uses slot 2. goChar is always
    /// overwritten, so its argument has no effect.
    /// </summary>
    void Dialog_SetSubChar (string chars, int dirs, GameObject goChar = null)
    {
        if (dirs == (int)Constants.DialogDirType.left)
        {
            dialog_char[1].GetComponent<UITexture>().mainTexture = Resources.Load("dialogChar/" + chars) as Texture;
            dialog_char[1].SetActive(true);
            goChar = dialog_char[1];
        }
        else
        {
            dialog_char[2].GetComponent<UITexture>().mainTexture = Resources.Load("dialogChar/" + chars) as Texture;
            dialog_char[2].SetActive(true);
            goChar = dialog_char[2];
        }

        // The slot objects are reused for every line, so both tweens are set each time: rotation
        // only for "f_5_0", position only for "f_6_0", and neither for any other character.
        if (chars == "f_5_0")
        {
            goChar.GetComponent<TweenRotation>().enabled = true;
            goChar.GetComponent<TweenPosition>().enabled = false;
        }
        else if (chars == "f_6_0")
        {
            goChar.GetComponent<TweenRotation>().enabled = false;
            goChar.GetComponent<TweenPosition>().enabled = true;
        }
        else
        {
            goChar.GetComponent<TweenRotation>().enabled = false;
            goChar.GetComponent<TweenPosition>().enabled = false;
        }
    }

    /// <summary>
    /// Turns off any aura or bang effect left from the previous line, then plays this line's
    /// effect. Only FI makes the caller wait; bang and aura just switch objects on, and none and FO
    /// do nothing here.
    /// </summary>
    IEnumerator Dialog_DialogAni (string scene, Constants.DialogAniType ani, int[] dirs)
    {
        foreach (GameObject go in dialog_auraAni)
        {
            if (go.activeSelf)
                go.SetActive(false);
        }

        foreach (GameObject go in dialog_bangAni)
        {
            if (go.activeSelf)
                go.SetActive(false);
        }

        switch (ani)
        {
        case Constants.DialogAniType.none:
            break;

        // The fade-in waits one fade duration, swaps the background and clears characters and text
        // behind the fade, then waits again before the new line is drawn.
        case Constants.DialogAniType.FI:
        {
            dialog_GoFade[1].SetActive(true);
            yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);

            if (scene != "0")
            {
                if (scene == "bg_4")
                {
                    dialog_scene.mainTexture = Sp2dLocalize.GetTexture(scene);
                }
                else
                {
                    dialog_scene.mainTexture = Resources.Load("dialogBg/" + scene) as Texture;
                }
            }

            foreach (GameObject go in dialog_char)
                go.SetActive(false);

            dialog_LblName.text = string.Empty;
            dialog_LblLine.text = string.Empty;

            yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);
        }
        break;

        case Constants.DialogAniType.FO:
            break;

        case Constants.DialogAniType.bang:
        {
            // When the two directions differ, left wins, because it is tested first.
            if (dirs[0] == (int)Constants.DialogDirType.left || dirs[1] == (int)Constants.DialogDirType.left)
            {
                // Switching off and then on restarts the bang effect even if it was still playing.
                dialog_bangAni[0].SetActive(false);
                dialog_bangAni[0].SetActive(true);
            }
            else if (dirs[0] == (int)Constants.DialogDirType.right || dirs[1] == (int)Constants.DialogDirType.right)
            {
                dialog_bangAni[1].SetActive(false);
                dialog_bangAni[1].SetActive(true);
            }
        }
        break;

        case Constants.DialogAniType.aura:
        {
            if (dirs[0] == (int)Constants.DialogDirType.left || dirs[1] == (int)Constants.DialogDirType.left)
            {
                dialog_auraAni[0].SetActive(true);
            }
            else if (dirs[0] == (int)Constants.DialogDirType.right || dirs[1] == (int)Constants.DialogDirType.right)
            {
                dialog_auraAni[1].SetActive(true);
            }
        }
        break;
        }
    }

    /// <summary>
    /// Closes a dialog behind the fade, with input off until the second wait ends. Each type then
    /// goes to its own next step.
    /// </summary>
    IEnumerator Dialog_EndCoroutine ()
    {
        dialog_GoFade[1].SetActive(true);
        FenbeNia.UIManagerBase<UIManager>.CameraInput(false);
        yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);

        switch (dialog_type)
        {
        // After the prolog: mark it cleared, close the dialog, which restores the main music,
        // check the daily reward, and open the tutorial pages if the main tutorial is not cleared.
        case Constants.DialogType.prolog:
            PDataBase.ClearProlog();
            ClosePanel();
            dialog_GoHUD.SetActive(true);
            Main_CheckDailyReward();

            if (!PDataBase.isClearTutorial[(int)Constants.Tutorial.main])
            {
                InitPanel(Panel.tutorialPage);
            }

            // adjust
            BecomeOfferwallAds.Instance.SendFirstTimeExperience("Player Lv : " + PData.Lv);

            AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.lv, PData.Lv));
            Adjust.trackEvent(adjustEvent);
            break;

        case Constants.DialogType.mid:
            ClosePanel();
            dialog_GoHUD.SetActive(true);

            // After a mid dialog at level 5 or above, with the ending button still hidden because
            // the level is not yet 6, the final panel opens. This is how reaching level 5 leads
            // into it.
            if (PData.Lv >= 5 && !lvupPu_GoEndingBtn[0].activeSelf)
            {
                InitPanel(Panel.final);
            }
            else
            {// appreview
                // Otherwise the review request opens at levels 1 and 4, until isClearReview is
                // stored as 1.
                if (PlayerPrefs.GetInt("isClearReview") != 1)
                {
                    if (PData.Lv == 1 || PData.Lv == 4)
                    {
                        UIManager.Instance.OpenPuAppReview();
                    }
                }
            }
            break;

        case Constants.DialogType.ending:
            // Started from the ending list, the dialog returns to the list with the normal HUD and
            // hidden buttons. A real ending instead leaves for the intro scene and drops the
            // midAdKey flags of the finished game.
            if (startType == (int)Constants.StartType.엔딩도감) // 갤러리에서 왔으면
            {
                ClosePanel();
                Dialog_SetHUD(false);
                dialog_GoBtnSet.SetActive(false);
                InitPanel(Panel.ending);

                // 갤러리 버그 수정
                dialog_char[0].GetComponent<UI_Char>().charType[1].SetActive(false);
            }
            else
            {
                UIManager.Instance.LoadLevel(UIManager.Scene.intro);
                FenbeNia.UIManagerBase<UIManager>.CameraInput(true);
                BC21ADLib.ReqADMid();

                PlayerPrefs.DeleteKey(midAdKey);
            }
            break;
        }

        yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);
        FenbeNia.UIManagerBase<UIManager>.CameraInput(true);
    }

    void Dialog_TestFunction ()
    {
    }
    #endregion[Dialog]

    /// <summary>
    /// Only a RATED result stores isClearReview as 1, which stops later review requests from
    /// Dialog_EndCoroutine.
    /// </summary>
    void onRatePopUpClose(IOSDialogResult result)
    {
        switch (result)
        {
        case IOSDialogResult.RATED:
            UnityEngine.Debug.Log("Rate button pressed");
            PlayerPrefs.SetInt("isClearReview", 1);
            PlayerPrefs.Save();
            break;

        case IOSDialogResult.REMIND:
            UnityEngine.Debug.Log("Remind button pressed");
            break;

        case IOSDialogResult.DECLINED:
            UnityEngine.Debug.Log("Decline button pressed");
            break;
        }
    }

    #region[Ending]

    void Init_Ending ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_Ending();
    }

    /// <summary>
    /// Shows the ending list. The grid is filled only on the first visit, with
    /// Constants.EndingCount items whose names end in their index, and later visits reuse them.
    /// </summary>
    void InitUI_Ending ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
        UpdateHUD();

        if (ending_GoGrid.transform.childCount <= 0)
        {
            int endingCnt = Constants.EndingCount;
            for (int i = 0; i < endingCnt; i++)
            {
                GameObject go = NGUITools.AddChild(ending_GoGrid, ending_GoGridItem);
                // Instantiated objects get "(Clone)" appended to the prefab name, so the names
                // become "endingGridItem(Clone)0", "endingGridItem(Clone)1" and so on, which
                // OnClick_Ending parses back.
                go.name += i.ToString();
            }
        }
    }

    void Update_Ending ()
    {
    }

    /// <summary>
    /// Starts the fade coroutine, which closes the list and opens the ending dialog after one fade
    /// duration.
    /// </summary>
    void EndUI_Ending ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        StartCoroutine(_EndUI_Ending());
        End_Ending();
    }

    IEnumerator _EndUI_Ending ()
    {
        dialog_GoFade[1].SetActive(true);
        yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);

        ClosePanel();
        InitPanel(Panel.dialog, (int)Constants.DialogType.ending);

        yield return new WaitForSeconds(dialog_GoFade[1].GetComponent<UITweener>().duration);
    }

    void End_Ending ()
    {
    }

    void OnClick_Ending (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name == "goIntro" || gui.name == "goBack")
        {
            UIManager.Instance.LoadLevel(UIManager.Scene.intro);
        }
        else if (gui.name.Contains("endingGridItem(Clone)"))
        {
            // A null endingData entry is a locked ending. From index 24 up it can only be
            // reported. Below that it can be bought once at least three endings are unlocked. An
            // unlocked ending plays its dialog.
            ending_idx = Util.StringRemoveStartToInt(gui.name, "endingGridItem(Clone)");

            if (PData.endingData[ending_idx] == null)
            {
                if (ending_idx >= 24)
                {
                    UIFramework.Instance.OpenPopup(Localization.Get("text58"), UIFramework.ButtonType.one);
                }
                else
                {
                    // 최소 3개 이상!
                    if (PData.endingData.Count(ed => ed != null) <= 2)
                    {
                        // With two unlocked endings, tapping a locked one shows text59 and stops.
                        // With three it opens the purchase popup. Debug builds skip this limit.
                        if (Util.IsDebugBuild(true) == false)
                        {
                            UIFramework.Instance.OpenPopup(Localization.Get("text59"), UIFramework.ButtonType.one);
                            return;
                        }
                    }

                    print(PData.endingData.Count(ed => ed != null));

                    AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, Constants.EndingPrice);
                    // ending_idx is passed as the popup argument and comes back to Ending_Buy as
                    // its object.
                    AssetInfo.CheckAssetPu(ai, Localization.Get("text66"), Ending_Buy, OpenAssetChgPu, ending_idx);
                }
                return;
            }

            EndUI_Ending();
        }
        else if (gui.name.Contains("someString"))
        {
        }
    }

    /// <summary>
    /// o is the ending index boxed by CheckAssetPu. The gold is taken, the ending is created as
    /// unlocked and saved, its grid item is refreshed, and its dialog starts.
    /// </summary>
    void Ending_Buy (System.Object o)
    {
        var ai = new AssetInfo(AssetInfo.Type.gold, Constants.EndingPrice);

        AssetInfo.CheckAsset(ai, true);
        PData.endingData[(int)o] = new GameData.EndingData((int)o, true);
        StorageManager.Instance.Save(StorageManager.SaveData.All);

        UpdateHUD();
        ending_GoGrid.GetComponent<UIGrid>().GetChild((int)o).GetComponent<UI_EndingGridItem>().UpdateUI();

        EndUI_Ending();

        // adjust
        BecomeOfferwallAds.Instance.SendRetention("ending" + ((int)o + 1).ToString());

        AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.buyEnding));
        Adjust.trackEvent(adjustEvent);
    }

    void Ending_TestFunction ()
    {
    }
    #endregion[Ending]

    #region[Final]
    void Init_Final ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_Final();
    }

    /// <summary>
    /// Once isOpenLv5 is set, the price is blanked and the button texture switched, and a later tap
    /// only shows the notice.
    /// </summary>
    void InitUI_Final ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);

        final_GoNotiPu.SetActive(false);

        if (PData.isOpenLv5)
        {
            final_LblLv6Price.text = string.Empty;
            final_LblLv6Price.GetComponentInParent<UITexture>().mainTexture = Sp2dLocalize.GetTexture("btn_p12_3");
        }
        else
        {
            final_LblLv6Price.text = Constants.OpenLv6Price.ToString("n0");
        }
    }

    void Update_Final ()
    {
    }

    /// <summary>
    /// endingDialog plays an ending at once. openLv6 buys the next stage through Final_OpenLv6Del.
    /// closeLv6Pu returns to main on the reward tab through Main_InitFinal.
    /// </summary>
    void OnClick_Final (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == "endingDialog")
        {
            ClosePanel();
            InitPanel(Panel.dialog, (int)Constants.DialogType.ending);
        }
        else if (gui.name == "openLv6")
        {
            if (PData.isOpenLv5)
            {
                final_GoNotiPu.SetActive(true);
            }
            else
            {
                AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, Constants.OpenLv6Price);
                AssetInfo.CheckAssetPu(ai, Localization.Get("text66"), Final_OpenLv6Del, OpenAssetChgPu, 0);
            }
        }
        else if (gui.name == "closeLv6Pu")
        {
            ClosePanel();
            Main_InitFinal();
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    /// <summary>
    /// Purchase callback: takes the gold, sets isOpenLv5, saves and shows the notice. InitUI checks
    /// this flag so the final panel no longer opens at scene start.
    /// </summary>
    void Final_OpenLv6Del (object o)
    {
        var ai = new AssetInfo(AssetInfo.Type.gold, Constants.OpenLv6Price);

        AssetInfo.CheckAsset(ai, true);
        PData.isOpenLv5 = true;
        StorageManager.Instance.Save(StorageManager.SaveData.All);
        final_GoNotiPu.SetActive(true);

        // adjust
        BecomeOfferwallAds.Instance.SendRetention("final");

        AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.openLv6));
        Adjust.trackEvent(adjustEvent);
    }
    void Final_TestFunction ()
    {
    }
    #endregion[Final]

    #region[Gallery]

    void Init_Gallery ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_Gallery();
    }

    void InitUI_Gallery ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);

        Gallery_UpdateUI();
        UpdateHUD();

        FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic("playbgm_fittingroom_beautygallery");
    }

    void Update_Gallery ()
    {
    }

    void End_Gallery ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        EndUI_Gallery();
    }

    void EndUI_Gallery ()
    {
    }

    void OnClick_Gallery (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name == "left")
        {
            Gallery_UpdateUI(-1);
        }
        else if (gui.name == "right")
        {
            Gallery_UpdateUI(1);
        }
        else if (gui.name == "goHistory")
        {
            ClosePanel();
            InitPanel(Panel.history, gallery_curIdx);
        }
        else if (gui.name == "goIntro" || gui.name == "goBack")
        {
            UIManager.Instance.LoadLevel(UIManager.Scene.intro);
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    /// <summary>
    /// offset -1 or 1 moves gallery_curIdx through Util.GetCircularIdx, bounded by PData.beautyLine
    /// - 1. 0 only redraws the current entry.
    /// </summary>
    void Gallery_UpdateUI (int offset = 0)
    {
        if (offset == -1)
        {
            gallery_curIdx = Util.GetCircularIdx(gallery_curIdx, true, PData.beautyLine - 1);
        }
        else if (offset == 1)
        {
            gallery_curIdx = Util.GetCircularIdx(gallery_curIdx, false, PData.beautyLine - 1) ;
        }

        gallery_LblInfo.text = string.Format(Localization.Get("text15"), gallery_curIdx + 1);
        // The stage-4 charSetData's finalType chooses the look. 화떡녀 and 존예보스 show a fixed picture
        // from finalCharTxSource, 성괴녀 shows the character from stage 4 data, and none shows stage
        // 3 data.
        switch ((Constants.FinalType)PData.galleryData[gallery_curIdx].charSetData[4].finalType)
        {
        case Constants.FinalType.화떡녀:
        case Constants.FinalType.존예보스:
        {
            gallery_char.GetComponent<UIPanel>().enabled = false;
            gallery_GoFinal.gameObject.SetActive(true);
            gallery_GoFinal.mainTexture = finalCharTxSource[PData.galleryData[gallery_curIdx].charSetData[4].finalType];
        }
        break;

        case Constants.FinalType.성괴녀:
        {
            gallery_char.SetGalleryCharUI(PData.galleryData[gallery_curIdx].charSetData[4]);
            gallery_char.GetComponent<UIPanel>().enabled = true;
            gallery_GoFinal.gameObject.SetActive(false);
            gallery_char.SetSurgiholic();
        }
        break;

        case Constants.FinalType.none:
        {
            gallery_char.SetGalleryCharUI(PData.galleryData[gallery_curIdx].charSetData[3]);
            gallery_char.GetComponent<UIPanel>().enabled = true;
            gallery_GoFinal.gameObject.SetActive(false);
        }
        break;
        }
    }

    void Gallery_TestFunction ()
    {
    }
    #endregion[Gallery]

    #region[History]

    void Init_History (int beautyLine)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        history_beautyLine = beautyLine; // 불러온 미녀갤러리 번호
        InitUI_History();
    }

    /// <summary>
    /// Sets up history for history_beautyLine with its line number, share rewards and the current
    /// slot, then opens the history tutorial if it is not cleared.
    /// </summary>
    void InitUI_History ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);

        UpdateHUD();

        history_LblInfo[0].text = string.Format(Localization.Get("text15"), history_beautyLine + 1);

        // Both share-reward labels show the same Constants.KkoShareReward_Char amount.
        history_LblInfo[4].text = "+" + Constants.KkoShareReward_Char;
        history_LblInfo[5].text = "+" + Constants.KkoShareReward_Char;

        History_UpdateUI();

        CheckTutorial(Constants.Tutorial.history);
        
        FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic("playbgm_fittingroom_beautygallery");
    }

    void Update_History ()
    {
    }

    void End_History ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        EndUI_History();
    }

    void EndUI_History ()
    {
    }

    void OnClick_History (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == "left")
        {
            History_UpdateUI(-1);
        }
        else if (gui.name == "right")
        {
            History_UpdateUI(1);
        }
        else if (gui.name == "goBack")
        {
            history_GoFinal.gameObject.SetActive(false);

            ClosePanel();
        }
        else if (gui.name == string.Empty)
        {
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    /// <summary>
    /// Steps the slot left or right with wrap-around, resets the old dot's sprite, highlights the
    /// new one, and shows that slot as unlocked or locked.
    /// </summary>
    void History_UpdateUI (int offset = 0)
    {
        if (offset == -1)
        {
            history_grid.GetChild(history_curIdx).GetComponent<UISprite>().spriteName = "slide_p10_1";
            // The compound assignment runs first and the test reads the new value, so 0 minus one
            // gives -1 and wraps to 5.
            history_curIdx = (history_curIdx -= 1) >= 0 ? history_curIdx : 5;
        }
        else if (offset == 1)
        {
            history_grid.GetChild(history_curIdx).GetComponent<UISprite>().spriteName = "slide_p10_1";
            // 5 plus one gives 6, which fails the test and wraps to 0.
            history_curIdx = (history_curIdx += 1) <= 5 ? history_curIdx : 0;
        }

        history_grid.GetChild(history_curIdx).GetComponent<UISprite>().spriteName = "slide_p10_2";

        // A slot is open when it is below the current level, or always when history was reached
        // from the gallery. Opening with level 3 shows slots 0 to 2.
        if (history_curIdx < PData.Lv || startType == (int)Constants.StartType.미녀갤러리)
        {
            GameObject.Find("kkoShareSet").transform.GetChild(0).gameObject.SetActive(true);
            
            if (history_curIdx <= 4) // Lv 1 ~ 5까지 타이틀 호수 스킨 제목은 각각 6개
            {
                history_char.GetComponent<UIPanel>().enabled = true;
                history_GoFinal.gameObject.SetActive(false);
                history_LblInfo[2].text = string.Format(Localization.Get("text0"), history_curIdx + 1) + " [" + XMLTableManager.Instance.lvTable[history_curIdx + 1].title + "]";
                history_LblInfo[3].text = XMLTableManager.Instance.lvTable[history_curIdx + 1].titleDesc;
                history_char.SetHistoryCharUI(history_beautyLine, (history_curIdx + 1));
                History_Lock(false);
                history_char.SetFaceActive();
            }
            else // 6, 7, 8
            {// 엔딩 갤러리에 이 타이틀들은 하나만 존재하며, 강제 지정.
                History_Lock(false);
                // Slot 5 shows the final result of the line by its finalType: a fixed picture for
                // 화떡녀 and 존예보스, the character for 성괴녀, and a lock for none.
                switch ((Constants.FinalType)PData.galleryData[history_beautyLine].charSetData[4].finalType)
                {
                case Constants.FinalType.화떡녀:
                {
                    history_LblInfo[2].text = string.Format(Localization.Get("text0"), history_curIdx + 1) + " [" + Constants.lvTitleInfo[0][0] + "]";
                    history_LblInfo[3].text = Constants.lvTitleInfo[0][1];
                    history_char.GetComponent<UIPanel>().enabled = false;
                    history_GoFinal.gameObject.SetActive(true);
                    history_GoFinal.mainTexture = finalCharTxSource[PData.galleryData[history_beautyLine].charSetData[4].finalType];
                }
                break;

                case Constants.FinalType.존예보스:
                {
                    history_LblInfo[2].text = string.Format(Localization.Get("text0"), history_curIdx + 1) + " [" + Constants.lvTitleInfo[1][0] + "]";
                    history_LblInfo[3].text = Constants.lvTitleInfo[1][1];
                    history_char.GetComponent<UIPanel>().enabled = false;
                    history_GoFinal.gameObject.SetActive(true);
                    history_GoFinal.mainTexture = finalCharTxSource[PData.galleryData[history_beautyLine].charSetData[4].finalType];
                }
                break;

                case Constants.FinalType.성괴녀:
                {
                    history_LblInfo[2].text = string.Format(Localization.Get("text0"), history_curIdx + 1) + " [" + Constants.lvTitleInfo[2][0] + "]";
                    history_LblInfo[3].text = Constants.lvTitleInfo[2][1];
                    history_char.SetHistoryCharUI(history_beautyLine, (history_curIdx + 1));
                    history_char.SetSurgiholic();
                }
                break;

                case Constants.FinalType.none:
                {
                    history_LblInfo[2].text = string.Format(Localization.Get("text0"), history_curIdx + 1) + " [?]";
                    history_LblInfo[3].text = "??";
                    history_char.GetComponent<UIPanel>().enabled = false;
                    History_Lock(true);
                    GameObject.Find("kkoShareSet").transform.GetChild(0).gameObject.SetActive(false);
                }
                break;
                }
            }
        }
        else
        {
            // A closed slot shows "?" text, the lock and no share button.
            history_LblInfo[2].text = string.Format(Localization.Get("text0"), history_curIdx + 1) + " [?]";
            history_LblInfo[3].text = "??";
            History_Lock(true);
            GameObject.Find("kkoShareSet").transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// b true shows the lock instead of the character. Slot 5 uses the large lock sprite and every
    /// other slot the normal one.
    /// </summary>
    void History_Lock (bool b)
    {
        history_GoType[0].SetActive(!b); // 미녀
        history_GoType[1].SetActive(b);  // 자물쇠
        if (b && history_curIdx >= 5)
        {
            history_GoType[1].transform.GetChild(0).GetComponent<UISprite>().spriteName = "bg_p10_lock_2"; // 큰 잠금
        }
        else
        {
            history_GoType[1].transform.GetChild(0).GetComponent<UISprite>().spriteName = "bg_p10_lock_1"; // 정상적인 잠금
        }
    }

    void History_TestFunction ()
    {
    }
    #endregion[History]

    #region[lvup]

    /// <summary>
    /// Resets isShareFB and reports the reached level to BecomeOfferwallAds and Adjust each time
    /// the level-up popup opens.
    /// </summary>
    void Init_lvupPu ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        isShareFB = false;


        BecomeOfferwallAds.Instance.SendFirstTimeExperience("Player Lv : " + PData.Lv);

        AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.lv, PData.Lv));
        Adjust.trackEvent(adjustEvent);


        InitUI_lvupPu();
    }

    /// <summary>
    /// Fills the level-up popup. Up to level 5 the title comes from lvTable. Above that, the reward
    /// tab's Exp compared with Constants.lvTitleExp chooses one of three final titles and looks.
    /// </summary>
    void InitUI_lvupPu ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);

        // Lv.6, Lv.7 두 Type의 미녀가 배우자만으로 업데이트 되지 않아 추가 수정
        foreach (UI_Char charCtrl in GameObject.FindObjectsOfType<UI_Char>())
        {
            Debug.Log("instance id: " + charCtrl.gameObject.GetInstanceID());
            charCtrl.UpdateCharUI();
        }

        lvupPu_GoTypeLv6[0].SetActive(true);
        lvupPu_GoTypeLv6[1].SetActive(false);

        if (PData.Lv <= 5)
        {
            lvupPu_LblInfo[0].text = string.Format(Localization.Get("text0"), PData.Lv) + " [" + XMLTableManager.Instance.lvTable[PData.Lv].title + "]";
            lvupPu_LblInfo[1].text = XMLTableManager.Instance.lvTable[PData.Lv].titleDesc;
        }
        else // 6, 7, 8 타이틀 세팅(미녀타입 2종 / 타이틀명 2종)
        {
            lvupPu_GoTypeLv6[0].SetActive(false);
            lvupPu_GoTypeLv6[1].SetActive(true);
            lvupPu_TxLv6.mainTexture = finalCharTxSource[(int)Constants.FinalType.화떡녀];
            string titleName = Constants.lvTitleInfo[0][0];
            string titleDesc = Constants.lvTitleInfo[0][1];
            // Exp at or above lvTitleExp[1] gives title 2 and the live character, with both type
            // objects hidden. Exp from lvTitleExp[0] up to below [1] gives title 1 and the 존예보스
            // picture. Anything lower keeps title 0 and the 화떡녀 picture.
            if (PData.itemData[(int)Constants.Tab.비책].Exp >= Constants.lvTitleExp[1])
            {
                lvupPu_GoTypeLv6[0].SetActive(false);
                lvupPu_GoTypeLv6[1].SetActive(false);
                lvupPu_UIChar.UpdateChar(PData.charSetData);
                titleName = Constants.lvTitleInfo[2][0];
                titleDesc = Constants.lvTitleInfo[2][1];
            }
            else if (PData.itemData[(int)Constants.Tab.비책].Exp >= Constants.lvTitleExp[0])
            {
                lvupPu_GoTypeLv6[0].SetActive(false);
                lvupPu_GoTypeLv6[1].SetActive(true);
                lvupPu_TxLv6.mainTexture = finalCharTxSource[(int)Constants.FinalType.존예보스];
                titleName = Constants.lvTitleInfo[1][0];
                titleDesc = Constants.lvTitleInfo[1][1];
            }
            lvupPu_LblInfo[0].text = string.Format(Localization.Get("text0"), PData.Lv) + " [" + titleName + "]";
            lvupPu_LblInfo[1].text = titleDesc;
        }

        // At level 6 or above the ending buttons appear and the close button goes, so the ending
        // dialog is the only way on.
        foreach (GameObject go in lvupPu_GoEndingBtn)
        {
            go.SetActive(PData.Lv >= 6);
        }
        lvupPu_GoCloseBtn.SetActive(PData.Lv <= 5);

        FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_beautylevelup");
        UIManager.Instance.AudioPauseMusic(UIManagerBase<UIManager>.GetPlayingAudioTime("effect_beautylevelup"), 0f);
    }

    void Update_lvupPu ()
    {
    }

    void OnClick_lvupPu (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == "close")
        {
        }
        else if (gui.name == "endingDialog")
        {
            ClosePanel();
            InitPanel(Panel.dialog, (int)Constants.DialogType.ending);
        }
        else if (gui.name == string.Empty)
        {
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    void lvupPu_TestFunction ()
    {
    }
    #endregion[lvup]

    #region[Main]
    void Init_Main ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_Main();
    }

    /// <summary>
    /// Level 5 or above switches to the reward tab first. Then the display is refreshed and one
    /// item coroutine each is started for the three item tabs, along with the apple timer.
    /// </summary>
    void InitUI_Main ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);

        if (PData.Lv >= 5)
        {
            Main_InitFinal();
        }
        Main_UpdateInfo();
        UpdateHUD();

        // These coroutines run for the rest of the scene. The reward tab's coroutine is started
        // separately by Main_InitFinal.
        StartCoroutine(Main_AddItem((int)Constants.Tab.헤어));
        StartCoroutine(Main_AddItem((int)Constants.Tab.얼굴));
        StartCoroutine(Main_AddItem((int)Constants.Tab.패션));
        StartCoroutine(Main_AppleTimer());
        Main_SetActiveApple();
        SetActiveCurTabItem();
    }

    void Update_Main ()
    {
    }

    /// <summary>
    /// Handles the main screen: apple, tab toggles in group 1, item taps, the stop and level-up
    /// buttons, the fever popup and the final-guide popup.
    /// </summary>
    void OnClick_Main (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name == "apple") // 명시적으로 처리해줍시다.
        {
            if (FindObjectOfType<UI_Char>().state == UI_Char.State.Move)
                return;

            if (PData.itemData[curTab].IsMaxExp())
                return;

            InitPanel(Panel.applePu);
            return;
        }
        else if (gui.name.Contains("tab") && gui.GetComponent<UIToggle>().group == 1)
        {
            if (PData.Lv >= 5)
            {
                SetEnableTabBtnGrid(false);
                return;
            }

            if (FindObjectOfType<UI_Char>().state == UI_Char.State.Move)
            {
                SetEnableTabBtnGrid(false);
                return;
            }

            if (gui.GetComponent<UIToggle>().enabled == false)
            {
                SetEnableTabBtnGrid(true);
            }

            // The reward tab cannot be picked before level 5; its toggle is disabled and a notice
            // is shown.
            if (Util.StringRemoveStartToInt(gui.name, "tab") == (int)Constants.Tab.비책 && PData.Lv < 5)
            {
                gui.GetComponent<UIToggle>().enabled = false;
                UIFramework.Instance.OpenPopup(Localization.Get("text60"), UIFramework.ButtonType.one);
                return;
            }

            curTab = Util.StringRemoveStartToInt(gui.name, "tab");
            Util.SetPage(panelSpring, curTab);
            SetActiveCurTabItem();
            Main_UpdateInfo();
            UpdateHUD();
            return;
        }
        else if (gui.name == "item")
        {
            // Taps are ignored on a tab whose BP is full and whose card is already chosen.
            if (PData.itemData[curTab].IsMaxExp() && PData.cardData[curTab].idx != -1)
                return;

            gui.GetComponentInParent<UI_Item>().SetState(UI_Item.State.Idle);
            FindObjectOfType<UI_Char>().SetState(UI_Char.State.Move, gui.transform.parent.gameObject);

            // main_feverCnt is always incremented first. During fever each tap also adds an item
            // when Create succeeds.
            if (++main_feverCnt == Constants.feverCnt || (main_isFever && PData.itemData[curTab].Create()))
            {
                Main_AddItemFever();
            }

            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_touchitem");

            // The fever popup opens on every tap that brings main_ADCnt to a multiple of
            // Constants.ADCnt, unless ads are removed.
            if (!PDataBase.isADFree)
            {
                if (++main_ADCnt % Constants.ADCnt == 0)
                {
                    if (toggleAD == false)
                    {
                        Main_OpenPuFever();
                    }
                }
            }

            if (main_ADCnt == 31) // 31 트리거 받기
            {
                CheckTutorial(Constants.Tutorial.upgrade);
            }
        }
        else if (gui.name == "stop")
        {
            main_GoPuStop.SetActive(true);
            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_beautylevelup");
            UIManager.Instance.AudioPauseMusic(UIManagerBase<UIManager>.GetPlayingAudioTime("effect_beautylevelup"), 0f);
        }
        else if (gui.name == "cancel")
        {
            main_GoPuStop.SetActive(false);
        }
        else if (gui.name == "goLvupPu")
        {
            // LvUp(true) goes straight to the level-up popup from the stop popup. The room's
            // style-up path calls LvUp(false) instead.
            PData.LvUp(true);
            main_GoPuStop.SetActive(false);
            InitPanel(Panel.lvupPu);
        }
        else if (gui.name == "feverClose")
        {
            main_GoPuFever.SetActive(false);
            FenbeNia.UIManagerBase<UIManager>.SetMusic(false);
            
            // 피버타임 적용 끝난 후 
            BecomeVideoAds.Instance.ShowVideo(); 
        }
        else if (gui.name == "feverCancel")
        {
            main_GoPuFever.SetActive(false);
        }
        else if (gui.name == "closePuFG")
        {
            main_GoPuFinalGuide.SetActive(false);
        }
        else if (gui.name == "goBack")
        {
            UIManager.Instance.LoadLevel(UIManager.Scene.intro);
        }
    }

    /// <summary>
    /// Exactly one tab container is active, the one matching curTab.
    /// </summary>
    void SetActiveCurTabItem ()
    {
        for (int i = 0; i < main_tabs.Length; i++)
        {
            if (i == curTab)
            {
                main_tabs[i].SetActive(true);
            }
            else
            {
                main_tabs[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Enables or disables every UIToggle under the tab button grid at once.
    /// </summary>
    void SetEnableTabBtnGrid (bool b)
    {
        foreach (UIToggle tab in main_tabBtnGrid.GetComponentsInChildren<UIToggle>())
        {
            tab.enabled = b;
        }
    }

    void OnDragOver_Main (GameObject gui)
    {
        if (gui.name == "item")
        {
            OnClick_Main(gui);
        }
        else if (gui.name == "gold")
        {
            OnClick_Main(gui);
        }
    }

    /// <summary>
    /// Keeps one tab's items on screen. At start it rebuilds the saved item count, one per frame,
    /// when no card is chosen for the tab or the level is 5 or above. Then it loops for as long as
    /// the component lives.
    /// </summary>
    IEnumerator Main_AddItem (int tab)
    {
        // 아이템있으면 추가
        if (PData.itemData[tab].Count > 0)
        {
            if (PData.Lv >= 5 || PData.cardData[tab].idx == -1)
            {
                for (int i = 0; i < PData.itemData[tab].Count; i++)
                {
                    Main_AddChild(main_tabs[tab], itemPrefab);
                    yield return null;
                }
            }
        }

        while (true)
        {
            {
                // 경험치가 없고 한계초과 아닐 경우 아이템 생성
                if (PData.itemData[tab].Exp <= 0 && PData.itemData[tab].Count < Constants.ItemMaxCnt)
                {
                    // Creates items until Create returns false, each spawned in its own frame.
                    while (PData.itemData[tab].Create())
                    {
                        Main_AddChild(main_tabs[tab], itemPrefab);
                        yield return null;
                    }
                }
            }

            // 아이템 생성타이머
            yield return new WaitForSeconds(float.Parse(Constants.itemRegenTable[PData.ItemRegenLv][0]) / 1000f);
            
            // The wait is itemRegenTable[ItemRegenLv][0] milliseconds divided by 1000, so "1500"
            // waits 1.5 seconds. After it, only the reward tab or a tab without a chosen card gets
            // one more item, and the time is saved.
            if (tab == (int)Constants.Tab.비책 || PData.cardData[tab].idx == -1)
            {
                if (PData.itemData[tab].Create())
                {
                    Main_AddChild(main_tabs[tab], itemPrefab);
                    PlayerPrefs.SetString("itemRegenTime", DateTime.Now.ToString());
                    PlayerPrefs.Save();
                }
            }
        }
    }

    public void Main_AddItemFever ()
    {
        Main_AddChild(main_tabs[curTab], itemPrefab);
    }

    /// <summary>
    /// Instantiates prefab under parent at a random local spot: x from -270 to 270 and y from -110
    /// to 210, since the int Range excludes its upper bound (sizeY + 101 = 211). Rotation and scale
    /// are reset and the layer copied. The object is returned even when parent is null.
    /// </summary>
    public static GameObject Main_AddChild (GameObject parent, GameObject prefab)
    {
        GameObject go = Instantiate(prefab);

        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            int sizeX = 270, sizeY = 110;
            int posX = UnityEngine.Random.Range(-sizeX, sizeX + 1);
            int posY = UnityEngine.Random.Range(-sizeY, sizeY + 101);
            t.localPosition = new Vector2(posX, posY);
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Refreshes the BP text and bar for curTab, then the apple button, the ready state, which may
    /// open the card popup, and the final guides.
    /// </summary>
    public void Main_UpdateInfo ()
    {
        if (curTab == (int)Constants.Tab.비책)
        {
            main_LblItemExp.text = "BP : " + PData.itemData[curTab].Exp + "/?";
            main_bar.value = 0f;
        }
        else
        {
            // Item tabs show BP capped at ReqBP, while the bar uses the raw ratio. With Exp 130
            // and ReqBP 100 the text reads "BP : 100/100" and the value is 1.3.
            main_LblItemExp.text = "BP : " + (PData.itemData[curTab].Exp <= XMLTableManager.Instance.lvTable[PData.Lv].ReqBP ? PData.itemData[curTab].Exp : XMLTableManager.Instance.lvTable[PData.Lv].ReqBP) + "/" + XMLTableManager.Instance.lvTable[PData.Lv].ReqBP;
            main_bar.value = (float)PData.itemData[curTab].Exp / (float)XMLTableManager.Instance.lvTable[PData.Lv].ReqBP;
        }

        Main_SetActiveApple();

        Main_CheckReady();

        Main_CheckFinalGuide();
    }

    /// <summary>
    /// A full bar ends any fever before the card popup opens.
    /// </summary>
    public void Main_CheckCardPu ()
    {
        if (main_bar.value >= 1f)
        {
            if (main_isFever)
            {
                Main_FeverEnd();
            }
            InitPanel(Panel.cardPu);
        }
    }

    /// <summary>
    /// Destroys every UI_Item under the current tab.
    /// </summary>
    void Main_InitItem ()
    {
        foreach (var item in main_tabs[curTab].transform.GetComponentsInChildren<UI_Item>())
        {
            item.Destroy();
        }
    }

    void Main_SetActiveApple ()
    {
        if (PData.Lv > 0)
        {
            main_GoApple.SetActive(true);
        }
        else
        {
            main_GoApple.SetActive(false);
        }
    }

    /// <summary>
    /// Ticks once a second, only while main is in front and the level is at least 1. The timer is
    /// stored only when it reaches a multiple of 10: going from 291 to 290 saves, from 300 to 299
    /// does not.
    /// </summary>
    IEnumerator Main_AppleTimer ()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (curPanel == Panel.main)
            {
                if (PData.appleTimer > 0 && PData.Lv >= 1)
                {
                    --PData.appleTimer;
                    // fillAmount is the remaining share of Constants.AppleRegenTimeSec, emptying
                    // as the apple recovers.
                    main_SpApple.fillAmount = (float)PData.appleTimer / (float)Constants.AppleRegenTimeSec;

                    // timer 사과 처리
                    if (PData.appleTimer % 10 == 0)
                    {
                        PlayerPrefs.SetInt("appleTimer", PData.appleTimer);
                        PlayerPrefs.Save();
                    }
                }
                else
                {// 사과 회복
                    // At zero the ready animation shows, and the apple tutorial is requested every
                    // second until it is marked cleared.
                    if (PData.Lv >= 1)
                    {
                        main_SpApple.fillAmount = 0;
                        CheckTutorial(Constants.Tutorial.apple);
                        main_GoAppleAni.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The reward tab shows no ready display. An item tab with a chosen card shows it as clickable
    /// only when all three item tabs have cards. A tab without a card hides it and may open the
    /// card popup.
    /// </summary>
    void Main_CheckReady ()
    {
        if (curTab == (int)Constants.Tab.비책)
        {// 보상 탭
            main_GoReady.SetActive(false);
            return;
        }

        if (PData.cardData[curTab].idx != -1)
        {
            main_GoReady.SetActive(true);

            int cnt = 0;
            // Counts chosen cards over the item tabs 0 to 2 only.
            for (int i = 0; i < 3; i++)
            {
                if (PData.cardData[i].idx != -1)
                {
                    ++cnt;
                }
            }
            if (cnt == 3)
            {
                main_Sp2dReady.sprite2D = Sp2dLocalize.GetSp2D("popup_p9_2");
                main_LblReady.text = Localization.Get("text16");
                main_TxReady.mainTexture = main_TxReadyRes[1];
                main_LblReady.alpha = 1f;
                main_LblReady.GetComponent<TweenAlpha>().enabled = false;
                main_TxReady.GetComponent<TweenAlpha>().enabled = true;
                main_GoReady.GetComponent<Collider>().enabled = true;

                FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_readytolevelup", false);
            }
            else
            {
                main_Sp2dReady.sprite2D = Sp2dLocalize.GetSp2D("popup_p9_1");
                main_LblReady.text = Localization.Get("text35");
                main_TxReady.mainTexture = main_TxReadyRes[0];
                main_LblReady.GetComponent<TweenAlpha>().enabled = true;
                main_TxReady.GetComponent<TweenAlpha>().enabled = false;
                main_GoReady.GetComponent<Collider>().enabled = false;
            }

            // 미녀강화놈 카드 선택 후, 달라붙은 아이템 모두 삭제
            foreach (var t in main_tabs[curTab].transform.GetComponentsInChildren<UI_Item>())
            {
                NGUITools.Destroy(t.gameObject);
            }

            // 광고
            {
                // The flag key is "tab_level", such as "0_2" for tab 0 at level 2. ReqADMid is
                // called only the first time a key is seen. Tab 0 qualifies at level 0 or when its
                // BP is full, tab 1 only when full, and tab 2 never.
                var key = string.Format("{0}_{1}", curTab, PData.Lv);
                switch (curTab)
                {
                case 0:
                    {
                        if (PData.Lv == 0)
                        {
                            if (!IsMidAdFlag(key))
                                BC21ADLib.ReqADMid();

                            SaveMidAdFlag(key);
                        }
                        else if (PData.Lv > 0 && PData.itemData[0].IsMaxExp())
                        {
                            if (!IsMidAdFlag(key))
                                BC21ADLib.ReqADMid();

                            SaveMidAdFlag(key);
                        }
                    }
                    break;
                case 1:
                    {
                        if (PData.Lv > 0 && PData.itemData[1].IsMaxExp())
                        {
                            if (!IsMidAdFlag(key))
                                BC21ADLib.ReqADMid();

                            SaveMidAdFlag(key);
                        }
                    }
                    break;
                }
            }
        }
        else
        {
            main_GoReady.SetActive(false);
            Main_CheckCardPu();
        }
    }

    /// <summary>
    /// Reads the stored comma-joined set, adds the flag, and writes it back only if it was new. It
    /// does not call PlayerPrefs.Save itself.
    /// </summary>
    public void SaveMidAdFlag(string _midAd)
    {
        HashSet<string> midAdSet = new HashSet<string>();
        string saveMidAds = string.Empty;

        if(PlayerPrefs.HasKey(midAdKey))
        {
            saveMidAds = PlayerPrefs.GetString(midAdKey);
            midAdSet = new HashSet<string>(saveMidAds.Split(','));
        }

        if(midAdSet.Add(_midAd))
            PlayerPrefs.SetString(midAdKey, string.Join(",", midAdSet.ToArray()));
    }

    /// <summary>
    /// Splits the stored string on commas and checks membership, so no key yet means every flag
    /// reads as false.
    /// </summary>
    public bool IsMidAdFlag(string _midAd)
    {
        HashSet<string> midAdSet = new HashSet<string>();
        string saveMidAds = string.Empty;

        if (PlayerPrefs.HasKey(midAdKey))
        {
            saveMidAds = PlayerPrefs.GetString(midAdKey);
            midAdSet = new HashSet<string>(saveMidAds.Split(','));
        }

        return midAdSet.Contains(_midAd);
    }

    /// <summary>
    /// Moves main to the reward tab: enables and sets its toggle, turns the page, refreshes, shows
    /// the stop button, and starts that tab's items once. At level 6 or above the level-up popup
    /// opens again, since only its ending button leads on.
    /// </summary>
    void Main_InitFinal ()
    {
        curTab = (int)Constants.Tab.비책;
        main_tabBtnGrid.GetChild((int)Constants.Tab.비책).GetComponent<UIToggle>().enabled = true;
        main_tabBtnGrid.GetChild((int)Constants.Tab.비책).GetComponent<UIToggle>().Set(true);
        Util.SetPage(panelSpring, curTab);
        Main_UpdateInfo();
        UpdateHUD();
        main_GoStop.SetActive(true);
        // The reward tab's coroutine is started once; a second call would rebuild its items again.
        if (!main_isAddItemFinal) StartCoroutine(Main_AddItem((int)Constants.Tab.비책));
        main_isAddItemFinal = true;
        SetActiveCurTabItem();
        if (PData.Lv >= 6)
        {
            InitPanel(Panel.lvupPu);
        }
    }

    /// <summary>
    /// The daily popup shows when the last claim is more than 24 hours old. A claim at 9:00
    /// yesterday shows it at 10:00 today (25 hours), but not at 8:00 (23 hours).
    /// </summary>
    void Main_CheckDailyReward ()
    {
        if (PData.dailyReward < DateTime.Now.AddHours(-24))
        {
            main_GoPuDaily.SetActive(true);
            FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_itemupgrade_applepopup");
        }
    }

    public void Main_OpenPuFever ()
    {
        main_GoPuFever.SetActive(true);
    }

    /// <summary>
    /// Runs a fever for 10 seconds: one extra item at once, the fever effects and music, and a
    /// shorter idle time for the character. Main_FeverEnd may already have run through
    /// Main_CheckCardPu, and calling it again only repeats the same resets.
    /// </summary>
    public IEnumerator Main_FeverTimer ()
    {
        float feverTime = 10f;
        Main_AddItemFever();
        main_isFever = true;
        foreach (GameObject go in main_GoFeverAni)
        {
            go.SetActive(true);
        }
        FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic("playbgm_fevertime");

        //피버타임에선 대기시간 0.1
        main_char.idleTime = 0.1f;

        yield return new WaitForSeconds(feverTime);

        Main_FeverEnd();
    }

    /// <summary>
    /// Clears the fever flag and effects, restores the level music and sets idle time back to 0.15.
    /// </summary>
    void Main_FeverEnd ()
    {
        main_isFever = false;
        foreach (GameObject go in main_GoFeverAni)
        {
            go.SetActive(false);
        }

        SetMainMusic();

        //피버타임에서 벗어나면 원상복귀
        main_char.idleTime = 0.15f;
    }

    /// <summary>
    /// Reward-tab Exp from 600 to 680 inclusive opens guide 0, and from 1800 to 1880 opens guide 1.
    /// Exp of 700 opens neither.
    /// </summary>
    public void Main_CheckFinalGuide ()
    {
        if (PData.itemData[(int)Constants.Tab.비책].Exp >= 600 && PData.itemData[(int)Constants.Tab.비책].Exp <= 680)
        {
            Main_OpenPuFinalGuide(0);
        }
        else if (PData.itemData[(int)Constants.Tab.비책].Exp >= 1800 && PData.itemData[(int)Constants.Tab.비책].Exp <= 1880)
        {
            Main_OpenPuFinalGuide(1);
        }
    }

    /// <summary>
    /// Each guide type opens only once per scene, through main_isClearFGPu.
    /// </summary>
    public void Main_OpenPuFinalGuide (int type)
    {
        if (main_isClearFGPu[type])
            return;

        main_GoPuFinalGuide.SetActive(true);
        FenbeNia.UIManagerBase<UIManager>.SetActive(main_GoFinalGuideType, type);
        main_isClearFGPu[type] = true;
    }
    #endregion[Main]

    #region[Room]

    void Init_Room ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_Room();
    }

    /// <summary>
    /// Shows the room with the line number, the level text with literal "\n" turned into line
    /// breaks, and a fresh card under each parent whose tab has a card.
    /// </summary>
    void InitUI_Room ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
        UpdateHUD();

        room_LblInfo[0].text = string.Format(Localization.Get("text15"), (PData.beautyLine + 1)) ;
        room_LblInfo[1].text = XMLTableManager.Instance.lvTable[PData.Lv].ment.Replace("\\n", "\n");
        // Lv.6, Lv.7 두 Type의 미녀가 배우자만으로 업데이트 되지 않아 추가 수정
        foreach (UI_Char charCtrl in GameObject.FindObjectsOfType<UI_Char>())
        {
            Debug.Log("instance id: " + charCtrl.gameObject.GetInstanceID());
            charCtrl.UpdateCharUI();
        }

        {
            int cardCount = 0;
            for (int i = 0; i < room_GoCardParent.Length; i++)
            {
                if (PData.cardData[i].idx != -1)
                {
                    GameObject go = NGUITools.AddChild(room_GoCardParent[i], room_GoCardPrefab);
                    go.GetComponent<UI_Card>().SetInfo(i, PData.cardData[i].idx);
                    cardCount++;
                }
            }

            // Only with all three cards is the style-up button offered, and the first fever effect
            // is switched off.
            if (cardCount == 3)
            {
                room_GoBtn.SetActive(true);
                main_GoFeverAni[0].SetActive(false);
            }
            else
            {
                room_GoBtn.SetActive(false);
            }

            CheckTutorial(Constants.Tutorial.room);

            FenbeNia.UIManagerBase<UIManager>.AudioPlayMusic("playbgm_fittingroom_beautygallery");
        }
    }

    void Update_Room ()
    {
    }

    void OnClick_Room (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name == "close" || gui.name == "goBack")
        {
            // Both names destroy the cards, but only "goBack" closes the room.
            Room_DestroyCards();
            if (gui.name == "goBack")
                ClosePanel();
        }
        else if (gui.name == "styleUp")
        {
            StartCoroutine(Room_StyleUpAni());
        }
        else if (gui.name.Contains("asdf"))
        {
        }
    }

    /// <summary>
    /// Plays the style-up animation with input off, waits for the clip's length, then removes the
    /// cards, closes the room, raises the level and opens the level-up popup over main.
    /// </summary>
    IEnumerator Room_StyleUpAni ()
    {
        FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_levelupanimation1");
        FenbeNia.UIManagerBase<UIManager>.CameraInput(false);

        room_GoBtn.SetActive(false);
        room_GoGrid.GetComponent<Animation>().Play();
        room_GoParticleVortex.SetActive(true);
        {
            room_GoParticleVortex.layer = 31;
        }

        yield return new WaitForSeconds(room_GoGrid.GetComponent<Animation>().clip.length);
        print("room_GoGrid.animation.clip.length : " + room_GoGrid.GetComponent<Animation>().clip.length);

        room_GoParticleVortex.SetActive(false);
        Room_DestroyCards();
        Util.AnimationReset(room_GoGrid);
        // The room is closed before the level-up popup is pushed, so the popup stacks on main and
        // its own close leads to the mid dialog.
        ClosePanel();
        PData.LvUp(false);
        InitPanel(Panel.lvupPu);

        Main_UpdateInfo();

        FenbeNia.UIManagerBase<UIManager>.CameraInput(true);
    }

    /// <summary>
    /// Destroys only the first child of each card parent. Destroy takes effect at the end of the
    /// frame.
    /// </summary>
    void Room_DestroyCards ()
    {
        foreach (GameObject go in room_GoCardParent)
        {
            if (go.transform.childCount > 0)
            {
                Destroy(go.transform.GetChild(0).gameObject);
            }
        }
    }
    #endregion[Room]

    #region[Tutorial]

    void Init_Tutorial (int _tutorialIdx)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        tutorial_tutorialIdx = _tutorialIdx;
        InitUI_Tutorial();
    }

    /// <summary>
    /// Column 1 of the tutorial row is parsed as the index of the view to show, and column 2 is the
    /// text put in that view's label.
    /// </summary>
    void InitUI_Tutorial ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);

        FenbeNia.UIManagerBase<UIManager>.SetActive(tutorial_GoType, Int32.Parse(Constants.tutorialTable[tutorial_tutorialIdx][1]));
        tutorial_LblMent[Int32.Parse(Constants.tutorialTable[tutorial_tutorialIdx][1])].text = Constants.tutorialTable[tutorial_tutorialIdx][2];
    }

    void Update_Tutorial ()
    {
    }

    void End_Tutorial ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        EndUI_Tutorial();
    }

    void EndUI_Tutorial ()
    {
    }

    /// <summary>
    /// "close" marks the tutorial cleared, so CheckTutorial will not open it again.
    /// </summary>
    void OnClick_Tutorial (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == "close")
        {
            PDataBase.ClearTutorial(tutorial_tutorialIdx);
        }
        else if (gui.name.Contains("someString"))
        {
        }
    }

    void Tutorial_TestFunction ()
    {
    }
    #endregion[Tutorial]

    #region[TutorialPage]

    /// <summary>
    /// The banner is hidden while the tutorial pages are open and shown again when "gameStart"
    /// closes them.
    /// </summary>
    void Init_TutorialPage ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        Singleton<BecomeAdPlugin>.Instance.hideBanner();
        InitUI_TutorialPage();
    }

    void InitUI_TutorialPage ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
    }

    void Update_TutorialPage ()
    {
    }

    void End_TutorialPage ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        EndUI_TutorialPage();
    }

    void EndUI_TutorialPage ()
    {
    }

    void OnClick_TutorialPage (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == "gameStart")
        {
            PDataBase.ClearTutorial((int)Constants.Tutorial.main);
            ClosePanel();
            Singleton<BecomeAdPlugin>.Instance.showBannerInGame(BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
        }
        else if (gui.name.Contains("next"))
        {
            // A button named "nextN" turns to page N + 1.
            int pageIdx = Util.StringRemoveStartToInt(gui.name, "next");
            Util.SetPage(tutorialPage_GoPanelSpring, pageIdx + 1);
        }
        else if (gui.name.Contains("someString"))
        {
        }
    }

    void TutorialPage_TestFunction ()
    {
    }
    #endregion[TutorialPage]

    #region[UpgradePu]

    void Init_UpgradePu ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);
        InitUI_UpgradePu();
    }

    void InitUI_UpgradePu ()
    {
        goPanel.transform.Find("Panel_upgradePu").gameObject.SetActive(true);

        UpgradePu_SetActive(0);
        UpgradePu_UpdateInfo();
        
        
        foreach (GameObject go in upgradePu_GoBtnFree)
        {
            go.SetActive(Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd());
        }
    }

    void Update_UpgradePu ()
    {
    }

    /// <summary>
    /// upgrade0 to upgrade2 raise item levels at itemTable[Lv + 1].Price. upgrade3 raises item
    /// regeneration and upgrade4 the apple level, priced from column 1 of the next row of their
    /// tables.
    /// </summary>
    void OnClick_UpgradePu (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name == "ok")
        {
            UpgradePu_SetActive(0);
        }
        else if (gui.name.Contains("upgrade"))
        {
            int idx = Util.StringRemoveStartToInt(gui.name, "upgrade");

            switch (idx)
            {
            case 0:
            {
                AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, XMLTableManager.Instance.itemTable[PData.itemData[idx].Lv + 1].Price);
                string str = Localization.Get("text68");
                CheckAsset(idx, ai, str, UpgradePu_LvupPu);
            }
            break;
            case 1:
            {
                AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, XMLTableManager.Instance.itemTable[PData.itemData[idx].Lv + 1].Price);
                string str = Localization.Get("text68");
                CheckAsset(idx, ai, str, UpgradePu_LvupPu);
            }
            break;
            case 2:
            {
                AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, XMLTableManager.Instance.itemTable[PData.itemData[idx].Lv + 1].Price);
                string str = Localization.Get("text68");
                CheckAsset(idx, ai, str, UpgradePu_LvupPu);
            }
            break;
            case 3: // 보상
            {
                AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, Int32.Parse(Constants.itemRegenTable[PData.ItemRegenLv + 1][1]));
                string str = Localization.Get("text69");
                CheckAsset(idx, ai, str, UpgradePu_UpgradePuDel);
            }
            break;
            case 4: // 사과
            {
                AssetInfo ai = new AssetInfo(AssetInfo.Type.gold, Int32.Parse(Constants.appleTable[PData.AppleLv + 1][1]));
                string str = Localization.Get("text70");
                CheckAsset(idx, ai, str, UpgradePu_UpgradePuDel);
            }
            break;
            }
        }
    }

    /// <summary>
    /// A confirmation popup opens only when the first CheckAsset call returns S_OK. idx is passed
    /// through the popup to del.
    /// </summary>
    void CheckAsset (int idx, AssetInfo ai, string s, Del del)
    {
        Constants.ErrorCode ec = AssetInfo.CheckAsset(ai, false, OpenAssetChgPu);
        if (ec == Constants.ErrorCode.S_OK)
        {
            UIFramework.Instance.OpenPopup(s, UIFramework.ButtonType.two, del, idx);
        }
    }

    /// <summary>
    /// type 0 refreshes and shows the info view, and type 1 shows the result view; type ^ 1 hides
    /// the other one.
    /// </summary>
    void UpgradePu_SetActive (int type)
    {
        if (type == 0)
        {
            UpgradePu_UpdateInfo();
        }
        upgradePu_goType[type].SetActive(true);
        upgradePu_goType[type ^ 1].SetActive(false);
    }

    /// <summary>
    /// Upgrades one item, refreshes gold and the main display, and shows the new level's sprite,
    /// name and texts in the result view. The sprite suffix is Lv + 1, so a new Lv of 2 uses suffix
    /// 3.
    /// </summary>
    void UpgradePu_LvupPu (object o)
    {
        int idx = (int)o;
        PData.itemData[idx].Upgrade();
        UpdateHUD();
        Main_UpdateInfo();
        upgradePu_SpLvup.spriteName = "iteam_" + Constants.itemName[idx][1] + (PData.itemData[idx].Lv + 1);
        upgradePu_LblLvup[0].text = XMLTableManager.Instance.itemTable[PData.itemData[idx].Lv].Name[idx];
        upgradePu_LblLvup[1].text = XMLTableManager.Instance.itemTable[PData.itemData[idx].Lv].Desc[idx];
        upgradePu_LblLvup[2].text = XMLTableManager.Instance.itemTable[PData.itemData[idx].Lv].descPu;
        UpgradePu_SetActive(1);
        FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_itemupgrade_applepopup");

        BecomeOfferwallAds.Instance.SendRetention("item upgrade : " + Constants.GetItemTypeName(idx) + (PData.itemData[idx].Lv+1).ToString());

        // hair + idx relies on the AdjustCodeTableType members for the five upgrades following
        // hair in order.
        AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.hair + idx, PData.itemData[idx].Lv));
        Adjust.trackEvent(adjustEvent);

        // Raising upgradeCount goes through its setter, which saves and may call ReqADMid.
        upgradeCount += 1;
    }

    /// <summary>
    /// Callback for the regeneration (3) and apple (4) upgrades. It raises the level through
    /// PData.Upgrade and reports the new level to analytics.
    /// </summary>
    void UpgradePu_UpgradePuDel (object o)
    {
        int idx = (int)o;
        PData.Upgrade(idx);
        UpdateHUD();
        UpgradePu_UpdateInfo();
        UIFramework.Instance.OpenPopup(Localization.Get("text61"), UIFramework.ButtonType.one, null, null, true);
        FenbeNia.UIManagerBase<UIManager>.AudioPlay("effect_itemupgrade_applepopup");

        if (idx == 3)
        {
            BecomeOfferwallAds.Instance.SendRetention("item upgrade : " + Constants.GetItemTypeName(idx) + (PData.ItemRegenLv + 1).ToString());

            AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.hair + idx, PData.ItemRegenLv));
            Adjust.trackEvent(adjustEvent);
        }
        else if (idx == 4)
        {
            BecomeOfferwallAds.Instance.SendRetention("item upgrade : " + Constants.GetItemTypeName(idx) + (PData.AppleLv + 1).ToString());

            AdjustEvent adjustEvent = new AdjustEvent(XMLTable.AdjustCodeTable.GetValue(Constants.AdjustCodeTableType.hair + idx, PData.AppleLv));
            Adjust.trackEvent(adjustEvent);
        }


        upgradeCount += 1;
    }

    /// <summary>
    /// Refreshes gold and every upgrade row. Levels are shown one-based, so Lv 0 shows "LV.1", and
    /// the next level's sprite uses suffix Lv + 2.
    /// </summary>
    public void UpgradePu_UpdateInfo ()
    {
        upgradePu_LblPdAsset.text = PDataBase.asset[(int)AssetInfo.Type.gold].ValueToString;
        for (int i = 0; i < upgradePu_SpItem.Length; i++)
        {
            upgradePu_LblLv[i].text = "LV." + (PData.itemData[i].Lv + 1);
            // At the last itemTable row the price is blanked, the button's collider disabled and
            // the current level's text shown.
            if (PData.itemData[i].Lv >= XMLTableManager.Instance.itemTable.Length - 1)
            {
                upgradePu_LblPrice[i].text = string.Empty;
                upgradePu_GoBtn[i].GetComponent<Collider>().enabled = false;
                upgradePu_LblDesc[i].text = XMLTableManager.Instance.itemTable[PData.itemData[i].Lv].descPu;
            }
            else
            {
                upgradePu_SpItem[i].spriteName = "iteam_" + Constants.itemName[i][1] + (PData.itemData[i].Lv + 2);
                upgradePu_LblDesc[i].text = XMLTableManager.Instance.itemTable[PData.itemData[i].Lv + 1].descPu;
                upgradePu_LblPrice[i].text = XMLTableManager.Instance.itemTable[PData.itemData[i].Lv + 1].Price.ToString("n0");
            }
        }

        upgradePu_LblLv[3].text = "LV." + (PData.ItemRegenLv + 1);
        // The regeneration and apple rows are full at the last row of their tables. There the
        // price is blanked and the UIButton disabled.
        if (PData.ItemRegenLv >= Constants.itemRegenTable.GetLength(0) - 1)
        {
            upgradePu_LblPrice[3].text = string.Empty;
            upgradePu_GoBtn[3].GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            upgradePu_LblPrice[3].text = Int32.Parse(Constants.itemRegenTable[PData.ItemRegenLv + 1][1]).ToString("n0");
        }

        upgradePu_LblLv[4].text = "LV." + (PData.AppleLv + 1);
        if (PData.AppleLv >= Constants.appleTable.GetLength(0) - 1)
        {
            upgradePu_LblPrice[4].text = string.Empty;
            upgradePu_GoBtn[4].GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            upgradePu_LblPrice[4].text = Int32.Parse(Constants.appleTable[PData.AppleLv + 1][1]).ToString("n0");
        }
    }
    #endregion[UpgradePu]

    #region[Sample]

    void Init_Sample ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        InitUI_Sample();
    }

    /// <summary>
    /// Activates the goPanel child named "Panel_" plus curPanel, like the other InitUI_ methods.
    /// </summary>
    void InitUI_Sample ()
    {
        goPanel.transform.Find("Panel_" + curPanel).gameObject.SetActive(true);
    }

    void Update_Sample ()
    {
    }

    void End_Sample ()
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        EndUI_Sample();
    }

    void EndUI_Sample ()
    {
    }

    void OnClick_Sample (GameObject gui)
    {
        print(System.Reflection.MethodBase.GetCurrentMethod().Name);

        if (gui.name == string.Empty)
            return;

        if (gui.name == string.Empty)
        {
            return;
        }
        else if (gui.name.Contains("someString"))
        {
        }
    }

    void Sample_TestFunction ()
    {
    }

    #endregion[Sample]
    #endregion[Panels]
}
