/*
 * Lets the player pick a PK mode from up to four buttons filled from the data manager's pkInfo
 * list, then asks the server to switch to it. Show fills the buttons once, clicks pass through
 * OnUIEvent to _OnClick, and ChangePK sends the request and closes the window.
 */
using UnityEngine;

public class UIChoisePK : UIWindow
{
    bool bInit = false;
    UISlicedSprite[] icon = new UISlicedSprite[4];
    UILabel[] labName = new UILabel[4];
    /// <summary>
    /// PK state value behind each Btn_Choise button, indexed by button number and read when that
    /// button is clicked.
    /// </summary>
    int[] state = new int[4];



    /// <summary>
    /// Runs only on the first Show, so an open window keeps the pkInfo it read then. Entry i of
    /// pkInfo feeds button i.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;

        for (int i = 0; i < 4; i++)
        {
            GameObject btn = transform.FindChild("Btn_Choise" + i).gameObject;
            icon[i] = btn.transform.FindChild("Icon").GetComponent<UISlicedSprite>();
            labName[i] = btn.transform.FindChild("LabName").GetComponent<UILabel>();
        }

        for (int i = 0; i < UnitySingleton<DataManager>.Instance.pc.pkInfo.Count; i++)
        {
            state[i] = UnitySingleton<DataManager>.Instance.pc.pkInfo[i].State;
            icon[i].spriteName = UnitySingleton<DataManager>.Instance.pc.pkInfo[i].Icon;
            // The colour prefix from GetPKColor is closed by [-], the NGUI tag that ends a colour
            // run.
            labName[i].text = UnitySingleton<DataManager>.Instance.GetPKColor(UnitySingleton<DataManager>.Instance.pc.pkInfo[i].State) + UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.pc.pkInfo[i].Name) + "[-]";
        }
    }


    public override void Show()
    {
        InitCompent();
        base.Show();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    private void _OnClick(string name)
    {
        if (name.StartsWith("Btn_Choise"))
        {
            // The button number is the suffix of the name, e.g. Btn_Choise2 gives 2 and picks
            // state[2].
            int type = int.Parse(name.Replace("Btn_Choise", string.Empty));
            ChangePK(state[type]);
        }

        if (name.Equals("Btn_Close"))
            Hide();
        
    }

    /// <summary>
    /// 发送修改PK命令
    /// </summary>
    /// <param name="type"></param>
    void ChangePK(int type)
    {
        // A request goes out only when the chosen state differs from the main player's
        // bAttackModel; the window hides either way.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().bAttackModel != (byte)type)
        {
            MSGC2S_PKDATA_SETPKSTATE msc = new MSGC2S_PKDATA_SETPKSTATE();
            msc.cPKState = (byte)type;

            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msc));
        }
        Hide();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
