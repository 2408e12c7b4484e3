/*
 * Lists the player's friends so one can be chosen as a gift recipient, with a search by exact
 * name. On its first Show the window builds twelve row copies from a template. Every Show switches
 * to the list panel, copies DataManager.Instance.FriendList into showList and fills the rows.
 * OnUpdatePage refills the rows from a start index as the drag control pages. Search fills a
 * single result entry and stores the chosen account id. initDate sets curPrice before calling
 * Show.
 */
using UnityEngine;
using System.Collections.Generic;
using table;
using Games.Item;

public class UIPresentGem : UIWindow
{
    private bool bInit = false;
    //好友列表
    private GameObject fListObj;
    //私名搜索列表
    private GameObject searchObj;
    //私名搜索打开按钮
    private GameObject btnSearch;
    //好友列表打开按钮
    private GameObject btnBack;
    //过滤搜索有选有关
    private UILabel searchName;

    private GameObject TipsLab;

    private GameObject friend;
    //拖动
    private UIDragControl uiDrag;
    //Items的列表
    private UIGrid uiGrid;
    //单个Item
    private GameObject objItem;
    //最大可显示的List数
    private int MaxItemNum = 12;
    //一页显示的数
    private int PageItemNum = 3;



    //当前选中的玩家
    private uint CurChosePlayerID;

    //当前选中赠送的数量
    private int curPrice;
    //1:好友列表 2:搜索列表
    private int FriendShowIndex;



    //控制Item
    List<Item_Present> listPresent = new List<Item_Present>();
    //显示的好友列表
    List<FriendInfo> showList = new List<FriendInfo>();

    //是否属于显示界面
    private bool bShow = false;

    #region 控件初始化，读取配置数据初始化
    void InitCompent()
    {
        if (bInit == true)
            return;
        bInit = true;

        fListObj = transform.FindChild("FrendPanel").gameObject;
        searchObj = transform.FindChild("SearchPanel").gameObject;
        btnSearch = transform.FindChild("btn_Search").gameObject;
        btnBack = transform.FindChild("btn_Back").gameObject;

        TipsLab = transform.FindChild("SearchPanel/LabelTips").gameObject;

        friend = transform.FindChild("SearchPanel/friend").gameObject;


        uiDrag = transform.FindChild("FrendPanel").GetComponent<UIDragControl>();

        uiGrid = transform.FindChild("Grid").GetComponent<UIGrid>();

        objItem = transform.FindChild("FrendPanel/Grid/Item_Present").gameObject;
        //搜索框文本
        searchName = transform.FindChild("Input/Label").GetComponent<UILabel>();

        // Each copy is parented to uiGrid at the origin with unit scale and named with
        // Helper.IntToString(i, 3).
        for (int i = 0; i < MaxItemNum; i++)
        {
            //生成一份拷贝
            GameObject obj = (GameObject)Instantiate(objItem);
            obj.transform.parent = uiGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.name = "Frend_Item" + Helper.IntToString(i, 3);
            Item_Present itemPresent = obj.GetComponent<Item_Present>();
            listPresent.Add(itemPresent);
        }

        CurChosePlayerID = 0;

        FriendShowIndex = 0;

        // The template is hidden after copying, so only the copies show.
        objItem.SetActive(false);

    }
    public void initDate(int price)
    {
        this.curPrice = price;
        this.Show();
    }

    #endregion
    #region 显示与隐藏
    public override void Show()
    {
        InitCompent();
        ShowPanel(true);
        // SetData must run before InitData, because InitData reads showList.
        SetData();
        InitData();
        bShow = true;
        base.Show();
    }
    public override void Hide()
    {
        bShow = false;
        base.Hide();
    }

