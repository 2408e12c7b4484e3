/*
 * Drives one pet slot that shows a pet (icon, level or MAX, quality frame and text, stars) or one
 * of two empty looks, and lets the player drag pets between squad slots. InitCompnet finds and
 * caches the child widgets on first use. A drag, allowed only when the pet UI's show type is 1,
 * hands the icon to uiCursor and blanks this slot. Releasing the press clears the cursor and
 * redraws the pet from petdata. Dropping a slot named "CurUsePet…" onto another swaps two entries
 * of the main player's curUsePet array and sends the new order.
 */
using UnityEngine;

public class PetBoxItem : MonoBehaviour
{
    private bool bInit = false;

    private PetData petdata;

    /// <summary>
    /// Holds the shown pet's ID, and 0 whenever the slot is cleared.
    /// </summary>
    public uint petid;
    private UILabel LabQuality = null;
    private UILabel LabLvl = null;
    private UISlicedSprite SprLv;
    private UISlicedSprite SprIcon;
    private GameObject ObjStar;
    private UISlicedSprite[] SprStar = new UISlicedSprite[5];

    public UIDragItem uiCursor;
    /// <summary>
    /// Slot numbers parsed in OnDrop from the dropped object's name and this object's name, then
    /// read by ChangeSquad.
    /// </summary>
    private int index0;
    private int index1;

    void InitCompnet()
    {
        if (!bInit)
        {
            LabQuality = transform.FindChild("lable_quality").GetComponent<UILabel>();
            LabLvl = transform.FindChild("lable_level").GetComponent<UILabel>();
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
        if (pd != null)
        {
            petdata = pd;
            petid = pd.ID;
            if (petdata.level < petdata.maxLevel)
                LabLvl.text = petdata.level.ToString();
            else
                LabLvl.text = "MAX";

            SprIcon.gameObject.SetActive(true);
            SprIcon.spriteName = UnitySingleton<DataManager>.Instance.GetIconName(petdata.IconID);
            
            SprLv.gameObject.SetActive(true);
            SprLv.spriteName = petdata.GetPetQualitylIconName();
            LabQuality.text = petdata.GetPetAddQuality();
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
            ClearInfo();
        }
    }

    /// <summary>
    /// Only false clears the quality text; true leaves the label as it is, so this never restores
    /// text.
    /// </summary>
    public void HideQuality(bool bshow)
    {
        if (!bshow)
        {
            LabQuality.text = string.Empty;
        }
    }

    /// <summary>
    /// Empty look for a usable slot: drops the pet and shows a fixed placeholder icon.
    /// </summary>
    public void ClearInfo()
    {
        InitCompnet();
        petdata = null;
        petid = 0;
        LabQuality.text = string.Empty;
        LabLvl.text = string.Empty;
        SprLv.gameObject.SetActive(false);
        SprIcon.spriteName = "Icon_0183";
        SprIcon.gameObject.SetActive(true);
        ObjStar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same reset as ClearInfo, except that the icon is "link_lock".
    /// </summary>
    public void ClearSquaInfo()
    {
        InitCompnet();
        petdata = null;
        petid = 0;
        LabQuality.text = string.Empty;
        LabLvl.text = string.Empty;
        SprLv.gameObject.SetActive(false);
        SprIcon.spriteName = "link_lock";
        SprIcon.gameObject.SetActive(true);
        ObjStar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every widget but keeps petdata, so OnPress can redraw the pet once the drag ends.
    /// </summary>
    void ClearItem()
    {
        InitCompnet();
        LabQuality.text = string.Empty;
        LabLvl.text = string.Empty;
        SprLv.gameObject.SetActive(false);
        SprIcon.gameObject.SetActive(false);
        ObjStar.gameObject.SetActive(false);
    }

    void OnDrop(GameObject obj)
    {
        if (obj == null)
            return;

        // Only squad slots take part; the slot number is the name with "CurUsePet" removed, so
        // "CurUsePet2" gives 2.
        if (obj.name.StartsWith("CurUsePet"))
        {
            // Parsing runs only when both suffixes are non-empty, and a non-numeric suffix makes
            // int.Parse throw. If a suffix is empty, index0 and index1 keep the values from the
            // last drop.
            if ((!obj.name.Replace("CurUsePet", string.Empty).Equals(string.Empty)) && (!name.Replace("CurUsePet", string.Empty).Equals(string.Empty)))
            {
                index0 = int.Parse(obj.name.Replace("CurUsePet", string.Empty));
                index1 = int.Parse(name.Replace("CurUsePet", string.Empty));
            }

            // Both slots must be below the number of open squad slots, and at least one must hold
            // a non-zero pet ID. For example, with 3 open slots, dropping slot 2 onto slot 0 swaps
            // them unless both are 0.
            if (index0 < UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum() && index1 < UnitySingleton<UIManager>.Instance.GetUIPet().GetOpenSquaNum())
            {
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[index0] != 0 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[index1] != 0)
                {
                    ChangeSquad();
                }
            }
            // The drag cursor is cleared after any squad drop, whether a swap happened or not.
            if (uiCursor != null)
            {
                uiCursor.Clear();
            }
        }
    }

    /// <summary>
    /// Swaps through temp. For example, curUsePet {5,0,7} with index0 2 and index1 0 becomes
    /// {7,0,5}; the whole array is then sent with 2.
    /// </summary>
    void ChangeSquad()
    {
        uint temp = 0;
        temp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[index0];
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[index0] = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[index1];
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet[index1] = temp;
        UnitySingleton<UIManager>.Instance.GetUIPet().SendPetSquadMsg(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().curUsePet, 2);
    }

    /// <summary>
    /// On release, clears the cursor and redraws the pet, because OnDrag blanked the slot through
    /// ClearItem.
    /// </summary>
    void OnPress(bool isPress)
    {
        if (!isPress)
        {
            if (uiCursor != null)
            {
                uiCursor.Clear();
            }
            if (petdata != null)
            {
                InitPetData(petdata);
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (petdata != null)
        {
            if (UnitySingleton<UIManager>.Instance.GetUIPet().GetCurPetUIShowType() == 1)
            {
                // BasedOnDelta makes NGUI send a click on release only if the touch barely moved,
                // so a drag doesn't also count as a click.
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
                if (uiCursor != null)
                {
                    uiCursor.Set(SprIcon.atlas, SprIcon.spriteName);
                }
                ClearItem();
            }
        }
    }
}
