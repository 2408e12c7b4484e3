/*
 * Fills a character attribute window with the main player's social, combat and basic stats. Init
 * must run once to look up every label, sprite and slider under this window's transform by fixed
 * child paths. Show then fetches the main player from PlayerManager, sets the shown flag and calls
 * InitShow, which writes every widget from that Player object. UpdateExpBar refreshes only the
 * experience text and bar, and can run while the window stays open. Nothing is read from the
 * player again until InitShow or UpdateExpBar runs, so the widgets show a snapshot taken at those
 * calls.
 */
using UnityEngine;

/// <summary>
/// 详细属性 窗口
/// </summary>
public class UICharacterMessage : UIWindow
{
    //-------------左侧栏------------
    private UILabel Label_Camp = null;             //阵营
    private UILabel Label_Title = null;           //称号
    private UILabel Label_Exploit = null;           //战功
    private UILabel Label_Sociaty = null;             //帮会
    private UILabel Label_MilitaryRank = null;     //身份(官位)
    private UISlicedSprite Icon_MilitaryRank = null;
    private UILabel Label_Prestige = null;        //威望
    //------------右侧战斗属性-----------
    private UILabel Label_Hit = null;              //命中
    private UILabel Label_Dodge = null;              //闪避
    private UILabel Label_Crit = null;              //暴击
    private UILabel Label_Toughness = null;              //韧性
    private UILabel Label_PhyPierce = null;              //物理穿透
    private UILabel Label_MagPierce = null;               //魔法穿透
    private UILabel Label_PhyDecrease = null;               // 物理减免
    private UILabel Label_MagDecrease = null;               // 魔法减免
    private UILabel Label_PhyHitRebound= null;             //物理反弹
    private UILabel Label_MagHitRebound = null;               //魔法反弹
    private UILabel Label_CritPower=null;    //暴击威力
    //------------右侧属性---------------
    private Player Role = null;
    private UILabel Label_name = null;              //名字(玩家昵称)
    private UILabel Label_occupation = null;              //职业
    private UILabel Label_level = null;              //等级
    public UILabel Label_hp = null;              //血量
    public UILabel Label_mp = null;              //PL值
    private UILabel Label_phyatk = null;               //物理攻击
    private UILabel Label_magatk = null;               //魔法攻击
    private UILabel Label_phydef = null;               //物理防御
    private UILabel Label_magdef = null;               //魔法防御
    private UILabel Label_exp = null;               //经验
    private UILabel Label_fightvalue = null;               //战斗力

    //血量的滑动条
    private UISlider HpSlider;
    private UISlider MpSlider;
    private UISlider ExpSlider;

    private UISlicedSprite CampSpr;

    private UISprite sprVip = null;
    private UISprite sprVipLv = null;
    /// <summary>
    /// Guards InItCompent so the Find lookups run only once per window instance.
    /// </summary>
    private bool bInit = false;

    /// <summary>
    /// Set true by Show before InitShow runs and false by Hide; InitShow does nothing while it is
    /// false.
    /// </summary>
    private bool isshow = false;

    public UICharacterMessage() 
        : base()
    {

    }