    public void SetData()
    {
        //先找到类型
        showList.Clear();
        // Returning here leaves showList empty, so InitData hides every row.
        if (DataManager.Instance.FriendList.Count == 0)
            return;
        // Builds a new list from the friends, so later changes to FriendList do not reach the rows
        // until the next Show.
        showList = new List<FriendInfo>(DataManager.Instance.FriendList.ToArray());

    }
    #endregion
    #region 显示数据与分页
    public void InitData()
    {
        // With twelve or fewer friends, each friend gets one row and the rest are hidden; with
        // more, the first twelve show and the others are reached by paging.
        if (listPresent.Count >= showList.Count)
        {
            for (int i = 0; i < showList.Count; i++)
            {
                listPresent[i].Show();
                listPresent[i].InitData(showList[i]);
            }
            for (int j = showList.Count; j < listPresent.Count; j++)
            {
                listPresent[j].Hide();
            }
        }
        else if (listPresent.Count < showList.Count)
        {
            for (int i = 0; i < listPresent.Count; i++)
            {
                listPresent[i].Show();
                listPresent[i].InitData(showList[i]);
            }
        }
        uiGrid.repositionNow = true;
        // The drag control is given the full friend count and a page size of 3.
        uiDrag.Init(DataManager.Instance.FriendList.Count, PageItemNum, 0);
        uiDrag.ReSetItem();
    }
    public override void OnUpdatePage(int index)
    {
        if (bShow == true)
        {
            ShowPage(index);

        }
    }

    /// <summary>
    /// Fills rows starting at the given friend index; with index 10 and 15 friends, rows 0 to 4
    /// show friends 10 to 14 and rows 5 to 11 are hidden.
    /// </summary>
    void ShowPage(int index)
    {
        FriendShowIndex = index;
        for (int i = 0; i < MaxItemNum; i++)
        {
            if (index < showList.Count)
            {
                listPresent[i].Show();
                listPresent[i].InitData(showList[index]);
                index++;
            }
            else
            {
                listPresent[i].Hide();
            }
        }

        uiDrag.ReSetItem();
    }
    #endregion
    #region 点击

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    void _OnClick(string name)
    {
        // A name with digits after btn_Present is parsed as an account id, and uint.Parse throws
        // on a non-numeric suffix; the bare name exits early.
        if (name.StartsWith("btn_Present"))
        {
            if (name.Equals("btn_Present"))
            {
                return;
            }
            uint accid = uint.Parse(name.Replace("btn_Present", string.Empty));
        }
        switch (name)
        {
            case "btn_Cancel":
                Hide();
                break;
            case "btn_Search":
                ShowPanel(false);
                break;
            case "btn_Back":
                ShowPanel(true);
                break;
            case "btn_StarSearch":
                string ss = searchName.text;
                Search(ss);
                break;
        }
    }
    private void Search(string name)
    {

        for (int i = 0; i < DataManager.Instance.FriendList.Count; ++i)
        {
            // The match is exact and case-sensitive, and the first matching friend wins.
            if (name.Equals(DataManager.Instance.FriendList[i].szName))
            {
                FriendInfo info = DataManager.Instance.FriendList[i];
                friend.SetActive(true);
                // The result entry is renamed with the friend's accid.
                friend.name = "Item_Present" + info.accid;
                friend.transform.FindChild("sprHead").GetComponent<UISprite>().spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)info.headid);
                friend.transform.FindChild("NameLabel").GetComponent<UILabel>().text = name;
                friend.transform.FindChild("LvlLabel").GetComponent<UILabel>().text = "LV." + info.level;
                CurChosePlayerID = info.accid;
                info = null;
                TipsLab.SetActive(false);
                return;
            }
        }
        // When nothing matches, the tip is shown, but any earlier result entry stays as it was.
        TipsLab.SetActive(true);
    }

    /// <summary>
    /// Creates one tip, using string 155060 with the friend's name, for each friend whose accid
    /// matches.
    /// </summary>
    void showTip(uint accid)
    {
        for (int i = 0; i < DataManager.Instance.FriendList.Count; i++)
        {
            if (accid == DataManager.Instance.FriendList[i].accid)
            {
                UIManager.Instance.CreateTip(false, 95588, DataManager.Instance.GetString(155060, DataManager.Instance.FriendList[i].szName + " "));
            }
        }
    }
    #endregion

    //显示切换
    private void ShowPanel(bool btype)
    {
        // true shows the friend list and the search button; false shows the search panel and the
        // back button and hides any old search result.
        searchObj.SetActive(!btype);
        btnBack.SetActive(!btype);
        btnSearch.SetActive(btype);
        fListObj.SetActive(btype);
        if (btype == false)
        {
            friend.SetActive(false);
        }


    }
}
