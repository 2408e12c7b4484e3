/*
 * Fills a pet detail window with one pet's element, stars, level, experience bar, name and stats.
 * On Show it looks up the NGUI child widgets once, then picks the pet the skills window last
 * showed, falling back to the player's first pet or to a blank view. ShowPetData records the pet
 * as DataManager.CurProUIPetId for the skills window and starts the ShowMod coroutine, which puts
 * the pet's pooled model under PetPos. curModelID is shared by ShowPetData, ShowMod and Hide, so
 * the model is only swapped when the model ID changes. Clicks on the element icon or the type
 * label open tips about the current pet.
 */
using UniLinq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPetProperty : UIWindow
{
    /// <summary>
    /// Set once InitCompent has cached all widget references, so later Show calls skip the lookups.
    /// </summary>
    bool bInit;
    UISlicedSprite SprElement;
    GameObject Star;
    /// <summary>
    /// Holds star0..star4 under PetInfo/Star; PetData uses it to set which stars show and their
    /// colour.
    /// </summary>
    UISlicedSprite[] ObjStar = new UISlicedSprite[5];
    UISlider PowerBar;
    UILabel LabExpValue;
    UILabel LabLevel;
    UILabel LablePetType;
    UILabel LabName;

    UILabel LabHp;
    UILabel LabMp;
    UILabel LabPhy;
    UILabel LabArmor;
    UILabel LabEle;
    UILabel LabResist;
    UILabel LabCrit;
    UILabel LabTen;
    UILabel LabHit;
    UILabel LabDodge;

    /// <summary>
    /// Resolves every widget by a fixed hierarchy path, so renaming a child in the prefab breaks
    /// the matching lookup. Must run before ShowPetData, which uses these fields without checks.
    /// </summary>
    void InitCompent()
    {
        if(bInit)
        {
            return;
        }
        SprElement = this.transform.FindChild("PetInfo/icon_element").GetComponent<UISlicedSprite>();
        Star = this.transform.FindChild("PetInfo/Star").gameObject;
        for(int i = 0; i < 5; i++)
        {
            ObjStar[i] = Star.transform.FindChild("star" + i.ToString()).GetComponent<UISlicedSprite>();
        }
        LablePetType = this.transform.FindChild("PetInfo/lable_pettype").GetComponent<UILabel>();
        PowerBar = this.transform.FindChild("PetInfo/PowerBar").GetComponent<UISlider>();
        LabExpValue = this.transform.FindChild("PetInfo/lable_expvalue").GetComponent<UILabel>();
        LabName = this.transform.FindChild("PetInfo/lable_name").GetComponent<UILabel>();
        LabLevel = this.transform.FindChild("PetInfo/lable_level").GetComponent<UILabel>();

        LabHp = this.transform.FindChild("PetPropertyInfo/HplInfo/hpvalue").GetComponent<UILabel>();
        LabMp = this.transform.FindChild("PetPropertyInfo/MplInfo/mpvalue").GetComponent<UILabel>();
        LabPhy = this.transform.FindChild("PetPropertyInfo/PHYlInfo/phyvalue").GetComponent<UILabel>();
        LabEle = this.transform.FindChild("PetPropertyInfo/ELEInfo/elevalue").GetComponent<UILabel>();
        LabResist = this.transform.FindChild("PetPropertyInfo/RESISTInfo/resistvalue").GetComponent<UILabel>();
        LabArmor = this.transform.FindChild("PetPropertyInfo/ARMORInfo/phyvalue").GetComponent<UILabel>();
        LabCrit = this.transform.FindChild("PetPropertyInfo/CRITInfo/critvalue").GetComponent<UILabel>();
        LabTen = this.transform.FindChild("PetPropertyInfo/TENInfo/tenvalue").GetComponent<UILabel>();
        LabHit = this.transform.FindChild("PetPropertyInfo/HITInfo/hitvalue").GetComponent<UILabel>();
        LabDodge = this.transform.FindChild("PetPropertyInfo/DODGEInfo/dodgevalue").GetComponent<UILabel>();

        PetPos = this.transform.FindChild("PetInfo/Pet").transform;
        bInit = true;
    }

    /// <summary>
    /// Reads CurSkillUIPetId, which the skills window writes, so both windows open on the same pet.
    /// </summary>
    void InitShow()
    {
        PetData pet = PlayerManager.Instance.GetMainPlayer().GetPetData(DataManager.Instance.CurSkillUIPetId);
        if (pet != null)
        {
            ShowPetData(pet);
        }
        else
        {
            if (PlayerManager.Instance.GetMainPlayer().pets.Count > 0)
            {
                ShowPetData(PlayerManager.Instance.GetMainPlayer().pets[0]);
            }
            else
            {
                ShowPetData(null);
            }
        }
    }

    /// <summary>
    /// Makes Pd the current pet and writes it into every widget; null blanks the window and returns
    /// the shown models to the pool.
    /// </summary>
    public void ShowPetData(PetData Pd)
    {
        petdata = Pd;
        if (petdata != null)
        {
            // Published so the skills window's InitShow opens on this pet.
            DataManager.Instance.CurProUIPetId = petdata.ID;
            PetId = petdata.ID;

            LablePetType.text = petdata.GetPetType();
            if (petdata.element > 0)
            {
                SprElement.spriteName = petdata.GetPetElementIconName();
                SprElement.gameObject.SetActive(true);
            }
            else
            {
                SprElement.gameObject.SetActive(false);
            }

            if (petdata.startRank > 0)
            {
                petdata.ShowPetStarRank(ObjStar);
                petdata.ChangePetStarColor(ObjStar);

                Star.SetActive(true);
            }
            else
            {
                Star.SetActive(false);
            }

            // Shows level over cap, e.g. "Lv.12/60".
            LabLevel.text = "Lv." + petdata.level.ToString() + "/" + petdata.maxLevel.ToString();
            PowerBar.gameObject.SetActive(true);
            // Below max level the bar is the experience ratio: CurExp 30 of CurMaxExp 120 gives
            // 0.25, shown as "25%". At max level the bar is full and reads MAX.
            if (petdata.level < petdata.maxLevel)
            {
                PowerBar.sliderValue = ((float)petdata.CurExp) / ((float)petdata.CurMaxExp);
                LabExpValue.text = Mathf.RoundToInt(PowerBar.sliderValue * 100).ToString() + "%";
            }
            else
            {
                PowerBar.sliderValue = 1;
                LabExpValue.text = "MAX";
            }
            LabName.text = petdata.GetPetName();

            // Bonuses are appended in NGUI colour markup, where [00ff00] starts green and [-] ends
            // it: Hp 500 with AddHp 30 reads 500(+30) with the +30 in green. A zero bonus shows
            // only the base value.
            if(petdata.AddHp != 0) 
               LabHp.text = petdata.Hp.ToString() + "([00ff00]+" + petdata.AddHp.ToString() + "[-])";
            else
               LabHp.text = petdata .Hp .ToString(); 
            if (petdata.AddMp != 0)
                LabMp.text = petdata.Mp.ToString() + "([00ff00]+" + petdata.AddMp.ToString() + "[-])";
            else
                LabMp.text = petdata.Mp.ToString();
            if (petdata.PhyMaxAddAttack != 0)
                LabPhy.text = petdata.PhyMaxAttack.ToString() + "([00ff00]+" + petdata.PhyMaxAddAttack.ToString() + "[-])";
            else
                LabPhy.text = petdata.PhyMaxAttack.ToString();
            if (petdata.PhyAddDefense != 0)
                LabArmor.text = petdata.PhyDefense.ToString() + "([00ff00]+" + petdata.PhyAddDefense.ToString() + "[-])";
            else
                LabArmor.text = petdata.PhyDefense.ToString();
            if (petdata.EleMaxAddAttack != 0)
                LabEle.text = petdata.EleMaxAttack.ToString() + "([00ff00]+" + petdata.EleMaxAddAttack.ToString() + "[-])";
            else
                LabEle.text = petdata.EleMaxAttack.ToString();
            if (petdata.EleAddDefense != 0)
                LabResist.text = petdata.EleDefense.ToString() + "([00ff00]+" + petdata.EleAddDefense.ToString() + "[-])";
            else
                LabResist.text = petdata.EleDefense.ToString();
            if(petdata.CtAddValue != 0)
                LabCrit.text = petdata.CtValue.ToString() + "([00ff00]+" + petdata.CtAddValue.ToString() + "[-])";
            else
                LabCrit.text = petdata.CtValue.ToString();
            if(petdata.TenAddValue != 0)
                LabTen.text = petdata.TenValue.ToString() + "([00ff00]+" + petdata.TenAddValue.ToString() + "[-])";
            else
                LabTen.text = petdata.TenValue.ToString();
            if(petdata.HitAddValue != 0)
                LabHit.text = petdata.HitValue.ToString() + "([00ff00]+" + petdata.HitAddValue.ToString() + "[-])";
            else
                LabHit.text = petdata.HitValue.ToString();
            if(petdata.DodgeAddValue != 0)
                LabDodge.text = petdata.DodgeValue.ToString() + "([00ff00]+" + petdata.DodgeAddValue.ToString() + "[-])";
            else
                LabDodge.text = petdata.DodgeValue.ToString();


            // Display settings by species index and star rank; with no entry, offset and scale
            // stay 0.
            PetSarInfo info = DataManager.Instance.GetPetStarInfo(petdata.Index, petdata.startRank);
            float fHighOffset = 0;
            float fcubage = 0;
            if (info != null)
            {
                fHighOffset = info.PetHighOffset;
                fcubage = info.PetFcubage;
            }

            // Run as a coroutine because the model pool may take frames to exist.
            StartCoroutine(ShowMod(petdata.ModelID, fHighOffset, fcubage));
        }

        else
        {
            SprElement.gameObject.SetActive(false);
            Star.SetActive(false);
            PowerBar.gameObject.SetActive(false);
            
            LabEle.text = LabMp.text = LablePetType.text = LabDodge.text = LabHit.text = LabTen.text = LabCrit.text = LabResist.text = LabEle.text = LabArmor.text = LabPhy.text = LabHp.text
                        = LabLevel.text = LabName.text = LabExpValue.text = string.Empty;
            // Removes the previously shown model from under PetPos.
            for (int i = 0; i < PetPos.childCount; i++)
            {
                PoolManager.Instance.BackPool(PetPos.GetChild(0).name, PetPos.GetChild(0).gameObject);
            }
        }
    }
    PetData petdata;
    /// <summary>
    /// ID of the displayed pet, compared by BChoosePet; Hide resets it to 0.
    /// </summary>
    uint PetId;
    Transform PetPos;
    /// <summary>
    /// Model ID currently under PetPos. Hide sets it to 0 so the next Show loads the model again.
    /// </summary>
    int curModelID;

    /// <summary>
    /// Returns true when petid differs from the displayed pet and false when that pet is already
    /// shown.
    /// </summary>
    public bool BChoosePet(uint petid)
    {
        bool ret = false;
        if (PetId == petid)
        {
            ret = false;
        }
        else
        {
            ret = true;
        }
        return ret; 
    }

    /// <summary>
    /// Stops at once if this model is already shown. Otherwise it returns the old model to the pool
    /// and sets curModelID before waiting, so a later call retargets it. It then creates the pool
    /// if needed and yields each frame until the pool exists.
    /// </summary>
    System.Collections.IEnumerator ShowMod(int modelID, float highOffset, float fcubage)
    {
        if (modelID == curModelID)
        {
            yield break;
        }
        if (modelID != curModelID)
        {
            for (int i = 0; i < PetPos.childCount; i++)
            {
                PoolManager.Instance.BackPool(PetPos.GetChild(0).name, PetPos.GetChild(0).gameObject);
            }
        }

        curModelID = modelID;

        string strMod = DataManager.Instance.GetModelName(modelID);
        if (!PoolManager.Instance.HasThisPool(strMod))
        {
            PoolManager.Instance.CreatePool(strMod, strMod, AssetType.CHARACTER, 1, false);
        }
        while (!PoolManager.Instance.HasThisPool(strMod))
        {
            yield return 1;
        }
        
        // If another ShowMod started while this one waited, curModelID now names that model, so
        // this coroutine stops without adding a second model.
        if (modelID != curModelID)
        {
            yield break;
        } 
        GameObject objPet = PoolManager.Instance.GetPool(strMod).GetObject();
        objPet.transform.parent = PetPos;
        // fcubage is a uniform scale and highOffset lifts the model; both are 0 when no star info
        // was found.
        objPet.transform.localScale = new Vector3(fcubage, fcubage, fcubage);
        objPet.transform.localPosition = new Vector3(0, highOffset, 0);
        objPet.transform.localRotation = Quaternion.identity;
        PetPos.transform.localRotation = new Quaternion(0, -180, 0, 0);
        objPet.name = strMod;
        objPet.SetActive(true);
    }

    /// <summary>
    /// Widgets are resolved before the base show and before data is written into them.
    /// </summary>
    public override void Show()
    {
        InitCompent();
        base.Show();
        InitShow();
    }
    public override void Hide()
    {
        base.Hide();
        // Clearing state here makes the next Show rebuild both data and model.
        petdata = null;
        PetId = 0;
        curModelID = 0;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }

    void _OnClik(string name)
    {
        switch(name)
        {
            case "icon_element":
                // Both tips describe petdata, the pet last passed to ShowPetData.
                UnitySingleton<UIManager>.Instance.CreateTip(true, (int)ETipsContent.PETFIGHTINGTYPE, petdata.GetPetElementDesc(), this);
                break;
            case "lable_pettype":
                UnitySingleton<UIManager>.Instance.CreateTip(true, (int)ETipsContent.PETTYPE, petdata.GetPetTypeDesc(), this);
                break;
        }
    }
}
