/*
 * Lottery window with a result label, a history list and a pack panel. A draw click sends a
 * lottery request and locks further draws until Begin receives the result. AddRecord lists the
 * main player's latest records, newest first, and runs again on each Show.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 神殿宝库: 转盘抽奖(MSGC2S_MISC_LOTTERY), 抽奖记录, 宝库包裹
/// </summary>
public class UITempleTreasury : UIWindow
{
    const int MAX_RECORD = 10;      // 显示的记录条数

    UILabel labRecord;
    UILabel labResult;
    GameObject objPack;
    bool bInit = false;
    bool bDrawing = false;          // 等待抽奖结果

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labRecord = transform.FindChild("Record/Label_Record").GetComponent<UILabel>();
        labResult = transform.FindChild("Label_Result").GetComponent<UILabel>();
        objPack = transform.FindChild("Pack").gameObject;
    }

    public override void Show()
    {
        InitCompent();
        base.Show();
        objPack.SetActive(false);
        labResult.text = string.Empty;
        AddRecord();
    }

    /// <summary>
    /// 抽奖结果: 转盘停在id
    /// </summary>
    public void Begin(int id)
    {
        InitCompent();
        // Clearing the flag here is what permits the next draw; without a reply, both draw buttons
        // stay inert.
        bDrawing = false;
        labResult.text = id.ToString();
    }

    /// <summary>
    /// 刷新抽奖记录
    /// </summary>
    public void AddRecord()
    {
        InitCompent();
        Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        if (player == null)
            return;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Example: with 14 records, start is 4, so entries 13 down to 4 are listed. With fewer
        // than 10 records, all of them are listed.
        int start = Mathf.Max(0, player.templeRecord.Count - MAX_RECORD);
        for (int i = player.templeRecord.Count - 1; i >= start; i--)
        {
            sb.AppendLine(string.Format("{0} x{1}", player.templeRecord[i].index, player.templeRecord[i].count));
        }
        labRecord.text = sb.ToString();
    }

    /// <summary>
    /// 宝库包裹(数据已由DataManager.DeserializeTemStorage读入)
    /// </summary>
    public void ShowPack(CmdInfo cmd)
    {
        InitCompent();
        // Only reveals the pack panel. Show and Btn_ClosePack both hide it again.
        objPack.SetActive(true);
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent != EUIEvent.OnClick)
            return;
        switch (name)
        {
            case "Btn_Draw":        // 抽一次
            case "Btn_DrawTen":     // 抽十次
                if (!bDrawing)
                {
                    bDrawing = true;
                    MSGC2S_MISC_LOTTERY msg = new MSGC2S_MISC_LOTTERY();
                    // Btn_Draw sends type 0 and Btn_DrawTen sends type 1, and both share the same
                    // in-flight lock.
                    msg.type = (byte)(name == "Btn_Draw" ? 0 : 1);
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                }
                break;
            case "Btn_ClosePack":
                objPack.SetActive(false);
                break;
            case "Btn_Close":
                Hide();
                break;
        }
    }
}
