/*
 * A room display showing a monster count and a countdown of the room's remaining life. The file
 * also holds RoomItem, a room-list row, and ProductItem, a goods slot. Every public method of
 * UIRoomInfo calls InitCompent, which caches the widgets on first use. RoomLifeTime sets the
 * remaining seconds, and FixedUpdate lowers them by one per elapsed second of fixed time. RoomItem
 * and ProductItem are plain classes, so whoever creates them must assign their widget fields
 * before SetInfo.
 */
using UnityEngine;

/////////////////////////////////////////////////////
/// 描述: 当前房间信息界面
/////////////////////////////////////////////////////

public class UIRoomInfo : UIWindow
{
    bool bInit = false;
    UILabel numLab = null;
    TweenScale tweenS = null;
    Spin spin = null;
    UILabel RoomTimeLable = null;
    private long lifetime;
    private GameObject MonsterNum;
    void InitCompent()
    {
        if (this.bInit == true)
            return;
        // The flag is set before the lookups, so a failed lookup is not retried on the next call.
        bInit = true;
        MonsterNum = transform.FindChild("MonsterNum").gameObject;
        numLab = MonsterNum.transform.FindChild("NumLab").GetComponent<UILabel>();
        tweenS = transform.GetComponent<TweenScale>();
        spin = transform.GetComponent<Spin>();
        RoomTimeLable = transform.FindChild("RoomTimeLable").GetComponent<UILabel>();
    }

    public override void Show()
    {
        InitCompent();
        base.Show();
    }

    public void SetData(int num)
    {
        InitCompent();
        numLab.text = UnitySingleton<DataManager>.Instance.GetString(151022)+"：" + num.ToString();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void ShowMonsterNum(bool bshow)
    {
        InitCompent();
        MonsterNum.SetActive(bshow);
    }

    public void ShowRoomTime(bool bshow)
    {
        InitCompent();
        RoomTimeLable.gameObject.SetActive(bshow);
    }

    public void RoomLifeTime(long time)////time 秒
    {
        InitCompent();
        // Shows the value at once; the same value becomes the start of the countdown.
        RoomTimeLable.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)time, 2);
        lifetime = time;
    }

    private float ShowTime = 0.0f;

    /// <summary>
    /// Resets ShowTime to 0 instead of subtracting 1, so the part past one second is dropped and
    /// each step takes a little more than one second. It runs whenever the component is enabled and
    /// writes RoomTimeLable without calling InitCompent.
    /// </summary>
    private void FixedUpdate()
    {
        ShowTime += Time.fixedDeltaTime;
        if (ShowTime > 1.0f)
        {
            lifetime--;
            RoomTimeLable.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)lifetime, 2);
            ShowTime = 0.0f;
        }
    }
}

/// <summary>
/// A room-list row. SetInfo copies the room id, level limit and recommended value, and colours both
/// labels by whether the main player meets the limit.
/// </summary>
public class RoomItem
{
    public int roomindex = 0;
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UICheckbox Check;

    public int level = 0;
    public int power = 0;
    public void SetInfo(RoomInfo info)
    {
        roomindex = info.RoomID;
        NameLabel.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIndex);
        LevelLabel.text = UnitySingleton<DataManager>.Instance.GetString(100261)+":" + info.Levellimit.ToString();
        // Every refill clears the selection.
        Check.isChecked = false;
        level = info.Levellimit;
        power = info.Recommendvalue;

        // A limit of 30 with player level 25 gives red; a player at or above 30 gives white.
        if (info.Levellimit > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel)
        {
            NameLabel.color = Color.red;
            LevelLabel.color = Color.red;
        }
        else
        {
            NameLabel.color = Color.white;
            LevelLabel.color = Color.white;
        }
    }
}

/// <summary>
/// A goods slot. SetInfo shows the slot and, when GoodsManager knows the index, fills the icon, the
/// quality-coloured name, the count and the quality badge.
/// </summary>
public class ProductItem
{
    public int index = 0;
    public GameObject GoodsItem;
    public UISlicedSprite Icon;
    public UISlicedSprite Level;
    public UILabel NameLabel;
    public UILabel Numlabel;

    public void SetInfo(int goodsindex, int num)
    {
        GoodsItem.SetActive(true);
        GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsindex);
        // For an unknown index the slot stays active with its old content and index.
        if (goods != null)
        {
            index = goodsindex;
            Icon.spriteName = goods.IconName;
            // The name is prefixed with the quality colour and closed with "[-]", NGUI's
            // colour-end tag.
            NameLabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(goods.Quality) + UnitySingleton<DataManager>.Instance.GetString(goods.TextName) + "[-]";
            // The count is shown only when it is above 1.
            if (num > 1)
            {
                Numlabel.gameObject.SetActive(true);
                Numlabel.text = num.ToString();
            }
            else
            {
                Numlabel.gameObject.SetActive(false);
            }

            // The quality badge appears only for quality above 1.
            if (goods.Quality > 1)
            {
                Level.gameObject.SetActive(true);
                Level.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
            }
            else
            {
                Level.gameObject.SetActive(false);
            }
        }
    }

    public void Close()
    {
        GoodsItem.SetActive(false);
    }
}
