/*
 * Runs the in-battle side panel of the demon map. It shows labels for boss count, countdown, wave
 * and a health percentage, the current buff level with its stat bonuses, and a sliding frame on
 * UIDemonRight that lists three NPCs with revive buttons. Server values arrive through ShowInfo
 * and OnChange, keyed by ids 2000 to 2007, and each call first runs Init, which caches children
 * once and fills default text. Buff upgrades and NPC revives either send their request at once or
 * first raise a confirm tip whose OK comes back through OnCheckMessageTips. A one-second GameApp
 * timer drives the countdown label.
 */
using UnityEngine;
using System.Xml.Serialization;

public class UIDemonLeft : UIWindow
{
	int BuffCurLv = 0;	//玩家魔族浸染技能等级

	UILabel lS = null;
	UILabel lNum = null;
	UILabel lBoss = null;
	UILabel lHp = null;
	UILabel lName = null;
	UILabel lB1 = null;
	UILabel lB2 = null;
	UILabel lB3 = null;
	UILabel lB4 = null;
	UILabel n1, n2, n3;

	/// <summary>
	/// Tween that slides the UIDemonRight frame; Move flips isLeft to choose the direction.
	/// </summary>
	TweenPosition tp;
	GameObject btn_position;
	bool isLeft = true;

    UISlicedSprite uibg1, uibg2, uibg3;
    /// <summary>
    /// Tracks whether each NPC's revive button is in its alive state. ReviveNPC ignores clicks
    /// while the flag is true, and SetNpcHP flips it when health crosses zero.
    /// </summary>
    bool isAlive1 = true, isAlive2 = true, isAlive3 = true;

    /// <summary>
    /// Must be assigned in the scene. Without it, Init logs an error and stops before caching the
    /// right-side children.
    /// </summary>
    public GameObject UIDemonRight;

    bool bInit;
	int time;
	/// <summary>
	/// Handle from GameApp.AddTimer; zero or negative means no countdown timer is running.
	/// </summary>
	int timerIndex;
	/// <summary>
	/// NPC picked by the last ReviveNPC call, read when the revive request is built.
	/// </summary>
	int curNPC;

    /// <summary>
    /// Renderers of the effect_xuechi object. They are found lazily on a 2004 event and dropped
    /// when the right panel hides.
    /// </summary>
    MeshRenderer meshrender1;
    MeshRenderer meshrender2;


