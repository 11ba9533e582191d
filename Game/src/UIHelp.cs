/*
 * Shows a help screen with five tabs, one per UIType. Awake loads help table 49 once and groups
 * its rows by tab, using the row id divided by 1000. A tab click reaches InitNGUIHelpBtn, which
 * rebuilds the list with pooled item objects and highlights the chosen tab. UpdateUI always
 * reopens on the MainUI tab, and OpenUIHelpBounce shows one row's title and content in a detail
 * pop-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHelp : UIBasic
{
    public const int LUCKY_ITEM_ID = 4016;
    /// <summary>
    /// A help row's tab is its id divided by this; id 2005 gives 2, which is GameUI.
    /// </summary>
    public const int TYPE_ID_NUMBER_GAP = 1000;

    #region UI Type
    /// <summary>
    /// Values start at 1, so tab index i maps to UIType i + 1 throughout.
    /// </summary>
    public enum UIType
    {
        MainUI = 1,
        GameUI,
        Operation,
        Props,
        Team,
    }
    #endregion

    #region UI Component
    // One tab per UIType, as the prefab holds them.
    public UISprite[] arrSpriteTag = new UISprite[5];
    public UILabel[] arrLabTags = new UILabel[5];
    public NguiButton[] arrButtons = new NguiButton[5];

    public UIGrid uiGrid;
    public GameObject preHelpItem;

    public UIHelpBounce helpBounce;
    #endregion

    #region Logic Value
    /// <summary>
    /// Help rows grouped by tab; after loading it holds all five keys, even when a tab has no rows.
    /// </summary>
    private Dictionary<UIType, List<HELP_SETTING>> mDicExcleHelpData;

    private GameObjectRecyclePool mPool;
    private List<GameObject> mListHelpItems = new List<GameObject>();

    /// <summary>
    /// Holds 0, which matches no UIType, until UpdateUI sets it to MainUI.
    /// </summary>
    private UIType mSelectUI;

    #endregion

    #region Unity
    void Awake()
    {
        LoadExcleHelpDatas();

        mPool = new GameObjectRecyclePool();
        mPool.prefab = preHelpItem;

        for (int i = 0; i < arrButtons.Length; i++)
        {
            // Each button calls InitNGUIHelpBtn, which parses a UIType name from its string
            // argument; the button's message is set to that tab's enum name.
            InitNguiBtn(arrButtons[i], "InitNGUIHelpBtn");

            UIType type = (UIType)(i + 1);
            arrButtons[i].m_strMessage = UIHelper.GetEnumName(type);
        }


    }

    protected override void ChangeUIInterfaceBack()
    {
        base.ChangeUIInterfaceBack();
    }


    #endregion

    #region Methods

    private void LoadExcleHelpDatas()
    {
        // The table is read only once; later calls keep the existing groups while the dictionary
        // has entries.
        if (mDicExcleHelpData == null || mDicExcleHelpData.Count <= 0)
        {
            mDicExcleHelpData = new Dictionary<UIType, List<HELP_SETTING>>();
            List<HELP_SETTING> settings = ConstDataHelp.GetDatas<HELP_SETTING>(49);
            List<HELP_SETTING> mainUI = new List<HELP_SETTING>();
            List<HELP_SETTING> gameUI = new List<HELP_SETTING>();
            List<HELP_SETTING> operation = new List<HELP_SETTING>();
            List<HELP_SETTING> props = new List<HELP_SETTING>();
            List<HELP_SETTING> team = new List<HELP_SETTING>();

            if (settings != null && settings.Count > 0)
            {
                for (int i = 0; i < settings.Count; i++)
                {
                    HELP_SETTING setting = settings[i];
                    UIType type = GetUIType(setting);
                    // A row whose id divides to a value outside 1 to 5 matches no case and is left
                    // out of every tab.
                    switch (type)
                    {
                        case UIType.MainUI:
                            mainUI.Add(setting);
                            break;
                        case UIType.GameUI:
                            gameUI.Add(setting);
                            break;
                        case UIType.Operation:
                            operation.Add(setting);
                            break;
                        case UIType.Props:
                            props.Add(setting);
                            break;
                        case UIType.Team:
                            team.Add(setting);
                            break;
                    }
                }
            }
            // All five keys are added even when a list is empty, so the indexing in InitUIDatas
            // never meets a missing key.
            mDicExcleHelpData.Add(UIType.MainUI, mainUI);
            mDicExcleHelpData.Add(UIType.GameUI, gameUI);
            mDicExcleHelpData.Add(UIType.Operation, operation);
            mDicExcleHelpData.Add(UIType.Props, props);
            mDicExcleHelpData.Add(UIType.Team, team);
        }
    }

    private void UpdateUIDatas(UIType typeUI)
    {
        InitUIDatas(typeUI);
        SelectButton(typeUI);

    }

    private void InitUIDatas(UIType type)
    {
        // Items of the previous tab go back to the pool before new ones are taken, so switching
        // tabs reuses the same objects.
        if (mListHelpItems != null && mListHelpItems.Count > 0)
        {
            foreach (GameObject go in mListHelpItems)
            {
                mPool.Recycle(go);
            }
            mListHelpItems.Clear();
        }

        Transform trans = uiGrid.transform;
        Vector3 position = trans.localPosition;
        UIWidget.Pivot pivot = UIWidget.Pivot.Center;
        int row = 0;

        // Cell height is reset to 40 on every call, so the 80 set for Operation or Team does not
        // carry over to other tabs.
        uiGrid.cellHeight = 40;
        if (type == UIType.MainUI || type == UIType.Props)
        {
            // MainUI and Props are laid out in two columns. row is half the count, raised by one
            // when odd: 10 items give 5, which becomes 6, while 8 items give 4.
            row = mDicExcleHelpData[type].Count / 2;
            if (row % 2 != 0) row += 1;
            uiGrid.maxPerLine = row;
            pivot = UIWidget.Pivot.Right;
        }
        else
        {
            // For the other tabs row stays 0, which keeps the wrap below from ever running, so
            // they form a single column.
            uiGrid.maxPerLine = 0;
        }

        switch (type)
        {
            case UIType.MainUI:
                position.x = -25;
                position.y = 120;
                break;
            case UIType.GameUI:
                position.x = 0;
                position.y = 100;
                break;
            case UIType.Operation:
                position.x = 0;
                position.y = 80;
                uiGrid.cellHeight = 80;
                break;
            case UIType.Props:
                position.x = -25;
                position.y = 120;
                break;
            case UIType.Team:
                position.x = 0;
                position.y = 40;
                uiGrid.cellHeight = 80;
                break;
        }

        trans.localPosition = position;
        int j = 0;
        int k = 0;
        foreach (HELP_SETTING setting in mDicExcleHelpData[type])
        {
            GameObject go = mPool.Get(trans);
            mListHelpItems.Add(go);
            Transform t = go.transform;
            // Items are placed by hand from grid cell sizes: column k moves right by cellWidth,
            // and entry j moves down by cellHeight.
            t.localPosition = new Vector3(k * uiGrid.cellWidth, -j * uiGrid.cellHeight, 0);
            string name = ConstDataHelp.Get101UIText(setting.n_NAME);
            ItemHelp item = go.GetComponent<ItemHelp>();
            item.InitHelpItem(setting.n_ID, name, pivot);

            j++;
            // A column wraps after row + 1 items, since j is checked after incrementing. With 8
            // items and row 4, items 1 to 5 fill the first column and 6 to 8 the second.
            if (j > row && row != 0)
            {
                // The label pivot flips from right to left at the wrap, so the two columns align
                // toward each other.
                if (pivot == UIWidget.Pivot.Right)
                {
                    pivot = UIWidget.Pivot.Left;
                }
                else if (pivot == UIWidget.Pivot.Left)
                {
                    pivot = UIWidget.Pivot.Right;
                }
                j = 0;
                k++;
            }
        }
    }

    private void SelectButton(UIType type)
    {
        int index = (int)type - 1;
        for (int i = 0; i < arrButtons.Length; i++)
        {
            if (i != index)
            {
                // Only the chosen tab's sprite and label are visible; every other tab is hidden by
                // alpha 0.
                arrSpriteTag[i].alpha = 0;
                arrLabTags[i].alpha = 0;
            }
            else
            {
                arrSpriteTag[i].alpha = 1;
                arrLabTags[i].alpha = 1;
            }

        }
    }

    private void InitNGUIHelpBtn(string type)
    {
        UIType curType = (UIType)System.Enum.Parse(typeof(UIType), type);
        // Clicking the tab already shown returns early and does not rebuild the list.
        if (mSelectUI == curType)
        {
            return;
        }
        mSelectUI = curType;
        UpdateUIDatas(curType);
    }

    #endregion

    #region 显示与销毁

    public override void UpdateUI()
    {
        base.UpdateUI();
        // mSelectUI is set before rebuilding, so a later click on the MainUI tab is ignored.
        mSelectUI = UIType.MainUI;
        UpdateUIDatas(mSelectUI);
    }

    public override void ResetUI()
    {
        base.ResetUI();
        // Releases assets loaded for the Game load time when the screen is reset.
        Singleton<ResourceManager>.Instance.ClearAssetMemory(DownLoadAssetUtil.LoadTime.Game);
    }

    #endregion

    #region UIHelpBounce

    public void OpenUIHelpBounce(int excleID)
    {
        UIHelpBounce.HelpData data;
        data = new UIHelpBounce.HelpData();
        HELP_SETTING setting = ConstDataHelp.Get<HELP_SETTING>(49, excleID);
        data.setting = setting;
        // The pop-up text is looked up with GetUIText, while list items take their names from
        // Get101UIText.
        data.titel = ConstDataHelp.GetUIText(setting.n_NAME);
        data.content = ConstDataHelp.GetUIText(setting.n_CONDITION);
        data.uiType = GetUIType(setting);

        helpBounce.Open(data);

    }

    #endregion

    #region Static
    private UIType GetUIType(HELP_SETTING setting)
    {
        // Integer division; ids below 1000 give 0, which matches no tab.
        return (UIType)(setting.n_ID / TYPE_ID_NUMBER_GAP);
    }

    #endregion

}
