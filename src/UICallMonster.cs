/*
 * A slide-out panel with three buttons for summoning family bosses. Each button shows whether its
 * boss has already been killed and whether a summon is possible right now. InitData and ChangeNum
 * set the killed marks from the player's ghbs1 to ghbs3 values. FixedUpdate keeps the button
 * sprites in line with MonsterManager's monster count through the BHaveboss setter. A click opens
 * a confirm box whose index OnMessageBox turns into a boss type for the summon message. After a
 * confirmed summon, bclick blocks more clicks and pauses the polling for three seconds.
 * Btn_Postion tweens the frame in and out.
 */
using UnityEngine;
using System.Collections;

public class UICallMonster : UIWindow
{
    private bool bInit;
    private bool isShow = true;
    private GameObject killLable1;
    private GameObject killLable2;
    private GameObject killLable3;
    private UILabel name1;
    private UILabel name2;
    private UILabel name3;
    private UISlicedSprite Btnbg1;
    private UISlicedSprite Btnbg2;
    private UISlicedSprite Btnbg3;

    /// <summary>
    /// True during the three seconds after a confirmed summon. Clicks and FixedUpdate polling are
    /// ignored while it is set.
    /// </summary>
    private bool bclick;
    /// <summary>
    /// Holds the last value given to BHaveboss, so the setter only redraws the sprites when the
    /// value changes.
    /// </summary>
    private bool bhaveboss;

    private TweenPosition Frametp;
    private GameObject Btn_Postion;
    /// <summary>
    /// Looks up the labels, the button backgrounds and the tween frame once. bInit is set last, and
    /// ChangeNum and FixedUpdate wait for it.
    /// </summary>
    void InitCompent()
    {
        if (bInit) return;

        killLable1 = transform.FindChild("Frame/killLable1").gameObject;
        killLable2 = transform.FindChild("Frame/killLable2").gameObject;
        killLable3 = transform.FindChild("Frame/killLable3").gameObject;
        name1 = transform.FindChild("Frame/name1").GetComponent<UILabel>();
        name2 = transform.FindChild("Frame/name2").GetComponent<UILabel>();
        name3 = transform.FindChild("Frame/name3").GetComponent<UILabel>();
        Btnbg1 = transform.FindChild("Frame/Btn_Monster1/bg").GetComponent<UISlicedSprite>();
        Btnbg2 = transform.FindChild("Frame/Btn_Monster2/bg").GetComponent<UISlicedSprite>();
        Btnbg3 = transform.FindChild("Frame/Btn_Monster3/bg").GetComponent<UISlicedSprite>();
        Frametp = transform.FindChild("Frame").GetComponent<TweenPosition>();
        Btn_Postion = transform.FindChild("Btn_Postion").gameObject;

        bInit = true;
    }
    /// <summary>
    /// Starts with every boss unmarked, then marks killed each one whose ghbs value is above zero.
    /// </summary>
    void InitData()
    {
        killLable1.SetActive(false);
        killLable2.SetActive(false);
        killLable3.SetActive(false);
        name1.color = new Color(0.12f, 1, 0);
        name2.color = new Color(0, 0.44f, 0.83f);
        name3.color = new Color(0.64f, 0.21f, 0.93f);

        // Puts the frame in its open position with the toggle button unrotated, matching isShow =
        // true.
        Frametp.transform.localPosition = new Vector3(0, 0, 0);
        Btn_Postion.transform.localRotation = new Quaternion(0, 0, 0, 0);
        if (PlayerManager.Instance.GetMainPlayer().GetIntData("ghbs1") > 0)
        {
            killLable1.SetActive(true);
            name1.color = Color.gray;
        }

        if (PlayerManager.Instance.GetMainPlayer().GetIntData("ghbs2") > 0)
        {
            killLable2.SetActive(true);
            name2.color = Color.gray;
        }

        if (PlayerManager.Instance.GetMainPlayer().GetIntData("ghbs3") > 0)
        {
            killLable3.SetActive(true);
            name3.color = Color.gray;
        }
        isShow = true;

        // The field is first set to the opposite of the wanted value, so the setter always sees a
        // change and redraws the sprites. With no monsters, bhaveboss becomes true and BHaveboss
        // is set to false.
        if(MonsterManager.Instance.GetMonsterNum() == 0)
        {
            bhaveboss = true;
            BHaveboss = false;
        }
        else
        {
            bhaveboss = false;
            BHaveboss = true;
        }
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
    }
    public void ShowUI(bool bShow)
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

    /// <summary>
    /// Only types 1 to 3 and counts above zero have an effect. A count of zero never clears a mark
    /// that is already shown.
    /// </summary>
    public void ChangeNum(int curNum,int type)
    {
        if(bInit)
        {
            switch (type)
            {
                case 1:
                    if(curNum > 0)
                    {
                        killLable1.SetActive(true);
                        name1.color = Color.gray;
                    }
                    break;
                case 2:
					if (curNum > 0)
					{
						killLable2.SetActive(true);
                        name2.color = Color.gray;
					}
                    break;
                case 3:
					if (curNum > 0)
					{
						killLable3.SetActive(true);
                        name3.color = Color.gray;
					}
                    break;
            }
        }
    }

