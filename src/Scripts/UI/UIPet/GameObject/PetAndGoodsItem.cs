/*
 * Fills one pet-UI slot with either a pet (icon, level or MAX, quality frame and text, star row),
 * a goods item with an owned/needed count, or a placeholder built from a given star rank and
 * quality. Every public entry first calls InitCompnet, which finds the child widgets once and
 * caches them, so the methods can be called in any order. ClearAllInfo and ClearPetInfo drop both
 * the pet and goods references. OnClick opens a goods tip only while goods data is set and pet
 * data is not. Null pet input or an unknown goods name falls back to ClearAllInfo, which hides
 * everything.
 */
using UnityEngine;

public class PetAndGoodsItem : MonoBehaviour
{
    /// <summary>
    /// Guards the one-time child lookup; once true it stays true, so later calls reuse the cached
    /// widget references.
    /// </summary>
    private bool bInit = false;

    private GoodsData goodsdata;
    private PetData petdata;
    private UILabel LabQuality = null;
    private UILabel LabLvl = null;
    private UILabel LabNum = null;
    private UISlicedSprite SprLv;
    private UISlicedSprite SprIcon;
    private GameObject ObjStar;
    /// <summary>
    /// Filled from children "start0" to "start4" under "star"; both star helpers act only when the
    /// array holds exactly five entries.
    /// </summary>
    private UISlicedSprite[] SprStar = new UISlicedSprite[5];

    /// <summary>
    /// Looks up each child by a fixed name, so the prefab must contain all of them: a missing child
    /// makes FindChild return null and the GetComponent call on it throw.
    /// </summary>
    void InitCompnet()
    {
        if (!bInit)
        {
            LabQuality = transform.FindChild("lable_quality").GetComponent<UILabel>();
            LabLvl = transform.FindChild("lable_level").GetComponent<UILabel>();
            LabNum = transform.FindChild("Label_Num").GetComponent<UILabel>();
            SprLv = transform.FindChild("bg_level").GetComponent<UISlicedSprite>();
            SprIcon = transform.FindChild("icon").GetComponent<UISlicedSprite>();
            ObjStar = transform.FindChild("star").gameObject;
            for (int i = 0; i < 5; i++)
            {
                SprStar[i] = ObjStar.transform.FindChild("start" + i.ToString()).GetComponent<UISlicedSprite>();
            }
            bInit = true;
        }
    }

    public void InitPetData(PetData pd)
    {
        InitCompnet();
        // The count label is cleared because the slot may have shown goods before.
        LabNum.text = string.Empty;
        if (pd != null)
        {
            petdata = pd;
            // Below the cap the number is shown, at or above it "MAX"; for example, level 30 with
            // maxLevel 30 shows MAX.
            if (petdata.level < petdata.maxLevel)
                LabLvl.text = petdata.level.ToString();
            else
                LabLvl.text = "MAX";

            SprIcon.gameObject.SetActive(true);
            SprIcon.spriteName = UnitySingleton<DataManager>.Instance.GetIconName(petdata.IconID);

            SprLv.gameObject.SetActive(true);
            SprLv.spriteName = petdata.GetPetQualitylIconName();
            LabQuality.text = petdata.GetPetAddQuality();

            // Only a rank above zero shows the star row, and PetData decides which stars are on
            // and their colour.
            if (petdata.startRank > 0)
            {
                petdata.ShowPetStarRank(SprStar);
                petdata.ChangePetStarColor(SprStar);
                ObjStar.SetActive(true);
            }
            else
            {
                ObjStar.SetActive(false);
            }
        }
        else
        {
            ClearAllInfo();
        }
    }

