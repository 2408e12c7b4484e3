/*
 * Fills a reward or cost slot with a goods icon, a quality frame and a count label, looking the
 * goods up through GoodsManager by name or index. Every entry point runs InitCompnent, which finds
 * the child widgets once and clears goodsdata on every call. The chosen overload then reloads
 * goodsdata, or blanks the slot when the lookup fails. Currency-style rewards arrive as a value
 * plus a PayType, and _Init maps them to a fixed goods index before the same path runs. OnClick
 * reads goodsdata, so a tooltip opens only after a successful lookup.
 */
using UnityEngine;

public class ItemQuestRewardGoods : MonoBehaviour
{
    /// <summary>
    /// Only Init(string,int) and InitData set this; the index-based overloads leave it as it was.
    /// GetName therefore returns the name from the last name-based setup.
    /// </summary>
    private string goodName;
    private UISlicedSprite sprIcon;
    private UILabel labNum;
    /// <summary>
    /// This label is optional and stays null when the prefab has no Label_Count child, hence the
    /// null check before every write.
    /// </summary>
    private UILabel labCount;
    private UISlicedSprite Goodslevel;
    /// <summary>
    /// Guards only the one-time child lookup; goodsdata is still cleared on every InitCompnent
    /// call.
    /// </summary>
    private bool bInit;
    /// <summary>
    /// Holds the goods currently shown. It is null after ClearInfo or a failed lookup, and then
    /// OnClick does nothing.
    /// </summary>
    private GoodsData goodsdata;

    public ItemQuestRewardGoods()
    {
    }

    /// <summary>
    /// Resolves the name and delegates to Init(int,int) with its GoodIndex. For an unknown name
    /// nothing is blanked: the widgets keep their previous content while goodsdata ends null.
    /// </summary>
    public void Init(string gName, int num)
    {
        this.InitCompnent();
        this.goodName = gName;
        this.goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(this.goodName);
        if (this.goodsdata != null)
        {
            this.Init(this.goodsdata.GoodIndex, num);
        }
    }

