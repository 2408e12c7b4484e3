/*
 * NPC dialogue window with a talk page and a quest-detail page, each filled from a server message
 * that is kept for later clicks. ShowFirst stores the talk message, drops any stored quest and
 * shows the NPC name, the text and up to six options. ShowSecond stores the quest and swaps to the
 * detail page. Option clicks reply with the talk message's script and NPC ids, and Accept or
 * Submit reply with the stored quest's ids before closing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NPC对话界面: 第一页为NPC的对话与选项(服务器的对话框), 第二页为任务详情(接任务/交任务)
/// </summary>
public class UINPCTalk : UIWindow
{
    const int MAX_SELECT = 6;       // 对话选项数

    UILabel labNpcName;
    UILabel labTalk;
    GameObject objFirst;            // 对话页
    GameObject objSecond;           // 任务详情页
    GameObject[] btnSelects = new GameObject[MAX_SELECT];
    UILabel[] labSelects = new UILabel[MAX_SELECT];
    UILabel labQuestName;
    UILabel labQuestDesc;
    GameObject btnAccept;
    GameObject btnSubmit;

    bool bInit = false;
    MSGS2C_OPENNEWTALKBOX talkInfo;
    MSGS2C_QUESTDETAIL questDetail;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labNpcName = transform.FindChild("Label_NpcName").GetComponent<UILabel>();
        objFirst = transform.FindChild("First").gameObject;
        objSecond = transform.FindChild("Second").gameObject;
        labTalk = objFirst.transform.FindChild("Label_Talk").GetComponent<UILabel>();
        for (int i = 0; i < MAX_SELECT; i++)
        {
            // Option buttons must be named Select_0 to Select_5 under First, because the click
            // handler turns that suffix back into the option number.
            btnSelects[i] = objFirst.transform.FindChild("Select_" + i).gameObject;
            labSelects[i] = btnSelects[i].transform.FindChild("Label").GetComponent<UILabel>();
        }
        labQuestName = objSecond.transform.FindChild("Label_QuestName").GetComponent<UILabel>();
        labQuestDesc = objSecond.transform.FindChild("Label_QuestDesc").GetComponent<UILabel>();
        btnAccept = objSecond.transform.FindChild("Btn_Accept").gameObject;
        btnSubmit = objSecond.transform.FindChild("Btn_Submit").gameObject;
    }

    /// <summary>
    /// NPC对话: 对话文字与可选项(任务等)
    /// </summary>
    public void ShowFirst(MSGS2C_OPENNEWTALKBOX info, Vector3 pos)
    {
        InitCompent();
        talkInfo = info;
        // This stops a quest from an earlier detail page from being kept once a new talk begins.
        questDetail = null;
        Show();
        objFirst.SetActive(true);
        objSecond.SetActive(false);

        labNpcName.text = UnitySingleton<DataManager>.Instance.GetString((int)info.ucNPCtext);
        // Text comes from DataManager string ids. The overload with parameters is used only when
        // _talkParams is non-empty.
        if (string.IsNullOrEmpty(info._talkParams))
            labTalk.text = UnitySingleton<DataManager>.Instance.GetString((int)info._talk);
        else
            labTalk.text = UnitySingleton<DataManager>.Instance.GetString((int)info._talk, info._talkParams);

        // The visible option count is the smaller of the server's count and the array length, and
        // the loop caps it again at six; a null data array shows none. Example: num 8 with 4
        // entries shows Select_0 to Select_3.
        int num = info.data == null ? 0 : Mathf.Min(info.num, info.data.Length);
        for (int i = 0; i < MAX_SELECT; i++)
        {
            btnSelects[i].SetActive(i < num);
            if (i < num)
                labSelects[i].text = UnitySingleton<DataManager>.Instance.GetString(info.data[i].name);
        }
    }

    /// <summary>
    /// 任务详情: 未接的任务可接, 可交的任务可交
    /// </summary>
    public void ShowSecond(MSGS2C_QUESTDETAIL detail)
    {
        InitCompent();
        questDetail = detail;
        Show();
        objFirst.SetActive(false);
        objSecond.SetActive(true);

        labQuestName.text = UnitySingleton<DataManager>.Instance.GetString(detail._name);
        labQuestDesc.text = UnitySingleton<DataManager>.Instance.GetString(detail._desc);

        // Accept shows only for QUEST_STATE_NONE and Submit only for QUEST_STATE_CANDILIVER, so
        // any other state shows neither button.
        EQuestState state = (EQuestState)detail._state;
        btnAccept.SetActive(state == EQuestState.QUEST_STATE_NONE);
        btnSubmit.SetActive(state == EQuestState.QUEST_STATE_CANDILIVER);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent != EUIEvent.OnClick)
            return;

        if (name.StartsWith("Select_"))
        {
            // Ignored until ShowFirst has stored a talk message.
            if (talkInfo == null)
                return;
            // 选项序号从1开始
            MSGC2S_TALKBOXSELECT msg = new MSGC2S_TALKBOXSELECT();
            msg.nScriptID = talkInfo.nScriptID;
            // Example: button Select_0 is sent as option 1, and Select_2 as 3.
            msg.nSelectRet = Helper.ParseInt(name.Substring("Select_".Length)) + 1;
            // The NPC id goes in the first slot of para.
            msg.para[0] = talkInfo.nNpcID;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
            return;
        }

        switch (name)
        {
            case "Btn_Accept":
                if (questDetail != null)
                {
                    MSGC2S_ACCEPTQUEST msg = new MSGC2S_ACCEPTQUEST();
                    msg.groupID = questDetail.groupID;
                    msg.questID = questDetail.questID;
                    msg.npcID = questDetail.npcID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                // The window hides after Accept even when no quest is stored, so the click always
                // closes it.
                Hide();
                break;
            case "Btn_Submit":
                if (questDetail != null)
                {
                    MSGC2S_SHELLOUTQUEST msg = new MSGC2S_SHELLOUTQUEST();
                    msg.groupID = questDetail.groupID;
                    msg.questID = questDetail.questID;
                    // Submit always sends goods choice 0.
                    msg.goodsSelect = 0;
                    msg.npcID = questDetail.npcID;
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                Hide();
                break;
            case "Btn_Close":
                Hide();
                break;
        }
    }
}
