/*
 * Drives a two-panel pet window: one panel ranks a chosen pet up by consuming pets, goods and
 * stored energy, and the other turns queued runes into energy. SetAwakingPetInfo looks up the star
 * requirements for the selected pet and fills the before/after slots, the energy bar and eight
 * material slots. Clicks in _OnClik send rank-up or rune messages to the server, and SwitchUI
 * moves between the panels. FixedUpdate runs two timed effects: the energy-ball fill toward
 * addEngery, and the three-second success effect that ends by reloading the pet. Show must call
 * InitCompent before ClearAwakingPetData, because the clear does nothing until the child lookups
 * are cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 精灵炼化
/// </summary>
public class UIPetAwaking : UIWindow
{
    //总能量
    const int TotalEngery = 500000;
    /// <summary>
    /// Set once InitCompent has cached every child reference; ClearAwakingPetData returns early
    /// while it is false.
    /// </summary>
    bool bInit = false;
    GameObject UI1;
    GameObject UI2;
    //升级前精灵
    PetBoxItem AwakingBeforeInfo;
    //升级后精灵
    PetBoxItem AwakingAfterInfo;
    //升级消耗金钱
    UILabel LabCost;
    //升级进度条
    UILabel LabEngery;
    UISlider SliderEngery;
    UISlicedSprite SprBtnAwakbg;
    GameObject ObjMax;


    //消耗能量
    UILabel UI2LabEngeryCost;
    //所加能量
    UILabel UI2LabAddEngery;
    //升阶能量
    UILabel UI2LabEngery;
    //能量动画
    MeshRenderer UI2MeshRenderEngery;
    MeshRenderer UI2MeshRenderEngery_;
    //材料
    PetAndGoodsItem[] MatItem = new PetAndGoodsItem[8];
    //材料Id
    uint[] CostMatPet = new uint[8];
    //五符文
    PetRuns_Item[] RunsItem = new PetRuns_Item[5];

    //精灵数据
    PetData petdata;
    /// <summary>
    /// Id of the pet being ranked up; 0 means none, and SwitchUI skips re-registering materials in
    /// that case.
    /// </summary>
    uint petId;
    int needStarank;
    int needQuality;
    int needPetNum;
    /// <summary>
    /// Raw flag from the star table; GetIsNeedSamePet treats only 1 as true.
    /// </summary>
    int bNeedSamePet;
    int needEnergy;
    /// <summary>
    /// True while FixedUpdate animates curEngery up toward addEngery; SetRuneItem leaves addEngery
    /// alone while it is set.
    /// </summary>
    bool bPlayEffect;
    /// <summary>
    /// True while the rune/energy panel (UI2) is open.
    /// </summary>
    bool bOpenSoulUI = false;
    //增加的能量
    int addEngery;
    /// <summary>
    /// Per-tick step for the energy animation, set by GetAddEngery; curEngery is the value
    /// currently drawn.
    /// </summary>
    int addNum;
    int curEngery;


    GameObject awakingEffect;
    /// <summary>
    /// Seconds left on the success effect; counted down in FixedUpdate only while bPlay is true.
    /// </summary>
    float playTime = 3f;
    bool bPlay;
    GameObject matEffect;
    /// <summary>
    /// Number of leading MatItem slots (pets first, then goods) that carry a tween effect;
    /// PlayMatEffect touches only these.
    /// </summary>
    int effectCount = 0;
    TweenPosition[] tpEffect = new TweenPosition[8];

    GameObject objEngeryEffect;
    GameObject objHelp;
    static Dictionary<string, int> mv;

    /// <summary>
    /// Caches the child objects by their hierarchy paths once; later calls return at once, so
    /// repeated Show calls do not repeat the lookups.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
            return;
        UI1 = transform.FindChild("UI1").gameObject;
        UI2 = transform.FindChild("UI2").gameObject;

        AwakingBeforeInfo = UI1.transform.FindChild("AwakeningInfo/PetBefore").GetComponent<PetBoxItem>();
        AwakingAfterInfo = UI1.transform.FindChild("AwakeningInfo/PetAfter").GetComponent<PetBoxItem>();
        LabCost = UI1.transform.FindChild("UpCost/CostGold").GetComponent<UILabel>();
        SliderEngery = UI1.transform.FindChild("AwakeningInfo/PowerBar").GetComponent<UISlider>();
        LabEngery = SliderEngery.transform.FindChild("LableValue").GetComponent<UILabel>();
        SprBtnAwakbg = UI1.transform.FindChild("Btn_Awakening/bg").GetComponent<UISlicedSprite>();
        ObjMax = UI1.transform.FindChild("AwakeningInfo/LabMax").gameObject;


        // One loop fills both arrays: all eight material slots, and rune slots only for indices 0
        // to 4.
        for (var i = 0; i < 8; i++)
        {
            MatItem[i] = UI1.transform.FindChild("Material_Awaking/Material" + i).GetComponent<PetAndGoodsItem>();
            if (i < 5)
            {
                RunsItem[i] = UI2.transform.FindChild("RunesList/Runes_Item" + i).GetComponent<PetRuns_Item>();
            }
        }
        awakingEffect = AwakingAfterInfo.transform.FindChild("effect").gameObject;
        matEffect = UI1.transform.FindChild("Material_Awaking/effect").gameObject;

        UI2LabEngeryCost = UI2.transform.FindChild("UpCost/CostGold").GetComponent<UILabel>();
        UI2LabAddEngery = UI2.transform.FindChild("LabelAddEngery").GetComponent<UILabel>();
        UI2LabEngery = UI2.transform.FindChild("LabelEngery").GetComponent<UILabel>();
        UI2MeshRenderEngery = UI2.transform.FindChild("Slider_Engery/UI_uvball").GetComponent<MeshRenderer>();
        UI2MeshRenderEngery_ = UI2.transform.FindChild("Slider_Engery/UI_uvball_pao").GetComponent<MeshRenderer>();
        objEngeryEffect = UI2.transform.FindChild("Slider_Engery/effect").gameObject;
        objHelp = transform.FindChild("DescPanel").gameObject;
        bInit = true;
    }
    //显示精灵信息
    public void SetAwakingPetInfo(uint petid)
    {
        // A null lookup (unknown id) clears the whole view instead of showing stale data.
        petdata = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(petid);
        if (petdata != null)
        {
            petId = petid;
            // The before-state snapshot is refreshed only while the pet window is not playing its
            // effect, so the snapshot taken before a rank-up survives until the change UI is
            // shown.
            if (!UnitySingleton<UIManager>.Instance.GetUIPet().GetPlayEffect())
            {
                UnitySingleton<UIManager>.Instance.GetUIPet().SetChangeBeforeInfo(petdata);
            }
            // Below rank 5 a next star exists: the after slot shows the data returned by
            // ChangePetdata, and the requirements come from the star table for that target rank.
            if (petdata.startRank < 5)
            {
                var aTempPet = UnitySingleton<UIManager>.Instance.GetUIPet().ChangePetdata(petdata, 2);


                AwakingBeforeInfo.InitPetData(petdata);
                AwakingAfterInfo.InitPetData(aTempPet);


                var info = UnitySingleton<DataManager>.Instance.GetPetStarInfo(petdata.Index, aTempPet.startRank);
                if (info != null)
                {
                    bNeedSamePet = info.needequal;
                    LabCost.text = info.gold.ToString();
                    needEnergy = info.NeedEnergy;


                    // The 1f factor forces float division; for example 3000 energy against a need
                    // of 6000 gives a bar value of 0.5.
                    SliderEngery.sliderValue = 1f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery / needEnergy;
                    LabEngery.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery + "/" +
                        needEnergy;
                    // The button is drawn enabled only when stored energy covers the need; the
                    // extra true argument draws it in its disabled look.
                    if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery >= needEnergy)
                    {
                        Helper.SetBtnSprite(SprBtnAwakbg, EBTN_TYPE.BTN_GREEN);
                    }
                    else
                    {
                        Helper.SetBtnSprite(SprBtnAwakbg, EBTN_TYPE.BTN_GREEN, true);
                    }


                    needPetNum = info.petNum;
                    needStarank = info.petRank;
                    needQuality = info.PetQuality;
                    //设置精灵信息
                    for (var i = 0; i < needPetNum; i++)
                    {
                        //禁用掉
                        MatItem[i].ClearPetInfo(needStarank, needQuality);

                    }
                    // Only the first petrankKinds entry whose kind equals the pet's type is used.
                    // Its goods fill the slots after the pet slots, so with needPetNum 2 and three
                    // goods the goods take slots 2 to 4 and effectCount becomes 5. Pet count plus
                    // goods count has to fit the eight MatItem slots.
                    for (var i = 0; i < info.petrankKinds.Count; i++)
                    {
                        if (info.petrankKinds[i].kind == petdata.petType)
                        {
                            effectCount = info.petrankKinds[i].materials.Count + needPetNum;
                            int j = needPetNum;
                            for (var k = 0; k < info.petrankKinds[i].materials.Count; k++)
                            {
                                MatItem[j].InitGoodsData(info.petrankKinds[i].materials[k].GoodsOccName, info.petrankKinds[i].materials[k].needNum);
                                j++;
                                if (j >= needPetNum + info.petrankKinds[i].materials.Count)
                                {
                                    break;
                                }
                            }
                            break;

                        }
                    }
                    for (var i = 0; i < effectCount; i++)
                    {
                        // A slot carries seven children until it receives an effect clone, so
                        // checking for exactly seven adds at most one clone per slot;
                        // ClearAwakingPetData destroys the clone when the count is above seven.
                        if (MatItem[i].transform.childCount == 7)
                        {
                            InistanEffect(MatItem[i].transform);
                            tpEffect[i] = MatItem[i].transform.FindChild("effect").GetComponent<TweenPosition>();
                            // The tween target is offset by the slot's own local position, so the
                            // slot position plus the target lands at (320, 145): a slot at (100,
                            // 50) gets a target of (220, 95, -20).
                            tpEffect[i].to = new Vector3(320 - MatItem[i].transform.localPosition.x, 145 - MatItem[i].transform.localPosition.y, -20);
                            tpEffect[i].gameObject.SetActive(false);
                        }
                    }
                }

            }
            else
            {
                // At rank 5 or above nothing is left to reach: both slots show the same pet, the
                // bar measures against the cap, the MAX marker shows, every requirement is zeroed
                // and the button stays disabled.
                AwakingBeforeInfo.InitPetData(petdata);
                AwakingAfterInfo.InitPetData(petdata);

                SliderEngery.sliderValue = 1f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery / TotalEngery;
                LabEngery.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery + "/" +
                    TotalEngery;
                ObjMax.SetActive(true);
                needStarank = 0;
                needQuality = 0;
                bNeedSamePet = 0;
                needPetNum = 0;
                effectCount = 0;
                needEnergy = 0;
                LabCost.text = string.Empty;
                Helper.SetBtnSprite(SprBtnAwakbg, EBTN_TYPE.BTN_GREEN, true);
                for (var i = 0; i < 8; ++i)
                {
                    MatItem[i].ClearAllInfo();
                    CostMatPet[i] = 0;
                }
            }
        }
        else
        {
            ClearAwakingPetData();
        }
    }




    /// <summary>
    /// Clones the template effect under the given slot and names it "effect", which is the name the
    /// callers later look up and destroy.
    /// </summary>
    void InistanEffect(Transform transform)
    {
        var obj = (GameObject)Instantiate(matEffect);

        obj.transform.parent = transform;

        obj.transform.localPosition = new Vector3(11, -50, -20);
        obj.transform.localScale = Vector3.one;
        obj.name = "effect";
    }

    /// <summary>
    /// Reset before enabling makes every tween start from its beginning on each success, not from
    /// where the last run stopped.
    /// </summary>
    void PlayMatEffect()
    {
        for (var i = 0; i < effectCount; i++)
        {
            tpEffect[i].enabled = true;
            tpEffect[i].Reset();
            tpEffect[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the three-second countdown that FixedUpdate runs; when it ends, FixedUpdate shows the
    /// change UI and reloads the pet through PetAwakingSuccess.
    /// </summary>
    public void PetAwakingSuccessPlayeEffect()
    {
        bPlay = true;
        awakingEffect.SetActive(true);
        playTime = 3;
        PlayMatEffect();

        UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIPETNEW);
        UnitySingleton<UIManager>.Instance.ShowPage(UnitySingleton<UIManager>.Instance.GetUIPapkage().GetCurPetPage(petId));
    }

    /// <summary>
    /// Empties every material slot and chosen id first, then reloads the view only if a pet with
    /// petId is still in the player's list; if none is, the slots stay empty.
    /// </summary>
    public void PetAwakingSuccess()
    {
        for (var i = 0; i < 8; ++i)
        {
            MatItem[i].ClearAllInfo();
            CostMatPet[i] = 0;
        }
        for (var i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.Count; i++)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets[i].ID == petId)
            {

                SetAwakingPetInfo(petId);
                break;
            }
        }
    }

    //设置消耗精灵材料
    public void SetAwakingMatPetItem()
    {
        for (var i = 0; i < 8; ++i)
        {
            if (i < needPetNum)
            {
                //禁用掉
                MatItem[i].ClearPetInfo(needStarank, needQuality);
                var tempdata = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(CostMatPet[i]);
                if (tempdata != null)
                {
                    MatItem[i].InitPetData(tempdata);
                }
            }
            else
            {
                break;
            }
        }
    }




    //清理显示数据
    public void ClearAwakingPetData()
    {

        if (!bInit)
            return;
        needStarank = 0;
        bNeedSamePet = 0;
        needPetNum = 0;
        needQuality = 0;
        effectCount = 0;
        needEnergy = 0;
        bOpenSoulUI = false;
        petId = 0;
        petdata = null;
        AwakingBeforeInfo.ClearInfo();
        AwakingAfterInfo.ClearInfo();
        ObjMax.SetActive(false);
        SliderEngery.sliderValue = 1f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery / TotalEngery;
        LabEngery.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery + "/" +
            TotalEngery;
        LabCost.text = string.Empty;

        UI2LabEngeryCost.text = string.Empty;
        objEngeryEffect.SetActive(false);
        objHelp.SetActive(false);
        for (int i = 0; i < 8; ++i)
        {
            MatItem[i].ClearAllInfo();
            CostMatPet[i] = 0;
            // More than seven children means InistanEffect added a clone; destroying it keeps the
            // next SetAwakingPetInfo from stacking a second one.
            if (MatItem[i].transform.childCount > 7)
            {
                Destroy(MatItem[i].transform.FindChild("effect").gameObject);
            }
        }

        UI1.SetActive(true);
        UI2.SetActive(false);

        awakingEffect.SetActive(false);
        playTime = 3;
        bPlay = false;
        Helper.SetBtnSprite(SprBtnAwakbg, EBTN_TYPE.BTN_GREEN, true);
        UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.Clear();
        UnitySingleton<UIManager>.Instance.GetUIPapkage().ClearPetAwakingList();
        UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckAwakingMatPetList();
        UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckCurViewPet(3);
        UnitySingleton<UIManager>.Instance.GetUIPapkage().CancelLock();

    }

    public uint GetCurAwakingPetId()
    {
        return petId;

    }

    //需要材料的星级
    public int GetMatPetStarank()
    {
        return needStarank;
    }

    public int GetMatPetQuality()
    {
        return needQuality;
    }

    //是否需要同一类型的精灵.true:需要，false:不需要
    public bool GetIsNeedSamePet()
    {
        if (bNeedSamePet == 1)
        {
            return true;

        }
        else
        {
            return false;
        }
    }

    //需要的材料数量
    public int GetNeedPetNum()
    {
        return needPetNum;

    }

    //消耗的材料
    public uint[] GetPetAwakingMatId()
    {
        return CostMatPet;
    }

    public bool GetBOpenSoul()
    {
        return bOpenSoulUI;
    }

    #region 精灵充能
    /// <summary>
    /// Redraws the UI1 bar against the rank-up need when a pet is loaded, or against the cap when
    /// none is. It then clears the UI2 labels, caps addEngery at TotalEngery and arms the
    /// FixedUpdate fill toward addEngery.
    /// </summary>
    public void ReshEngery(int enegy)
    {
        if (petdata != null)
        {
            SliderEngery.sliderValue = 1f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery / needEnergy;
            LabEngery.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery + "/" +
                needEnergy;
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery >= needEnergy)
            {
                Helper.SetBtnSprite(SprBtnAwakbg, EBTN_TYPE.BTN_GREEN);
            }
            else
            {
                Helper.SetBtnSprite(SprBtnAwakbg, EBTN_TYPE.BTN_GREEN, true);
            }
        }
        else
        {
            SliderEngery.sliderValue = 1f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery / TotalEngery;
            LabEngery.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery + "/" +
                TotalEngery;
        }
        UI2LabAddEngery.text = string.Empty;
        UI2LabEngeryCost.text = string.Empty;

        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery >= TotalEngery)
        {
            objEngeryEffect.SetActive(true);
        }
        else
        {
            objEngeryEffect.SetActive(false);
        }
        if (addEngery >= TotalEngery)
        {
            addEngery = TotalEngery;
        }
        bPlayEffect = true;
    }

    /// <summary>
    /// Opens the energy panel from a clean state: the rune list is emptied and curEngery and
    /// addEngery both take the stored energy, so nothing is pending. The ball offset is 0.5 times
    /// the fill ratio, so 250000 of 500000 gives 0.25.
    /// </summary>
    void InitSoulInfo()
    {
        UnitySingleton<UIManager>.Instance.GetUIPet().CleatRunList();
        UI2MeshRenderEngery.material.mainTextureOffset = new Vector2(0, 0.5f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery / TotalEngery);
        UI2MeshRenderEngery_.material.mainTextureOffset = new Vector2(0, 0.5f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery / TotalEngery);
        UI2LabEngery.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery + "/" +
            TotalEngery;
        UI2LabAddEngery.text = string.Empty;
        UI2LabEngeryCost.text = string.Empty;

        curEngery = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery;
        addEngery = curEngery;
        if (curEngery >= TotalEngery)
        {
            objEngeryEffect.SetActive(true);
        }
        else
        {
            objEngeryEffect.SetActive(false);
        }
        bPlayEffect = false;
    }

    /// <summary>
    /// While no animation runs, addEngery is rebuilt as stored energy plus, for each queued rune,
    /// level cubed times 100 times its count. Three runes of level 2 add 3 x 800 = 2400. Rune slots
    /// beyond the queued kinds are cleared. The queued kinds have to fit the five RunsItem slots.
    /// </summary>
    public void SetRuneItem()
    {
        int i = 0;
        if (!bPlayEffect)
        {
            addEngery = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery;
            var enumerator = UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.Keys.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RunsItem[i].SetData(enumerator.Current, UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[enumerator.Current]);
                i++;
                //计算增加能量
                var goodLv = UnitySingleton<GoodsManager>.Instance.GetGoods(enumerator.Current.OrgName).GoodLevel;
                addEngery += ((int)Mathf.Pow((float)goodLv, 3) * 100) * UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[enumerator.Current];

            }

            // The cost label shows the gain over the snapshot curEngery taken when the panel
            // opened, and the "+" label appears only when that gain is positive.
            UI2LabEngeryCost.text = (addEngery - curEngery).ToString();
            if (addEngery > curEngery)
            {
                UI2LabAddEngery.text = UnitySingleton<DataManager>.Instance.GetString(160396) + "+" + (addEngery - curEngery).ToString();
            }
            else
            {
                UI2LabAddEngery.text = string.Empty;
            }
        }

        for (var j = i; j < 5; j++)
        {
            RunsItem[j].ClearInfo();
        }
    }

    //得到满足次数
    public int GetNeedRunsNum(Goods goods)
    {
        int enegyCount = 0;
        if (goods != null)
        {
            var goodLv = UnitySingleton<GoodsManager>.Instance.GetGoods(goods.OrgName).GoodLevel;
            enegyCount = Mathf.CeilToInt((TotalEngery - addEngery) / (Mathf.Pow((float)goodLv, 3) * 100f));
            return enegyCount;
        }

        return enegyCount;
    }

    /// <summary>
    /// FixedUpdate ticks at a fixed rate, so both effects run at the same speed whatever the frame
    /// rate.
    /// </summary>
    void FixedUpdate()
    {
        if (bPlayEffect)
        {
            curEngery += addNum;
            // On reaching or passing the target the display snaps to addEngery exactly, so a step
            // that overshoots never shows a value above the target.
            if (curEngery >= addEngery)
            {
                bPlayEffect = false;
                UI2MeshRenderEngery.material.mainTextureOffset = new Vector2(0, 0.5f * addEngery / TotalEngery);
                UI2MeshRenderEngery_.material.mainTextureOffset = new Vector2(0, 0.5f * addEngery / TotalEngery);
                UI2LabEngery.text = addEngery + "/" + TotalEngery;
            }
            else
            {
                UI2MeshRenderEngery.material.mainTextureOffset = new Vector2(0, 0.5f * curEngery / TotalEngery);
                UI2MeshRenderEngery_.material.mainTextureOffset = new Vector2(0, 0.5f * curEngery / TotalEngery);
                UI2LabEngery.text = curEngery + "/" + TotalEngery;
            }
        }
        if (bPlay)
        {
            playTime -= Time.fixedDeltaTime;
            // The small margin lets float rounding of the repeated subtraction still count as
            // done.
            if (playTime <= 0.01f)
            {
                bPlay = false;
                awakingEffect.SetActive(false);
                UnitySingleton<UIManager>.Instance.GetUIPet().ShowChangeUI(petId, 2);
                PetAwakingSuccess();
            }
        }
    }

    /// <summary>
    /// Linear search of the queued rune goods by id; returns null when no key matches.
    /// </summary>
    Goods GetRunsGoods(uint id)
    {
        var enumerator = UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.ID == id)
            {

                return enumerator.Current;
            }
        }
        return null;
    }

    //计算能量动画每帧增加的量
    public int GetAddEngery(int curengery)
    {
        addNum = (int)((curengery - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery) / 50d);
        return addNum;
    }
    /// <summary>
    /// Type 1 returns to UI1 and reloads the pet; type 2 opens the energy panel. Any other value
    /// swaps nothing but still shows the package view.
    /// </summary>
    void SwitchUI(int type)
    {
        switch (type)
        {
            case 1:
                {
                    bOpenSoulUI = false;

                    UI1.SetActive(true);
                    UI2.SetActive(false);

                    awakingEffect.SetActive(false);
                    SetAwakingPetInfo(petId);


                }
                break;
            case 2:
                {
                    bOpenSoulUI = true;
                    UI1.SetActive(false);
                    UI2.SetActive(true);
                    InitSoulInfo();
                }
                break;
            default:
                break;
        }

        UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIPETNEW);
        // Going back to UI1 with a pet loaded hands the chosen material ids to the package again
        // and refills the pet slots, because SetAwakingPetInfo only drew placeholders.
        if (type == 1 && petId != 0)
        {
            for (int i = 0; i < CostMatPet.Length; ++i)
            {
                if (CostMatPet[i] != 0)
                {
                    UnitySingleton<UIManager>.Instance.GetUIPapkage().AddAwakingMatPet(CostMatPet[i]);
                }
            }
            SetAwakingMatPetItem();
            UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckAwakingMatPetList();
            UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckPetPackageState(petId);
            UnitySingleton<UIManager>.Instance.ShowPage(UnitySingleton<UIManager>.Instance.GetUIPapkage().GetCurPetPage(petId));
        }
    }
    #endregion

    public override void Show()
    {
        // InitCompent has to come first: ClearAwakingPetData returns early until bInit is set.
        InitCompent();
        base.Show();
        ClearAwakingPetData();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }

    private void _OnClik(string name)
    {
        // Slot names end in their index, so "Material3" gives 3. A bare prefix returns before
        // parsing. Details open only for a filled pet slot, never for a goods slot.
        if (name.StartsWith("Material"))
        {
            if (name.Replace("Material", string.Empty).Equals(string.Empty))
            {
                return;
            }
            int index = int.Parse(name.Replace("Material", string.Empty));
            if (index < needPetNum && CostMatPet[index] != 0)
            {
                UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(CostMatPet[index], 10);
            }
        }
        if (name.StartsWith("Runes_Item"))
        {
            if (name.Replace("Runes_Item", string.Empty).Equals(string.Empty))
            {
                return;
            }
            int index = int.Parse(name.Replace("Runes_Item", string.Empty));
            if (RunsItem[index].goodsid != 0)
            {
                UnitySingleton<UIManager>.Instance.ShowGoodsTips(GetRunsGoods(RunsItem[index].goodsid), ShowType.SHOW_PET);
            }
        }
        switch (name)
        {
            case "Btn_Awakening":
                {
                    // Only the energy need is checked here; the whole eight-entry CostMatPet
                    // array, zero entries included, goes with the request.
                    if (petdata == null)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192030));
                        return;
                    }
                    if (needEnergy <= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurEngery)
                    {

                        var op = new MSGC2S_PETRANKUP();
                        op.nPetID = petId;
                        op.PetList = CostMatPet;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(op));

                    }
                    else
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160410, needEnergy.ToString()));
                    }
                }

                break;
            case "Btn_AddSoul":
                SwitchUI(2);
                break;
            case "Btn_AddSoulMsg":
                {
                    if (UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.Count == 0)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192031));
                        return;
                    }
                    // A total above the cap first asks for confirmation under id 192083;
                    // OnMessageBox sends only when OK is pressed on that same id.
                    if (addEngery > TotalEngery)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 192083, UnitySingleton<DataManager>.Instance.GetString(192083), this);
                    }
                    else
                    {
                        SendAddEngery();
                    }
                }

                break;
            case "Btn_Back":
                SwitchUI(1);
                break;
            case "PetBefore":
                if (petdata != null)
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(petId, 8);
                }
                break;
            case "Help_btn":
                objHelp.SetActive(true);
                break;
            case "Btn_OK":
                objHelp.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Builds one entry per queued rune kind, with its id and count, in the dictionary's
    /// enumeration order; the array is sized from the same count, so the two stay in step.
    /// </summary>
    void SendAddEngery()
    {
        MSGC2S_DEVOURSTONE op = new MSGC2S_DEVOURSTONE();
        op.nPetID = petId;
        op.num = UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.Count;
        op.data = new RunesInfo[op.num];
        int i = 0;
        var enumerator = UnitySingleton<UIManager>.Instance.GetUIPet().RunsList.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            op.data[i] = new RunesInfo();
            op.data[i].goodid = enumerator.Current.ID;
            op.data[i].goodnum = UnitySingleton<UIManager>.Instance.GetUIPet().RunsList[enumerator.Current];
            i++;
        }
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(op));
    }

    /// <summary>
    /// Only the OK button of message box 192083 does anything; every other box or button is
    /// ignored.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                if (index == 192083)
                {
                    SendAddEngery();
                }
                break;
        }
    }
}
