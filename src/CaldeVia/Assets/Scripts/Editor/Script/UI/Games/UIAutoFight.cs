/*
 * Lets the player configure auto-fight. Five checkboxes and two sliders mirror the main player's
 * HotKey slots 6–12, and a button switches auto-fight on or off. Show looks up the widgets once
 * (InitCompent), then InitData copies the HotKey values into them while bfirst keeps those writes
 * from counting as user edits. User edits call ShowChange, which sets bChangeSet and relabels the
 * cancel button. Cancel with pending changes, or OK, sends every slot through SetHotKey as one
 * MSGC2S_SETHOTKEY message per slot. Hide always resends slots 6–9 from the current widget state.
 */
using System;
using UnityEngine;

public class UIAutoFight : UIWindow
{
    private UICheckbox HpCheck;
    private UICheckbox MpCheck;
    private UICheckbox GoodsCheck;
    private UICheckbox GroupCheck;
    private UICheckbox ReliveCheck;
    private UISlider Hpbar;
    private UISlider MpBar;
    private UILabel HpLabel;
    private UILabel MpLabel;

    private UILabel BtnOkLabel;
    private UILabel BtnCancelLabel;
    /// <summary>
    /// Becomes true at the first edit after Show. It decides whether Cancel saves, and it makes
    /// ShowChange rewrite the cancel label only once.
    /// </summary>
    private bool bChangeSet = false;

    private bool bInit = false;
    /// <summary>
    /// Localized templates whose "s%" token is replaced with a percentage, for example "40%".
    /// </summary>
    private string strhp = string.Empty;
    private string strmp = string.Empty;
    /// <summary>
    /// True while InitData writes widget values, so slider callbacks triggered by those writes are
    /// not treated as edits.
    /// </summary>
    private bool bfirst = true;
    /// <summary>
    /// The first call caches child widgets and templates and leaves bChangeSet true, so the first
    /// Cancel after creation sends all slots. Later calls only clear the change flag and restore
    /// the cancel label text.
    /// </summary>
    void InitCompent()
    {
        bfirst = true;
        if (bInit)
        {
            bChangeSet = false;
            BtnCancelLabel.text = UnitySingleton<DataManager>.Instance.GetString(110205);
            return;
        }
        bInit = true;
        bChangeSet = true;


        HpCheck = transform.FindChild("CheckHp").GetComponent<UICheckbox>();
        MpCheck = transform.FindChild("CheckMp").GetComponent<UICheckbox>();
        GoodsCheck = transform.FindChild("CheckGoods").GetComponent<UICheckbox>();
        GroupCheck = transform.FindChild("CheckGroup").GetComponent<UICheckbox>();
        ReliveCheck = transform.FindChild("CheckRelive").GetComponent<UICheckbox>();


        Hpbar = transform.FindChild("HpBar").GetComponent<UISlider>();
        MpBar = transform.FindChild("MpBar").GetComponent<UISlider>();
        // These labels are found under the checkboxes, so HpCheck and MpCheck must already be
        // assigned.
        HpLabel = HpCheck.transform.FindChild("label").GetComponent<UILabel>();
        MpLabel = MpCheck.transform.FindChild("label").GetComponent<UILabel>();

        BtnOkLabel = transform.FindChild("Btn_OK/label").GetComponent<UILabel>();
        BtnCancelLabel = transform.FindChild("Btn_Cancel/label").GetComponent<UILabel>();
        strhp = UnitySingleton<DataManager>.Instance.GetString(100116);
        strmp = UnitySingleton<DataManager>.Instance.GetString(100117);

    }

    public override void Show()
    {
        // Must run before InitData, which writes to the cached fields.
        InitCompent();
        base.Show();
        InitData();
    }

