/*
 * Presents the result of a pet quality change or star breakthrough as a before/after comparison.
 * Callers fill the before column with SetChangeBeforeInfo, optionally register a learned skill
 * with GetNewSkill, then call ShowChangeUI. ShowChangeUI resets the rows, fills the after column
 * from the main player's current pet data and picks the layout for the change type. FixedUpdate
 * then reveals the stat rows one by one in half-second steps while bPlayEffect is set. Hiding
 * copies the after values into the before column and clears the new-skill flag, so the next
 * comparison starts from the pet's latest state.
 */
using UnityEngine;

public class UIPetSuccessChange : UIWindow 
{
    //基本信息
    bool bInit = false;

    GameObject ObjPro;//信息模板节点

    GameObject ObjMaxLv;//等级上限
    GameObject ObjLv;//等级
    GameObject ObjHp;//hp
    GameObject ObjPhy;//phy
    GameObject ObjArmor;//armor
    GameObject ObjEle;//ele
    GameObject ObjResist;//resist
    GameObject ObjStar;//改变显示星级

    //等级
    UILabel LabLv;
    UILabel LabNextLv;
    //最大等级
    UILabel LabMaxLv;
    UILabel LabNextMaxLv;
    //Hp
    UILabel LabHp;
    UILabel LabNextHp;
    //Phy
    UILabel LabPhy;
    UILabel LabNextPhy;
    //Armor
    UILabel LabArmor;
    UILabel LabNextArmor;
    //Ele
    UILabel LabEle;
    UILabel LabNextEle;
    //Resist
    UILabel LabResist;
    UILabel LabNextResist;

    //星星
    GameObject ObjBeforeStar;
    GameObject ObjLaterStar;

    /// <summary>
    /// Star sprites for the before and after columns, five each, filled by PetData's star rank and
    /// star color methods.
    /// </summary>
    UISlicedSprite[] BStar = new UISlicedSprite[5];
    UISlicedSprite[] LStar = new UISlicedSprite[5];

    //生成的宠物
    PetBoxItem changepet;
    GameObject ObjPet;

    //新技能
    GameObject ObjNewSkill;
    UISlicedSprite SprSkillIcon;
    UISlicedSprite SprSkillLv;
    UILabel LabSkillDesc;

    //为空
    UILabel LableEmptyDesc;

    //变化类型
    UILabel LabTitle;
    UILabel LabDesc;

    //变化后升级的特效
    UILabel LabEffectQua;
    /// <summary>
    /// Reveal schedule chosen by SetChangeAfterInfo and read on each FixedUpdate tick: 1 for
    /// quality change, 2 for star change.
    /// </summary>
    int curType = 0;

    //是否获取到了新技能
    bool bNewSkill = false;

    /// <summary>
    /// Pet shown after the change, kept so ClearData can copy it into the before column.
    /// </summary>
    PetData petData = null;
    /// <summary>
    /// Drives the timed reveal; showtime accumulates fixed time steps since the reveal started.
    /// </summary>
    bool bPlayEffect = false;
    float showtime = 0f;
    TweenPosition tp;
    TweenScale ts;
    

    public UIPetSuccessChange()
    {
    }