    /// <summary>
    /// Each path must exist under this transform, since GetComponent is called directly on the Find
    /// result. Several rows reuse the child name Label_Camp for their value label, so only the row
    /// folder in the path tells them apart.
    /// </summary>
    public void InItCompent()
    {
        if (!bInit)
        {

            bInit = true;

            Label_Camp = transform.Find("Attribute_Society/01_Atr_Camp/Label_Camp").GetComponent<UILabel>();
            CampSpr = transform.Find("Attribute_Society/01_Atr_Camp/Icon").GetComponent<UISlicedSprite>();

            Label_Title = transform.Find("Attribute_Society/02_Atr_Title/Label_Camp").GetComponent<UILabel>();
            Label_Exploit = transform.Find("Attribute_Society/04_Atr_Exploit/Label_Camp").GetComponent<UILabel>();
            Label_Sociaty = transform.Find("Attribute_Society/05_Atr_Sociaty/Label_Camp").GetComponent<UILabel>();
            Label_MilitaryRank = transform.Find("Attribute_Society/06_Atr_MilitaryRank/Label_Camp").GetComponent<UILabel>();
			Icon_MilitaryRank = transform.Find("Attribute_Society/06_Atr_MilitaryRank/Icon").GetComponent<UISlicedSprite>();

			sprVip = transform.FindChild ("Attribute_Common/Icon_Vip").GetComponent<UISprite> ();
			sprVipLv = transform.FindChild ("Attribute_Common/spr_VipLv").GetComponent<UISprite> ();

            Label_Prestige = transform.Find("Attribute_Society/08_Atr_Prestige/Label_Camp").GetComponent<UILabel>();

            Label_Hit = transform.Find("Attribute_Fight/01_Atr_Hit/Label_Camp").GetComponent<UILabel>();
            Label_Dodge = transform.Find("Attribute_Fight/02_Atr_Dodge/Label_Camp").GetComponent<UILabel>();
            Label_Crit = transform.Find("Attribute_Fight/03_Atr_Crit/Label_Camp").GetComponent<UILabel>();
            Label_Toughness = transform.Find("Attribute_Fight/04_Atr_Toughness/Label_Camp").GetComponent<UILabel>();
            Label_PhyPierce = transform.Find("Attribute_Fight/05_Atr_PhyPierce/Label_Camp").GetComponent<UILabel>();
            Label_MagPierce = transform.Find("Attribute_Fight/06_Atr_MagPierce/Label_Camp").GetComponent<UILabel>();
            Label_PhyDecrease = transform.Find("Attribute_Fight/07_Atr_PhyDecrease/Label_Camp").GetComponent<UILabel>();
            Label_MagDecrease = transform.Find("Attribute_Fight/08_Atr_MagDecrease/Label_Camp").GetComponent<UILabel>();
            Label_PhyHitRebound = transform.Find("Attribute_Fight/09_Atr_PhyHitRebound/Label_Camp").GetComponent<UILabel>();
            Label_MagHitRebound = transform.Find("Attribute_Fight/10_Atr_MagHitRebound/Label_Camp").GetComponent<UILabel>();
            Label_CritPower = transform.Find("Attribute_Fight/11_Atr_Crit/Label_Camp").GetComponent<UILabel>();

            Label_name = transform.FindChild("Attribute_Common/Group01/Label_Name").GetComponent<UILabel>();
            Label_occupation = transform.FindChild("Attribute_Common/Group01/Label_Profession").GetComponent<UILabel>();
            Label_level = transform.FindChild("Attribute_Common/Group01/Label_Lv").GetComponent<UILabel>();
            Label_fightvalue = transform.FindChild("Attribute_Common/Group01/Label_FightValue").GetComponent<UILabel>();

            Label_hp = transform.FindChild("Attribute_Common/Group02/Label_Health").GetComponent<UILabel>();
            Label_mp = transform.FindChild("Attribute_Common/Group02/Label_Mana").GetComponent<UILabel>();
            Label_phyatk = transform.FindChild("Attribute_Common/Group02/Label_PhyAtk").GetComponent<UILabel>();
            Label_magatk = transform.FindChild("Attribute_Common/Group02/Label_MagAtk").GetComponent<UILabel>();
            Label_phydef = transform.FindChild("Attribute_Common/Group02/Label_PhyDef").GetComponent<UILabel>();
            Label_magdef = transform.FindChild("Attribute_Common/Group02/Label_MagDef").GetComponent<UILabel>();
            Label_exp = transform.FindChild("Attribute_Common/Group02/Label_Exp").GetComponent<UILabel>();


            HpSlider = transform.Find("Attribute_Common/Group02/HpSlider").GetComponent<UISlider>();
            MpSlider = transform.Find("Attribute_Common/Group02/MpSlider").GetComponent<UISlider>();
            ExpSlider = transform.Find("Attribute_Common/Group02/ExpSlider").GetComponent<UISlider>();

        }
    }

    public bool IsShow()
    {
        return isshow;
    }

