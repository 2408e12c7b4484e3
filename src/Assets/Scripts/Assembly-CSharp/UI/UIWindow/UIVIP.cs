/*
 * Drives the VIP window, showing progress toward the next VIP level and letting the player page
 * through each level's privileges and rewards. curLv is the player's level, curShowLv is the page
 * on screen and maxLv is the VipList count. Every page change goes through _showVipInLevel, which
 * clamps the page, moves the marker, sets the arrows and renders either the player's own level via
 * _ShowVip or another level via UIVIPDetail.SetNormalShow. InitCompent must run first, since it
 * creates the ITEM_VIPTIP pool that UIVIPDetail takes tip rows from.
 */
using UnityEngine;
using System;

public class UIVip : UIWindow
{
    UISlider VipSlider;
    bool bInit = false;
    UILabel labVipExp;
    UILabel labTips;
    UILabel labVipLv;

    GameObject objItemTip;
    UIVIPDetail uiCur;

    GameObject objLeft;
    GameObject objRight;

    Transform objnowPage;

    int curLv = 0;
    int curShowLv = 0;

    int maxLv;
    /// <summary>
    /// When a level's reward is claimed, the page switches to the received marker only if that
    /// level is the one currently on screen.
    /// </summary>
    public void rewardGet(int rewardLv)
    {
        if (curShowLv == rewardLv)
        {
            uiCur.SetBtnIsGet(true);
        }
    }

    void InitCompent()
    {
        if (bInit)
            return;

        VipSlider = transform.FindChild("Slider_VipExp").GetComponent<UISlider>();
        bInit = true;
        labVipExp = VipSlider.transform.FindChild("Label_Exp").GetComponent<UILabel>();
        labTips = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        labVipLv = transform.FindChild("Label_VIPLv").GetComponent<UILabel>();
        objItemTip = transform.FindChild("ItemTip").gameObject;
        // ItemTip becomes the pool template and is then hidden, so only pooled copies appear in
        // the grid.
        UnitySingleton<PoolManager>.Instance.CreatePool("ITEM_VIPTIP", objItemTip, 10, false);
        objItemTip.SetActive(false);
        uiCur = transform.FindChild("UICur").GetComponent<UIVIPDetail>();
        objnowPage = transform.FindChild("Objpage");
        objLeft = transform.FindChild("Btn_Left").gameObject;
        objRight = transform.FindChild("Btn_Right").gameObject;

    } 

    public void UpdateVipShow()
    {
        if (showWindow)
        {
            curLv = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel;
            _showVipInLevel(curLv);
        }
    }