    /// <summary>
    /// Looks up the widgets once. SetChangeBeforeInfo calls it too, so the before column can be
    /// filled while the window is still hidden.
    /// </summary>
    private void InitCompent()
    {
        if (bInit)
            return;

        ObjPro = transform.FindChild("ChangeInfo").gameObject;
        ObjMaxLv = transform.FindChild("ChangeInfo/Lable0").gameObject;
        ObjLv = transform.FindChild("ChangeInfo/Lable1").gameObject;
        ObjHp = transform.FindChild("ChangeInfo/Lable2").gameObject;
        ObjPhy = transform.FindChild("ChangeInfo/Lable3").gameObject;
        ObjArmor = transform.FindChild("ChangeInfo/Lable4").gameObject;
        ObjEle = transform.FindChild("ChangeInfo/Lable5").gameObject;
        ObjResist = transform.FindChild("ChangeInfo/Lable6").gameObject;
        ObjStar = transform.FindChild("ChangeInfo/Lable7").gameObject;

        LabLv = ObjLv.transform.FindChild("Lablevel_").GetComponent<UILabel>();
        LabNextLv = ObjLv.transform.FindChild("LablevelAdd").GetComponent<UILabel>();

        LabMaxLv = ObjMaxLv.transform.FindChild("Labmaxlevel_").GetComponent<UILabel>();
        LabNextMaxLv = ObjMaxLv.transform.FindChild("LabMaxLvAdd").GetComponent<UILabel>();

        LabHp = ObjHp.transform.FindChild("LabHp_").GetComponent<UILabel>();
        LabNextHp = ObjHp.transform.FindChild("LabHpAdd").GetComponent<UILabel>();

        LabPhy = ObjPhy.transform.FindChild("LabPhy_").GetComponent<UILabel>();
        LabNextPhy = ObjPhy.transform.FindChild("LabPhyAdd").GetComponent<UILabel>();

        LabArmor = ObjArmor.transform.FindChild("LabArmor_").GetComponent<UILabel>();
        LabNextArmor = ObjArmor.transform.FindChild("LabArmorAdd").GetComponent<UILabel>();
        
        LabEle = ObjEle.transform.FindChild("LabEle_").GetComponent<UILabel>();
        LabNextEle = ObjEle.transform.FindChild("LabEleAdd").GetComponent<UILabel>();

        LabResist = ObjResist.transform.FindChild("LabResist_").GetComponent<UILabel>();
        LabNextResist = ObjResist.transform.FindChild("LabResistAdd").GetComponent<UILabel>();
        //星星
        ObjBeforeStar = ObjStar.transform.FindChild("star").gameObject;
        ObjLaterStar = ObjStar.transform.FindChild("starAdd").gameObject;

        changepet = transform.FindChild("Pet").GetComponent<PetBoxItem>();
        ObjNewSkill = transform.FindChild("NewSkills").gameObject;
        SprSkillIcon = ObjNewSkill.transform.FindChild("icon").GetComponent<UISlicedSprite>();
        SprSkillLv = ObjNewSkill.transform.FindChild("bg_level").GetComponent<UISlicedSprite>();
        LabSkillDesc = ObjNewSkill.transform.FindChild("LableSkillDesc").GetComponent<UILabel>();

        LableEmptyDesc = transform.FindChild("LableEmptyDesc").GetComponent<UILabel>();

        LabTitle = transform.FindChild("LableTitle").GetComponent<UILabel>();
        LabDesc = transform.FindChild("LableDesc").GetComponent<UILabel>();
        LabEffectQua = transform.FindChild("lable_quality").GetComponent<UILabel>();
        tp = LabEffectQua.GetComponent<TweenPosition>();
        ts = LabEffectQua.GetComponent<TweenScale>();

        for(int i=0;i<5;i++)
        {
            BStar[i] = ObjBeforeStar.transform.FindChild("start"+i.ToString()).GetComponent <UISlicedSprite>();
            LStar[i] = ObjLaterStar.transform.FindChild("start"+i.ToString()).GetComponent <UISlicedSprite>();
        }
      

        bInit = true;
    }
    /// <summary>
    /// Hides every stat row so FixedUpdate can reveal them, stops any running reveal, and puts the
    /// quality label back at its starting position and scale.
    /// </summary>
    private void InitData()
    {
        ObjMaxLv.SetActive(false);
        ObjLv.SetActive(false);
        ObjHp.SetActive(false);
        ObjPhy.SetActive(false);
        ObjArmor.SetActive(false);
        ObjEle.SetActive(false);
        ObjResist.SetActive(false);

        ObjStar.SetActive(false);
        bPlayEffect = false;
        showtime = 0f;
        petData = null;

        LableEmptyDesc.gameObject.SetActive(false);
        LabEffectQua.gameObject.SetActive(false);
        //设置特效初始值
        LabEffectQua.transform.localPosition = new Vector3(-358f,260f ,-20);
		LabEffectQua.transform.localScale = new Vector3(50,50,0);
        //特效位移
        tp.from = new Vector3(-358f, 260f, -20);
        tp.to = new Vector3(-425f, 208f, -20);
        //特效缩放
        ts.from = new Vector3(50f, 50f, 0f);
        ts.to = new Vector3(20f, 20f, 0f);
    }