    #region 公开方法
    /// <summary>
    /// Must be called before the first Show, because Show goes straight to InitShow, which writes
    /// to the fields that InItCompent fills.
    /// </summary>
    public void Init()
    {
        InItCompent();
    }

    public override void Show()
    {
        // The player is fetched again on each Show, so the window follows whichever player is main
        // at that moment.
        this.Role = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        isshow = true;
        // InitShow runs before base.Show, so the widgets already hold the new values when the
        // window becomes visible.
        InitShow();
        base.Show();
        
    }
    public override void Hide()
    {
        isshow = false;
        base.Hide();
    }


    public void InitShow()
    {
        if (!isshow)
            return;
        // The society fields are cleared first and then overwritten below, so a field whose branch
        // does not set it stays empty instead of keeping an earlier value; for example a camp
        // value other than 0, 1 or 2 leaves the camp label blank.
        Label_Camp.text = string.Empty;
        Label_Title.text = string.Empty;
        Label_Exploit.text = string.Empty;
        Label_Sociaty.text = string.Empty;
        Label_MilitaryRank.text = string.Empty;
        Label_Prestige.text = string.Empty;
        Label_Hit.text = Role.BattleProperty.HitValue.ToString();
        Label_Dodge.text = Role.BattleProperty.DodgeValue.ToString();
        Label_Crit.text = Role.BattleProperty.CtValue.ToString();
        Label_Toughness.text = Role.BattleProperty.TenValue.ToString();
        // Ratio stats are held as fractions and shown as whole percentages: a PhyPen of 0.153
        // gives Mathf.Round(15.3) = 15 and the text 15%.
        Label_PhyPierce.text = Mathf.Round(Role.BattleProperty.PhyPen * 100) + "%";
        Label_MagPierce.text = Mathf.Round(Role.BattleProperty.ElePen * 100) + "%";
        Label_PhyDecrease.text = Mathf.Round(Role.BattleProperty.PhyReduce * 100) + "%";
        Label_MagDecrease.text = Mathf.Round(Role.BattleProperty.EleReduce * 100) + "%";
        Label_PhyHitRebound.text = Mathf.Round(Role.BattleProperty.PhyRebound * 100) + "%"; ;
        Label_MagHitRebound.text = Mathf.Round(Role.BattleProperty.EleRebound * 100) + "%";
        Label_CritPower.text = Mathf.Round(Role.BattleProperty.CtPowerValue * 100) + "%";
        Label_Prestige.text = Role.Prestige.ToString();
        string strOccupation = string.Empty;
        // Occupation codes 1 to 3 each map to a localized string; any other code leaves the
        // occupation label empty.
        switch (Role.byOccupation)
        { 
            case 1:
                strOccupation = UnitySingleton<DataManager>.Instance.GetString(90004);
                break;
            case 2:
                strOccupation = UnitySingleton<DataManager>.Instance.GetString(90005);
                break;
            case 3:
                strOccupation = UnitySingleton<DataManager>.Instance.GetString(90006);
                break;
        }


        Label_name.text = Role.DisName;
        Label_occupation.text = strOccupation;
		// A positive VIP level shows one icon plus a digit sprite named by Helper.GetNumToString;
		// a level of 0 or below shows a fixed pair of sprites instead.
		if (Role.VipLevel > 0) {
			sprVip.spriteName = "Icon_0132";
			sprVipLv.spriteName = MySingleton<Helper>.Instance.GetNumToString (Role.VipLevel);
		} else {
			sprVip.spriteName = "Icon_0131";
			sprVipLv.spriteName = "Icon_0133";
		}
        Label_level.text = Role.byLevel.ToString();
        Label_hp.text = Role.Hp + " / " + Role.BattleProperty.MaxHp;
        Label_mp.text = Role.wMp + " / " + Role.BattleProperty.MaxMp;
        Label_phyatk.text = Role.BattleProperty.PhyMinAtk + " - " + Role.BattleProperty.PhyMaxAtk;
        Label_magatk.text = Role.BattleProperty.EleMinAtk + " - " + Role.BattleProperty.EleMaxAtk;
        Label_phydef.text = Role.BattleProperty.Armor.ToString();
        Label_magdef.text = Role.BattleProperty.Resist.ToString();
        Label_exp.text = Role.GetCurExp() + " / " + Role.GetNextLvNeedExp().ToString();
        // The guild name comes from DataManager's trade info rather than from the player; a family
        // ID of 0 leaves the text empty.
        if (UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID != (uint)0)
        {
            Label_Sociaty.text = UnitySingleton<DataManager>.Instance.MyTradeInfo.familyName;
        }
        else 
        {
            Label_Sociaty.text = string.Empty;
        }

        // Camp 0 hides the camp icon; camps 1 and 2 each set their own localized name and icon and
        // make the icon visible.
        if (Role.m_btCamp == 0)
        {
            Label_Camp.text = string.Empty;
            CampSpr.gameObject.SetActive(false);
        }
        else if (Role.m_btCamp == 1)
        {
            Label_Camp.text = UnitySingleton<DataManager>.Instance.GetString(100194);
            CampSpr.gameObject.SetActive(true);
            CampSpr.spriteName = "Icon_0017";
        }
        else if (Role.m_btCamp == 2)
        {
            Label_Camp.text = UnitySingleton<DataManager>.Instance.GetString(100195);
            CampSpr.spriteName = "Icon_0018";
            CampSpr.gameObject.SetActive(true);
        }

        // A TitleID above 0 fills the rank row with that title's name and icon from DataManager; 0
        // clears the text and hides the icon.
        if (Role.TitleID > 0)
        {
            Label_MilitaryRank.text = UnitySingleton<DataManager>.Instance.GetTitleName((int)Role.TitleID);
            Icon_MilitaryRank.spriteName = UnitySingleton<DataManager>.Instance.GetTitleIconName((int)Role.TitleID);
            Icon_MilitaryRank.gameObject.SetActive(true);
        }
        else
        {
            Label_MilitaryRank.text = string.Empty;
            Icon_MilitaryRank.gameObject.SetActive(false);
        }

        Label_fightvalue.text = Role.PowerValue.ToString();
        // A positive duelHonour is turned into a rank record by GetMilitaryRankName, whose
        // NameIndex is then looked up as a localized string.
        if(Role.duelHonour <= 0)
        {
            Label_Title.text = string.Empty;
        }
        else
        {
            Label_Title.text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.GetMilitaryRankName(Role.duelHonour).NameIndex);
        }


