using System;
using System.Linq;
using System.Text;
using UnityEngine;

//网络提示
public class UIMessageTip : UIWindow
{
    private UIController uiRoot;
    private GameObject btnOK;
    private GameObject btnClose;
    private GameObject btnCancel;
    private bool bInit = false;
    private SpritLabel labTip;
    private int tipType;
    private UILabel labLeft;
    private UILabel labRight;
    private int FunctionType = 0;
    private int tradeID;
    private uint inviteID;
    private int ScriptID = 0;
    private  int Boxtype = -1;

    private void InitCompnet()
    {
        if (bInit == true)
        {
            return;
        }

        bInit = true;
        Transform t = this.transform;
        btnCancel = t.FindChild("btn_Cancel").gameObject;
        btnClose = t.FindChild("btn_Close").gameObject;
        btnOK = t.FindChild("btn_OK").gameObject;
        labTip = t.FindChild("SpritLabel").GetComponent<SpritLabel>();
        labRight = t.Find("btn_Cancel/Label").GetComponent<UILabel>();
        labLeft = t.Find("btn_OK/Label").GetComponent<UILabel>();

    }


    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.BTN_CLICK:
                switch (name)
                {
                    case "btn_Cancel":
                        if (uiRoot != null)
                        {
                            uiRoot.OnMessageBox(tipType, EBtnType.Cancel);
                        }
                        if(ScriptID != 0)
                        {
                            SendMsg(0);
                        }
                        if (FunctionType == (int)EBoxFunction.Trade)
                        {
                            this.SendInviteOK(0);
                        }
                        if (FunctionType == (int)EBoxFunction.TeamInvite)
                        {
                            this.SendTeamInviteOK(0);
                        }
                        
                        if (tipType == 100385)
                        {
                            UnitySingleton<NetManager>.Instance.GetLoginNet().Quit();
                        }
                        break;
                    case "btn_OK":
                        if (uiRoot != null)
                        {
                            uiRoot.OnMessageBox(tipType, EBtnType.OK);
                        }
                        if(ScriptID != 0)
                        {
                            SendMsg(1);
                        }
                        if (FunctionType == (int)EBoxFunction.Trade)
                        {
                            this.SendInviteOK(1);
                        }
                        if (FunctionType == (int)EBoxFunction.TeamInvite)
                        {
                            this.SendTeamInviteOK(1);
                        }
                        this.Dispose();
                        break;
                    case "btn_Close":
                        if (uiRoot != null)
                        {
                            uiRoot.OnMessageBox(tipType, EBtnType.Close);
                        }
                        if (ScriptID != 0)
                        {
                            SendMsg(1);
                        }
                        switch (tipType)
                        {
                            //木牛流马
                            case 99664:
                                UnitySingleton<UIManager>.Instance.ShowStrenActUI();
                            break;
                            //服务器勿扰模式
                            case 110325:
                            case 110328:
                                {
                                    if (SDKManager.NoPlatform())
                                    {
                                        UnitySingleton<NetManager>.Instance.bReConnet = false;
                                        UnitySingleton<NetManager>.Instance.reConnetNum = 0;
                                        UnitySingleton<GameApp>.Instance.ReturnLogin();               
                                    }
                                    else
                                    {
                                        UnitySingleton<NetManager>.Instance.bReConnet = false;
                                        UnitySingleton<NetManager>.Instance.reConnetNum = 0;
                                        UnitySingleton<GameApp>.Instance.ReturnLogin();
                             
                                    }
                                }
                                break;
                            case 100136:
                                UnitySingleton<NetManager>.Instance.ReConnetTest();                                
                                UnitySingleton<UIManager>.Instance.OpenUIPractice(false);
                                UnitySingleton<UIManager>.Instance.DelMessageTip();
                                break;
                            case 90019:
                                UnitySingleton<NetManager>.Instance.bReConnet = false;
                                UnitySingleton<NetManager>.Instance.reConnetNum = 0;
                                UnitySingleton<GameApp>.Instance.ReturnLogin();
                                UnitySingleton<UIManager>.Instance.DelMessageTip();
                                break;
                            //---------EM_CHECK_MD5_ERROR_PING---------
                            case 1:
                                UnitySingleton<NetManager>.Instance.CheckAgain();
                                break;
                        }
                        break;
                }
                this.DestroyThis();
                break;


        }
    }

    private void DestroyThis()
    {
        if(tipType == 100136)//遇到断线重连再没有网络情况，关闭提示框就重置标志，否则就正常状态
        {
            UnitySingleton<UIManager>.Instance.bShowNetError = false;
        }

        if (UnitySingleton<UIManager>.Instance.objRideCollider != null)
        {
            UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
        }
        base.Hide();
        UnitySingleton<UIManager>.Instance.DelTip();
    }

    private void Dispose()
    {
        switch (tipType)
        {
            case 110242:
                MSGC2S_FAMILY_LEAVE msg = new MSGC2S_FAMILY_LEAVE();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
              break;
            case 90369:
                MSGC2S_MISCREMOVENOWARBUFF removeBuff = new MSGC2S_MISCREMOVENOWARBUFF();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(removeBuff));
                break;
            case 100385:
            case 100387:
                UnitySingleton<UIManager>.Instance.ShowLoginUIByType(1);
                break;
            //删除账号
		    case 1912007:
                break;
			//最新版
            case -999999:
                #if UNITY_WIFI
                #else
                Application.Quit();
                #endif
                break;
            //充值提示,跳转摩尼充值界面
            case 95533:
                if (GameApp.gameShows.ChargeOff)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110344));
                    return;
                }
                UnitySingleton<UIManager>.Instance.HideAll();
                UnitySingleton<UIManager>.Instance.ShowMoneyPay();
                break;
            //宗派一体化
            case 9999:
                MSGC2S_FAMILY_ENTERRSELFEGION req = new MSGC2S_FAMILY_ENTERRSELFEGION();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(req));
                break;
            default:
                break;
        }
    }

    private void _IntData(bool bTip, int type, int showType, UIController root)
    {
        InitCompnet();
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        uiRoot = root;
        if (bTip)
        {
            btnOK.SetActive(false);
            btnCancel.SetActive(false);
            btnClose.SetActive(true);
        }
        else
        {
            btnOK.SetActive(true);
            btnCancel.SetActive(true);
            btnClose.SetActive(false);
        }

        tipType = type;
        if (tipType == 100136)//断线窗口，令下次连接连接成功，重连模式回到正常状态
			{
            UnitySingleton<UIManager>.Instance.bShowNetError = true;
		}

        SetTips();
        ShowBtnTip();

    }

    private void ShowBtnTip()
    {
        switch (Boxtype)
        {
        case 1:
        case 2:
                labLeft.text = UnitySingleton<DataManager>.Instance.GetString(110204);
                labRight.text = UnitySingleton<DataManager>.Instance.GetString(110205);
                break;       
        case 13:
                labRight.text = UnitySingleton<DataManager>.Instance.GetString(115030);
                break;
        case 99:
                labLeft.text = UnitySingleton<DataManager>.Instance.GetString(115136);
                labRight.text = UnitySingleton<DataManager>.Instance.GetString(110065);
                break;
        //天梯淘汰赛
        case 100:
                labLeft.text = UnitySingleton<DataManager>.Instance.GetString(115295);
                labRight.text = UnitySingleton<DataManager>.Instance.GetString(110205);
                break;
        default:
                labLeft.text = UnitySingleton<DataManager>.Instance.GetString(110204);
                labRight.text = UnitySingleton<DataManager>.Instance.GetString(110205);
                break;
        }
    }

    private void _IntData(bool bTip, int type, int showType, string str, UIController root)
    {
        InitCompnet();
        if (type != -999999)
        {
            UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        }
        uiRoot = root;
        if (bTip)
        {
            btnOK.SetActive(false);
            btnCancel.SetActive(false);
            btnClose.SetActive(true);
        }
        else
        {
            btnOK.SetActive(true);
            btnCancel.SetActive(true);
            btnClose.SetActive(false);
        }

        tipType = type;
        SetTips(str);
        ShowBtnTip();
    }

    public void IntData(bool bTip, int type, UIController root)
    {
        uiRoot = null;
        this._IntData(bTip, type, 0, root);
    }

    public void IntData(bool bTip, int type, string str, UIController root)
    {
        uiRoot = null;
        //充值提示
        if(type == 95533)
        {
            Boxtype = 99;
        }
            //进入天梯
        else if (type == 160149)
        {
            Boxtype = 100;
        }
        else
        {
            Boxtype = -1;
        }
        this._IntData(bTip, type, 0, str, root);
    }

    public void IntData(bool bTip, int type)
    {
        uiRoot = null;
        this._IntData(bTip, type, 0, null);
    }

    public void IntData(bool bTip, int type, string str)
    {
        uiRoot = null;
        this._IntData(bTip, type, 0, str, null);
    }
    

    public void ShowTradeInvide()
    {
        InitCompnet();
        FunctionType = (int)EBoxFunction.Trade;
        tipType = 0;
        ScriptID = 0;
        Boxtype = 0;
        btnOK.SetActive(true);
        btnCancel.SetActive(true);
        btnClose.SetActive(false);
        if (UnitySingleton<DataManager>.Instance.waitInviteInfos.Count < 1)
            return;
        this.gameObject.SetActive(true);
        _SetData(UnitySingleton<DataManager>.Instance.waitInviteInfos[0]);
        ShowBtnTip();
    }

    public void ShowTeamInvide()
    {
        InitCompnet();
        FunctionType = (int)EBoxFunction.TeamInvite;
        tipType = 0;
        ScriptID = 0;
        btnOK.SetActive(true);
        btnCancel.SetActive(true);
        btnClose.SetActive(false);
        Boxtype = 0;
        if (UnitySingleton<DataManager>.Instance.teamInvite.Count < 1)
            return;
        this.gameObject.SetActive(true);
        _SetData(UnitySingleton<DataManager>.Instance.teamInvite[0]);
        ShowBtnTip();
    }

    public void SetBox(int scriptid, int boxtype)
    {
        ScriptID = scriptid;
        Boxtype = boxtype;
    }

    private void SetTips(string str)
    {
        labTip.SetText(str);
    }

    private void SetTips()
    {
        labTip.SetText(UnitySingleton<DataManager>.Instance.GetString(tipType));
    }

    private void SendMsg(int rvalue)
    {
        if (Boxtype == -1)
            return;
        MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
        msg.nReturn = rvalue;
        msg.nScriptID = ScriptID;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        ScriptID = 0;
    }
    //接收邀请或者拒绝邀请
    private void SendInviteOK(byte type)
    {
        MSGC2S_FAMILY_ANSWER msg = new MSGC2S_FAMILY_ANSWER();
        msg.familyid = tradeID;
        msg.inviterid = (int)inviteID;
        FunctionType = 0;
        msg.ucAgreed = type;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        if (UnitySingleton<DataManager>.Instance.waitInviteInfos.Count > 0)
            UnitySingleton<DataManager>.Instance.waitInviteInfos.RemoveAt(0);
        if (UnitySingleton<DataManager>.Instance.waitInviteInfos.Count > 0)
        {
            _SetData(UnitySingleton<DataManager>.Instance.waitInviteInfos[0]);
        }
        else
        {
            if (UnitySingleton<UIManager>.Instance.objRideCollider != null)
            {
                UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
            }
            this.gameObject.SetActive(false);
        }
    }

    private void SendTeamInviteOK(byte type)
    {
        MSGC2S_ANSWERINVITE2TEAM msg = new MSGC2S_ANSWERINVITE2TEAM();
        msg.dwReqUserID = inviteID;
        FunctionType = 0;
        msg.bAgreed = type;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        if (UnitySingleton<DataManager>.Instance.teamInvite.Count > 0)
            UnitySingleton<DataManager>.Instance.teamInvite.RemoveAt(0);
        UnitySingleton<UIManager>.Instance.showTeamInvite();
        if (UnitySingleton<DataManager>.Instance.teamInvite.Count > 0)
        {
            _SetData(UnitySingleton<DataManager>.Instance.teamInvite[0]);
        }
        else
        {
            if (UnitySingleton<UIManager>.Instance.objRideCollider != null)
            {
                UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
            }
            this.gameObject.SetActive(false);
        }
    }

    private void _SetData(MSGS2C_FAMILY_INVITE2JOINFAMILY info)
    {
        tradeID = info.familyid;
        inviteID = (uint)info.inviterid;
        string desc = UnitySingleton<DataManager>.Instance.GetString(110239);
        desc = desc.Replace("$1$", info.familyname);
        desc = desc.Replace("$2$", info.familyRank.ToString());
        desc = desc.Replace("$3$", info.familyLevel.ToString());
        labTip.SetText(desc);
    }

    private void _SetData(MSGS2C_QUESTIFAGREED2JOINTEAM info)
    {
        inviteID = info.dwReqUserID;
        string desc = UnitySingleton<DataManager>.Instance.GetString(110245);
        desc = desc.Replace("$1$", info.szName);
        labTip.SetText(desc);
    }

    public override void Hide()
    {
		UnitySingleton<UIManager>.Instance.clearTipList();
        if (null == this || this.gameObject == null)
            return;
       
        base.Hide();
        if (UnitySingleton<UIManager>.Instance.objRideCollider != null)
        {
            UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
        }
	}

    public override void Show()
    {
        base.Show();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIMessageTip;
    }
}