    /// <summary>
    /// Shows owned against required counts for a cost, coloured with NGUI markup. An unknown name
    /// blanks the icon, frame and label.
    /// </summary>
    public void InitData(string orignName, int costNum)
    {
        this.InitCompnent();
        this.goodName = orignName;
        this.goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(this.goodName);
        if (this.goodsdata != null)
        {
            this.sprIcon.gameObject.SetActive(true);
            this.sprIcon.spriteName = this.goodsdata.IconName;
            int sameGoodsNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(orignName);
            // For example, owning 3 against a cost of 5 gives red "3/5", while owning 5 or more
            // gives green "5/5".
            if (sameGoodsNum < costNum)
            {
                this.labNum.text = "[ff0000]" + sameGoodsNum.ToString() + "/" + costNum.ToString() + "[-]";
            }
            else
            {
                this.labNum.text = "[00ff00]" + sameGoodsNum.ToString() + "/" + costNum.ToString() + "[-]";
            }
            // Quality above 1 gets a frame sprite from GoodsManager; quality 1 or lower hides the
            // frame. The other overloads repeat this rule.
            if (this.goodsdata.Quality > 1)
            {
                this.Goodslevel.gameObject.SetActive(true);
                this.Goodslevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(this.goodsdata.Quality);
            }
            else
            {
                this.Goodslevel.gameObject.SetActive(false);
            }
        }
        else
        {
            this.labNum.text = string.Empty;
            this.Goodslevel.gameObject.SetActive(false);
            this.sprIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the icon and a count; labCount is written only when the lookup fails, where it is
    /// cleared.
    /// </summary>
    public void Init(int goodsindex, int num)
    {
        this.InitCompnent();
        this.goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsindex);
        if (this.goodsdata != null)
        {
            this.sprIcon.gameObject.SetActive(true);
            this.sprIcon.spriteName = this.goodsdata.IconName;
            string str = num.ToString();
            // The counts -1, -2 and -3 are replaced by localized strings 100409, 100410 and
            // 100411. Any other number, including other negatives, is shown as digits.
            switch (num)
            {
                case -1:
                    str = UnitySingleton<DataManager>.Instance.GetString(100409);
                    break;

                case -2:
                    str = UnitySingleton<DataManager>.Instance.GetString(100410);
                    break;

                case -3:
                    str = UnitySingleton<DataManager>.Instance.GetString(100411);
                    break;
            }
            this.labNum.text = str;
            if (this.goodsdata.Quality > 1)
            {
                this.Goodslevel.gameObject.SetActive(true);
                this.Goodslevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(this.goodsdata.Quality);
            }
            else
            {
                this.Goodslevel.gameObject.SetActive(false);
            }
        }
        else
        {
            this.labNum.text = string.Empty;
            if (this.labCount != null)
            {
                this.labCount.text = string.Empty;
            }
            this.Goodslevel.gameObject.SetActive(false);
            this.sprIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Behaves like Init(int,int), except the caller's text goes into labNum unchanged, with no
    /// special negative cases.
    /// </summary>
    public void Init(int goodsindex, string str)
    {
        this.InitCompnent();
        this.goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsindex);
        if (this.goodsdata != null)
        {
            this.sprIcon.gameObject.SetActive(true);
            this.sprIcon.spriteName = this.goodsdata.IconName;
            this.labNum.text = str;
            if (this.goodsdata.Quality > 1)
            {
                this.Goodslevel.gameObject.SetActive(true);
                this.Goodslevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(this.goodsdata.Quality);
            }
            else
            {
                this.Goodslevel.gameObject.SetActive(false);
            }
        }
        else
        {
            this.labNum.text = string.Empty;
            if (this.labCount != null)
            {
                this.labCount.text = string.Empty;
            }
            this.Goodslevel.gameObject.SetActive(false);
            this.sprIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With bshow, labNum holds the localized name and labCount the count in white. Without it,
    /// labNum joins name, "x" and count with no spaces, e.g. "Potionx5", and labCount gets the
    /// plain count.
    /// </summary>
    public void Init(int goodsindex, int num, bool bshow)
    {
        this.InitCompnent();
        this.goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsindex);
        if (this.goodsdata != null)
        {
            this.sprIcon.gameObject.SetActive(true);
            this.sprIcon.spriteName = this.goodsdata.IconName;
            if (bshow)
            {
                this.labNum.text = UnitySingleton<DataManager>.Instance.GetString(this.goodsdata.TextName);
                if (this.labCount != null)
                {
                    this.labCount.text = "[ffffff]" + num.ToString() + "[-]";
                }
            }
            else
            {
                this.labNum.text = UnitySingleton<DataManager>.Instance.GetString(this.goodsdata.TextName) + "x" + num.ToString();
                if (this.labCount != null)
                {
                    this.labCount.text = num.ToString();
                }
            }
            if (this.goodsdata.Quality > 1)
            {
                this.Goodslevel.gameObject.SetActive(true);
                this.Goodslevel.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(this.goodsdata.Quality);
            }
            else
            {
                this.Goodslevel.gameObject.SetActive(false);
            }
        }
        else
        {
            this.labNum.text = string.Empty;
            if (this.labCount != null)
            {
                this.labCount.text = string.Empty;
            }
            this.Goodslevel.gameObject.SetActive(false);
            this.sprIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Blanks the slot. Because goodsdata ends null, clicks no longer open a tooltip; goodName is
    /// kept.
    /// </summary>
    public void ClearInfo()
    {
        this.InitCompnent();
        this.goodsdata = null;
        this.labNum.text = string.Empty;
        if (this.labCount != null)
        {
            this.labCount.text = string.Empty;
        }
        this.Goodslevel.gameObject.SetActive(false);
        this.sprIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clearing goodsdata first means every entry point starts with no goods, so a failed lookup in
    /// any overload leaves the slot unclickable.
    /// </summary>
    private void InitCompnent()
    {
        this.goodsdata = null;
        if (!this.bInit)
        {
            this.bInit = true;
            this.sprIcon = base.transform.FindChild("spr_Icon").GetComponent<UISlicedSprite>();
            this.Goodslevel = base.transform.FindChild("Sprite_force").GetComponent<UISlicedSprite>();
            this.labNum = base.transform.FindChild("Label_Num").GetComponent<UILabel>();
            if (base.transform.FindChild("Label_Count") != null)
            {
                this.labCount = base.transform.FindChild("Label_Count").GetComponent<UILabel>();
            }
        }
    }

    public string GetName()
    {
        return this.goodName;
    }

    /// <summary>
    /// NGUI sends OnClick to the clicked object. The tooltip needs goods loaded by a successful
    /// Init.
    /// </summary>
    private void OnClick()
    {
        if (this.goodsdata != null)
        {
            UnitySingleton<UIManager>.Instance.ShowGoodsTips(this.goodsdata, ShowType.SHOW_OTHER);
        }
    }

    /// <summary>
    /// Maps a PayType to a fixed goods index. The _FORMULA variants also multiply the value by the
    /// main player's level: PAY_TYPE_GOLD_FORMULA with value 50 at level 12 shows 600 with goods
    /// index 33000. Unlisted types keep index 0 and the raw value.
    /// </summary>
    private void _Init(int value, int type)
    {
        this.goodsdata = null;
        int index = 0;
        int num2 = value;
        // The level is read even for non-formula types, so GetMainPlayer must return a player
        // whenever _Init runs.
        int byLevel = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel;
        PayType type2 = (PayType) type;
        switch (type2)
        {
            case PayType.PAY_TYPE_EXP:
                index = 33016;
                break;

            case PayType.PAY_TYPE_GOLD:
                index = 33000;
                break;

            case PayType.PAY_TYPE_LILIAN:
                index = 33040;
                break;

            case PayType.PAY_TYPE_PRESTIGE:
                index = 33042;
                break;

            case PayType.PAY_TYPE_EXPLOIT:
                index = 33041;
                break;

            case PayType.PAY_TYPE_STONE:
                index = 33001;
                break;

            case PayType.PAY_TYPE_EXP_FORMULA:
                index = 33016;
                num2 *= byLevel;
                break;

            case PayType.PAY_TYPE_GOLD_FORMULA:
                index = 33000;
                num2 *= byLevel;
                break;

            case PayType.PAY_TYPE_LILIAN_FORMULA:
                index = 33040;
                num2 *= byLevel;
                break;

            case PayType.PAY_TYPE_PRESTIGE_FORMULA:
                index = 33042;
                num2 *= byLevel;
                break;

            case PayType.PAY_TYPE_EXPLOIT_FORMULA:
                index = 33041;
                num2 *= byLevel;
                break;

            case PayType.PAY_TYPE_STONE_FORMULA:
                index = 33001;
                num2 *= byLevel;
                break;
        }
        // Routing through Init(int,int) means a final value of -1, -2 or -3 shows as the special
        // strings, not as digits.
        this.Init(index, num2);
    }

    public void Init(RewardBasic info)
    {
        this._Init(info._value, info._type);
    }

    public void Init(QuestReward info)
    {
        this._Init(info.Value, info.type);
    }

    /// <summary>
    /// Keeps the reward's type but takes newValue as its value. Formula types still multiply it by
    /// the player's level.
    /// </summary>
    public void Init(QuestReward info, int newValue)
    {
        this._Init(newValue, info.type);
    }

    /// <summary>
    /// Unlike the other overloads, an unknown name changes nothing, not even goodsdata, because
    /// InitCompnent runs only inside Init(int,int). num is cast to int before display.
    /// </summary>
    public void Init(RewardInfo info)
    {
        GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(info._name);
        if (goods != null)
        {
            this.Init(goods.GoodIndex, (int) info.num);
        }
    }
}
