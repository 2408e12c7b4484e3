/*
 * Drives a pet window with two modes: levelling a pet by feeding it up to eight other pets as
 * material, and evolving a pet that has reached its maximum level. SetUpPetInfo reads the pet from
 * the main player and picks the mode. Material ids live in MatPetUpId and go to the server through
 * SendSetMatMag. ChangeMatPet applies the returned preview and primes the experience bar
 * animation. The buttons send the real requests, and PetUpgradeSuccess and SetEffectInfo start
 * timed effects that FixedUpdate advances and finishes. InitCompent must run first, since every
 * other method uses the widget references it caches.
 */
using Com.Game.Data;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Com.Game.UI
{
    public class UIPetUpgrade : UIWindow
    {
        /// <summary>
        /// Guards InitCompent so the child lookups happen once; ClearUpPetData also checks it and
        /// does nothing before the widgets exist.
        /// </summary>
        bool bInit = false;
        GameObject objUpInfo;
        PetBoxItem uppet;
        GameObject objUpMat;
        GameObject objHelp;

        UILabel LabLevel;
        UILabel LabHp;
        UILabel LabPhy;
        UILabel LabArmor;
        UILabel LabEle;
        UILabel LabResist;
        GameObject ObjUpEffect;

        /// <summary>
        /// The "Add" labels show the stats after the pending upgrade; SetUpPetInfo fills them with
        /// current values until ChangeMatPet writes a server preview.
        /// </summary>
        UILabel LabLevelAdd;
        UILabel LabHpAdd;
        UILabel LabPhyAdd;
        UILabel LabArmorAdd;
        UILabel LabEleAdd;
        UILabel LabResistAdd;
        GameObject objLabDesc;

        /// <summary>
        /// PowerBar shows real or animated experience, while effectSlider shows the previewed gain
        /// on top, with its foreground alpha tween switched on only while a preview is shown.
        /// </summary>
        UISlider PowerBar;
        UISlider effectSlider;
        TweenAlpha taEffectSlider_;

        UILabel LabExpValue;
        UILabel LabUpCost;
        UILabel LabUp;
        UISlicedSprite SprUpBg;
        GameObject objBtnIn;

        /// <summary>
        /// Pet level at the time SetUpPetInfo last ran in upgrade mode; ChangeMatPet subtracts it
        /// from the previewed level to count how many levels the materials would add.
        /// </summary>
        int curLv;
        bool bUpgrade = false;
        /// <summary>
        /// True while FixedUpdate animates PowerBar after a successful upgrade; while set,
        /// SetUpPetInfo leaves the bar and curPercentValue alone so the animation is not
        /// overwritten.
        /// </summary>
        bool bPlayEffect = false;
        /// <summary>
        /// Animation state in whole percent: curPercentValue is the bar's running position,
        /// lastPercentValue is where the final pass stops, and loopCount is the number of passes
        /// left, each full pass filling to targetPercentValue.
        /// </summary>
        int curPercentValue = 0;
        int lastPercentValue = 0;
        int loopCount = 0;
        PetData petdata;
        uint petId;

        UISlicedSprite  SprEvolveBg;
        GameObject objEvolveInfo;
        PetBoxItem EvolveBeforePet;
        PetBoxItem EvolveAfterfepet;
        GameObject objEvoleMat;
        /// <summary>
        /// Evolve button state: set only in evolve mode with a pet chosen, and cleared again when
        /// the pet is already at the top quality.
        /// </summary>
        bool bEvole = false;
        /// <summary>
        /// Number of evolution goods that got a fresh effect clone in the last SetUpPetInfo;
        /// PlayMatEffect starts the tweens in slots 0 through this count minus one.
        /// </summary>
        int EvoleMatNum = 0;
        GameObject ObjMax;

        /// <summary>
        /// 1 while the upgrade view is shown and 2 for the evolve view, both set by ShowUpgradeUI;
        /// it stays 0 until that first runs.
        /// </summary>
        int curType = 0;

        GameObject upEfffect;
        GameObject evoleEffect;
        GameObject matEffect;
        /// <summary>
        /// Countdown for the level-up and evolution effects: SetEffectInfo sets bPlay and 3
        /// seconds, FixedUpdate subtracts each fixed step, and bUpdateShow marks an evolution that
        /// must rebuild the view when time runs out.
        /// </summary>
        bool bPlay = false;
        float playTime = 3f;
        bool bUpdateShow = false;

        /// <summary>
        /// Eight material slots. MatPetUpId holds the pet id for each slot, with 0 meaning empty,
        /// and is sent as is in both server messages. MatPet and EvolveGoods are the matching
        /// widgets, and tpEffect holds the evolution fly-in tween for each goods slot.
        /// </summary>
        PetBoxItem[] MatPet = new PetBoxItem[8];
        List<PetData> CanPutMatPetList = new List<PetData>();
        uint[] MatPetUpId = new uint[8];
        ItemQuestRewardGoods[] EvolveGoods = new ItemQuestRewardGoods[8];

        /// <summary>
        /// Bar animation step: each fixed step adds addNum percent toward targetPercentValue, so
        /// one full pass from 0 takes 20 steps.
        /// </summary>
        int targetPercentValue = 100;
        int addNum = 5;
        TweenPosition[] tpEffect = new TweenPosition[8];

        /// <summary>
        /// Caches every widget by child path under this window; each path must exist in the prefab,
        /// because a failed FindChild leaves a null that the chained .gameObject or later use
        /// dereferences.
        /// </summary>
        void InitCompent()
        {
            if (bInit) return;

            objUpInfo = transform.FindChild("UpInfo").gameObject;
            objEvolveInfo = transform.FindChild("EvolveInfo").gameObject;
            uppet = objUpInfo.transform.FindChild("PetUpgrade").GetComponent<PetBoxItem>();

            EvolveBeforePet = objEvolveInfo.transform.FindChild("PetBefore").GetComponent<PetBoxItem>();
            EvolveAfterfepet = objEvolveInfo.transform.FindChild("PetAfter").GetComponent<PetBoxItem>();
            ObjMax= objEvolveInfo.transform.FindChild("LabMax").gameObject;

            objUpMat = transform.FindChild("Material_Upgrade").gameObject;
            objEvoleMat = transform.FindChild("Material_Evolve").gameObject;
            // Slots are named by index, "Material0" to "Material7" and "Item_good0" to
            // "Item_good7", matching the fixed array size of eight.
            for (int i = 0; i < 8; i++)
            {
                MatPet[i] = objUpMat.transform.FindChild("Material" + i).GetComponent<PetBoxItem>();
                EvolveGoods[i] = objEvoleMat.transform.FindChild("Item_good" + i).GetComponent<ItemQuestRewardGoods>();
            }

            LabLevel = objUpInfo.transform.FindChild("Lablevel_").GetComponent<UILabel>();
            LabHp = objUpInfo.transform.FindChild("LabHp_").GetComponent<UILabel>();
            LabPhy = objUpInfo.transform.FindChild("LabPhy_").GetComponent<UILabel>();
            LabArmor = objUpInfo.transform.FindChild("LabArmor_").GetComponent<UILabel>();
            LabEle = objUpInfo.transform.FindChild("LabEle_").GetComponent<UILabel>();
            LabResist = objUpInfo.transform.FindChild("LabResist_").GetComponent<UILabel>();
            ObjUpEffect = objUpInfo.transform.FindChild("UpGradeEffect").gameObject;
            LabLevelAdd = ObjUpEffect.transform.FindChild("LablevelAdd").GetComponent<UILabel>();
            LabHpAdd = ObjUpEffect.transform.FindChild("LabHpAdd").GetComponent<UILabel>();
            LabPhyAdd = ObjUpEffect.transform.FindChild("LabPhyAdd").GetComponent<UILabel>();
            LabArmorAdd = ObjUpEffect.transform.FindChild("LabArmorAdd").GetComponent<UILabel>();
            LabEleAdd = ObjUpEffect.transform.FindChild("LabEleAdd").GetComponent<UILabel>();
            LabResistAdd = ObjUpEffect.transform.FindChild("LabResistAdd").GetComponent<UILabel>();
            objLabDesc = objUpInfo.transform.FindChild("LabDesc").gameObject;

            PowerBar = objUpInfo.transform.FindChild("PowerBar").GetComponent<UISlider>();
            effectSlider = objUpInfo.transform.FindChild("PowerBar_").GetComponent<UISlider>();
            taEffectSlider_ = effectSlider.transform.FindChild("Foreground_").GetComponent<TweenAlpha>();
            LabExpValue = PowerBar.transform.FindChild("lable_expvalue").GetComponent<UILabel>();

            LabUpCost = transform.FindChild("UpCost/CostGold").GetComponent<UILabel>();
            LabUp = transform.FindChild("UpCost/Lable1").GetComponent<UILabel>();
            SprUpBg = transform.FindChild("Btn_Up/bg").GetComponent<UISlicedSprite>();
            SprEvolveBg = transform.FindChild("Btn_Evolve/bg").GetComponent<UISlicedSprite>();
            objBtnIn = transform.FindChild("Btn_InThe").gameObject;
            objHelp = transform.FindChild("DescPanel").gameObject;
            // The upgrade and evolve effects are children of the pet widgets, while matEffect is a
            // template that InistanEffect clones onto each evolution goods slot.
            upEfffect = uppet.transform.FindChild("effect").gameObject;
            evoleEffect = EvolveAfterfepet.transform.FindChild("effect").gameObject;
            matEffect = objEvoleMat.transform.FindChild("effect").gameObject;
            bInit = true;
        }

        /// <summary>
        /// Loads the pet with this id from the main player and builds the view. Below max level it
        /// fills the upgrade view. At max level it fills the evolve view with the next quality's
        /// cost and goods, or with a max marker when no further evolution is offered. An unknown id
        /// clears the whole window instead.
        /// </summary>
        public void SetUpPetInfo(uint petid)
        {
            petdata = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(petid);

            if(petdata != null)
            {
                petId = petid;
                // The mode is chosen here, and ShowUpgradeUI runs before the labels are filled so
                // its button and visibility states are in place first.
                if(petdata.level < petdata.maxLevel)
                {
                    ShowUpgradeUI(1);
                    curLv = petdata.level;
                    uppet.InitPetData(petdata);
                    LabLevel.text = petdata.level.ToString()+"/"+petdata.maxLevel.ToString();
                    LabHp.text = petdata.Hp.ToString();
                    LabPhy.text = petdata.PhyMaxAttack.ToString();
                    LabArmor.text = petdata.PhyDefense.ToString();
                    LabEle.text = petdata.EleMaxAttack.ToString();
                    LabResist.text = petdata.EleDefense.ToString();
                    // Until a preview arrives, the after-upgrade labels repeat the current stats,
                    // so no gain is shown.
                    LabLevelAdd.text = petdata.level.ToString() + "/" + petdata.maxLevel.ToString();
                    LabHpAdd.text = petdata.Hp.ToString();
                    LabPhyAdd.text = petdata.PhyMaxAttack.ToString();
                    LabArmorAdd.text = petdata.PhyDefense.ToString();
                    LabEleAdd.text = petdata.EleMaxAttack.ToString();
                    LabResistAdd.text = petdata.EleDefense.ToString();
                    ObjUpEffect.SetActive(true);
                    PowerBar.gameObject.SetActive(true);
                    LabUpCost.text = string.Empty;
                    if (!bPlayEffect)
                    {
                        // Bar fraction from the pet's current experience; for example CurExp 30 of
                        // CurMaxExp 120 gives 0.25, stored as curPercentValue 25 and shown as
                        // "25%".
                        PowerBar.sliderValue = ((1f * petdata.CurExp) / petdata.CurMaxExp);
                        curPercentValue = Mathf.RoundToInt(PowerBar.sliderValue * 100);
                        LabExpValue.text = Mathf.RoundToInt(PowerBar.sliderValue * 100) + "%";
                    }
                    effectSlider.sliderValue = 0;
                    taEffectSlider_.enabled = false;
                }
                else
                {
                    ShowUpgradeUI(2);
                    // The pet window keeps the pre-evolution data through SetChangeBeforeInfo;
                    // this is skipped while that window reports an effect playing.
                    if (!UnitySingleton<UIManager>.Instance.GetUIPet().GetPlayEffect())
                    {
                        UnitySingleton<UIManager>.Instance.GetUIPet().SetChangeBeforeInfo(petdata);
                    }
                    // Only qualities below 11 get a next-stage preview; ChangePetdata with 1
                    // builds the evolved data, and its quality selects the gold cost and material
                    // list.
                    if (petdata.Quality < 11)
                    {
                        PetData tempData = UnitySingleton<UIManager>.Instance.GetUIPet().ChangePetdata(petdata, 1);
                        EvolveBeforePet.InitPetData(petdata);
                        EvolveAfterfepet.InitPetData(tempData);   
                        
                        PetQualityInfo qualityInfo = UnitySingleton<DataManager>.Instance.GetPetQualityInfo(tempData.Quality);
                        if(qualityInfo != null)
                        {
                            LabUpCost.text = qualityInfo.gold.ToString();
                            // More than eight materials cannot fit the slots, so such a list
                            // leaves the goods widgets as they were.
                            if(qualityInfo.petQunlityMaterail.Count <= 8)
                            {
                                for(int i = 0; i < qualityInfo.petQunlityMaterail.Count; i++)
                                {
                                    PetMaterial petmat = qualityInfo.petQunlityMaterail[i];
                                    EvolveGoods[i].InitData(petmat.GoodsOccName, petmat.needNum);
                                    // A goods slot with exactly four children has no effect clone
                                    // yet. Adding one makes five, so rebuilding the view does not
                                    // stack clones, and ClearUpPetData destroys the clone when the
                                    // count is above four.
                                    if (EvolveGoods[i].transform.childCount == 4)
                                    {
                                        InistanEffect(EvolveGoods[i].transform);
                                        tpEffect[i] = EvolveGoods[i].transform.FindChild("effect").GetComponent<TweenPosition>();
                                        // The tween runs in the item's local space, so this target
                                        // is the point (300, 170) in the item's parent space minus
                                        // the item's offset. For an item at (100, -50) it becomes
                                        // (200, 220, -20), and the effect heads to the same spot
                                        // from every slot, assuming no scale or rotation.
                                        tpEffect[i].to = new Vector3(300 - EvolveGoods[i].transform.localPosition.x,
                                                                         170 - EvolveGoods[i].transform.localPosition.y,
                                                                         -20);
                                        tpEffect[i].gameObject.SetActive(false);
                                        EvoleMatNum++;
                                    }
                                }
                                // Slots past the material count are blanked so goods from a
                                // previous pet do not linger.
                                for(int i = qualityInfo.petQunlityMaterail.Count; i < 8; i++ )
                                {
                                    EvolveGoods[i].ClearInfo();
                                }
                            }
                        }
                    }
                   else
                    {
                        // At the top quality both widgets show the same pet, the max marker
                        // appears, and the evolve button is paired with a false bEvole so clicks
                        // give the tip branch.
                        EvolveBeforePet.InitPetData(petdata);
                        EvolveAfterfepet.InitPetData(petdata);
                        ObjMax.SetActive(true);
                        LabUpCost.text = string.Empty;
                        Helper.SetBtnSprite(SprEvolveBg, EBTN_TYPE.BTN_GREEN, true);
                        bEvole = false;
                        for(int i = 0; i < 8; i++)
                        {
                            EvolveGoods[i].ClearInfo();
                        }
                    }
                }

                // The pet package is shown in either mode; in upgrade mode it also jumps to the
                // page holding this pet.
                UnitySingleton<UIManager>.Instance.ShowPackage(MenuLeftType.UIPETNEW);
                if (curType == 1)
                {
                    UnitySingleton<UIManager>.Instance.ShowPage(UnitySingleton<UIManager>.Instance.GetUIPapkage().GetCurPetPage(petId));
                }
            }
            else
            {
                ClearUpPetData();
            }
        }

        /// <summary>
        /// Fills the eight material widgets from slot ids. An id with no matching pet clears the
        /// widget, and an id already shown in an earlier slot is also cleared, so each pet appears
        /// once. The upgrade button follows whether any slot id is non-zero, and the fill button is
        /// hidden once the package reports the material list full.
        /// </summary>
        void SetMatInfo(uint[] matPetId)
        {
            PetData petdata = null;
            for (int i = 0; i < 8; i++)
            {
                petdata = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPetData(matPetId[i]);
                if(petdata != null)
                {
                    if(i > 0)
                    {
                        if (!GetBSameId(matPetId[i], i))
                        {
                            MatPet[i].InitPetData(petdata);
                        }
                        else
                        {
                            MatPet[i].ClearInfo();
                        }
                    }
                    else
                    {                    
                        MatPet[i].InitPetData(petdata);
                    }
                }
                else
                {
                    MatPet[i].ClearInfo();
                }
            }
            if (!PetMatIsEmpty())
            {
                bUpgrade = true;
                Helper.SetBtnSprite(SprUpBg, EBTN_TYPE.BTN_GREEN);
            }
            else
            {
                bUpgrade = false;
                Helper.SetBtnSprite(SprUpBg, EBTN_TYPE.BTN_GREEN, true);
            }
            if (UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckMatPetIsFull())
            {
                objBtnIn.SetActive(false);
            }
            else
            {
                objBtnIn.SetActive(true);
            }
        }

        /// <summary>
        /// Checks widgets 0 to pos minus one for the id, using the petid each widget holds rather
        /// than MatPetUpId; with pos 0 it returns false.
        /// </summary>
        bool GetBSameId(uint id, int pos)
        {
            for(int i = 0; i < pos; i++)
            {
                if(MatPet[i].petid == id) return true;
            }
            return false;
        }


        public uint GetCurUpPetId()
        {
            return petId;
        }
        /// <summary>
        /// Returns the live slot array rather than a copy, so callers see and can change the ids
        /// this window sends.
        /// </summary>
        public uint[] GetPetUpMatId()
        {
            return MatPetUpId;
        }

        /// <summary>
        /// Resets the window to an empty upgrade view: counters, labels, bars, effects and all
        /// eight slots, including destroying cloned goods effects. Then, with petdata null and
        /// petId 0, ShowUpgradeUI(1) shows the hint text and leaves the buttons in their no-pet
        /// state, and the package is told to clear its material list and lock.
        /// </summary>
        public void ClearUpPetData()
        {

            if (bInit)
            {
                CanPutMatPetList.Clear();
                bPlayEffect = false;
                curPercentValue = 0;
                loopCount = 0;
                curLv = 0;
                petId = 0;
                EvoleMatNum = 0;

                petdata = null;


                objUpInfo.SetActive(true);
                objEvolveInfo.SetActive(false);
                ObjMax.SetActive(false);

                uppet.ClearInfo();
                EvolveBeforePet.ClearInfo();
                EvolveAfterfepet.ClearInfo();
                LabLevel.text = string.Empty;
                LabHp.text = string.Empty;
                LabPhy.text = string.Empty;
                LabArmor.text = string.Empty;
                LabEle.text = string.Empty;
                LabResist.text = string.Empty;
                LabUpCost.text = string.Empty;
                LabUp.text = UnitySingleton<DataManager>.Instance.GetString(115248);
                PowerBar.sliderValue = 0;
                effectSlider.sliderValue = 0;
                taEffectSlider_.enabled = false;
                LabExpValue.text = "0%";
                ObjUpEffect.SetActive(false);
                upEfffect.SetActive(false);
                evoleEffect.SetActive(false);

                playTime = 3f;
                bPlay = false;
                bUpdateShow = false;
                objBtnIn.SetActive(false);

                for (int i = 0; i < 8; i++)
                {
                    MatPetUpId[i] = 0;
                    MatPet[i].ClearInfo();
                    EvolveGoods[i].ClearInfo();
                    if (EvolveGoods[i].transform.childCount > 4)
                    {
                        Destroy(EvolveGoods[i].transform.FindChild("effect").gameObject);
                    }
                }
                ShowUpgradeUI(1);

                UnitySingleton<UIManager>.Instance.GetUIPapkage().ClearMatPetlist();
                UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckUpMatPetList();
                UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckCurViewPet(2);
                UnitySingleton<UIManager>.Instance.GetUIPapkage().CancelLock();
            }
        }

        /// <summary>
        /// Sends the target pet and the current eight slot ids to ask for a preview; ChangeMatPet
        /// applies a MSGS2C_SHOWPETLEVELINFO reply's level, stats, cost and accepted slots.
        /// </summary>
        public void SendSetMatMag()
        {
            MSGC2S_SHOWPETLEVELINFO msg = new MSGC2S_SHOWPETLEVELINFO();
            msg.nPetID = petId;
            msg.nDEPetID = MatPetUpId;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }

        /// <summary>
        /// Applies a level-up preview. It rebuilds the package's material list from the message
        /// ids, adopts the message's id array as MatPetUpId, redraws the slots, fills the
        /// after-upgrade labels and sets up both bars. With all slots empty it falls back to
        /// SetUpPetInfo, which shows the plain current stats.
        /// </summary>
        public void ChangeMatPet(MSGS2C_SHOWPETLEVELINFO msg)
        {
            UnitySingleton<UIManager>.Instance.GetUIPapkage().ClearMatPetlist();

            // Exactly eight entries of nDEPetID are read, and zero entries are skipped so empty
            // slots are not added to the package list.
            for (int i = 0; i < 8; i++)
            {
                if (msg.nDEPetID[i] != 0)
                    UnitySingleton<UIManager>.Instance.GetUIPapkage().AddPetMat(msg.nDEPetID[i]);
            }
            // The array from the message replaces the window's own, and later requests send it
            // unchanged.
            MatPetUpId = msg.nDEPetID;
            UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckUpMatPetList();

            SetMatInfo(MatPetUpId);

            LabUpCost.text = msg.goldcost.ToString();
            LabLevelAdd.text = msg.level.ToString() + "/" + msg.maxlevel.ToString();
            LabHpAdd.text = msg.maxhp.ToString();
            LabPhyAdd.text = msg.phymaxatk.ToString();
            LabArmorAdd.text = msg.armor.ToString();
            LabEleAdd.text = msg.elemaxatk.ToString();
            LabResistAdd.text = msg.resist.ToString();
            effectSlider.sliderValue = 0;
            taEffectSlider_.enabled = false;
            if (!PetMatIsEmpty())
            {
                //Play effect
                if (msg.level - curLv > 0)
                {
                    PowerBar.sliderValue = (1f * petdata.CurExp) / petdata.CurMaxExp;
                    effectSlider.sliderValue = 1f;
                    // Multi-level gain: the label adds 100 per gained level to the new level's
                    // percent. For example two levels and 45 of 150 experience give 200 + 30 =
                    // "230%". loopCount 3 means two full bar passes, then a pass ending at 30.
                    int percent = (msg.level - curLv) * 100;
                    LabExpValue.text = (percent + Mathf.RoundToInt((1f * msg.exp) / msg.maxexp * 100)).ToString()+"%";
                    loopCount = msg.level - curLv + 1;
                }
                else
                {
                    PowerBar.sliderValue = (1f*petdata.CurExp) / petdata.CurMaxExp;
                    // Same-level gain: effectSlider shows the new fraction over PowerBar's current
                    // one, and a single animation pass is needed.
                    effectSlider.sliderValue = (1f * msg.exp) / msg.maxexp;
                    LabExpValue.text = Mathf.RoundToInt(effectSlider.sliderValue * 100)+ "%";
                    loopCount = 1;
                }
                // Start and end points for FixedUpdate: the bar restarts from the pet's current
                // percent and the last pass stops at the previewed percent.
                lastPercentValue = Mathf.RoundToInt((1f * msg.exp) / msg.maxexp * 100);

                taEffectSlider_.Reset();

                taEffectSlider_.enabled = true;
                curPercentValue = Mathf.RoundToInt(PowerBar.sliderValue * 100);
            }
            else
            {
                SetUpPetInfo(petId);
            }

        }

        /// <summary>
        /// Runs two timers. In upgrade mode while bPlayEffect is set, the bar climbs addNum percent
        /// per step, wraps to 0 each time it fills, and stops on the last pass at lastPercentValue.
        /// Separately, the effect countdown hides the finished effect, and after an evolution it
        /// rebuilds the pet window and this view.
        /// </summary>
        void FixedUpdate()
        {
            if (bPlayEffect && curType == 1)
            {
                if (loopCount > 0)
                {
                    curPercentValue += addNum;
                    // Example with curPercentValue 40, loopCount 3 and lastPercentValue 30: 45 up
                    // to 100 wraps to pass two, 5 up to 100 wraps to pass three, then it stops at
                    // 30 and shows "30%". On that final step the bar is below 1, so no further
                    // wrap happens.
                    if (loopCount == 1 && curPercentValue >= lastPercentValue)
                    {
                        PowerBar.sliderValue = ((1f * lastPercentValue) / targetPercentValue);
                        LabExpValue.text = Mathf.RoundToInt(PowerBar.sliderValue * 100)+"%";
                        bPlayEffect = false;
                    }
                    else
                    {
                        PowerBar.sliderValue = (1f * curPercentValue) / targetPercentValue;
                        LabExpValue.text = Mathf.RoundToInt(PowerBar.sliderValue * 100) + "%";
                    }
                    // A full bar uses up one pass and restarts at 0; with loopCount reaching 0,
                    // the next step clears bPlayEffect.
                    if (PowerBar.sliderValue >= 1f)
                    {
                        loopCount--;
                        curPercentValue = 0;
                    }
                }
                else
                {
                    bPlayEffect = false;
                }
            }
            if (bPlay)
            {
                playTime -= Time.fixedDeltaTime;
                // The small margin ends the countdown even when the repeated float subtraction
                // leaves a tiny positive remainder.
                if (playTime <= 0.01f)
                {
                    bPlay = false;
                    if (curType == 1)
                    {
                        upEfffect.SetActive(false);
                    }
                    else if (curType == 2)
                    {
                        evoleEffect.SetActive(false);
                        if (bUpdateShow)
                        {                                           
                            UnitySingleton<UIManager>.Instance.GetUIPet().ShowChangeUI(petId, 1);
                            SetUpPetInfo(petId);
                            //effecttime out, rebuild ui
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a 3 second effect: 1 shows the level-up effect, and 2 launches the goods tweens
        /// and the evolution effect and marks the view for rebuilding when the timer ends. Any
        /// other value still restarts the timer but toggles no effect.
        /// </summary>
        public void SetEffectInfo(int type) //1 up 2 evole
        {
            bPlay = true;
            playTime = 3f;
            if (type == 1)
            {
                upEfffect.SetActive(true);
                evoleEffect.SetActive(false);
                bUpdateShow = false;
            }
            else if (type == 2)
            {
                PlayMatEffect();
                evoleEffect.SetActive(true);
                upEfffect.SetActive(false);
                bUpdateShow = true;
            }
        }

        /// <summary>
        /// Clones the goods effect template under the given slot, in front by z -20 and at unit
        /// scale; the name "effect" is what SetUpPetInfo and ClearUpPetData look up by.
        /// </summary>
        void InistanEffect(Transform transform)
        {
            GameObject obj = (GameObject)Instantiate(matEffect);
            obj.transform.parent = transform;
            obj.transform.localPosition = new Vector3(0f, 0f, -20f);
            obj.transform.localScale = Vector3.one;
            obj.name = "effect";
        }

        /// <summary>
        /// Restarts each fly-in tween counted in EvoleMatNum from its start; it relies on those
        /// tpEffect entries having been set in slot order by SetUpPetInfo.
        /// </summary>
        void PlayMatEffect()
        {
            for (int i = 0; i < EvoleMatNum; i++)
            {
                tpEffect[i].enabled = true;
                tpEffect[i].Reset();
                tpEffect[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Called after a level-up succeeds. It always plays the level-up effect, arms the bar
        /// animation only in upgrade mode, and empties the slots here but not the package's list.
        /// It then rebuilds from the player's updated pet data, and because bPlayEffect is set,
        /// SetUpPetInfo leaves the bar for FixedUpdate to animate.
        /// </summary>
        public void PetUpgradeSuccess()
        {
            SetEffectInfo(1);
            if (curType == 1)
            {
                bPlayEffect = true;
            }
            else
            {
                bPlayEffect = false;
            }

            for (int i = 0; i < 8; i++)
            {
                MatPetUpId[i] = 0;
                MatPet[i].ClearInfo();
                EvolveGoods[i].ClearInfo();
            }

            LabUpCost.text = string.Empty;
            SetUpPetInfo(petId);
        }

        /// <summary>
        /// True only when every slot id is 0; checked before a level-up request and to choose the
        /// upgrade button's state.
        /// </summary>
        bool PetMatIsEmpty()
        {
            bool bEmpty = true;
            for (int i = 0; i < MatPetUpId.Length; i++)
            {
                if (MatPetUpId[i] != 0)
                {
                    bEmpty = false;
                    break;
                }
            }
            return bEmpty;
        }

        /// <summary>
        /// Switches between the upgrade view (1) and the evolve view (2), setting curType and the
        /// button flags and sprites. Both views need petId above 0 to enable their action button.
        /// The upgrade view also needs a filled slot, and going to evolve stops any bar animation
        /// and resets the goods effect count.
        /// </summary>
        void ShowUpgradeUI(int type)
        {
            objLabDesc.SetActive(false);
            objBtnIn.SetActive(false);
            switch (type)
            {
                case 1:
                    if(petdata == null)
                    {
                        objLabDesc.SetActive(true);
                    }
                    objUpInfo.SetActive(true);
                    objUpMat.SetActive(true);
                    objEvolveInfo.SetActive(false);
                    objEvoleMat.SetActive(false);
                    LabUp.text = UnitySingleton<DataManager>.Instance.GetString(115248);
                    bEvole = false;
                    Helper.SetBtnSprite(SprEvolveBg, EBTN_TYPE.BTN_GREEN, true);
                    if (petId > 0 && !PetMatIsEmpty())
                    {

                        bUpgrade = true;
                        Helper.SetBtnSprite(SprUpBg, EBTN_TYPE.BTN_GREEN);
                    }
                    else
                    {
                        bUpgrade = false;
                        Helper.SetBtnSprite(SprUpBg, EBTN_TYPE.BTN_GREEN, true);
                    }
                    if (petId > 0)
                    {
                        objBtnIn.SetActive(true);
                    }
                    curType = 1;
                    break;
                case 2:
                    EvoleMatNum = 0;                  
                    bPlayEffect = false;
                    objUpInfo.SetActive(false);
                    objUpMat.SetActive(false);
                    objEvolveInfo.SetActive(true);
                    objEvoleMat.SetActive(true);
                    LabUp.text = UnitySingleton<DataManager>.Instance.GetString(160379);
                    Helper.SetBtnSprite(SprUpBg, EBTN_TYPE.BTN_GREEN, true);
                    bUpgrade = false;
                    if (petId > 0)
                    {
                        bEvole = true;
                        Helper.SetBtnSprite(SprEvolveBg, EBTN_TYPE.BTN_GREEN);
                    }
                    else
                    {
                        bEvole = false;
                        Helper.SetBtnSprite(SprEvolveBg, EBTN_TYPE.BTN_GREEN, true);
                    }
                    curType = 2;
                    break;
            }
        }

        public int GetCurUIType()
        {
            return curType;
        }
        /// <summary>
        /// Builds the list of pets that may be auto-filled as material. It leaves out pets in the
        /// pet window's in-use list, pets already in the package's material list, the target pet
        /// itself and any pet of quality 7 or above, then orders the rest with the player's
        /// PetSort.
        /// </summary>
        void AddCanPutMatPetList()
        {
            CanPutMatPetList.Clear();
            for (int i = 0; i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets.Count; i++)
            {

                uint id = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets[i].ID;
                if (UnitySingleton<UIManager>.Instance.GetUIPet().CurUsePetList.Contains(id)) continue;
                if (UnitySingleton<UIManager>.Instance.GetUIPapkage().PetUpMatList.Contains(id)) continue;
                if (id == petId) continue;
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets[i].Quality >= 7)
                {
                    continue;
                }

                CanPutMatPetList.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pets[i]);
            }
            CanPutMatPetList.Sort(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PetSort);
        }

        /// <summary>
        /// Fills empty slots from the candidate list and asks for a new preview through the pet
        /// window's SendSetMatMag, or shows a tip when there are no candidates.
        /// </summary>
        void PutAllMatPet()
        {
            AddCanPutMatPetList();
            if (CanPutMatPetList.Count > 0)
            {
                // With eight or more candidates, each empty slot takes the next candidate in
                // order; k never passes the number of empty slots, which is at most eight.
                if (CanPutMatPetList.Count >= 8)
                {
                    int k = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        if (MatPetUpId[i] == 0)
                        {
                            MatPetUpId[i] = CanPutMatPetList[k].ID;
                            k++;
                        }
                    }
                }
                else
                {
                    // With fewer candidates, j walks slots while i walks candidates, and an
                    // occupied slot undoes the i step so the same candidate tries the next slot.
                    // For slots [A,0,0,...] and candidates [P,Q], P lands in slot 1 and Q in slot
                    // 2. The loop stops after slot 7.
                    int j = 0;
                    for (int i = 0; i < CanPutMatPetList.Count; i++)
                    {
                        if (MatPetUpId[j] == 0)
                        {
                            MatPetUpId[j] = CanPutMatPetList[i].ID;
                        }
                        else
                        {
                            i--;
                        }
                        j++;
                        if (j  > 7)
                        {
                            break;
                        }
                    }
                }
                UnitySingleton<UIManager>.Instance.GetUIPet().SendSetMatMag();
            }
            else
            {
                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160409));
            }
        }

        /// <summary>
        /// Widgets are cached before the base show and the window then opens empty, with no pet
        /// selected.
        /// </summary>
        public override void Show()
        {
            InitCompent();
            base.Show();
            ClearUpPetData();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void OnUIEvent(string name, EUIEvent envent)
        {
            // Slot widgets are named "Material" plus an index, so "Material3" opens the property
            // view for slot 3's pet when that slot is filled. A bare "Material" returns at once,
            // which skips the click handling below as well.
            if (name.StartsWith("Material"))
            {
                if (name.Replace("Material", string.Empty).Equals(string.Empty))
                    return;
                int index = int.Parse(name.Replace("Material", string.Empty));
                if(MatPetUpId[index]!= 0)
                {
                    UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(MatPetUpId[index], 6);
                }
            }
            switch (envent)
            {
                case EUIEvent.OnClick:
                    _OnClik(name);
                    break;
            }
        }

        /// <summary>
        /// Handles button clicks by widget name. Level-up and evolve requests are sent only with a
        /// pet chosen and the matching flag set, and otherwise a tip string is shown. The pet
        /// widgets open the property view, and the fill button runs only while the package's
        /// material list is not full.
        /// </summary>
        void _OnClik(string name)
        {
            switch (name)
            {
                case "Btn_Up":
                    if (petdata == null)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192030));
                    }
                    else if (bUpgrade && !PetMatIsEmpty())
                    {
                        MSGC2S_PETLEVELUP msg = new MSGC2S_PETLEVELUP();
                        msg.nPetID = petId;
                        // The request carries the same live slot array that the preview used, so
                        // what is sent is what the slots currently show.
                        msg.nDEPetID = MatPetUpId;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else
                    {
                        //show some tips
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(160406));
                    }
                    break;
                case "Btn_Evolve":
                    if (petdata == null)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192030));
                    }
                    else if (bEvole)
                    {
                        MSGC2S_PETEVOLUTION msg = new MSGC2S_PETEVOLUTION();
                        msg.nPetID = petId;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                    }
                    else
                    {
                        //show tips
                        UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(192042));
                    }
                    break;
                case "PetUpgrade":
                case "PetBefore":
                    if (petdata != null)
                    {
                        UnitySingleton<UIManager>.Instance.GetUIPet().ShowCheckPetPropUI(petId, 4);
                    }

                    break;
                case "Btn_InThe":
                    if (!UnitySingleton<UIManager>.Instance.GetUIPapkage().CheckMatPetIsFull())
                    {
                        PutAllMatPet();
                    }
                    break;
                case "Btn_Help":
                    objHelp.SetActive(true);
                    break;
                case "Btn_CloseHelp":
                    objHelp.SetActive(false);
                    break;
            }
        }
    }
}
