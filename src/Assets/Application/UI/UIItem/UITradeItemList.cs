/*
 * Runs one row of a member list that shows name, level, job and power, with a single action
 * button. SetData fills the row and decides how the button looks. When the UI's current job is
 * CUR_JOB_TRADEGOD and the position is not POS_PROXY, the row is in appoint mode. In that mode,
 * clicking a trade-god member opens a confirmation, and confirming sends an appoint message for
 * the current position. In any other state, the button asks NetManager for the member's role info.
 */
using System;
using UnityEngine;
using proto;

public class TradeItem : UIWindow
{
    /// <summary>
    /// APPOINT_OFFICER_TIP is both the tip index checked in OnMessageBox and the string ID for the
    /// tip text.
    /// </summary>
    private const int CUR_JOB_TRADEGOD = 1;
    private const byte JOB_TRADEGOD = 4;
    private const int POS_PROXY = 5;
    private const int APPOINT_OFFICER_TIP = 156003;

    private bool bInit = false;
    #region private 
    private UILabel Lable_Name;
    private UILabel Lable_Lv;
    private UILabel Lable_Job;
    private UILabel Lable_Power;
    private UILabel Lable_Btn;
    private UISlicedSprite Sprite_Btn;
   
    #endregion

    /// <summary>
    /// Kept from SetData so the click and confirmation handlers can act on this row's member.
    /// </summary>
    private  uint PlayerId;
    private byte job;
    public GameObject Btn;
    private string Name = string.Empty;

    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        Lable_Name = transform.FindChild("Lab_Name").GetComponent<UILabel>();
        Lable_Lv = transform.FindChild("Lab_Lv").GetComponent<UILabel>();
        Lable_Job = transform.FindChild("Lab_Job").GetComponent<UILabel>();
        Lable_Power = transform.FindChild("Lab_Power").GetComponent<UILabel>();
        Lable_Btn = transform.FindChild("Btn_2/label").GetComponent<UILabel>();
        Sprite_Btn = transform.FindChild("Btn_2/bg").GetComponent<UISlicedSprite>();
        Btn = transform.FindChild("Btn_2").gameObject;
    }

    public void SetData(MemberListInfo info)
    {
        InitCompent();
        this.PlayerId = info.playerID;
        this.Name = info.name;
        Lable_Name.text = info.name;
        Lable_Lv.text = (info.level).ToString();
        Lable_Power.text = (info.fight).ToString();

        // Hides the button on the main player's own row by comparing display names.
        Btn.SetActive(info.name != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().DisName);

        job = info.job;
        // A job outside these four cases leaves the label's previous text in place.
        switch (job)
        {
            case (byte)Job.QUANSHI:
                Lable_Job.text = UnitySingleton<DataManager>.Instance.GetString(115477);
                break;
            case (byte)Job.DAOSHI:
                Lable_Job.text = UnitySingleton<DataManager>.Instance.GetString(115479); 
                break;
            case (byte)Job.SHASHOU:
                Lable_Job.text = UnitySingleton<DataManager>.Instance.GetString(115480);
                break;
            case JOB_TRADEGOD:
                Lable_Job.text = UnitySingleton<DataManager>.Instance.GetString(160225);
                break;
        }

        // This is the same appoint-mode test OnUIEvent uses, so the button's label and sprite
        // match what a click will do.
        if (UnitySingleton<UIManager>.Instance.GetCurJob() == CUR_JOB_TRADEGOD
            && UnitySingleton<UIManager>.Instance.GetJobPos() != POS_PROXY)
        {
            Lable_Btn.text = UnitySingleton<DataManager>.Instance.GetString(115207);
            // Combat jobs get the sprite call with an extra true argument. Trade-god members get
            // it without.
            if (job == (int)Job.QUANSHI || job == (int)Job.DAOSHI || job == (int)Job.SHASHOU)
            {
                Helper.SetBtnSprite(Sprite_Btn, EBTN_TYPE.BTN_GREEN,true);
            }
            else if (job == JOB_TRADEGOD)
            {
                Helper.SetBtnSprite(Sprite_Btn, EBTN_TYPE.BTN_GREEN);
            }
        }
        else
        {
            // Outside appoint mode, every row gets the same label and sprite.
            Lable_Btn.text = UnitySingleton<DataManager>.Instance.GetString(100172);
             Helper.SetBtnSprite(Sprite_Btn, EBTN_TYPE.BTN_GREEN);
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.ButtonClick:
                if (name.Equals("Btn_2"))
                {
                    if (UnitySingleton<UIManager>.Instance.GetCurJob() == CUR_JOB_TRADEGOD && UnitySingleton<UIManager>.Instance.GetJobPos() != POS_PROXY)
                    {
                        // In appoint mode, combat-job members get no action.
                        if (job == (int)Job.QUANSHI || job == (int)Job.DAOSHI || job == (int)Job.SHASHOU)
                        {
                        }
                        else if (job == JOB_TRADEGOD)
                        {
                            // The position name is picked from the current position: 1 or 2 uses
                            // string 115479, 3 or 4 uses 115480, and any other position leaves it
                            // empty.
                            string name2 = string.Empty;
                        
                            if (UnitySingleton<UIManager>.Instance.GetJobPos() == 1 || UnitySingleton<UIManager>.Instance.GetJobPos() == 2)
                            {
                                name2 = UnitySingleton<DataManager>.Instance.GetString(115479);
                            }
                            else if (UnitySingleton<UIManager>.Instance.GetJobPos() == 3 || UnitySingleton<UIManager>.Instance.GetJobPos() == 4)
                            {

                                name2 = UnitySingleton<DataManager>.Instance.GetString(115480);
                            }
                         
                            string content = UnitySingleton<DataManager>.Instance.GetString(156003, Name + " " + name2);
                             UnitySingleton<UIManager>.Instance.CreateTip(false, APPOINT_OFFICER_TIP, content,this);
                        }
                    }
                    else
                    {
                        // Outside appoint mode, the click requests this member's role info by
                        // player ID.
                        UnitySingleton<NetManager>.Instance.CheckRoleInfo(PlayerId);
                    }
                }
                
                break;
        }
    }

    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                // The index check makes only this row's appoint tip trigger a send.
                if (index == APPOINT_OFFICER_TIP)
                {
                   // The position is read again at confirmation time and cast to a byte for the
                   // message.
                   SendOppointMsg(PlayerId, (byte)UnitySingleton<UIManager>.Instance.GetJobPos());
                }
                break;
        }
    }
    // appoint member to the current job position
    private void SendOppointMsg(uint playerid, byte pos)
    {
        MSGC2S_FVF_APPOINT msg = new MSGC2S_FVF_APPOINT();
        msg.playerID = playerid;
        msg.pos = pos;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }
   
}
