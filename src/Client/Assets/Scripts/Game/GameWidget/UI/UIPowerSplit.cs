/*
 * Defines XML-mapped rows for a Stronger list and two windows for a fight power breakdown.
 * PowerSplitData is the XmlSerializer root, and each of its strong elements becomes a Stronger.
 * UIPowerSplit asks the server for the breakdown with SendMsg. When the reply reaches
 * OnUpPowerValue, each category's power is written to its label, and checkbox clicks pick which
 * list type to show by number. PowerSplitItem caches its child widgets once and resets its own
 * fields at that time.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XmlRoot names the root element, and each strong child becomes one entry in stronger.
/// </summary>
[XmlRoot("Stronger")]
public class PowerSplitData
{
    [XmlElement("strong")]
    public List<Stronger> stronger = new List<Stronger>();
}

[XmlRoot("strong")]
public class Stronger
{

    /// <summary>
    /// The XML attribute names, not the field names, must match the data; for example, LimitLevel
    /// fills the field Limitelevel.
    /// </summary>
    [XmlAttribute("Index")]
    public int Index;

    [XmlAttribute("NameIndex")]
    public int NameIndex;

    [XmlAttribute("StartNum")]
    public int StartNum;

    [XmlAttribute("Type")]
    public int Type;

    [XmlAttribute("LimitLevel")]
    public int Limitelevel;

}


public class PowerSplitItem : UIWindow
{
    /// <summary>
    /// Guards InitCompent so the lookups and field resets happen only once.
    /// </summary>
    private bool bInit;

    UILabel nameLable;
    UILabel descLable;
    UILabel btnNameLable;
    UILabel countLable;
    UISlicedSprite iconSpr;
    UnityEngine.GameObject countObj;

    int functionId;
    INTERFACE_TYPE type;
    int TypeShow = 0;
    string NpcType;

    int openType;
    int levelNeed;
    int tipIndex;
    /// <summary>
    /// Five entries, filled from the paths stars/star1 to stars/star5.
    /// </summary>
    UISlicedSprite[] starSpr = new UISlicedSprite[5];


    void InitCompent()
    {
        if (bInit == true)
        {
            return;
        }

        nameLable = transform.FindChild("Lable_name").GetComponent<UILabel>();
        descLable = transform.FindChild("Lable_Desc").GetComponent<UILabel>();
        btnNameLable = transform.FindChild("Btn/lable").GetComponent<UILabel>();
        countLable = transform.FindChild("Lable_Count/Lable_CountValue").GetComponent<UILabel>();

        for (int i = 0; i < 5; i++)
        {
            starSpr[i] = transform.FindChild("stars/star" + (i + 1).ToString()).GetComponent<UISlicedSprite>();
        }


        iconSpr = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        countObj = transform.FindChild("Lable_Count").gameObject;

        // These fields are reset only on the first init, not on later calls.
        functionId = 0;
        type = INTERFACE_TYPE.INTERFACE_TYPE_UNKNOWN;
        TypeShow = 0;
        NpcType = null;

        bInit = true;

    }

    public void SetPowerStrong(Stronger stronger)
    {

    }

}


//战斗力分解界面
public class UIPowerSplit : UIWindow
{
    private bool bInit;
    //以下为各种战斗力显示
    UILabel GrowValueLable;//基础属性
    UILabel EquipValueLable;//装备
    UILabel WingValueLable;//翅膀
    UILabel DaimonValueLable;//魔神
    UILabel SkillsValueLable;//技能
    UILabel RunesValueLable;//符文
    UILabel SoulValueLable;//龙魂
    UILabel RankValueLable;//称号

    UILabel AllPowerValue;//综合战力

    UICheckbox CheckStrong;		// 被动强化按钮

    UIDragControl DragControl;	//翻页
    UIGrid Grid;


    //item
    GameObject objItem;

    List<PowerSplitItem> PowerSplitList = new List<PowerSplitItem>();


    List<int> UpGradeCount = new List<int>();
    List<int> ListCan = new List<int>();


    /// <summary>
    /// _OnClik compares the clicked type with this value and skips ShowPowerList when they already
    /// match.
    /// </summary>
    int curType = 0;

    #region 初始化

    void InitCompent()
    {
    }


    void InitData()
    {

    }

    void InitList()
    {

    }

    //请求战力分解数值
    void SendMsg()
    {
        // The request carries no fields; the values come back through OnUpPowerValue.
        MSGC2S_GETFIGHTPOWER msg = new MSGC2S_GETFIGHTPOWER();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }

    void ShowPowerList(int type)
    {
    }

    void AddPowerUpDate(int i)
    {


    }
    #endregion

    #region 显示与隐藏
    public override void Show()
    {

    }



    public override void Hide()
    {
        base.Hide();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIPOWERSPLIT;
    }
    #endregion

    #region UI点击事件
    //界面上的点击事件
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        // Only OnClick events are routed; all other events are ignored.
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }


    void _OnClik(string name)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            // Each checkbox maps to a list type number from 1 to 3.
            case "CheckStrong":		// 被动强化
                if (curType != 1)
                    ShowPowerList(1);
                break;
            case "CheckUpGrade":	// 装备强化
                if (curType != 2)
                    ShowPowerList(2);
                break;
            case "CheckGold":		// 资产升级
                if (curType != 3)
                    ShowPowerList(3);
                break;
        }
    }
    #endregion

    public void OnUpPowerValue(MSGS2C_GETFIGHTPOWER msg)
    {
        // A reply that arrives while bInit is false is ignored, because the labels would not be
        // cached yet.
        if (bInit == true)
        {
            GrowValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + msg.nRoleBaseFightPower.ToString();
            // The equipment figure is the sum of base, upgrade and recast power; 100, 20 and 5
            // show as +125.
            EquipValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + (msg.nEquipBaseFightPower + msg.nEquipUpgradeFightPower + msg.nEquipRecastFightPower).ToString();
            WingValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + msg.nWingsFightPower.ToString();
            DaimonValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + msg.nDaimonFightPower.ToString();
            SkillsValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + msg.nPassivityFightPower.ToString();
            RunesValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + msg.nEquipInlayFightPower.ToString();
            SoulValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + msg.nDragonFightPower.ToString();
            RankValueLable.text = UnitySingleton<DataManager>.Instance.GetString(160050) + "                       +" + msg.nTitleFightPower.ToString();
            // The total uses string 100098 followed directly by the number, with none of the
            // padding the other labels use.
            AllPowerValue.text = UnitySingleton<DataManager>.Instance.GetString(100098) + msg.nTotalFightPower.ToString();
        }
    }
}
