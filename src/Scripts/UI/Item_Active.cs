/*
 * Fills one row of the vitality task list and handles clicks on it. CheckQuest looks up the row's
 * script index in the main player's playerActives and turns it into a state: -1 when there is no
 * entry, 0 when the value is zero, 1 for any other value. It passes that state to SetData, which
 * binds the child widgets once through IntiCompent and then paints progress, reward points, the
 * first reward item and the button from the SetList config. _OnClick reads nReward and
 * curScriptIdx, and only CheckQuest sets them, so rows must be filled through CheckQuest for the
 * button to act on the state it shows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Item_Active : UIWindow {
    private bool bInit; 
    private UILabel goodsNumLabel;
    private UILabel livenessLabel;
    private UILabel labName;
    private UISlicedSprite sprIcon;
    private UISlicedSprite level;
    private UISlicedSprite btnBg;
    private UILabel btnLab;
    private UILabel labCur;
    private UICheckbox uiCheckbox;
	
	private GameObject objLabGet;

    private GameObject btnGet;

    /// <summary>
    /// Bound to the children start1 to start4. SetData hides all four and only ShowStar turns them
    /// back on, so 0 to 3 are the only valid indices.
    /// </summary>
    private GameObject[] star =new GameObject[4];
    
    private GoodsData goods;
    
    /// <summary>
    /// Integer value of the row's EVTLLST activeIdx. It is the key into playerActives and is sent
    /// as nScriptIdx when a reward is claimed.
    /// </summary>
    int curScriptIdx = 0;

    /// <summary>
    /// Stays -1 until CheckQuest finds the row's key in playerActives, then holds the stored value;
    /// CheckQuest leaves it unchanged when the key is missing. With -1 the button navigates, and
    /// with any other value it sends a claim.
    /// </summary>
    private int nReward = -1;

    /// <summary>
    /// Copy of LinkType: 1 makes clicks open uiType, and any other value makes clicks search for
    /// the NPC named by npcType.
    /// </summary>
    private int openType;

    private INTERFACE_TYPE uiType;

    private string npcType;

    private static Dictionary<string, int> pv;
    /// <summary>
    /// Looks up children by fixed path names, so the names must match the prefab. A missing child
    /// gives null, and the chained GetComponent or gameObject access then throws.
    /// </summary>
    void IntiCompent()
    {
        if (bInit)
            return;

        bInit = true;
        goodsNumLabel = transform.FindChild("GoodsNumLabel").GetComponent<UILabel>();
        livenessLabel = transform.FindChild("activeLab").GetComponent<UILabel>();
        labName = transform.FindChild("NameLabel").GetComponent<UILabel>();
        btnLab = transform.FindChild("btn_Get/Label").GetComponent<UILabel>();
        btnBg = transform.FindChild("btn_Get/Background").GetComponent<UISlicedSprite>();
        sprIcon = transform.FindChild("IconSpr").GetComponent<UISlicedSprite>();
        level = transform.FindChild("Level").GetComponent<UISlicedSprite>();
        labCur = transform.FindChild("CompletLabel").GetComponent<UILabel>();
        btnGet = transform.FindChild("btn_Get").gameObject;
		objLabGet = transform.FindChild("isGet").gameObject;
        for (int i = 0; i < 4; i++)
            star[i] = transform.FindChild("start" + (i+1).ToString()).gameObject;
    }

    /// <summary>
    /// Example: if playerActives maps the row's index to 0, the row shows the claim button (state
    /// 0). If it maps to 2, the button is hidden and objLabGet is shown (state 1). With no entry,
    /// the go-to button is shown (state -1).
    /// </summary>
    public void CheckQuest(int type, int index)
    {
        SetList sl = UnitySingleton<DataManager>.Instance.GetSetList(type, index);

        // activeIdx parses the ScriptIdx string into EVTLLST on every read, so an unparsable
        // ScriptIdx throws here.
        curScriptIdx = (int)sl.activeIdx;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives.ContainsKey(curScriptIdx))
        {
            nReward = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().playerActives[curScriptIdx];
            if (nReward == 0)
            {
                SetData(type,index,0);
            }
            else
            {
                SetData(type, index, 1);
            }
        }
        else
        {
            SetData(type, index, -1);
        }
    }
    
    /// <summary>
    /// 设置能量活动数据
    /// </summary>
    public void SetData(int type,int index,int reward)
    {
        // Widgets must be bound before anything touches them. UpdateBtn does not bind them, so
        // SetData has to run before UpdateBtn.
        IntiCompent();
        SetList sl = UnitySingleton<DataManager>.Instance.GetSetList(type, index);
        // If the config row is missing, the method returns early and the widgets keep whatever the
        // previous call set.
        if(sl == null)
            return;

        for (int i = 0; i < 4; i++)
        {
            star[i].SetActive(false);
        }  
        openType = sl.LinkType;
        // With LinkType 1, LinkTarget must be an INTERFACE_TYPE member name or a number, because
        // Enum.Parse throws on anything else. Other link types keep the raw string for the NPC
        // lookup.
        if (openType == 1)
        {
            uiType = (INTERFACE_TYPE)Enum.Parse(typeof(INTERFACE_TYPE), sl.LinkTarget);
        }
        else
        {
            npcType = sl.LinkTarget;
        }

        livenessLabel.text = "+" + sl.RewardValue.ToString();
        labName.text =  UnitySingleton<DataManager>.Instance.GetString(sl.StringID);
        // Progress comes from the player's integer data keyed by ScriptName and is capped at the
        // goal, so 75 against a goal of 60 is shown as 60.
        int now = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData(sl.ScriptName);
        int goal = sl.ScriptParams;
        if (now > goal)
            now = goal;

        // Goals of 60 or more are shown in units of 60 using integer division: now 90 with goal
        // 120 gives "1 / 2", and now 59 with goal 60 gives "0 / 1".
        if (goal >= 60)
            labCur.text = (now / 60).ToString() + " / " + (goal / 60).ToString();
        else
            labCur.text = now.ToString() + " / " + goal.ToString();

        // Because now is capped at ScriptParams above, this is true exactly when progress equals
        // the goal. The objLabGet visibility set here is always overwritten by the reward branch
        // below.
        if (now >= sl.ScriptParams)
        {
            labName.color = Color.green;
            livenessLabel.color = Color.green;
            labCur.color = Color.green;
            objLabGet.SetActive(true);
        }
        else
        {
            labName.color = Color.white;
            livenessLabel.color = Color.white;
            labCur.color = Color.white;
            objLabGet.SetActive(false);
        }
        // State -1 shows the button with text 115294 and sprite Btn_02. State 0 shows it with text
        // 115067 and sprite Btn_02_1. Any other value hides the button and shows objLabGet.
        if (reward == -1)
        {
            btnGet.SetActive(true);
            btnLab.text = UnitySingleton<DataManager>.Instance.GetString(115294);
            btnBg.spriteName = "Btn_02";
            objLabGet.SetActive(false);
        }
        else if(reward == 0)
        {
            btnGet.SetActive(true);
            btnLab.text = UnitySingleton<DataManager>.Instance.GetString(115067);
            btnBg.spriteName = "Btn_02_1";
            objLabGet.SetActive(false);

            // Renames the row by joining the state digit, type * 100 and index: type 2 with index
            // 5 gives "0Item_Active2005". State -1 leaves the name as it was.
            gameObject.name = "0Item_Active" + (type * 100).ToString() + index.ToString();
        }
        else
        {
            btnGet.SetActive(false);
            objLabGet.SetActive(true);

            gameObject.name = "1Item_Active" + (type * 100).ToString() + index.ToString();
        }

        // Only the first Reward element is shown, and a row with no Reward throws here. A count of
        // 1 or less hides the number.
        if (sl.reward[0].Count > 1)
        {
            goodsNumLabel.gameObject.SetActive(true);
            goodsNumLabel.text = sl.reward[0].Count.ToString();
        }
        else
        {
            goodsNumLabel.gameObject.SetActive(false);
        }
        sprIcon.gameObject.SetActive(true);
        // The goods for reward[0].Name are fetched twice; the second result is kept in goods for
        // the icon tip on click. A quality above 1 adds a quality frame.
        sprIcon.spriteName = UnitySingleton<GoodsManager>.Instance.GetGoods(sl.reward[0].Name).IconName;
        goods = UnitySingleton<GoodsManager>.Instance.GetGoods(sl.reward[0].Name);
        if (goods.Quality > 1)
        {
            level.gameObject.SetActive(true);
            level.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
        }
        else
        {
            level.gameObject.SetActive(false);
        }

    }
    
    /// <summary>
    /// Repaints only the button. Type 0 gives the same claimable look as SetData's state 0, and any
    /// other value hides the button and shows objLabGet. nReward and the object name stay
    /// unchanged, so _OnClick still acts on the earlier state.
    /// </summary>
    public void UpdateBtn(int type)
    {
        if (type == 0)
        {
            btnGet.SetActive(true);
            btnLab.text = UnitySingleton<DataManager>.Instance.GetString(115067);
            btnBg.spriteName = "Btn_02_1";
            objLabGet.SetActive(false);
        }
        else
        {
            btnGet.SetActive(false);
            objLabGet.SetActive(true);
        }
    }
	
    /// <summary>
    /// Only clicks are handled. The event name is the clicked child's name and is passed on to
    /// _OnClick.
    /// </summary>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                {
                    _OnClick(name);
                }
                break;
        }
    }
	/// <summary>
	/// IconSpr shows the tip for the goods set by the last SetData. btn_Get navigates when nReward
	/// is -1 and otherwise sends MSGC2S_REWARDVITALITY.
	/// </summary>
	public void _OnClick(string name)
	{
		switch(name)
		{
		case "IconSpr":
			UnitySingleton<UIManager>.Instance.ShowGoodsTips(goods, ShowType.SHOW_OTHER);
			break;
		case "btn_Get":
            if (nReward == -1)
            {
                // The interface route hides the exercise UI only when GetOpenUI returns true. The
                // NPC route starts the search and hides it only when IsTimeFindNPC allows it.
                if (openType == 1)
                {
                    UnitySingleton<UIManager>.Instance.OpenUI(uiType);
                    if(UnitySingleton<UIManager>.Instance.GetOpenUI())
                        UnitySingleton<UIManager>.Instance.HideUIExercise();
                }
                else
                {
                   if(UnitySingleton<UIManager>.Instance.IsTimeFindNPC(npcType))
                   {
                       UnitySingleton<PlayerManager>.Instance.GetMainPlayer().FindRole(npcType);
                       UnitySingleton<UIManager>.Instance.HideUIExercise();
                   }
                }

            }
            else
            {
                MSGC2S_REWARDVITALITY myRC = new MSGC2S_REWARDVITALITY();
                myRC.nScriptIdx = curScriptIdx;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(myRC));
            }
			break;
		}
	}
	
    /// <summary>
    /// Lays out the first num stars around star[0]. An even count puts star[0] at x -195 and an odd
    /// count at -180; after that, odd indices go right and even indices go left by multiples of
    /// star[0]'s x scale. Example with scale 20 and num 4: star0 at -195, star1 at -175, star2 at
    /// -215, star3 at -155. A num above 4 runs past the array.
    /// </summary>
    private void ShowStar(int num)
    {
        Vector3 pos = star[0].transform.localPosition;
        if (num % 2 == 0)
        {
            star[0].transform.localPosition = new Vector3(-195f, pos.y, pos.z);
        }
        else
        {
            star[0].transform.localPosition = new Vector3(-180, pos.y, pos.z);
        }

        for (int i = 0; i < num; i++)
        {
            star[i].SetActive(true);
            if (i > 0)
            {
                float addX = 0f;
                // i / 2 is integer division, so i = 2 steps one scale to the left and i = 3 steps
                // two to the right.
                if (i % 2 == 0)
                    addX = -(i / 2) * star[0].transform.localScale.x;
                else
                    addX = (i / 2 + 1) * star[0].transform.localScale.x;

                star[i].transform.localPosition = new Vector3(star[0].transform.localPosition.x + addX, pos.y, pos.z);
            }
        }
    }
}