    private void _ShowVip()
    {
        int vipLevel = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel;

        labVipLv.text = vipLevel.ToString();

        int maxExp = 0;
        int curVipLv = 0;
        int lastLvExp = 0;
        float moneyScale = 1;

        // The tip's gem amount is always scaled by the first entry's moneyScale, whatever the
        // player's level.
        moneyScale = UnitySingleton<DataManager>.Instance.Vipcongige.VipList[0].moneyScale;


        if (vipLevel > 0)
        {
            // VipList is zero-based, so VipList[vipLevel - 1] is the current level's entry and
            // VipList[vipLevel] is the next one. CostMoney is read as a running total: with
            // CostMoney 100, 300 and 600 and vipLevel 2, lastLvExp is 300 and maxExp is 600 - 300
            // = 300.
            VipItem vip = UnitySingleton<DataManager>.Instance.Vipcongige.VipList[vipLevel - 1];
            lastLvExp = UnitySingleton<DataManager>.Instance.Vipcongige.VipList[vipLevel - 1].CostMoney;
            uiCur.SetNormalShow(vip, vipLevel,false);

            // At the top level curVipLv stays 0, which leads to the empty "0 / 0" display below.
            if (vipLevel >= UnitySingleton<DataManager>.Instance.Vipcongige.VipList.Count)
            {
                //如果是满级
            }
            else
            {
                VipItem vipNext = UnitySingleton<DataManager>.Instance.Vipcongige.VipList[vipLevel];
                curVipLv = vipLevel + 1;
                maxExp = UnitySingleton<DataManager>.Instance.Vipcongige.VipList[vipLevel].CostMoney - lastLvExp;

            }

        }
        else
        {
            curVipLv = 1;
            uiCur.SetNormalShow(UnitySingleton<DataManager>.Instance.Vipcongige.VipList[0],1,false);
            maxExp = UnitySingleton<DataManager>.Instance.Vipcongige.VipList[0].CostMoney;
        }

        if (curVipLv == 0)
        {
            VipSlider.sliderValue = 0;
            labVipExp.text = "0 / 0";
            labTips.text = "";
        }
        else
        {
            int self = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_Vip;

            if (maxExp <= 0)
            {
                VipSlider.sliderValue = 0;
                labVipExp.text = "0 / 0";
                labTips.text = string.Empty;
            }
            else
            {
                if(maxExp!=0)
                {
                    // This is the progress inside the current band. With the numbers above and
                    // m_Vip 450, the slider is (450 - 300) / 300 = 0.5, the label reads "150 /
                    // 300" and needGem is 300 - 450 + 300 = 150 before scaling.
                    VipSlider.sliderValue = ((float)(self - lastLvExp) / (float)maxExp);
                }
                labVipExp.text = (self - lastLvExp).ToString() + " / " + maxExp.ToString();
                int needGem = maxExp - self + lastLvExp;

                labTips.text = UnitySingleton<DataManager>.Instance.GetString(110292, (needGem * moneyScale).ToString() + " " + curVipLv.ToString());
            }
        }

        // This overrides the buttons that SetNormalShow just set. An EVIP_ value of 1 on a reached
        // level shows the receive button, a level above the player hides both controls, and
        // anything else shows the received marker.
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("EVIP_" + curShowLv.ToString()) == 1 && curLv >= curShowLv)
        {
            uiCur.SetBtnIsGet(false);
        }
        else
        {
            if (curLv < curShowLv)
            {
                uiCur.SetBtnAllHide();
            }
            else
                uiCur.SetBtnIsGet(true);
        }
    }

    public override void Show()
    {
        InitCompent();

        // curLv and maxLv must be set before _showVipInLevel, which compares the page against
        // both.
        curLv = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel;

        maxLv = UnitySingleton<DataManager>.Instance.Vipcongige.VipList.Count;
        _showVipInLevel(curLv);    
       
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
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

   public void UpdateGetState()
   {
       _showVipInLevel(curShowLv);
   }

    void _OnClick(string name)
    {
        switch (name)
        {
            case "Btn_Close":
                Hide();
                break;
            case "BtnRecive":
                MSGC2S_VIP_REWARD msg = new MSGC2S_VIP_REWARD();
                // This asks for the reward of the page on screen, which is not necessarily the
                // player's own level.
                msg.nLevelID = curShowLv;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
                break;
            case "Btn_Left":
                // Both branches end in _showVipInLevel, which raises any page below 1 back to 1,
                // so the left arrow never goes past page 1.
                if (curLv > 0)
                {
                    curShowLv--;
                    if (curShowLv < 1)
                    {
                        curShowLv = 1;
                    }
                    _showVipInLevel(curShowLv);
                }
                else
                {
                    curShowLv--;
                    if (curShowLv < 0)
                    {
                        curShowLv = 0;
                    }
                    _showVipInLevel(curShowLv);
                    
                }
               
                break;
            case "Btn_Right":
                curShowLv++;
                if (curShowLv > maxLv)
                {
                    curShowLv = maxLv;
                }
                _showVipInLevel(curShowLv);
                break;
            case "Btn_Recharge":
                // With charging switched off, the window stays open and only a tip is shown.
                if(GameApp.gameShows.ChargeOff)
                {
                    UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110344));
                    return;
                }
                UnitySingleton<UIManager>.Instance.ShowMoneyPay();
                Hide();
                break;
        }

    }

    void SetPageIcon(int showLv)
    {
        // Pages sit 30 units apart starting at x = -150: page 1 puts the marker at -150 and page 4
        // at -60.
        objnowPage.localPosition = new Vector3(-150 + 30 * (showLv - 1), -237.765f, 0);
    }

    void _showVipInLevel(int showLv)
    {
        if (showLv < 1)
            showLv = 1;

        curShowLv = showLv;

        SetPageIcon(curShowLv);

        if(showLv == 1)
        {
            objRight.SetActive(true);
            objLeft.SetActive(false);
        }
        else if(showLv == maxLv)
        {
            objRight.SetActive(false);
            objLeft.SetActive(true);
        }
        else
        {
            objLeft.SetActive(true);
            objRight.SetActive(true);
        }

       
        // Only the player's own level, or page 1 for a player without VIP, gets the progress bar
        // and button logic of _ShowVip; every other page goes through SetNormalShow with showNew
        // true.
        if (showLv == curLv || (curLv == 0 && showLv == 1))
        {
            _ShowVip();
        }
        else
        {
            VipItem vip = UnitySingleton<DataManager>.Instance.Vipcongige.VipList[showLv - 1];
            uiCur.SetNormalShow(vip,showLv,true);
        }
    }

    void _ShowMore()
    {
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIVIP;
    }
}
