/*
 * Team panel with four member slots and three action buttons: leave, hand over leadership and
 * kick. Slot 0 always shows the local player through ShowMain, and the DataManager.teamMember
 * entries fill slots 1 to 3 in order. curSelect holds the picked member's user id. The button
 * looks follow the same checks the click handler applies before sending, so UpdateBtnState must
 * run whenever the team data or the selection changes.
 */
using UnityEngine;

public class UITeam : UIWindow {

    private bool bInit;

    private ItemTeam[] itemTeams;		// 队员对象
    /// <summary>
    /// 0 means no member is selected, and the leader-only actions refuse to send while it is 0.
    /// </summary>
    private uint curSelect;				// 当前选中的玩家ID

    private UISprite sprBtn1;
    private UISprite sprBtn2;
    private UISprite sprBtn3;

    private void Initcompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;

        itemTeams = new ItemTeam[4];
        // The children must be named ItemTeam0 to ItemTeam3, and the array of four fixes how many
        // slots exist.
        for (int i = 0; i < 4; ++i)
        {
            itemTeams[i] = transform.FindChild("ItemTeam" + i.ToString()).GetComponent<ItemTeam>();
        }
        sprBtn1 = transform.Find("Btn_TakeOutLeader/Background").GetComponent<UISprite>();
        sprBtn2 = transform.Find("Btn_TakeOutTeam/Background").GetComponent<UISprite>();
        sprBtn3 = transform.Find("Btn_OutTeam/Background").GetComponent<UISprite>();

    }

    public override void Show()
    {
        // A repeated Show while the panel is visible returns early and keeps the current
        // selection. Otherwise each opening clears the selection and unchecks every slot.
        if (showWindow)
            return;
        
        base.Show();

        Initcompent();

        curSelect = 0;
        itemTeams[0].Checked(false);
        itemTeams[1].Checked(false);
        itemTeams[2].Checked(false);
        itemTeams[3].Checked(false);

        showTeam();
        UpdateBtnState();

    }
    // 显示队伍信息
    void showTeam()
    {
        // All slots are hidden first, so slots left over from a larger earlier team do not stay on
        // screen.
        itemTeams[0].gameObject.SetActive(false);
        itemTeams[1].gameObject.SetActive(false);
        itemTeams[2].gameObject.SetActive(false);
        itemTeams[3].gameObject.SetActive(false);

        if (UnitySingleton<DataManager>.Instance.teamMember.Count == 0)
        {// 没有队伍
            return;
        }

        itemTeams[0].ShowMain();

        // teamMember[i] goes to slot i+1, so the list must hold at most three entries for the four
        // slots.
        for (int i = 0; i < UnitySingleton<DataManager>.Instance.teamMember.Count; ++i)
        {
            itemTeams[i + 1].ShowMember(UnitySingleton<DataManager>.Instance.teamMember[i]);
        }
    }
    public override void Hide()
    {
        
        base.Hide();
    }

    public void UpdateTeam()
    {
        // Refreshes only while the panel is visible, because Show rebuilds a hidden panel when it
        // next opens.
        if (showWindow)
        {
            Initcompent();
            showTeam();
            UpdateBtnState();
        }
    }

    void UpdateBtnState()
    {
        // Without a team, every button uses the three-argument form with true. In a team, the
        // leave button always uses the plain form. The leader buttons use the plain form only when
        // the local player leads and a member is selected, the same conditions that OnUIEvent
        // checks before sending.
        if (UnitySingleton<DataManager>.Instance.teamMember.Count == 0)
        {
            Helper.SetBtnSprite(sprBtn1, EBTN_TYPE.BTN_GREEN, true);
            Helper.SetBtnSprite(sprBtn2, EBTN_TYPE.BTN_GREEN, true);
            Helper.SetBtnSprite(sprBtn3, EBTN_TYPE.BTN_GREEN, true);
        }
        else
        {
            Helper.SetBtnSprite(sprBtn3, EBTN_TYPE.BTN_GREEN);
            
            if (UnitySingleton<DataManager>.Instance.teamLeaderID == UnitySingleton<PlayerManager>.Instance.GetMainUserID() && curSelect != 0)
            {
                Helper.SetBtnSprite(sprBtn1, EBTN_TYPE.BTN_GREEN);
                Helper.SetBtnSprite(sprBtn2, EBTN_TYPE.BTN_GREEN);
            }
            else
            {
                Helper.SetBtnSprite(sprBtn1, EBTN_TYPE.BTN_GREEN, true);
                Helper.SetBtnSprite(sprBtn2, EBTN_TYPE.BTN_GREEN, true);
            }
        }
    }

    public void DestroyTeam()
    {
        Initcompent();
        // Only a visible panel hides its slots here, because a hidden one rebuilds them from
        // teamMember on its next Show.
        if (showWindow )
        {
            itemTeams[0].gameObject.SetActive(false);
            itemTeams[1].gameObject.SetActive(false);
            itemTeams[2].gameObject.SetActive(false);
            itemTeams[3].gameObject.SetActive(false);
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_OutTeam":            // 离开队伍
                if (UnitySingleton<DataManager>.Instance.teamMember.Count != 0)
                {
                    MSGC2S_LEAVETEAM LeaveTeam = new MSGC2S_LEAVETEAM();
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(LeaveTeam));
                }
            	break;
            case "Btn_TakeOutLeader":     // 设为队长
                if (UnitySingleton<DataManager>.Instance.teamLeaderID == UnitySingleton<PlayerManager>.Instance.GetMainUserID() && curSelect != 0)
                {
                    MSGC2S_CHANGELEADER changeL = new MSGC2S_CHANGELEADER();
                    // Sends the selected member's id; the check above limits this to the current
                    // leader with someone selected.
                    changeL.dwUserID = curSelect;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(changeL));
                }
            	break;
            case "Btn_TakeOutTeam":
                if (UnitySingleton<DataManager>.Instance.teamLeaderID == UnitySingleton<PlayerManager>.Instance.GetMainUserID() && curSelect != 0)
            	{
                    MSGC2S_KICKFROMTEAM kick = new MSGC2S_KICKFROMTEAM();
                    kick.dwUserID = curSelect;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(kick));
            	}
            	break;  
            case "ItemTeam0":
                // A click on the local player's own slot clears the selection and unchecks that
                // slot, so the leader buttons drop back to their refused look.
                curSelect = 0;
                itemTeams[0].Checked(false);
                UpdateBtnState();
            	break;            
            case "ItemTeam1":
                // The slot's check state after the click decides the selection: checked selects
                // its userID, unchecked clears it to 0.
                if (itemTeams[1].IsCheck())
                {
                    curSelect = itemTeams[1].userID;
                }
                else
                {
                    curSelect = 0;
                }
                UpdateBtnState();
                break;
            case "ItemTeam2":
                if (itemTeams[2].IsCheck())
                {
                    curSelect = itemTeams[2].userID;
                }
                else
                {
                    curSelect = 0;
                }
                UpdateBtnState();
                break;
            case "ItemTeam3":
                if (itemTeams[3].IsCheck())
                {
                    curSelect = itemTeams[3].userID;
                }
                else
                {
                    curSelect = 0;
                }
                UpdateBtnState();
                break;
    		default:
            	break;
        }
    }
}