    /// <summary>
    /// An id of 0 means no skill was learned. A skill level above 1 also shows a level badge, and
    /// level 1 hides it.
    /// </summary>
    public void GetNewSkill(uint id,uint level)
    {
        if (id > 0)
        {
            PetSkillLevelInfo info= UnitySingleton<DataManager>.Instance.GetPetSkill(id,level);
            SprSkillIcon.spriteName = info.IconName;
            SprSkillIcon.gameObject.SetActive(true);
            LabSkillDesc.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIndex);
            if (info.Level > 1)
            {
                SprSkillLv.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName( (byte)info.Level);
                SprSkillLv.gameObject.SetActive(true);
            }else
            {
                SprSkillLv.gameObject.SetActive(false);
            }

            bNewSkill = true; 
        }else
        {
            bNewSkill = false;
        }
    }

    /// <summary>
    /// 设置进化前宠物信息
    /// </summary>
    public void SetChangeBeforeInfo(PetData petdata)
    {
        // A null pet leaves the before column unchanged.
        InitCompent();
        if (petdata != null)
        {
            LabLv.text = petdata.level.ToString();
            LabMaxLv.text = petdata.maxLevel.ToString();
            LabHp.text = petdata.Hp.ToString();
            LabPhy.text = petdata.PhyMaxAttack.ToString();
            LabArmor.text = petdata.PhyDefense.ToString();
            LabEle.text = petdata.EleMaxAttack.ToString();
            LabResist.text = petdata.EleDefense.ToString();

            petdata.ShowPetStarRank(BStar);
            petdata.ChangePetStarColor(BStar);
        }
    }

    /// <summary>
    /// 设置进化后宠物信息
    /// </summary>
    private void SetChangeAfterInfo(uint petid,int type)
    { 
        //生成宠物
       PetData petdata = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(petid);

       if (petdata != null)
       {
           petData = petdata;
           LabEffectQua.text = petdata.GetPetAddQuality();
           changepet.InitPetData(petdata);
           
           LabNextLv.text = petdata.level.ToString();
           LabNextMaxLv.text = petdata.maxLevel.ToString();
           LabNextHp.text = petdata.Hp.ToString();
           LabNextPhy.text = petdata.PhyMaxAttack.ToString();
           LabNextArmor.text = petdata.PhyDefense.ToString();
           LabNextEle.text = petdata.EleMaxAttack.ToString();
           LabNextResist.text = petdata.EleDefense.ToString();

           petdata.ShowPetStarRank(LStar);
           petdata.ChangePetStarColor(LStar);  
       }

        // ShowChangeUI overrides this right afterwards, showing the empty text only when no new
        // skill was registered.
        LableEmptyDesc.gameObject.SetActive(true);
        
        // Quality change shows the max-level row at once, reveals level and then the stats, and
        // restarts the quality label tweens. Star change shows the star row at once and skips the
        // level row. Other type values leave curType and the layout from the previous call.
        switch(type)
        {
            case (int)EPetBreakType.Qualitychange: //进阶
                ObjPro.transform.localPosition = new Vector3(ObjPro.transform.localPosition.x, 125, ObjPro.transform.localPosition.z);
                LabTitle.text = UnitySingleton<DataManager>.Instance.GetString(160380);
                LabDesc.text = UnitySingleton<DataManager>.Instance.GetString(160394);
                ObjMaxLv.SetActive(true);
                ObjLv.SetActive(false);
                ObjStar.SetActive(false);
                ObjNewSkill.SetActive(true);
                curType = 1;
                ts.enabled = true;
                ts.Reset();
                tp.enabled = true;
                tp.Reset();
                LabEffectQua.gameObject.SetActive(true);
                //停止循环动画
                changepet.HideQuality(false);
                break;
            case (int)EPetBreakType.Starchange: //突破
                ObjPro.transform.localPosition = new Vector3(ObjPro.transform.localPosition.x, 140, ObjPro.transform.localPosition.z);
                LabTitle.text = UnitySingleton<DataManager>.Instance.GetString(160381);        
                // The description is formatted with the pet's star rank after the change.
                LabDesc.text = UnitySingleton<DataManager>.Instance.GetString(160395,petdata.startRank.ToString());
                ObjMaxLv.SetActive(false);
                ObjLv.SetActive(false);
                ObjStar.SetActive(true);
                ObjNewSkill.SetActive(false);
                curType = 2;
                break;
        }
    }
    /// <summary>
    /// 播放进化界面
    /// petid 宠物Id
    /// type 播放进化的类型 1进阶(品质上升)  2突破(星级增加)
    /// </summary>
    public void ShowChangeUI(uint petid,int type)
    {
        // Show runs InitData first, which hides all rows. The after data and layout are applied on
        // top of that reset before the reveal starts.
        Show();
        SetChangeAfterInfo(petid, type);
        bPlayEffect = true;
        // Overrides the new-skill visibility set in SetChangeAfterInfo, so the skill box depends
        // on GetNewSkill alone.
        if (bNewSkill)
        {
            ObjNewSkill.SetActive(true);
        }else
        {
            ObjNewSkill.SetActive(false);
        }
        LableEmptyDesc.gameObject.SetActive(!bNewSkill);
    
    }
    /// <summary>
    /// Does anything only once the widgets exist. Passing the after pet to SetChangeBeforeInfo
    /// turns the result just shown into the before column for the next change; with no after pet,
    /// that column keeps its old values.
    /// </summary>
    private void ClearData()
    {
        if (bInit)
        {
            SetChangeBeforeInfo(petData);
            bPlayEffect = false;
            petData = null;
            ObjNewSkill.SetActive(false);
            LableEmptyDesc.gameObject.SetActive(false);
            bNewSkill = false;
        }
    }

    /// <summary>
    /// The checks are cumulative, so each tick reactivates every row whose time has passed, and a
    /// late tick can reveal several rows at once. For a quality change the rows appear at 0.5, 1,
    /// 1.5, 2, 2.5 and 3 seconds. A star change uses the same steps without the level row and ends
    /// at 2.5 seconds, after which the timer is reset.
    /// </summary>
    void FixedUpdate()
    {
        if (bPlayEffect)
        {
            showtime += Time.fixedDeltaTime;
            if (curType == 1)
            {
                if (showtime >= 0.5f)
                {
                    ObjLv.SetActive(true);
                }
                if (showtime >= 1f)
                {
                    ObjHp.SetActive(true);
                }
                if (showtime >= 1.5f)
                {
                    ObjPhy.SetActive(true);
                }
                if (showtime >= 2f)
	            {
		            ObjArmor.SetActive(true);
	            }
                if (showtime >= 2.5f)
                {
                    ObjEle.SetActive(true);
                }
                if (showtime >= 3f)
                {
                    ObjResist.SetActive(true);
                    bPlayEffect = false;
                    showtime = 0f;
                }
            }else if(curType == 2)
            {
                if (showtime >= 0.5f)
                {
                    ObjHp.SetActive(true);
                }
                if (showtime >= 1f)
                {
                    ObjPhy.SetActive(true);
                }
                if (showtime >= 1.5f)
                {
                    ObjArmor.SetActive(true);
                }
                if (showtime >= 2f)
                {
                    ObjEle.SetActive(true);
                }
                if (showtime >= 2.5f)
                {
                    ObjResist.SetActive(true);
                    bPlayEffect = false;
                    showtime = 0f;
                }
            }
        }
    }
    /// <summary>
    /// Lets callers tell whether the row reveal is still running.
    /// </summary>
    public bool GetPlayEffect()
    {
        return bPlayEffect;
    }
    public override void Show()
    {
        InitCompent();
        base.Show();
        InitData();
    }

    /// <summary>
    /// ClearData runs after the base Hide, so the before column is updated for the next opening.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        ClearData();
    }

    #region UI
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        { 
            case EUIEvent.OnClick:
                _OnClik(name);  
                break;
        }
    }

    /// <summary>
    /// Only Btn_Close is handled, and closing goes through Hide so that ClearData runs.
    /// </summary>
    private void _OnClik(string name)
    { 
        switch(name)
        {
            case "Btn_Close":
                Hide();
                break;
        }
    }
    #endregion
}
