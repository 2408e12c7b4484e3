/*
 * Represents one row of the power breakdown list. The owning UIAttackValueShow creates it from a
 * Stronger entry, fills its value and asks it whether an upgrade button applies. Its Opentype
 * value picks which menu Btn_Up opens. Any click in the row closes the whole owning window,
 * because Hide forwards to the parent.
 */
using UnityEngine;

public class AttackValueItem : UIWindow
{
    UILabel ValueLabel;
    UILabel NameLabel;
    GameObject BtnUp;
    /// <summary>
    /// Star objects startsp0..startsp2. SetInfo shows the first StartNum of them.
    /// </summary>
    GameObject[] star = new GameObject[3];
    bool binit = false;
    /// <summary>
    /// CurType is the Stronger type and stays fixed. Opentype is the menu Btn_Up opens. It starts
    /// equal to CurType, but CheckCanUp can switch an equipment row between 1 and 2.
    /// </summary>
    int CurType = 0;
    int Opentype = 1;

    UIAttackValueShow parent;
    void InitCompent()
    {
        if (!binit)
        {
            binit = true;
            ValueLabel = transform.FindChild("AttackValueLabel").GetComponent<UILabel>();
            NameLabel = transform.FindChild("NameLabel").GetComponent<UILabel>();
            BtnUp = transform.FindChild("Btn_Up").gameObject;
            for (int i = 0; i < 3; ++i)
            {
                star[i] = transform.FindChild("startsp" + i.ToString()).gameObject;
            }
        }
    }
    /// <summary>
    /// The parent must be set before any click, because Hide uses it. Example: StartNum 2 turns on
    /// stars 0 and 1 and turns off star 2.
    /// </summary>
    public void SetInfo(Stronger info, UIAttackValueShow p)
    {
        parent = p;
        InitCompent();
        NameLabel.text = UnitySingleton<DataManager>.Instance.GetString(info.NameIndex);
        for (int i = 0; i < 3; ++i)
        {
            if (i < info.StartNum)
            {
                star[i].SetActive(true);
            }
            else
            {
                star[i].SetActive(false);
            }
        }
        Opentype = CurType = info.Type;
    }
    /// <summary>
    /// Does nothing until SetInfo has bound the widgets. Type 0 never shows the button. Other types
    /// ask CanUpFountion with their own type, except type 1, which tries function 1 and then 2.
    /// </summary>
    public void CheckCanUp()
    {
        if (binit)
        {
            bool bCanUp = false;
            //对于 道具洗练 现在除了装备道具都不开
            if (CurType != 1 && CurType != 0)
            {
                bCanUp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CanUpFountion(CurType);
            }
            if (CurType == 1) //装备
            {
                bCanUp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CanUpFountion(1);
                if (bCanUp)
                {
                    Opentype = 1;
                }
                // If neither function 1 nor function 2 can be upgraded, Opentype keeps its
                // previous value and the button is hidden.
                if (!bCanUp)
                {
                    bCanUp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CanUpFountion(2);
                    if (bCanUp)
                    {
                        Opentype = 2;
                    }
                }
            }
            // For type 8, this money threshold replaces the CanUpFountion result computed above.
            if (CurType == 8)
            {
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney >= 2000)//仙魔加加成的属性开放判定写死
                {
                    bCanUp = true;
                }
                else
                {
                    bCanUp = false;
                }
            }
            BtnUp.SetActive(bCanUp);
        }
    }
    /// <summary>
    /// Any click in this row hides the owning window, including a Btn_Up click. An Opentype with no
    /// case, such as 8, only closes the window.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent == EUIEvent.OnClick)
        {
            if (name.Equals("Btn_Up"))
            {
                switch(Opentype)
                {
                    case 1:
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIGRADE);
                        break;
                    case 2:
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIREFINE);
                        break;
                    case 3:
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UITITLE);
                        break;
                    case 4:
                        UnitySingleton<UIManager>.Instance.NeedShowSkillUP = true;
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UISKILL);
                        break;
                    case 5:
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIPET);
                        break;
                    case 6:
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIDRAGON);
                        break;
                    case 7:
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIINLAY);
                        break;
                    case 9:
                        UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIKAGE);
                        break;
                }
            }
            Hide();
        }
    }
    public int GetCurType()
    {
        return CurType;
    }
    public void SetValue(int _value)
    {
        // Needs SetInfo to have run first, so ValueLabel is bound. Example: 350 shows "+350".
        ValueLabel.text = "+" + _value.ToString();
    }

    /// <summary>
    /// Does not hide this item itself. It hides the parent window, and does nothing when there is
    /// no parent.
    /// </summary>
    public override void Hide()
    {
        if (parent != null)
            parent.Hide();
    }
}