    void InitData()
    {
        bfirst = true;
        // Only the value 1 counts as checked; any other stored value leaves the box unchecked.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[6] == 1)
            HpCheck.isChecked = true;
        else
            HpCheck.isChecked = false;
        // A stored percent in 1–100 is used as is; for example 40 gives the label "40%" and the
        // slider 0.4. A value of 0 or above 100 falls back to 75%.
        int value = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[7];
        if (value > 0 && value <= 100)
        {
            string str = strhp.Replace("s%", value.ToString() + "%");
            HpLabel.text = str;
            Hpbar.sliderValue = value * 1.0f / 100;
        }
        else
        {
            string str = strhp.Replace("s%", "75%");
            HpLabel.text = str;
            Hpbar.sliderValue = 0.75f;
        }
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[8] == 1)
            MpCheck.isChecked = true;
        else
            MpCheck.isChecked = false;
        value = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[9];
        if (value > 0 && value <= 100)
        {
            string str = strmp.Replace("s%", value.ToString() + "%");
            MpLabel.text = str;
            MpBar.sliderValue = value * 1.0f / 100;
        }
        else
        {
            string str = strmp.Replace("s%", "75%");
            MpLabel.text = str;
            MpBar.sliderValue = 0.75f;
        }
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[10] == 1)
            GoodsCheck.isChecked = true;
        else
            GoodsCheck.isChecked = false;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[11] == 1)
            GroupCheck.isChecked = true;
        else
            GroupCheck.isChecked = false;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[12] == 1)
            ReliveCheck.isChecked = true;
        else
            ReliveCheck.isChecked = false;

        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoFight)
            BtnOkLabel.text = UnitySingleton<DataManager>.Instance.GetString(100119);
        else
            BtnOkLabel.text = UnitySingleton<DataManager>.Instance.GetString(100118);
        // Cleared last, so slider changes from here on count as user edits.
        bfirst = false;
    }
    /// <summary>
    /// Sends only slots 6–9. Slider values are scaled by 100 and truncated, so 0.756 is sent as 75.
    /// </summary>
    public override void Hide()
    {
        MSGC2S_SETHOTKEY msg = new MSGC2S_SETHOTKEY();
        msg.ucIndex = 6;
        msg.unKeyVal = (uint)(HpCheck.isChecked ? 1 : 0);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));

        MSGC2S_SETHOTKEY msg1 = new MSGC2S_SETHOTKEY();
        msg1.ucIndex = 7;
        msg1.unKeyVal = (uint)(Hpbar.sliderValue * 100);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg1));

        MSGC2S_SETHOTKEY msg2 = new MSGC2S_SETHOTKEY();
        msg2.ucIndex = 8;
        msg2.unKeyVal = (uint)(MpCheck.isChecked ? 1 : 0);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg2));


        MSGC2S_SETHOTKEY msg3 = new MSGC2S_SETHOTKEY();
        msg3.ucIndex = 9;
        msg3.unKeyVal = (uint)(MpBar.sliderValue * 100); ;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg3));
        base.Hide();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _Onclick(name);
                break;
        }
    }
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        if (btnType == EBtnType.Cancel)
        {
            // 1111 is the tip id created when CheckRelive is ticked. Cancelling that tip unticks
            // the box again.
            if (index == 1111)
            {
                ReliveCheck.isChecked = false;
            }
        }

    }
    /// <summary>
    /// Once initialization is over, a change counts as an edit only if the truncated percent
    /// differs from stored HotKey[7]. For example, stored 75 and slider 0.80 give 80, which is not
    /// 75, so ShowChange runs. The label is refreshed in either case.
    /// </summary>
    void OnSliderChangeHp()
    {
        if (!bfirst)
        {
            int value = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[7];
            int temp = (int)(Hpbar.sliderValue * 100);
            if (value != temp)
                ShowChange();
        }
        string str = (int)(Hpbar.sliderValue * 100) + "%";
        HpLabel.text = strhp.Replace("s%", str);
    }
    void OnSliderChangeMp()
    {
        if (!bfirst)
        {
            int value = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().HotKey[9];
            int temp = (int)(MpBar.sliderValue * 100);
            if (value != temp)
                ShowChange();
        }
        string str = (int)(MpBar.sliderValue * 100) + "%";
        MpLabel.text = strmp.Replace("s%", str);
    }

    void _Onclick(string name)
    {
        switch (name)
        {
            case "Btn_Cancel":
                // Saves all slots 6–12 only when something changed; Hide then sends slots 6–9
                // again.
                if (bChangeSet)  //切换后没有保存
                {
                    SetHotKey();
                }
                Hide();
                break;
            case "Btn_OK":
                BtnOk();
                break;
            case "CheckHp":
                ShowChange();
                break;
            case "CheckMp":
                ShowChange();
                break;
            case "CheckRelive":
                ShowChange();
                // Ticking the box opens a tip that shows how many goods of that name the player
                // holds. Tip id 1111 routes the reply to OnMessageBox.
                if (ReliveCheck.isChecked)
                {
                    int num = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetSameGoodsNum("复活丹");
                    UnitySingleton<UIManager>.Instance.CreateTip(false, 1111, UnitySingleton<DataManager>.Instance.GetString(110353, num.ToString()), this);
                }
                break;
            case "CheckGroup":
                ShowChange();
                break;
            case "CheckGoods":
                ShowChange();
                break;
            case "HpBar":
                ShowChange();
                break;
            case "MpBar":
                ShowChange();
                break;
        }
    }

    /// <summary>
    /// Runs its body only at the first change, flipping the cancel button to its "changed" text.
    /// </summary>
    void ShowChange()
    {
        if (!bChangeSet)
        {
            bChangeSet = true;
            BtnCancelLabel.text = UnitySingleton<DataManager>.Instance.GetString(110204);
        }
    }
    /// <summary>
    /// Gives the OK label the same text InitData uses when auto-fight is on, then sends slots 6–12,
    /// one message each.
    /// </summary>
    void SetHotKey()
    {
        BtnOkLabel.text = UnitySingleton<DataManager>.Instance.GetString(100119);

        MSGC2S_SETHOTKEY msg = new MSGC2S_SETHOTKEY();
        msg.ucIndex = 6;
        msg.unKeyVal = (uint)(HpCheck.isChecked ? 1 : 0);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));

        MSGC2S_SETHOTKEY msg1 = new MSGC2S_SETHOTKEY();
        msg1.ucIndex = 7;
        msg1.unKeyVal = (uint)(Hpbar.sliderValue * 100);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg1));

        MSGC2S_SETHOTKEY msg2 = new MSGC2S_SETHOTKEY();
        msg2.ucIndex = 8;
        msg2.unKeyVal = (uint)(MpCheck.isChecked ? 1 : 0);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg2));


        MSGC2S_SETHOTKEY msg3 = new MSGC2S_SETHOTKEY();
        msg3.ucIndex = 9;
        msg3.unKeyVal = (uint)(MpBar.sliderValue * 100);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg3));

        MSGC2S_SETHOTKEY msg4 = new MSGC2S_SETHOTKEY();
        msg4.ucIndex = 10;
        msg4.unKeyVal = (uint)(GoodsCheck.isChecked ? 1 : 0);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg4));


        MSGC2S_SETHOTKEY msg5 = new MSGC2S_SETHOTKEY();
        msg5.ucIndex = 11;
        msg5.unKeyVal = (uint)(GroupCheck.isChecked ? 1 : 0);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg5));

        MSGC2S_SETHOTKEY msg6 = new MSGC2S_SETHOTKEY();
        msg6.ucIndex = 12;
        msg6.unKeyVal = (uint)(ReliveCheck.isChecked ? 1 : 0);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg6));
    }


    /// <summary>
    /// Toggles auto-fight. Turning it off keeps the window open and relabels OK; turning it on
    /// saves all slots first and then closes the window.
    /// </summary>
    void BtnOk()
    {
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAutoFight)
        {
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetAutoFight(false);
            BtnOkLabel.text = UnitySingleton<DataManager>.Instance.GetString(100118);
        }
        else
        {
            SetHotKey();
            UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetAutoFight(true);
            Hide();
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIAutoFight;
    }


}