    public void InitGoodsData(string orignName, int costNum)
    {
        InitCompnet();
        // Pet-only widgets are blanked first so a previous pet's level, quality text or stars
        // don't stay next to the goods.
        LabQuality.text = string.Empty;
        LabLvl.text = string.Empty;
        ObjStar.SetActive(false);
        goodsdata = UnitySingleton<GoodsManager>.Instance.GetGoods(orignName);
        if (goodsdata != null)
        {
            SprIcon.gameObject.SetActive(true);
            SprIcon.spriteName = goodsdata.IconName;
            // The count uses NGUI colour tags: red when fewer are owned than needed, green
            // otherwise. For example, 3 owned of 5 shows a red "3/5", and 5 of 5 shows green;
            // "[-]" ends the colour.
            int nownum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum(orignName);
            if (nownum < costNum)
            {
                LabNum.text = "[ff0000]" + nownum.ToString() + "/" + costNum.ToString() + "[-]";
            }
            else
            {
                LabNum.text = "[00ff00]" + nownum.ToString() + "/" + costNum.ToString() + "[-]";
            }

            // Quality 1 or lower shows no frame; higher qualities take their frame sprite from
            // GoodsManager.
            if (goodsdata.Quality > 1)
            {
                SprLv.gameObject.SetActive(true);
                SprLv.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goodsdata.Quality);
            }
            else
            {
                SprLv.gameObject.SetActive(false);
            }
        }
        else
        {
            ClearAllInfo();
        }
    }

    /// <summary>
    /// Blanks the whole slot and drops both references, so OnClick does nothing afterwards.
    /// </summary>
    public void ClearAllInfo()
    {
        InitCompnet();
        petdata = null;
        goodsdata = null;
        LabQuality.text = string.Empty;
        LabLvl.text = string.Empty;
        LabNum.text = string.Empty;
        SprLv.gameObject.SetActive(false);
        SprIcon.gameObject.SetActive(false);
        ObjStar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds a placeholder with no PetData: a fixed icon, the frame for quality and the first
    /// starank stars tinted by quality, using the local copies of the frame and star helpers below.
    /// </summary>
    public void ClearPetInfo(int starank, int quality)
    {
        InitCompnet();
        petdata = null;

        goodsdata = null;
        LabQuality.text = string.Empty;
        LabLvl.text = string.Empty;
        LabNum.text = string.Empty;

        // Quality 0 or below hides the frame entirely.
        if (quality > 0)
        {
            SprLv.spriteName = GetPetQualitylIconName(quality);
            SprLv.gameObject.SetActive(true);
        }
        else
            SprLv.gameObject.SetActive(false);

        SprIcon.spriteName = "Icon_0183";
        SprIcon.gameObject.SetActive(true);
        ObjStar.gameObject.SetActive(true);

        ShowPetStarRank(SprStar, starank);
        ChangePetStarColor(SprStar, quality);
    }

    /// <summary>
    /// NGUI click handler; it reacts only while goods data is set and pet data is null.
    /// </summary>
    void OnClick()
    {
        if (goodsdata != null && petdata == null)
        {
            UnitySingleton<UIManager>.Instance.ShowGoodsTips(goodsdata, ShowType.SHOW_OTHER);
        }
    }

    /// <summary>
    /// Maps quality to a frame sprite in bands: 1, 2–3, 4–6, 7–10 and 11. Any other value returns
    /// an empty name.
    /// </summary>
    private string GetPetQualitylIconName(int quality)
    {
        string sprname = string.Empty;
        switch (quality)
        {
            case 1:
                sprname = "Icon_0200";
                break;
            case 2:
            case 3:
                sprname = "Icon_0026";
                break;
            case 4:
            case 5:
            case 6:
                sprname = "Icon_0027";
                break;
            case 7:
            case 8:
            case 9:
            case 10:
                sprname = "Icon_0028";
                break;
            case 11:
                sprname = "Icon_0029";
                break;
        }
        return sprname;
    }

    /// <summary>
    /// Turns on the first star sprites and turns off the rest. For example, star 3 shows indices
    /// 0–2 and hides 3–4, while star 0 or below hides all five.
    /// </summary>
    private void ShowPetStarRank(UISlicedSprite[] obj, int star)
    {
        if (obj.Length == 5 && obj != null)
        {
            for (int i = 0; i < star; i++)
            {
                obj[i].gameObject.SetActive(true);
            }
            for (int j = star; j < 5; j++)
            {
                obj[j].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Gives all five stars the same sprite, chosen from quality with the same bands as
    /// GetPetQualitylIconName plus a case for 0. Any other quality leaves the sprites unchanged.
    /// </summary>
    private void ChangePetStarColor(UISlicedSprite[] obj,int quality)
    {
        if (obj.Length == 5 && obj != null)
        {
            switch (quality)//不同品质不同颜色
            {
                case 0:
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i].spriteName = "Icon_0055";
                    }
                    break;
                case 1:
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i].spriteName = "Icon_0178";
                    }
                    break;
                case 2:
                case 3:
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i].spriteName = "Icon_0180";
                    }
                    break;
                case 4:
                case 5:
                case 6:
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i].spriteName = "Icon_0181";
                    }
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i].spriteName = "Icon_0182";
                    }
                    break;
                case 11:
                    for (int i = 0; i < obj.Length; i++)
                    {
                        obj[i].spriteName = "Icon_0179";
                    }
                    break;
            }
        }
    }
}