    void Init()
    {
        if (bInit)
            return;
        bInit = true;

		lBoss = transform.FindChild("1B").GetComponent<UILabel>();
		lS = transform.FindChild("1S").GetComponent<UILabel>();
		lNum = transform.FindChild("1N").GetComponent<UILabel>();
		lName = transform.FindChild("1Name").GetComponent<UILabel>();
		lB1 = transform.FindChild("lB1").GetComponent<UILabel>();
		lB2 = transform.FindChild("lB2").GetComponent<UILabel>();
		lB3 = transform.FindChild("lB3").GetComponent<UILabel>();
		lB4 = transform.FindChild("lB4").GetComponent<UILabel>();
		lHp = transform.FindChild("1Hp").GetComponent<UILabel>();

        // Default text before any server update: zero counters and full health.
        lS.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100579), 0);
        lBoss.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100577), 0);
        lNum.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100578), 0);
        lHp.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100584), 100);

        if (UIDemonRight == null)
        {
            Helper.LogError("Need Set UIDemonRight!");
            return;
        }
        tp = UIDemonRight.transform.FindChild("Frame").GetComponent<TweenPosition>();
        btn_position = UIDemonRight.transform.FindChild("Btn_Postion").gameObject;

        n1 = UIDemonRight.transform.FindChild("Frame/n1").GetComponent<UILabel>();
        n2 = UIDemonRight.transform.FindChild("Frame/n2").GetComponent<UILabel>();
        n3 = UIDemonRight.transform.FindChild("Frame/n3").GetComponent<UILabel>();

        uibg1 = UIDemonRight.transform.FindChild("Frame/btn1/bg").GetComponent<UISlicedSprite>();
        uibg2 = UIDemonRight.transform.FindChild("Frame/btn2/bg").GetComponent<UISlicedSprite>();
        uibg3 = UIDemonRight.transform.FindChild("Frame/btn3/bg").GetComponent<UISlicedSprite>();

        // Each NPC line starts at 100% and its button in the alive sprite, matching the isAlive
        // flags set just below.
        n1.text = string.Format("{0} : {1}%", 
            UnitySingleton<DataManager>.Instance.GetMonsterDisName(
            UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).NPC1), 100);
        n2.text = string.Format("{0} : {1}%", 
            UnitySingleton<DataManager>.Instance.GetMonsterDisName(
            UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).NPC2), 100);
        n3.text = string.Format("{0} : {1}%", 
            UnitySingleton<DataManager>.Instance.GetMonsterDisName(
            UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).NPC3), 100);

        Helper.SetBtnSprite(uibg1, EBTN_TYPE.BTN_GREEN, true);
        Helper.SetBtnSprite(uibg2, EBTN_TYPE.BTN_GREEN, true);
        Helper.SetBtnSprite(uibg3, EBTN_TYPE.BTN_GREEN, true);
        isAlive1 = true;
        isAlive2 = true;
        isAlive3 = true;

        // Keeps the frame still until Move starts a slide.
        tp.enabled = false;
    }

    public void ShowInfo(bool bShow, int id, int value)
    {
        // With bShow false the panel only hides, and the id and value are ignored.
        if (!bShow)
        {
            Hide();
            return;
        }
        OnChange(id, value);
        // The buff display is read from player data only when the panel first opens; later changes
        // come through id 2003.
        if (!showWindow)
        {
            Show();
            UpdateBuff();
        }
    }

	public void OnChange(int id,int value)
	{
        Init();

		switch(id)
		{
		case 2000://当前波boss数量
			{
				lBoss.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100577), value);
			}
			break;	
		case 2001://倒计时
			{
				time = value;
				// Only one timer is created. Later 2001 updates just reset time, and the running
				// timer keeps counting it down.
				if(timerIndex<=0)
				{
					timerIndex = UnitySingleton<GameApp>.Instance.AddTimer(1,OnOneSecond);
				}
				lS.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100579), time);
			}
			break;	
		case 2002://波数
			{
				lNum.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100578), value);
			}
			break;	
		case 2003://修罗Buff
			{
                UpdateBuff(value);
			}
			break;	
		case 2004://开始扣血
			{
				// The value is in hundredths of a percent: 7500 shows 75 and moves the texture
				// offset to Lerp(1, 0.5, 0.25) = 0.875. Full health sits at offset 1 and empty
				// health at 0.5.
				lHp.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100584), (value / 100));
                if(meshrender1 != null && meshrender2 != null)
                {
                    meshrender1.material.mainTextureOffset = new Vector2(Mathf.Lerp(1f, 0.5f, 1 - value / 10000f), 0);
                    meshrender2.material.mainTextureOffset = new Vector2(Mathf.Lerp(1f, 0.5f, 1 - value / 10000f), meshrender2.material.mainTextureOffset.y);
                }
                else
                {
                    // On the first update the renderers are only looked up; offsets start changing
                    // with the next 2004 value.
                    GameObject xueChi = GameObject.Find("effect_xuechi");
                    if (xueChi != null)
                    {
                        meshrender1 = xueChi.transform.FindChild("pPipe1").GetComponent<MeshRenderer>();
                        meshrender2 = xueChi.transform.FindChild("pCylinder1").GetComponent<MeshRenderer>();
                    }
                }
			}
			break;	
		case 2005:
			{
				// Integer division turns hundredths into whole percent, so any value under 100
				// reads as 0 and marks the NPC as dead.
				value = value / 100;
                n1.text = string.Format("{0} : {1}%",
                    UnitySingleton<DataManager>.Instance.GetMonsterDisName(
                     UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).NPC1), value);
                SetNpcHP(1, value);
			}
			break;	
		case 2006:
			{
				value = value / 100;
                n2.text = string.Format("{0} : {1}%",
                     UnitySingleton<DataManager>.Instance.GetMonsterDisName(
                     UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).NPC2), value);
                SetNpcHP(2, value);
			}
			break;	
		case 2007:
			{
				value = value / 100;
                n3.text = string.Format("{0} : {1}%",
                    UnitySingleton<DataManager>.Instance.GetMonsterDisName(
                    UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).NPC3), value);
                SetNpcHP(3, value);
			}
			break;	
		}
	}

	public override void OnUIEvent (string name, EUIEvent _event)
	{
		switch (_event) {
		case EUIEvent.OnClick:	
				{
					switch (name) {
                        case "BtnUp":
                            {
                                BuffUp();
                            }
                            break;
                        case "btn1":
                            ReviveNPC(1);
                            break;
                        case "btn2":
                            ReviveNPC(2);
                            break;
                        case "btn3":
                            ReviveNPC(3);
                            break;
                        case "Btn_Postion":
                            Move();
                            break;
					}
				}
			break;
		}
	
	}

    void Move()
    {
        // Slides the frame 606 units to the right, or back, over half a second, and turns the
        // arrow button to match.
        if (isLeft)
        {
            isLeft = false;
            tp.from = Vector3.zero;
            tp.to = new Vector3(606, 0, 0);
            tp.duration = 0.5f;
            tp.style = UITweener.Style.Once;
            tp.Reset();
            tp.enabled= true;
            btn_position.transform.localRotation = new Quaternion(0, 0, 180, 0);
        }
        else
        {
            isLeft = true;
            tp.from = new Vector3(606, 0, 0);
            tp.to = Vector3.zero;
            tp.duration = 0.5f;
            tp.style = UITweener.Style.Once;
            tp.Reset();
            tp.enabled = true;
            btn_position.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }
    }

    void BuffUp()
	{
        // At the map's BuffMaxLv a tip is shown instead of sending anything.
        if (BuffCurLv >= UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).BuffMaxLv)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 100583);
        }
        else
        {
            // K_DB is set to 1 when the player ticks the box on this confirm; after that, upgrades
            // send at once.
            if (LocalSetting.GetOnlineSetting("K_DB") != 1)
            {
                // The cost text grows with the square of the next level: from level 2 it shows 10
                // * 3 * 3 = 90.
                string msg = UnitySingleton<DataManager>.Instance.GetString(100582, ((10 * (BuffCurLv + 1) * (BuffCurLv + 1)).ToString()));
                UnitySingleton<UIManager>.Instance.CreatCheckTips(0, msg, this);
            }
            else
            {
                BuffUpMsg();
            }
        }
	}

	void BuffUpMsg()
	{
		UnitySingleton<NetManager>.Instance.SendMsg<MSGC2S_MISC_DOTABUFFBUY>();
	}

	public override void OnCheckMessageTips (int type, bool bCheck, EBtnType btnType)
	{
		// Type 0 is the buff confirm and type 1 the revive confirm, matching the first argument
		// passed to CreatCheckTips.
		switch (btnType) {
		case EBtnType.OK:
			switch (type) {
			case 0:
				BuffUpMsg ();
				if (bCheck) {
					LocalSetting.SetOnlineSetting ("K_DB", 1);
				}
				break;
			case 1:
				ReviveNPCMsg ();
				if (bCheck) {
					LocalSetting.SetOnlineSetting ("K_DN", 1);
				}
				break;
			}
			break;
		case EBtnType.Cancel:
			break;
		}
	}

	public override void Hide()
	{
		base.Hide();
	}

	void OnOneSecond()
	{
        // On reaching zero the label shows 0 and the timer is removed. Resetting timerIndex lets
        // the next 2001 event start a new timer.
        time--;
        if (time > 0)
        {
		    lS.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100579),time);
		}
        else
        {
            lS.text = string.Format(UnitySingleton<DataManager>.Instance.GetString(100579), 0);
			UnitySingleton<GameApp>.Instance.DelTimer(timerIndex);
			timerIndex = -1;
        }
	}

	void SetBuffInfo(int id, int lv)
	{
		BuffData btf = UnitySingleton<DataManager>.Instance.GetBuffData(id);
		BuffLevel bfl = btf.GetLevel(lv);
        // At level 0 the name is taken from level 1's entry and shown with .Lv0.
        if (lv == 0)
        {
            lName.text = UnitySingleton<DataManager>.Instance.GetString(btf.GetLevel(1).NameID) + ".Lv" + lv;
        }
        else
        {
            lName.text = UnitySingleton<DataManager>.Instance.GetString(bfl.NameID) + ".Lv" + lv;
        }
		// Adding 0.5 before truncation rounds to the nearest percent: 0.125 becomes 13%.
		lB1.text = (int)(bfl.GetValue(BuffTYPE.BUFF_PRO_MAXHPPROP)*100 + 0.5f) + "%";
		lB2.text = (int)(bfl.GetValue(BuffTYPE.BUFF_PRO_PHYATKPROP)* 100 + 0.5f) + "%";
		lB3.text = (int)(bfl.GetValue(BuffTYPE.BUFF_PRO_CTVALUEPROP)* 100 + 0.5f) + "%";
		lB4.text = (int)(bfl.GetValue(BuffTYPE.BUFF_PRO_PENPROP)* 100 + 0.5f) + "%";
	}

	public void UpdateBuff()
	{
		// Reads the level from the main player's data; the overload below takes it from a 2003
		// update instead.
		BuffCurLv = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("dota_buff_level");
		SetBuffInfo(UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).BuffID, BuffCurLv);
	}

    public void UpdateBuff(int lv)
    {
        BuffCurLv = lv;
        SetBuffInfo(UnitySingleton<DataManager>.Instance.GetDemonShow((int)UnitySingleton<SceneManager>.Instance.CurMapID).BuffID, BuffCurLv);
    }

	public void ReviveNPC(int index)
	{
        // Clicks on an NPC that is still alive do nothing.
        if (index == 1)
        {
            if (isAlive1)
            { 
                return;
            }
        }
        else if (index == 2)
        {
            if (isAlive2)
            {
                return;
            }
        }
        else if (index == 3)
        {
            if (isAlive3)
            {
                return;
            }
        }

        curNPC = index;
		if(LocalSetting.GetOnlineSetting("K_DN")!=1)
		{
			// The revive cost text rises by 10 per buff level: level 2 shows 30.
			string msg = UnitySingleton<DataManager>.Instance.GetString(100586, (10+10*BuffCurLv).ToString());
			UnitySingleton<UIManager>.Instance.CreatCheckTips(1, msg, this);
		}
		else
		{
			ReviveNPCMsg();
		}
	}

    void SetNpcHP(int index, int value)
    {
        switch (index)
        { 
            case 1:
                // Buttons change sprite only when health crosses zero, so repeated updates in the
                // same state leave them alone.
                if (isAlive1 && value <= 0)
                {
                    Helper.SetBtnSprite(uibg1, EBTN_TYPE.BTN_GREEN);
                    isAlive1 = false;
                }
                else if(!isAlive1 && value > 0)
                {
                    Helper.SetBtnSprite(uibg1, EBTN_TYPE.BTN_GREEN, true);
                    isAlive1 = true;
                }
                break;
            case 2:
                if (isAlive2 && value <= 0)
                {
                    Helper.SetBtnSprite(uibg2, EBTN_TYPE.BTN_GREEN);
                    isAlive2 = false;
                }
                else if (!isAlive2 && value > 0)
                {
                    Helper.SetBtnSprite(uibg2, EBTN_TYPE.BTN_GREEN, true);
                    isAlive2 = true;
                }
                break;
            case 3:
                if (isAlive3 && value <= 0)
                {
                    Helper.SetBtnSprite(uibg3, EBTN_TYPE.BTN_GREEN);
                    isAlive3 = false;
                }
                else if (!isAlive3 && value > 0)
                {
                    Helper.SetBtnSprite(uibg3, EBTN_TYPE.BTN_GREEN, true);
                    isAlive3 = true;
                }
                break;
        }
    }

    public void ShowDemonTopRight(bool bShow)
    {
        if (!bShow)
        {
            // Dropping the cached renderer makes the next 2004 update look up effect_xuechi again.
            meshrender1 = null;
        }
        UIDemonRight.SetActive(bShow);
    }

    void ReviveNPCMsg()
    {
        MSGC2S_MISC_RELIVEDOTANPC msg = new MSGC2S_MISC_RELIVEDOTANPC();
        // Maps NPC 1 to 3 onto ids 2005 to 2007, the same ids OnChange uses for their health.
        msg.nCountDownID = curNPC + 2004;
        UnitySingleton<NetManager>.Instance.SendMsg(msg);
    }
}
