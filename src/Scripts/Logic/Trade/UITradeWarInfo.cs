/*
 * A slide-out panel that shows which family holds the occupation, how long they have held it, and
 * how long the war has left. The two times are counted locally once per second through
 * InvokeRepeating, one counting up (ChangeAddTime) and one counting down (ChangeShowTime). Server
 * data resets them through GetNewTradeOccupy and TradeWarLifeTime. Hide cancels both timers.
 * Btn_Postion tweens the frame between its open and collapsed positions, and isShow records which
 * one it is heading to.
 */
using UnityEngine;

public class UITradeWarInfo : UIWindow
{
    private bool bInit;
    private bool isShow = true;
    private UILabel lab_addtime;
    private UILabel lable_name;
    private UILabel lable_time;
    private string curName = string.Empty;

    private TweenPosition Frametp;
    private GameObject Btn_Postion;

    private long lifetime = 0;
    private uint addtime = 0;
    /// <summary>
    /// bInit is set only after every lookup succeeds. The public update methods also call this, so
    /// data can arrive before Show.
    /// </summary>
    void InitCompent()
    {
        if (bInit) return;

        Frametp = transform.FindChild("Frame").GetComponent<TweenPosition>();
        Btn_Postion = Frametp.transform.transform.FindChild("Btn_Postion").gameObject;
        lab_addtime = Frametp.transform.transform.FindChild("Label1").GetComponent<UILabel>();
        lable_name = Frametp.transform.transform.FindChild("Label6").GetComponent<UILabel>();
        lable_time = Frametp.transform.transform.FindChild("Label7").GetComponent<UILabel>();
        bInit = true;

        
    }

    /// <summary>
    /// Returns the panel to its open state and clears the labels each time it is shown. curName is
    /// kept, so a family name from before still counts as set in SetAddTime.
    /// </summary>
    void InitData()
    {
        Frametp.transform.localPosition = Vector3.zero;
        Btn_Postion.transform.localRotation = new Quaternion(0, 0, 180, 0);
        isShow = true;
        Frametp.enabled = false;
        lable_name.text = lable_time.text = string.Empty;
        SetAddTime(0);
    }
    public override void Show()
    {
        InitCompent();
        InitData();
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        if (IsInvoking("ChangeShowTime"))
        {
            CancelInvoke("ChangeShowTime");
        }
        if (IsInvoking("ChangeAddTime"))
        {
            CancelInvoke("ChangeAddTime");
        }
    }

    /// <summary>
    /// 设置占领时间增加
    /// </summary>
    public void SetAddTime(uint time)
    {
        // Values above one hour are treated as zero. For example 3601 becomes 0, and because
        // ChangeAddTime feeds its count back through here, the displayed count goes back to 0
        // after 3600.
        if (time > 3600)
        {
            time = 0;
        }
        // With no occupying family name recorded, the held time always shows zero.
        if (string.IsNullOrEmpty(curName))
        {
            time = 0;
        }
        addtime = time;
        lab_addtime.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(108116), Helper.GetTimeShow((int)addtime));
    }

    public void GetMonsterNum(uint count)
    {
        InitCompent();

    }
    /// <summary>
    /// 商会战剩余时间
    /// </summary>
    public void TradeWarLifeTime(long time)
    {
        // Each call replaces the remaining time, so a countdown that is already running carries on
        // from the new value instead of starting a second timer.
        InitCompent();
        lable_time.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)time, 2);
        lifetime = time;
        // A remaining time of zero stops both the countdown and the held-time counter.
        if (time == 0)
        {
            if (IsInvoking("ChangeShowTime"))
            {
                CancelInvoke("ChangeShowTime");
            }
            if (IsInvoking("ChangeAddTime"))
            {
                CancelInvoke("ChangeAddTime");
            }
        }
		else if (!IsInvoking("ChangeShowTime"))
		{
			InvokeRepeating("ChangeShowTime", 1, 1);
		}
    }

    /// <summary>
    /// Runs each second. When the count reaches zero or below it shows 0 and stops its own repeat,
    /// so it never shows a negative time.
    /// </summary>
    private void ChangeShowTime()
    {
        lifetime--;
        if (lifetime > 0)
        {
            lable_time.text = MySingleton<Helper>.Instance.SetLastTimeShow((int)lifetime, 2);
        }
        else
        {
			lable_time.text = MySingleton<Helper>.Instance.SetLastTimeShow(0, 2);
            CancelInvoke("ChangeShowTime");
        }
    }
    /// <summary>
    /// Runs each second while a family holds the occupation. The new value is checked by the same
    /// limits as SetAddTime.
    /// </summary>
    private void ChangeAddTime()
    {
        addtime++;
        SetAddTime(addtime);
    }

    /// <summary>
    /// 家族信息
    /// </summary>
    public void GetNewTradeOccupy(MSGS2C_FVF_FAMILYOCCUPY data)
    {
        // curName is set before SetAddTime so the server's count is not forced to zero by the
        // empty-name rule.
        InitCompent();
        lable_name.text = data.familyName;
        curName = data.familyName;
        SetAddTime(data.countTime);
        // Only one repeat is started, however many occupation updates arrive.
        if (!IsInvoking("ChangeAddTime"))
        {
            InvokeRepeating("ChangeAddTime", 1, 1);
        }
    }

    /// <summary>
    /// 发送消息（查询剩余时间）
    /// </summary>
    public void SendMsg(bool bsend)
    {
        // Nothing is sent when bsend is false. When it is true, an empty query is serialized and
        // sent on the game connection.
        if (bsend)
        {
            MSGC2S_FVF_LEFTTIME send = new MSGC2S_FVF_LEFTTIME();
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
        }
    }

    public void ShowLeftUI(bool bShow)
    {
        if(bShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            case EUIEvent.OnClick:
                {
                    switch (name)
                    {
                        case "Btn_Postion":
                            BShowUI();                  
                            break;
                    }
                    break;
                }
        }
    }


    /// <summary>
    /// The tween starts from the frame's current position, so pressing again during a slide
    /// reverses it from where it is. Collapsed is x = -340 and open is the origin. Reset and then
    /// enabled replays the tween.
    /// </summary>
    void BShowUI()
    {
        Frametp.from = Frametp.transform.localPosition;
        if (isShow)
        {
            Frametp.to = new Vector3(-340,0,0);
            isShow = false;
        }
        else
        {
            Frametp.to = new Vector3(0, 0, 0);
            isShow = true;
        }
        Frametp.Reset();
        Frametp.enabled = true;
    }

    /// <summary>
    /// Sets the toggle button's rotation to match the state BShowUI last chose.
    /// </summary>
    private void ShowEnd()
    {
        if (!isShow)
        {
            Btn_Postion.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }
        else
        {
            Btn_Postion.transform.localRotation = new Quaternion(0, 0, 180, 0);
        }
    }
}
