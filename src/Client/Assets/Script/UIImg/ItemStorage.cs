/*
 * Shows one item slot built from child widgets: an icon, a quality frame, a level badge, a stack
 * count, an upgrade label and a cooldown slider. InitCompent looks the widgets up on its first
 * call, and on later calls it hides and blanks them. SetData and SetIcon call it first so the slot
 * can be reused for new content. SetGridTime starts a countdown that each UpGridTime call
 * advances, writing the remaining time into the count label and clearing the slot when it ends.
 */
using System;
using Games.Item;
using GF.Common;
using UnityEngine;

/// <summary>
/// item图标显示 
/// </summary>

public class ItemStorage : UIWindow
{
    private UISlicedSprite GoodsIcon;
    private UISlicedSprite LevelIcon;
    private UISprite Level1Icon;
    private UILabel StrengthLable;
    private UILabel GoodsNum;
    private UISlider slideItem;
    public UInt32 GoodsID;
    /// <summary>
    /// True while a countdown runs; UpGridTime does nothing otherwise.
    /// </summary>
    private bool bGridTime;
    private float GridTime;
    private float GridUseTime;
    /// <summary>
    /// Set by the first InitCompent; the widget fields are null before that, so ChangeNum,
    /// SetGridTime and UpGridTime need it to have run.
    /// </summary>
    private bool bInit;
    /*******************************************/
    public ItemStorage()
    { 

    }
    /*******************************************/
    public void InitCompent()
    {
        GoodsID = 0;
        /*每次TRY新获得的对象要组件不为空，用于HIDE之前的StorageitemPanel */
        if (bInit)
        {
            // Reuse path: everything is hidden and blanked, and the count label is re-enabled
            // because an expired countdown deactivates it.
            GoodsIcon.gameObject.SetActive(false);
            Level1Icon.gameObject.SetActive(false);
            LevelIcon.gameObject.SetActive(false);
            slideItem.sliderValue = 0;
            GoodsNum.text = string.Empty;
            GoodsNum.gameObject.SetActive(true);
            StrengthLable.text = string.Empty;
            // Stops any running countdown so the reused slot does not keep ticking.
            bGridTime = false;
            return;
        }
        bInit = true;
        GoodsIcon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        LevelIcon = transform.FindChild("CDBar/level").GetComponent<UISlicedSprite>();
        Level1Icon = transform.FindChild("level2").GetComponent<UISprite>();
        GoodsNum = transform.FindChild("num").GetComponent<UILabel>();
        StrengthLable = transform.FindChild("StrengthLevel").GetComponent<UILabel>();
        slideItem = transform.FindChild("CDBar").GetComponent<UISlider>();
        GoodsIcon.gameObject.SetActive(false);
        Level1Icon.gameObject.SetActive(false);
        LevelIcon.gameObject.SetActive(false);
        GoodsNum.text = string.Empty;
        StrengthLable.text = string.Empty;
        slideItem.sliderValue = 0;
    }

    public void SetData(Goods goods)
    {
        InitCompent();
        GoodsID = goods.ID;
        // Counts of 1 or less are left blank; a count of 5 shows "5".
        if (goods.Amount > 1)
        {
            GoodsNum.text = goods.Amount.ToString();
        }
        else
        {
            GoodsNum.text = string.Empty;
        }
        GoodsData gd =UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName);
        if (gd!=null)
        {
            GoodsIcon.gameObject.SetActive(true);
            GoodsIcon.spriteName = gd.IconName;
            // Quality 1 or below gets no frame.
            if (gd.Quality > 1)
            {
                LevelIcon.gameObject.SetActive(true);
                LevelIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(gd.Quality);
            }
            else
            {
                LevelIcon.gameObject.SetActive(false);
            }
            if (gd.UseType == (int)EGOODSTYLE.EGD_USE_ASTROLOGY || gd.UseType == (int)EGOODSTYLE.EGD_USE_MAKEUPGRADE ||
                gd.UseType == (int)EGOODSTYLE.EGD_USE_REFINE || gd.UseType == (int)EGOODSTYLE.EGD_BOOK_USE)
            {
                Level1Icon.gameObject.SetActive(true);
                // GoodLevel is added to 34 and appended: GoodLevel 2 gives "Icon_0036".
                // MakePixelPerfect then sizes the sprite to that image.
                Level1Icon.spriteName = "Icon_00" + (34 + gd.GoodLevel);
                Level1Icon.MakePixelPerfect();
            }
            else
            {
                Level1Icon.gameObject.SetActive(false);
            }
        }
        if (goods != null)
        {
            StrengthLable.gameObject.SetActive(true);
            int level = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL);
            if (level != 0)
            {
                // NGUI colour markup: level 3 shows a green "+3", and level 0 leaves the label
                // empty.
                StrengthLable.text = " [00ff00]+" + level + "[-]";
            }
            else
            {
                StrengthLable.text = string.Empty;
            }
        }
        else
        {
            StrengthLable.gameObject.SetActive(false);
        }
    }
    //For Equip
    public void SetIcon(string iconname)
    {
        InitCompent();
        if (!iconname.Equals(string.Empty))
        {
            GoodsIcon.gameObject.SetActive(true);
            GoodsIcon.spriteName = iconname;
        }
    }
    /// <summary>
    /// Updates only the count label, with no reset, by the same rule as SetData.
    /// </summary>
    public void ChangeNum(int num)
    {
        if (num > 1)
        {
            GoodsNum.text = num.ToString();
        }
        else
        {
            GoodsNum.text = string.Empty;
        }
    }

    public void SetGridTime(int time)
    {
        bGridTime = true;
        GridTime = GridUseTime = time;
        GoodsNum.gameObject.SetActive(true);
    }
    public void SetGridTime(int time, int needtime)
    {
        bGridTime = true;
        GridTime = GridUseTime = time;
        if(needtime != 0)
        {
            // A nonzero needtime replaces GridTime only; the countdown still starts from time.
            GridTime = needtime;
        }
        GoodsNum.gameObject.SetActive(true);
    }

    public void UpGridTime()
    {
        if (bGridTime)
        {
            // Each call removes one fixed time step: with time 3 and a 0.02 step, the timer ends
            // after about 150 calls.
            GridUseTime -= Time.fixedDeltaTime; 
            GoodsNum.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)GridUseTime, 2);
            if (GridUseTime <= 0.01f)
            {
                GoodsNum.gameObject.SetActive(false);
                slideItem.sliderValue = 0;
                bGridTime = false;
                GoodsIcon.gameObject.SetActive(false);
            }
        }
    }

}
