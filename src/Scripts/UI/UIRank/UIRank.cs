/*
 * Ranking window with tabs for fight power, arena, family power, gods and public war. A tab click
 * checks the feature gate and sends a rank request; the server's reply comes back into Show. For
 * public war, Show hands the data to the temple sub-panel. For other types it fills the column
 * headers, copies the rows into listData and pages them, through OnUpdatePage, into a pool of 28
 * prebuilt UIRankItem rows. Family details requested from a row reach the embedded UIFamilyInfo
 * popup through ShowFamilyInfo and SetFamilyInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRank : UIWindow
{
    /// <summary>
    /// Value copy of one UserRankList row, so listData keeps the rows available for paging after
    /// the reply has been handled.
    /// </summary>
    public struct RankInfo
    {
        public int nRank;
        public int up_down;
        public uint nLevel;
        public uint dwValue;
        public uint dwValue2;
        public string szRoleName;
        public string szFamilyName;
        public uint nFamilyPlayerNum;
        public uint nFamilyTotalPlayerNum;
        public uint accid;
        public byte camp;
        public byte occ;
        public RankInfo(UserRankList info)
        {
            this.nRank = info.nRank;
            this.up_down = info.up_down;
            this.nLevel = info.nLevel;
            this.dwValue = info.dwValue;
            this.dwValue2 = info.dwValue2;
            this.szRoleName = info.szRoleName;
            this.szFamilyName = info.szFamilyName;
            this.nFamilyPlayerNum = info.nFamilyPlayerNum;
            this.nFamilyTotalPlayerNum = info.nFamilyTotalPlayerNum;
            this.accid = info.accid;
            this.camp = info.camp;
            this.occ = info.occ;
        }
    }

    /// <summary>
    /// Type of the rows in listData; OnUpdatePage passes it on so each row knows which columns to
    /// fill. Public-war replies leave it unchanged.
    /// </summary>
    public ERANKLIST curType = ERANKLIST.RANK_USER_FIGHTPOWER;
    /// <summary>
    /// Fixed pool of row widgets built once in Init; only rows that fall inside listData's range
    /// are shown.
    /// </summary>
    List<UIRankItem> rankList = new List<UIRankItem>(28);
    List<RankInfo> listData = new List<RankInfo>();

    UIGrid uiGrid;
    UICheckbox rankArean;
    UICheckbox rankGods;

    UICheckbox checkTemple;
    UIDragControl uiDrag;
    UILabel uiValue1;
    UILabel uiValue2;
    UILabel uiName;
    UILabel uiTips;
    UILabel uiMyRank;
    GameObject objDesc;
    GameObject objOcc;
    UIFamilyInfo uiFamilyInfo;
    GameObject ItemObj;
    GameObject objRankNormal;
    UITempleRank uiRankTemple;
    bool bInit = false;

    void Awake()
    {
        Init();
    }
    void Init()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        uiFamilyInfo = transform.FindChild("UIFamilyInfo").GetComponent<UIFamilyInfo>();
        uiDrag = transform.FindChild("RankNomal/RankList").GetComponent<UIDragControl>();
        uiGrid = transform.Find("RankNomal/RankList/Grid").GetComponent<UIGrid>();

        rankArean = transform.Find("ChioseType/Ladder").GetComponent<UICheckbox>();
        rankGods = transform.Find("ChioseType/Gods").GetComponent<UICheckbox>();
        checkTemple = transform.Find("ChioseType/Duel").GetComponent<UICheckbox>();
        
        uiValue1 = transform.FindChild("RankNomal/Lvalue1").GetComponent<UILabel>();
        uiValue2 = transform.FindChild("RankNomal/Lvalue2").GetComponent<UILabel>();
        uiName = transform.FindChild("RankNomal/Lname").GetComponent<UILabel>();
        uiTips = transform.FindChild("RankNomal/LTips").GetComponent<UILabel>();
        uiMyRank = transform.FindChild("RankNomal/LMyRank").GetComponent<UILabel>();
        objDesc = transform.FindChild("RankNomal/LDesc").gameObject;
        objOcc = transform.FindChild("RankNomal/LOcc").gameObject;

        objRankNormal = transform.FindChild("RankNomal").gameObject;

        uiRankTemple = transform.FindChild("UITempleRank").GetComponent<UITempleRank>();

        // With no radio root, the two checkboxes can be unchecked independently here. Show later
        // sets ChioseType as the root so that the tabs act as one radio group.
        rankArean.radioButtonRoot = null;
        rankGods.radioButtonRoot = null;
        rankArean.isChecked = false;
        rankGods.isChecked = false;
        ItemObj = uiGrid.transform.FindChild("rItem").gameObject;
        ItemObj.SetActive(false);
        // Clones are made from the disabled template, so every pooled row starts hidden until
        // OnUpdatePage shows it.
        if (ItemObj != null)
        {
            for (int i = 0; i < 28; ++i)
            {
                GameObject go = (GameObject)GameObject.Instantiate(ItemObj);
                // Clone names run from rItem00 to rItem27.
                go.name = string.Format("rItem{0:00}", i);
                go.transform.parent = uiGrid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                UIRankItem uibag = go.GetComponent<UIRankItem>();
                rankList.Add(uibag);
            }
        }

    }

    public void ShowRankRewards(MSGS2C_PUBLICWAR_PREWEEKRANK rankrewards)
    {
        uiRankTemple.ShowRankRewards(rankrewards);
    }

    /// <summary>
    /// All rows are hidden first; OnUpdatePage then shows those the new data fills.
    /// </summary>
    public void Show(RelationUserListCmd info)
    {
        Init();
        HideAllItem();

        // Radio roots are assigned here rather than in Init, so from the first reply onward the
        // tab checkboxes exclude one another.
        rankArean.radioButtonRoot = transform.FindChild("ChioseType");
        rankGods.radioButtonRoot = transform.FindChild("ChioseType");
        checkTemple.radioButtonRoot = transform.FindChild("ChioseType");
        if (info.nType == (int)ERANKLIST.RANK_USER_ARENA)
        {
            // Arena replies also mark the Ladder tab as checked; gods replies do the same for the
            // Gods tab in the switch below.
            rankArean.isChecked = true;
        }
        else if(info.nType == (int)ERANKLIST.RANK_USER_PUBLICWAR)
        {
            // Public-war replies go to the temple panel and hide the normal list; curType and
            // listData keep the previous list.
            Show();

            objRankNormal.SetActive(false);
            checkTemple.isChecked = true;
            uiRankTemple.ShowRank(info);
            return;
        }

        uiRankTemple.Hide();
        objRankNormal.SetActive(true);
        
        // nNum rows are read from info.data below, so data must hold at least info.num entries.
        int nNum = info.num;
        // uiDrag is reset with the new row count before the rows are loaded.
        uiDrag.Init(nNum, 7, 0);
        listData.Clear();
        curType = (ERANKLIST)info.nType;
        switch (curType)
        {
            case ERANKLIST.RANK_FAMILY_POWER:
                uiValue1.text = UnitySingleton<DataManager>.Instance.GetString(90030);
                uiValue2.text = UnitySingleton<DataManager>.Instance.GetString(100180);
                uiName.text = UnitySingleton<DataManager>.Instance.GetString(100189);
                uiTips.text = UnitySingleton<DataManager>.Instance.GetString(100199);
                // Rank 0 selects a separate string instead of formatting info.rank into the text.
                uiMyRank.text = info.rank == 0 ? UnitySingleton<DataManager>.Instance.GetString(100203) : string.Format(UnitySingleton<DataManager>.Instance.GetString(100202), info.rank);
                objOcc.SetActive(false);
                break;
            case ERANKLIST.RANK_USER_FIGHTPOWER:
                uiValue1.text = UnitySingleton<DataManager>.Instance.GetString(90030);
                uiValue2.text = UnitySingleton<DataManager>.Instance.GetString(100174);
                uiName.text = UnitySingleton<DataManager>.Instance.GetString(100170);
                uiTips.text = UnitySingleton<DataManager>.Instance.GetString(100200);
                uiMyRank.text = info.rank == 0 ? UnitySingleton<DataManager>.Instance.GetString(100203) : string.Format(UnitySingleton<DataManager>.Instance.GetString(100201), info.rank);
                objOcc.SetActive(true);
                break;
            case ERANKLIST.RANK_USER_ARENA:
                uiValue1.text = UnitySingleton<DataManager>.Instance.GetString(90030);
                uiValue2.text = UnitySingleton<DataManager>.Instance.GetString(100174);
                uiName.text = UnitySingleton<DataManager>.Instance.GetString(100170);
                uiTips.text = UnitySingleton<DataManager>.Instance.GetString(100209);
                uiMyRank.text = info.rank == 0 ? UnitySingleton<DataManager>.Instance.GetString(100203) : string.Format(UnitySingleton<DataManager>.Instance.GetString(100201), info.rank);
                objOcc.SetActive(true);
                break;
            case ERANKLIST.RANK_USER_GODS:
                uiValue1.text = UnitySingleton<DataManager>.Instance.GetString(151046);
                uiValue2.text = UnitySingleton<DataManager>.Instance.GetString(90030);
                uiName.text = UnitySingleton<DataManager>.Instance.GetString(100170);
                uiTips.text = UnitySingleton<DataManager>.Instance.GetString(151052);
                uiMyRank.text = info.rank == 0 ? UnitySingleton<DataManager>.Instance.GetString(100203) : string.Format(UnitySingleton<DataManager>.Instance.GetString(100201), info.rank);
                rankGods.isChecked = true;
                objOcc.SetActive(true);
                break;
            // An unknown type leaves the headers from the previous list in place.
            default:
                break;

        }
        
        // An empty list shows the objDesc label instead of any rows.
        if (nNum <= 0)
		{
			objDesc.SetActive(true);
		}
		else
		{
			objDesc.SetActive(false);
		}
		for (int i = 0; i < nNum; ++i)
		{
            listData.Add(new RankInfo(info.data[i]));
		}
		// Every new list starts at its first page.
		OnUpdatePage(0);

		// The window is opened only after the list has been filled.
		Show();
	}

    void HideAllItem()
	{
		for(int i =0;i<rankList.Count;++i)
		{
			rankList[i].Hide();
		}
	}

    public override void OnUIEvent(string name, EUIEvent _event)
    {
        switch (_event)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }
	public void _OnClick(string name)
	{
		switch (name)
		{
            case "Btn_Close":
                Hide();
				break;
            case "Fighting":
                // Each gated tab checks a feature ID through _FunctionCanUse. When that check
                // fails, the Ladder (arena) tab is checked instead and no request is sent.
                if (UnitySingleton<DataManager>.Instance._FunctionCanUse(27, true))
                {
                    HideAllItem();
                    RequestRank(ERANKLIST.RANK_USER_FIGHTPOWER);
                }
                else
                {
                    rankArean.isChecked = true;
                }
                break;
            // Ladder has no feature gate.
            case "Ladder":
                HideAllItem();
                RequestRank(ERANKLIST.RANK_USER_ARENA);
                break;
            case "Trade":
                if (UnitySingleton<DataManager>.Instance._FunctionCanUse(26, true))
                {
                    HideAllItem();
                    RequestRank(ERANKLIST.RANK_FAMILY_POWER);
                }
                else
                {
                    rankArean.isChecked = true;
                }
                break;
            case "Duel":
                if (UnitySingleton<DataManager>.Instance._FunctionCanUse(47, true))
                {
                    HideAllItem();
                    RequestRank(ERANKLIST.RANK_USER_PUBLICWAR);
                }
                else
                {
                    rankArean.isChecked = true;
                }
                break;
            case "Gods":
                if (UnitySingleton<DataManager>.Instance._FunctionCanUse(31, true))
                {
                    HideAllItem();
                    RequestRank(ERANKLIST.RANK_USER_GODS);
                }
                else
                {
                    rankArean.isChecked = true;
                }
                break;
            default:
				break;
		}
	}

	public void RequestRank(ERANKLIST type)
	{
		RelationUserListCmd msg = new RelationUserListCmd();
		msg.nType = (int)type;
		// Family rankings also send the main player's family name in szName.
		if(type == ERANKLIST.RANK_FAMILY_POWER)
		{
			msg.szName = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.szFamilyName;
		}
        UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(MySerializer.Serialize(msg));
	}

    /// <summary>
    /// Pages listData into the pool, with row i showing entry index + i. With 30 entries, index 0
    /// fills all 28 rows with entries 0–27. Index 5 fills rows 0–24 with entries 5–29 and hides
    /// rows 25–27.
    /// </summary>
    public override void OnUpdatePage(int index)
	{
		for(int i = 0;i< rankList.Count;++i)
		{
			if(i + index < listData.Count)
			{
				rankList[i].Show(this,curType,listData[index + i]);
			}
			else
			{
				rankList[i].Hide();
			}
		}
		// repositionNow makes the grid lay out its rows again after their active states have
		// changed.
		uiGrid.repositionNow = true;
    }
	/// <summary>
	/// UIFamilyInfo.Show both fills and opens the popup for the family picked from a row.
	/// </summary>
	public void ShowFamilyInfo(MSGS2C_FAMILY_QUESTFAMILYINFO msgInfo)
	{
		uiFamilyInfo.Show(msgInfo);
	}
	public void SetFamilyInfo(int rank,uint power)
	{
		uiFamilyInfo.SetFaimlyBasicInfo(rank, power);
    }
    public override EUIType GetUIType()
    {
        return EUIType.UIRank;
    }
}
