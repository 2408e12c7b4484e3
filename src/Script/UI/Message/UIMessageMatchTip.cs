/*
 * Shows the countdown prompt that drives the matchmaking room handshake with the server:
 * invitations, the ready check, a failed match and the offer to enter alone. ShowMessage takes a
 * raw command with a type byte, deserializes its body and updates shared match state in
 * DataManager and UIManager. It also records index and matchIndex and calls showMessageTip.
 * showMessageTip resets a 60-second timer, looks up the room's name string and power requirement,
 * and picks the title and button texts from the room type and message kind. The OK and cancel
 * buttons, or the timer running out in FixedUpdate, send the reply that fits curShow and close the
 * window.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class UIMessageMatchTip : UIWindow
{
    /// <summary>
    /// Which prompt is on screen; it decides both the texts shown and the request each button
    /// sends.
    /// </summary>
    public enum MatchMessageType
    {
        UINULL,
        UIMATCHROOM_INVITE,
        UIMATCHROOM_ENTER_SYN,
        UIMATCHROOM_FAIL,
        UIENTER_SINGLE,
    }
    private int scriptID;
    /// <summary>
    /// Seconds left before the prompt closes by itself; reset to 60 on every show.
    /// </summary>
    private float showTime = 60;
    private UILabel labTip;
    private UILabel labTime;
    private UILabel labCancel;
    private UILabel TitleLabel;
    private bool bInit = false;
    private bool bCanClick = false;
    private int showType = 0;
    /// <summary>
    /// index and matchIndex come from the last server message that carried them and are echoed back
    /// in replies; a failure message leaves them unchanged.
    /// </summary>
    private int index = 1;
    private int matchIndex = 0;
    /// <summary>
    /// Text id of the room name and the recommended power for the room whose RoomID equals index,
    /// filled by GetNameID.
    /// </summary>
    private int nameID;
    private int nPow = 0;
    private string playerName;
    /// <summary>
    /// Room category taken from the Roomtype of matchRoomID's room: 1 for types up to 3, 2 for 5
    /// and 6, and 3 for 10. Any other type keeps the previous value.
    /// </summary>
    private int CurType = 1;
    private MatchMessageType curShow = MatchMessageType.UINULL;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labTip = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        labTime = transform.FindChild("Label_Time").GetComponent<UILabel>();
        labCancel = transform.FindChild("btn_Cancel/Label").GetComponent<UILabel>();
        TitleLabel = transform.FindChild("Frame_Tips/TitleLabel").GetComponent<UILabel>();
        curShow = MatchMessageType.UINULL;
    }

    public void ShowMessage(byte type, CmdInfo info)
    {
        InitCompent();
        // Type bytes 1, 2, 3 and 5 are handled; any other value leaves the window untouched.
        switch(type)
        {
            case 1:
                // An invitation is shown only in the home scene; anywhere else it is dropped
                // without a reply.
                if((ESCENE)UnitySingleton<SceneManager>.Instance.CurSceneType == ESCENE.HOME)
                {
                    MSGS2C_MATCHROOM_INVITE msg = MySerializer.Deserialize<MSGS2C_MATCHROOM_INVITE>(info.body);
                    curShow = MatchMessageType.UIMATCHROOM_INVITE;
                    index = msg.index;
                    matchIndex = msg.matchindex;
                    playerName = msg.Playername;
                    showMessageTip(curShow);
                }
                
                break;
            case 2:
                MSGS2C_MATCHROOM_ENTER_SYN msg1 = MySerializer.Deserialize<MSGS2C_MATCHROOM_ENTER_SYN>(info.body);
                curShow = MatchMessageType.UIMATCHROOM_ENTER_SYN;
                index = msg1.index;
                matchIndex = msg1.matchindex;
                // The ready check closes enter-check window 2, shows the prompt, and then clears
                // MatchType and matchBeginTime, so the MatchType 3 check must run before that
                // reset.
                UnitySingleton<UIManager>.Instance.HideEnterCheck(2);
                showMessageTip(curShow);
                if (UnitySingleton<DataManager>.Instance.MatchType == 3)
                {
                    UnitySingleton<UIManager>.Instance.ShowDemonBtn(false);
                }
                UnitySingleton<DataManager>.Instance.matchBeginTime = 0;
                UnitySingleton<DataManager>.Instance.MatchType = 0;
                break;
            case 3:
                // A failure ends matching locally: match state, match time and the matching
                // indicator are cleared before the prompt shows, and index and matchIndex keep
                // their earlier values.
                MSGS2C_MATCHROOM_FAIL msg2 = MySerializer.Deserialize<MSGS2C_MATCHROOM_FAIL>(info.body);
                curShow = MatchMessageType.UIMATCHROOM_FAIL;
                UnitySingleton<DataManager>.Instance.matchState = 0;
                UnitySingleton<UIManager>.Instance.SetMateState(false);
                UnitySingleton<DataManager>.Instance.MatchTime = 0;
                UnitySingleton<UIManager>.Instance.HideEnterCheck(2);
                if (UnitySingleton<DataManager>.Instance.MatchType == 3)
                {
                    UnitySingleton<UIManager>.Instance.ShowDemonBtn(false);
                }
                UnitySingleton<DataManager>.Instance.matchBeginTime = 0;
                UnitySingleton<DataManager>.Instance.MatchType = 0;
                showMessageTip(curShow);
                break;
            // Entering alone clears the matching state like a failure does, but keeps MatchType
            // and matchBeginTime as they were.
            case 5:
                MSGS2C_MATCHROOM_ENTER_SIGNLE msg5 = MySerializer.Deserialize<MSGS2C_MATCHROOM_ENTER_SIGNLE>(info.body);
                curShow = MatchMessageType.UIENTER_SINGLE;
                UnitySingleton<DataManager>.Instance.matchState = 0;
                UnitySingleton<UIManager>.Instance.SetMateState(false);
                UnitySingleton<DataManager>.Instance.MatchTime = 0;
                index = msg5.index;
                matchIndex = msg5.matchindex;
                UnitySingleton<UIManager>.Instance.HideEnterCheck(2);
                showMessageTip(curShow);
                if (UnitySingleton<DataManager>.Instance.MatchType == 3)
                {
                    UnitySingleton<UIManager>.Instance.ShowDemonBtn(false);
                }
                break;
        }
    }

    public void GetNameID()
    {
        // Linear scan of the room config. If several rooms share the id, the last one wins; if
        // none matches, nameID and nPow keep their previous values.
        for (int i = 0, max = UnitySingleton<DataManager>.Instance.roomconfige.RoomList.Count; i < max; i++)
        {
            if (UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].RoomID == index)
            {
                nameID = UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].NameIndex;
                nPow = UnitySingleton<DataManager>.Instance.roomconfige.RoomList[i].Recommendvalue;
            }
        }
    }

    public void showMessageTip(MatchMessageType type)
    {
        Show();
        showTime = 60;
        GetNameID();
        UnitySingleton<UIManager>.Instance.CloseUIMain();
        // The room comes from matchRoomID, not from index, so the title and CurType follow the
        // room the player queued for. When no room is found, the title and CurType stay as before.
        RoomInfo room = UnitySingleton<DataManager>.Instance.GetRoomInfo(UnitySingleton<DataManager>.Instance.matchRoomID);
        if (room != null)
        {
            if (room.Roomtype <= 3)
            {
                TitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(100412);
                CurType = 1;
            }
            if (room.Roomtype >= 5 && room.Roomtype <= 6)
            {
                TitleLabel.text = UnitySingleton<DataManager>.Instance.GetString(100444);
                CurType = 2;
            }
            if (room.Roomtype == 10)
            {
                CurType = 3;
            }
        }
        switch (type)
        {
            case MatchMessageType.UIMATCHROOM_INVITE:
                labCancel.text = UnitySingleton<DataManager>.Instance.GetString(110205);
                // The invitation text depends on whether the player's power reaches the room's
                // recommended value. For example, nPow 5000 with power 4800 picks string 150014,
                // filled with the inviter name, the room name and 5000.
                if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().PowerValue >= nPow)
                {
                    labTip.text = UnitySingleton<DataManager>.Instance.GetString(150001, playerName + " " + UnitySingleton<DataManager>.Instance.GetString(nameID));
                }
                else
                {
                    labTip.text = UnitySingleton<DataManager>.Instance.GetString(150014, playerName + " " + UnitySingleton<DataManager>.Instance.GetString(nameID) + " " + nPow.ToString());
                }
                break;
            case MatchMessageType.UIMATCHROOM_ENTER_SYN:
                switch (CurType)
                {
                    case 1:
                        labCancel.text = UnitySingleton<DataManager>.Instance.GetString(110205);
                        labTip.text = UnitySingleton<DataManager>.Instance.GetString(150002);
                        break;

                    case 2:
                        labCancel.text = UnitySingleton<DataManager>.Instance.GetString(110268);
                        // Categories 2 and 3 put the room's own name, read from room, into the
                        // tip.
                        labTip.text = UnitySingleton<DataManager>.Instance.GetString(100445, room.RoomName());
                        break;

                    case 3:
                        labCancel.text = UnitySingleton<DataManager>.Instance.GetString(110268);
                        labTip.text = UnitySingleton<DataManager>.Instance.GetString(100445, room.RoomName());
                        break;

                    default:
                        break;
                }
                break;
            case MatchMessageType.UIMATCHROOM_FAIL:
                // After a category 1 failure, OK asks to enter alone and cancel re-creates the
                // match. In category 2, OK re-creates the match and cancel only closes. In
                // category 3, only cancel does anything.
                if (CurType == 1)
                {
                    labCancel.text = UnitySingleton<DataManager>.Instance.GetString(150007);
                    labTip.text = UnitySingleton<DataManager>.Instance.GetString(150003);
                }
                else
                {
                    labCancel.text = UnitySingleton<DataManager>.Instance.GetString(110205);
                    labTip.text = UnitySingleton<DataManager>.Instance.GetString(100446);
                }
                break;
            case MatchMessageType.UIENTER_SINGLE:
                labCancel.text = UnitySingleton<DataManager>.Instance.GetString(150007);
                labTip.text = UnitySingleton<DataManager>.Instance.GetString(150004);
                break;
        }
    }

    void FixedUpdate()
    {
        // Counts down in fixed steps and shows whole seconds followed by a unit string, e.g. 59.98
        // left shows 59.
        showTime -= Time.deltaTime;
        labTime.text = ((int)showTime).ToString() + UnitySingleton<DataManager>.Instance.GetString(100140);
        if (showTime <= 0)
        {
            // Only the enter-alone prompt tells the server on timeout, with oper 0; every other
            // prompt closes without a reply.
            if(curShow == MatchMessageType.UIENTER_SINGLE)
            {
                MSGC2S_MATCHROOM_ENTER_SINGLE msg = new MSGC2S_MATCHROOM_ENTER_SINGLE();
                msg.index = index;
                msg.matchindex = matchIndex;
                msg.oper = 0;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            }
            Hide();
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
    }

    public void _OnClick(string name)
    {
        switch (name)
        {
            case "btn_OK":
                switch (curShow)
                {
                    case MatchMessageType.UIMATCHROOM_INVITE:
                        MSGC2S_MATCHROOM_AGREE msg = new MSGC2S_MATCHROOM_AGREE();
                        msg.index = index;
                        msg.matchindex = matchIndex;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                        Hide();
                        break;
                    case MatchMessageType.UIMATCHROOM_ENTER_SYN:
                        MSGC2S_MATCHROOM_ENTER_ACK msg1 = new MSGC2S_MATCHROOM_ENTER_ACK();
                        msg1.index = index;
                        msg1.matchindex = matchIndex;
                        msg1.result = 1;
                        // Records how long the player took to accept, in whole seconds: showTime
                        // 47.6 gives 60 - 47 = 13.
                        UnitySingleton<DataManager>.Instance.matchSucc = 60-(int)showTime;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg1));
                        Hide();
                        break;
                    case MatchMessageType.UIMATCHROOM_FAIL:
                        if(CurType == 1)
                        {
                            MSGC2S_MATCHROOM_ENTER_SINGLE msg2 = new MSGC2S_MATCHROOM_ENTER_SINGLE();
                            // The failure path gets no fresh index, so the request uses
                            // matchRoomID as the room index together with the last matchIndex.
                            msg2.index = UnitySingleton<DataManager>.Instance.matchRoomID;
                            msg2.matchindex = matchIndex;
                            Debug.LogError(UnitySingleton<DataManager>.Instance.matchRoomID + "==" + matchIndex);
                            msg2.oper = 1;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg2));
                            Hide();
                        }
                        else if(CurType == 2)
                        {
                            MSGC2S_CREATEMATCH msg3 = new MSGC2S_CREATEMATCH();
                            msg3.index = UnitySingleton<DataManager>.Instance.matchRoomID;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg3));
                            Hide();
                        }
                        break;
                    case MatchMessageType.UIENTER_SINGLE:
                        MSGC2S_MATCHROOM_ENTER_SINGLE msg4 = new MSGC2S_MATCHROOM_ENTER_SINGLE();
                        msg4.index = index;
                        msg4.matchindex = matchIndex;
                        // For ENTER_SINGLE, oper is 1 on OK, 2 on cancel and 0 on timeout.
                        msg4.oper = 1;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg4));
                        Hide();
                        break;
                }
                break;
            case "btn_Cancel":
                switch (curShow)
                {
                    case MatchMessageType.UIMATCHROOM_INVITE:
                        MSGC2S_MATCHROOM_CANCEL msg2 = new MSGC2S_MATCHROOM_CANCEL();
                        msg2.index = index;
                        msg2.matchindex = matchIndex;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg2));
                        Hide();
                        break;
                    case MatchMessageType.UIMATCHROOM_ENTER_SYN:
                        MSGC2S_MATCHROOM_ENTER_ACK msg3 = new MSGC2S_MATCHROOM_ENTER_ACK();
                        msg3.index = index;
                        msg3.matchindex = matchIndex;
                        // Declining the ready check sends result 0, where OK sends 1.
                        msg3.result = 0;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg3));
                        Hide();
                        break;
                    case MatchMessageType.UIENTER_SINGLE:
                        MSGC2S_MATCHROOM_ENTER_SINGLE msg4 = new MSGC2S_MATCHROOM_ENTER_SINGLE();
                        msg4.index = index;
                        msg4.matchindex = matchIndex;
                        msg4.oper = 2;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg4));
                        Hide();
                        break;
                    case MatchMessageType.UIMATCHROOM_FAIL:
                        if(CurType == 1)
                        {
                            // On a category 1 failure, cancel re-creates the match for matchRoomID
                            // before closing; other categories just close.
                            MSGC2S_CREATEMATCH msg5 = new MSGC2S_CREATEMATCH();
                            msg5.index = UnitySingleton<DataManager>.Instance.matchRoomID;
                            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg5));
                        }
                        Hide();
                        break;
                }
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