        // Each bar is set to current over maximum only when its check passes, otherwise it keeps
        // its previous value: Hp 350 with MaxHp 1000 gives 0.35.
        if (Role.MaxHP != 0)
            HpSlider.sliderValue = 1.0f * (float)Role.Hp / Role.BattleProperty.MaxHp;
        if (Role.MaxMP != 0)
            MpSlider.sliderValue = 1.0f * (float)Role.wMp / Role.BattleProperty.MaxMp;
        if (Role.GetNextLvNeedExp() != 0)
            ExpSlider.sliderValue = 1.0f * (float)Role.GetCurExp() / Role.GetNextLvNeedExp();

        Label_Exploit.text = Role.Exploit.ToString();
    }



    #endregion


    #region  刷新经验值
    /// <summary>
    /// Safe to call before the first Show or before Init, since it returns early while Role or
    /// Label_exp is still null, and it does not look at the shown flag. Unlike InitShow, a zero
    /// requirement resets the bar to 0 instead of leaving it; 1200 of 3000 gives 0.4.
    /// </summary>
    public void UpdateExpBar()
    {
        if (Role == null || Label_exp == null)
            return;
        Label_exp.text = Role.GetCurExp() + " / " + Role.GetNextLvNeedExp().ToString();

        if (Role.GetNextLvNeedExp() != 0)
            ExpSlider.sliderValue = 1.0f * (float)Role.GetCurExp() / Role.GetNextLvNeedExp();
        else
            ExpSlider.sliderValue = 0.0f;
    }
    #endregion
}
