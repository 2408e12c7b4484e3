/*
 * Convoy selection window with five quality slots, a highlight frame and a detail panel. Show sets
 * the starting slot, the script ID and the double-time window. A refresh click sends a request,
 * and the server's result arrives through ReFreshPos. ReFreshPos starts a spin in FixedUpdate that
 * steps the frame slot by slot every 0.15 s and lands on the new slot, after which rePlayEffect
 * plays a two-second effect. With the auto-refresh box checked, the end of that effect triggers
 * another request until slot 5 is reached or no free refresh or gems remain.
 */
using UnityEngine;
using System;

public class UIProtectGood : UIWindow
{
    ItemProtects[] items = new ItemProtects[5];
    UIProtectDetail detail;
    Transform tranSelcet;
    GameObject objSelectEffect;
    float EffectTime = -1f;
    int reFreshNum = 1;
    float reGotime = 0.15f;
    int FreeNum;
    int costGem;

    bool checkBest = false;
    UICheckbox check;

    int scriptID;
    bool showEffect = false;

    bool nowRefresh = false;
    int showGoNum;

    int nowPos;

    int startHour = 1;
    int doubleLastTime = 3600;        // 双倍经验持续时间（秒）

    void InitCompent()
    {
        detail = transform.FindChild("Detail").GetComponent<UIProtectDetail>();
        for (int i = 0; i < 5; ++i)
        {
            items[i] = transform.FindChild("ItemProtect"+i.ToString()).GetComponent<ItemProtects>(); 
        }
        
        tranSelcet = transform.FindChild("sprSelect");
        objSelectEffect = transform.FindChild("effect_tunshi_tip").gameObject;

        check = transform.FindChild("Detail/checkRefresh").GetComponent<UICheckbox>();
    }
    void SetItemInfo()
    {
        for (int i = 0; i < 5; ++i)
        {
            items[i].SetData(i + 1);
        }
    }

    /// <summary>
    /// True while a free refresh remains or the gem total covers one paid refresh (PGem); the
    /// auto-refresh loop stops once this turns false.
    /// </summary>
    bool canConutineRefresh()
    {
        int nNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ConvoyFreshCount_Day");
        int FreeNum = (int)UnitySingleton<DataManager>.Instance.protectConfig.PFree - nNum;
        int MyGem = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem;

        if (FreeNum > 0 || MyGem >= (int)UnitySingleton<DataManager>.Instance.protectConfig.PGem)
        {
            return true;
        }
        return false;
    }

    //双倍时间
    bool BInTime()
    {
        // Double time runs from startHour:00 server UTC for doubleLastTime/60 minutes, inclusive
        // at both ends. With startHour 1 and 3600 s, 01:45 gives 45 ≤ 60 (in), 02:00 gives 60 (in)
        // and 02:01 gives 61 (out). Any hour before startHour is out.
        bool bIn = false;
        DateTime temne = Helper.GetServerUTCTime();
        if (startHour <= temne.Hour)
        {
            int hourOff = temne.Hour - startHour;
            if (temne.Minute + 60 * hourOff >= 0 && temne.Minute + 60 * hourOff <= doubleLastTime / 60)
            {
                bIn = true;
            }
        }

        return bIn;
    }

    void SelectOne(int pos)
    {
        // Slots are 174 units apart, so pos 1 puts the frame at x -348 and pos 5 at x 348.
        tranSelcet.localPosition = new Vector3(-348 + 174 * (pos - 1),96,0);
        nowPos = pos;
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_close":
                {
                    SendMsg(0);
                    Destroy(this.gameObject);
                }
                break;
            case "checkRefresh":
                {
                    checkBest = check.isChecked;
                }
                break;
            case "Btn_startProtect":
                {
                    SendMsg(1);
                }
                break;
            case "Btn_Refresh":
                {
                    // Refresh clicks are ignored while a spin is running; at slot 5 a message box
                    // is shown instead of sending a request.
                    if (nowRefresh)
                    {
                        return;
                    }
                    if (nowPos >= 5)
                    {
                        UnitySingleton<UIManager>.Instance.ShowTip(EUITipType.MSG_BOX, UnitySingleton<DataManager>.Instance.GetString(115397));
                    }
                    else
                    {
                        SendRefresh();
                    }
                }
                break;


        }
    }
    
    /// <summary>
    /// Reports rvalue (0 for close, 1 for start) together with the script ID that opened the
    /// window, then destroys the window.
    /// </summary>
    void SendMsg(int rvalue)
    {
        MSGC2S_SCRIPT_MSGBOX mbox = new MSGC2S_SCRIPT_MSGBOX();
        mbox.nReturn = rvalue;
        mbox.nScriptID = scriptID;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(mbox));
        Destroy(this.gameObject);
    }

    void SendRefresh()
    {
        MSGC2S_MISC_REFRESHCONVOY NetMsgData = new MSGC2S_MISC_REFRESHCONVOY();
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(NetMsgData));
    }
    public void Show(int pos,int sID,int startH,int LastT)
    {
        InitCompent();
        SetItemInfo();
        startHour = startH;
        showEffect = false;
        doubleLastTime = LastT;
        SelectOne(pos);
        scriptID = sID;
        nowPos = pos;
        nowRefresh = false;
        check.isChecked = false;
        int nNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ConvoyFreshCount_Day");
        FreeNum = (int)UnitySingleton<DataManager>.Instance.protectConfig.PFree - nNum;
        costGem = (int)UnitySingleton<DataManager>.Instance.protectConfig.PGem;

        detail.ShowDetail(pos, BInTime());

        base.Show();
    }

    /// <summary>
    /// showGoNum = 10 - nowPos + pos makes the spin run two full laps and stop on pos. From nowPos
    /// 2 to pos 4 that is 12 steps: 3,4,5,1,2,3,4,5,1,2,3,4.
    /// </summary>
    public void ReFreshPos(int pos)
    {
        nowRefresh = true;
        reFreshNum = pos;

        detail.SetGem();

        showGoNum = 10 - nowPos + pos;
    }

    public void rePlayEffect(int pos)
    {
        EffectTime = 2.0f;
        showEffect = true;
        objSelectEffect.transform.localPosition = new Vector3(-348 + 174 * (pos - 1), 115, -10);
        objSelectEffect.SetActive(true);
        Animation ani = objSelectEffect.GetComponent<Animation>();
        ani.Stop();
        ani.Play();
    }

    void FixedUpdate()
    {
        if (showEffect)
        {
            EffectTime -= Time.deltaTime;
            if (EffectTime <= 0.01f)
            {
                objSelectEffect.SetActive(false);
                showEffect = false;
                // Auto-refresh: once the effect ends, another request goes out unless slot 5 is
                // already held or nothing can pay for the refresh.
                if (checkBest && nowPos != 5)
                {
                    if (canConutineRefresh())
                    {
                        SendRefresh();
                    }
                }
            }
        }

        if (nowRefresh)
        {
            reGotime -= Time.deltaTime;
            if (reGotime <= 0.01f)
            {
                // Each 0.15 s tick uses up one step. The tick that takes showGoNum below 0 ends
                // the spin and settles on reFreshNum instead of moving the frame.
                showGoNum--;
                if (showGoNum < 0)
                {
                    nowRefresh = false;

                    rePlayEffect(reFreshNum);
                    SelectOne(reFreshNum);
                    detail.ShowDetail(reFreshNum,BInTime());
                }
                else
                {
                    nowPos++;
                    // Positions wrap from 5 back to 1.
                    if (nowPos > 5) nowPos = 1;
                    SelectOne(nowPos);
                }
                reGotime = 0.15f;
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