    /// <summary>
    /// value is true when monsters exist. Sprites are only redrawn when value differs from
    /// bhaveboss, and the field is always updated afterwards.
    /// </summary>
    private bool BHaveboss
    {
        set
        {
            if(bhaveboss != value)
            {
                if(value)
                {
                    Helper.SetBtnSprite(Btnbg1, EBTN_TYPE.BTN_GREEN, true);
                    Helper.SetBtnSprite(Btnbg2, EBTN_TYPE.BTN_GREEN, true);
                    Helper.SetBtnSprite(Btnbg3, EBTN_TYPE.BTN_GREEN, true);
                }
                else
                {
                    Helper.SetBtnSprite(Btnbg1, EBTN_TYPE.BTN_GREEN);
                    Helper.SetBtnSprite(Btnbg2, EBTN_TYPE.BTN_GREEN);
                    Helper.SetBtnSprite(Btnbg3, EBTN_TYPE.BTN_GREEN);
                }
            }
            bhaveboss = value;
        }
    }
	/// <summary>
	/// Polls the monster count each physics step once the panel is set up. It pauses while bclick
	/// is set, so the state forced after a summon is not overwritten.
	/// </summary>
	private void FixedUpdate()
	{
		if (!bInit || bclick) return;

		BHaveboss = !(MonsterManager.Instance.GetMonsterNum() == 0);
	}

    /// <summary>
    /// Clears bclick three seconds after a confirmed summon, which lets clicks and polling start
    /// again.
    /// </summary>
    IEnumerator ClickState()
    {
        yield return new WaitForSeconds(3);
        bclick = false;
    }


    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            case EUIEvent.OnClick:
                {
                    switch (name)
                    {
                        case "Btn_Monster1":
                            // Clicks do nothing while any monster exists or during the lockout
                            // after a summon.
                            if (MonsterManager.Instance.GetMonsterNum() != 0 || bclick)
                            {
                                return;
                            }
                            // Index 1 is used when ghbs1 is zero and index 4 otherwise.
                            // OnMessageBox sends boss type 1 for both.
                            if (PlayerManager.Instance.GetMainPlayer().GetIntData("ghbs1") == 0)
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 1, UnitySingleton<DataManager>.Instance.GetString(130159, "20000"), this);                       
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 4, UnitySingleton<DataManager>.Instance.GetString(130156, "20000"), this);
                            }
                            break;
                        case "Btn_Monster2":
                            if (MonsterManager.Instance.GetMonsterNum() != 0 || bclick)
                            {
                                return;
                            }
                            // Index 2 for ghbs2 zero, otherwise index 5. Both become boss type 2.
                            if (PlayerManager.Instance.GetMainPlayer().GetIntData("ghbs2") == 0)
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 2, UnitySingleton<DataManager>.Instance.GetString(130160, "100"), this);
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 5, UnitySingleton<DataManager>.Instance.GetString(130157, "100"), this);
                            }
                            break;
                        case "Btn_Monster3":
                            if (MonsterManager.Instance.GetMonsterNum() != 0 || bclick)
                            {
                                return;
                            }
                            // Index 3 for ghbs3 zero, otherwise index 6. Both become boss type 3.
                            if (PlayerManager.Instance.GetMainPlayer().GetIntData("ghbs3") == 0)
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 3, UnitySingleton<DataManager>.Instance.GetString(130161, "200"), this);
                            }
                            else
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(false, 6, UnitySingleton<DataManager>.Instance.GetString(130158, "200"), this);
                            }
                            break;
                        case "Btn_Postion":
                            BShowUI();
                            break;
                    }
                    break;
                }
        }
    }



    /// <summary>
    /// Starts from the current frame position, so a second press during a slide reverses it.
    /// Collapsed is x = 500 and open is the origin.
    /// </summary>
    void BShowUI()
    {       
        Frametp.from = Frametp.transform.localPosition;     
        if (isShow)
        {
            Frametp.to = new Vector3(500, 0, 0);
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
            Btn_Postion.transform.localRotation = new Quaternion(0, 0, 180, 0);         
        }
        else
        {
            Btn_Postion.transform.localRotation = new Quaternion(0, 0, 0, 0);        
        }
    }



    /// <summary>
    /// Only OK acts. Indices 1 to 6 come from the button clicks, and index modulo 3 gives the boss
    /// type: 5 gives type 2, and 3 or 6 gives type 3.
    /// </summary>
    public override void OnMessageBox(int index, EBtnType btnType)
    {
        switch (btnType)
        {
            case EBtnType.OK:
                {
                    if (index == 1 || index == 4)
                    {
                        MSGC2S_MISC_CALLUPFAMILYBOSS send = new MSGC2S_MISC_CALLUPFAMILYBOSS();
                        send.nBossType = (uint)1;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                    }
                    else if (index == 2 || index == 5)
                    {
                        MSGC2S_MISC_CALLUPFAMILYBOSS send = new MSGC2S_MISC_CALLUPFAMILYBOSS();
                        send.nBossType = (uint)2;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                    }
                    else if (index == 3 || index == 6)
                    {
                        MSGC2S_MISC_CALLUPFAMILYBOSS send = new MSGC2S_MISC_CALLUPFAMILYBOSS();
                        send.nBossType = (uint)3;
                        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(send));
                    }
                    // If no monster has appeared yet, the buttons are forced to the
                    // monsters-present state and bclick is set, so the buttons look and act busy
                    // until the three-second coroutine ends.
                    if(MonsterManager.Instance.GetMonsterNum() == 0)
                    {
                        bhaveboss = false;
                        BHaveboss = true;
                        bclick = true;
                        StartCoroutine(ClickState());
                    }
                }
                break;
            default:
                break;
        }
    }

}
