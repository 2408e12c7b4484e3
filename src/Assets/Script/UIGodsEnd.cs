/*
 * Shows the end-of-run summary and sends the player's acknowledgement to the server. SetInfo
 * stores the script id, fills the tip, time, exp and lilian labels, and shows the window, which
 * also closes the main UI. Button_Reward answers the script with a return of 1 and hides the
 * window.
 */
using UnityEngine;
using Message;
using proto;
//神墓系统
public class UIGodsEnd : UIWindow
{
    bool bInit = false;
    UILabel expLab;
    UILabel lilianLab;
    UILabel tipLab;
    UILabel timeLab;
    /// <summary>
    /// Set by SetInfo and echoed back in the Button_Reward reply.
    /// </summary>
    int scriptID; //返回服务器

    void InitCompent()
    {
      
        if (bInit)
            return;
        bInit = true;
        expLab = transform.FindChild("LabelFunction/LabelExp").GetComponent<UILabel>();
        lilianLab = transform.FindChild("LabelFunction/LabelLife").GetComponent<UILabel>();
        tipLab = transform.FindChild("LabelFunction/LabelTip").GetComponent<UILabel>();
        timeLab = transform.FindChild("LabelFunction/LabelTime").GetComponent<UILabel>();
      
    }

    public void SetInfo(int sID)
    {
        InitCompent();
        scriptID = sID;
        int timer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("GodsCemetery_Daily_Time");
        // Looks up the entry whose key equals the number of godsInfo entries.
        GodsReward godsReward = UnitySingleton<DataManager>.Instance.GetGodsInfo(UnitySingleton<DataManager>.Instance.godsInfo.Count);
        tipLab.text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.godsCemtery.godsCemtery.EndDesc);
        // Without that entry, only the tip label is filled and the window still opens.
        if (godsReward != null)
        {
            // GodsCemetery_Daily_Time is divided by 60. A result under 60 is shown alone with
            // string 110064; a larger one is split by 60 into two parts, e.g. 5400 gives 90, shown
            // as 1 and 30 around string 151050.
            int min = timer / 60;
            if (min < 60)
            {
                timeLab.text = min.ToString() + UnitySingleton<DataManager>.Instance.GetString(110064);
            }
            else
            {
                timeLab.text = (min / 60).ToString() + UnitySingleton<DataManager>.Instance.GetString(151050) + (min % 60).ToString() + UnitySingleton<DataManager>.Instance.GetString(110064);
            }
            expLab.text = godsReward.Exp.ToString();
            lilianLab.text = godsReward.Lilian.ToString();
        }
        Show();

    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _OnClick(name);
                }
                break;
        }
    }

    void _OnClick(string name)
    {
        switch (name)
        {
            case "Button_Reward":
                MSGC2S_SCRIPT_MSGBOX msgBox = new MSGC2S_SCRIPT_MSGBOX();
                msgBox.nScriptID = scriptID;
                // The other windows answer 0 when they hide, but this reply carries 1.
                msgBox.nReturn = 1;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgBox));
                Hide();
                break;

        }
    }
    public override void Show()
    {
        UnitySingleton<UIManager>.Instance.CloseUIMain();
        base.Show();
    }

    public override void Hide()
    {
        
        base.Hide();
    }
}
