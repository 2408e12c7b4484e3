/*
 * Shows up to three other players' readiness in a team-check window and counts down to a deadline,
 * closing itself when it passes. ShowMessage fills the slots from a server message and sets the
 * deadline from server time. FixedUpdate then checks roughly once per second until the deadline,
 * and on reaching it resets the match state and hides the window. Show runs InitCompent first, so
 * the child lookups exist before ShowMessage writes to them.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIDuplicateTeamState : UIWindow
{
    public struct PlayerInfo
    {
        public uint Playerid;
        public UILabel NameLabel;
        public UISlicedSprite sprHead;
        public UISlicedSprite sprState;
    }

    private int showTime;
    /// <summary>
    /// Set after the first lookup so repeated Show calls don't search the child transforms again.
    /// </summary>
    private bool bInit = false;
    private bool isMatch;
    private PlayerInfo[] playerInfo = new PlayerInfo[3];      //玩家信息
    /// <summary>
    /// Throttle accumulator for FixedUpdate, counted down in seconds.
    /// </summary>
    private float fTime = 1;
    private UILabel labTip;
    private UILabel labTime;
    private int index;
    /// <summary>
    /// Deadline in whole server seconds; zero or less stops the countdown.
    /// </summary>
    private int enterEndTime;

    public void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labTip = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        labTime = transform.FindChild("btn_Hide/Label").GetComponent<UILabel>();
                
        for (int i = 0; i < 3; i++)
        {
            string num = (i + 1).ToString();
            playerInfo[i].NameLabel = transform.FindChild("P" + num + "/LabelName").GetComponent<UILabel>();
            playerInfo[i].sprHead = transform.FindChild("P" + num + "/sprHead").GetComponent<UISlicedSprite>();
            playerInfo[i].sprState = transform.FindChild("P" + num + "/sprState").GetComponent<UISlicedSprite>(); 
        }
    }

    public void ShowMessage(MSGS2C_MATCHROOM_UPDATEENTERCHECK msg)
    {
        Show();
        // ServerTime is divided by 1000 to get seconds, then moved 60 seconds ahead, less
        // matchSucc; e.g. ServerTime 1,000,000 and matchSucc 10 give 1000 + 60 - 10 = 1050.
        enterEndTime = (int)(GameApp.Instance.ServerTime / 1000 + 60) - DataManager.Instance.matchSucc;
        index = msg.index;
        //全部准备好，会提示进入
        labTip.text = DataManager.Instance.GetString(150006);
        // Separate slot counter, because the local user's entry is skipped; with three entries and
        // the local user second, entries 0 and 2 fill slots 0 and 1.
        int k = 0;
        for (int i = 0; i < msg.num; i++)
        {
            if (msg.data[i].id == (int)PlayerManager.Instance.GetMainUserID())
                continue;
            // An entry with occ zero gets placeholder text and icons instead of a name.
            if (msg.data[i].occ != 0)
            {
                //名字，已准备好。
                int result = msg.data[i].result;
                playerInfo[k].NameLabel.text = "[1eff00]" + msg.data[i].szName + "[-]";
                playerInfo[k].sprHead.spriteName = Helper.GetIconString(msg.data[i].occ);
                // Result 0, 1 and any other value each pick a different state sprite.
                if (result == 0)
                {
                    playerInfo[k].sprState.spriteName = Helper.GetIconString(12);
                }
                else if (result == 1)//已选择
                {
                    playerInfo[k].sprState.spriteName = "Frame_21_01";
                }
                else
                {
                    playerInfo[k].sprState.spriteName = Helper.GetIconString(117);
                }
            }
            else
            {
                playerInfo[k].NameLabel.text = DataManager.Instance.GetString(150005);
                playerInfo[k].sprHead.spriteName = Helper.GetIconString(135);
                playerInfo[k].sprState.spriteName = "Frame_21_01";
            }
            k++;
        }
    }

    public override void Show()
    {
        InitCompent();
        UIManager.Instance.CloseUIMain();
        base.Show();
    }
    private void FixedUpdate()
    {
        if (enterEndTime > 0)
        {            
            // fTime starts at 1 and loses deltaTime each tick; once below 0.01 it is refilled and
            // the check runs, so the label refreshes about once per second.
            if (fTime < 0.01f)
                fTime += 1;
            else
            {
                fTime -= UnityEngine.Time.deltaTime;
                return;
            }

            showTime = (int)(GameApp.Instance.ServerTime / 1000);
            // Clearing enterEndTime stops further countdown work after the window hides.
            if (showTime >= enterEndTime)
            {
                DataManager.Instance.matchState = 0;
                UIManager.Instance.SetMateState(false);
                enterEndTime = 0;
                Hide();
            }
            // Remaining seconds are deadline minus now, e.g. 1050 - 1030 = 20.
            labTime.text = DataManager.Instance.GetString(150011) + "(" + (enterEndTime - showTime).ToString() + DataManager.Instance.GetString(100140) + ")";
        }
    }

    public override void OnUIEvent(string name,EUIEvent envent)
    {
        // Only click events are handled; every other event type is ignored.
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;

            default:
                break;
        }
    }

    public void _OnClick(string name)
    {
        switch (name)
        {
            case "btn_Hide":
                Hide();
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
    static Dictionary<string, int> ma = null;
}
