/*
 * Shows a player's portrait panel: level, name, head icon and HP and MP bars, plus VIP, gold, gem,
 * a leader icon and eight buff slots for the main player. InitMain or InitOther sets the mode
 * through IsMain before binding children, then fills the labels from the Player; later calls
 * update single parts. For the main panel, Update refreshes the buff fill amounts every fifth
 * frame, while UpdateBuffCount decides which slots are visible and sets their icons. SetExpBar
 * writes to UIManager's experience bar, not to this panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UIPlayerInfo : MonoBehaviour
{
    UILabel Level_label;
    UILabel Name_Label;
    UISlicedSprite Occupation_Icon;
    UISlider Hp_slider;
    UISlider Mp_slider;

    Player curPlayer;
    GameObject objLeaderIcon;
    bool bInit = false;

    bool IsMain = false;
    UISlicedSprite sprVip;
    UISlicedSprite sprVipLv;
    TweenColor headtween;
    UILabel GoldLable;
    UILabel GemLable;

    /// <summary>
    /// InitMain fills these eight slots from BuffList/Buff0 to Buff7. Both buff methods index them,
    /// so InitMain must run first.
    /// </summary>
    List<UIFill> uiBuffList = new List<UIFill>();
    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            Level_label = transform.FindChild("Label_Lv").GetComponent<UILabel>();
            Name_Label = transform.FindChild("Label_Name").GetComponent<UILabel>();

            Hp_slider = transform.FindChild("Slider_Hp").GetComponent<UISlider>();
            Mp_slider = transform.FindChild("Slider_Mp").GetComponent<UISlider>();
            Occupation_Icon = transform.FindChild("Icon_Prof").GetComponent<UISlicedSprite>();
            headtween = Occupation_Icon.gameObject.GetComponent<TweenColor>();
            // IsMain must be set before the first call. The main-only children are looked up only
            // at that point, and bInit blocks any later lookup.
            if (IsMain)
            {
                objLeaderIcon = transform.FindChild("TeamIcon").gameObject;
                sprVip = transform.FindChild("sprVip").GetComponent<UISlicedSprite>();
                sprVipLv = transform.FindChild("sprVipLv").GetComponent<UISlicedSprite>();

                GoldLable = transform.FindChild("Label_gold").GetComponent<UILabel>();
                GemLable = transform.FindChild("Label_gem").GetComponent<UILabel>();
            }

        }
        if (IsMain)
        {
            // The main player's portrait tween is switched off here, though ShowPKState can switch
            // it on again.
            headtween.enabled = false;
        }
        UpdateTeamState();
    }

    public void ShowPKState(bool bshow)
    {
        if (headtween != null)
        {
            headtween.enabled = bshow;
            if (!bshow)
            {
                Occupation_Icon.color = Color.white;
            }
        }
    }
    public void UpdateTeamState()
    {
        // This icon is bound only for the main panel, so other players' panels return at once.
        if (objLeaderIcon == null)
        {
            return;
        }
        if (UnitySingleton<DataManager>.Instance.teamLeaderID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            objLeaderIcon.SetActive(true);
        }
        else
        {
            objLeaderIcon.SetActive(false);
        }
    }
    public void SetExpBar()
    {
        ulong exp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetNextLvNeedExp();
        // When zero experience is needed, the bar is shown empty and the division by zero is
        // avoided.
        if (exp == 0)
        {
            UnitySingleton<UIManager>.Instance.SetExpBar(0.0f);
            return;
        }
        // For example, 50 of 200 gives 0.25. Results above 1 are clamped to 1, and results below
        // 0.01 drop to an empty bar.
        float curexppercet = 1.0f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetCurExp() / exp;
        if (curexppercet > 1.0f)
        {
            curexppercet = 1.0f;
        }
        if (curexppercet < 0.01f)
        {
            curexppercet = 0.0f;
        }
        UnitySingleton<UIManager>.Instance.SetExpBar(curexppercet);
    }
    public void InitMain()
    {
        IsMain = true;
        InitCompent();
        for (int i = 0; i < 8; i++)
        {
            uiBuffList.Add(transform.Find("BuffList/Buff" + i).GetComponent<UIFill>());
        }
        UpdateBuffCount();
        curPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        if (curPlayer == null)
        {
            return;
        }
        // reHpMax and reMpMax are applied in the fight-show scene before the bars read their
        // values.
        if (UnitySingleton<SceneManager>.Instance.InFightShow)
        {
            curPlayer.reHpMax();
            curPlayer.reMpMax();
        }
        Level_label.text = curPlayer.byLevel.ToString();
        Name_Label.text = curPlayer.DisName;

        UpdateGoldAndGem();

        UpdataVipIcon();
        Occupation_Icon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(curPlayer.byHead);
        UpdateHpBar();
        UpdateMpBar();
    }
    public void UpdataVipIcon()
    {
        if (IsMain)
        {
            int curvip = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().VipLevel;
            // Level 0 uses a fixed sprite; Helper maps every other level to a sprite name.
            if (curvip == 0)
            {
                sprVipLv.spriteName = "Icon_0133";
            }
            else
            {
                sprVipLv.spriteName = MySingleton<Helper>.Instance.GetNumToString(curvip);
            }
        }

    }
    public void InitOther(Player player)
    {
        IsMain = false;
        InitCompent();
        if (player == null)
        {
            return;
        }
        curPlayer = player;
        if (UnitySingleton<SceneManager>.Instance.InFightShow)
        {
            curPlayer.reHpMax();
            curPlayer.reMpMax();
        }
        curPlayer = player;
        Level_label.text = curPlayer.byLevel.ToString();
        Name_Label.text = curPlayer.DisName;
        Occupation_Icon.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(curPlayer.byHead);
        UpdateHpBar();
        UpdateMpBar();
    }

    public void UpdateHpBar()
    {
        float curfill = curPlayer.curHpBarValue();
        // Values above 1 are capped, and lower values pass through as the player returns them.
        if (curfill >= 1.0f)
        {
            curfill = 1f;
        }

        Hp_slider.sliderValue = curfill;
    }
    public void UpdateMpBar()
    {
        float curfill = curPlayer.curMpBarValue();
        if (curfill >= 1.0f)
        {
            curfill = 1f;
        }
        Mp_slider.sliderValue = curfill;
    }
    public void ChangeLevel(Int32 curvalue)
    {
        Level_label.text = curvalue.ToString();
    }
    public void UpdateGoldAndGem()
    {
        // Only the main panel has gold and gem labels, and both amounts are formatted by
        // DataManager.SwitchGoldOrGem.
        if (IsMain)
        {
            GoldLable.text = UnitySingleton<DataManager>.Instance.SwitchGoldOrGem(curPlayer.pMoney);
            GemLable.text = UnitySingleton<DataManager>.Instance.SwitchGoldOrGem(curPlayer.pGem);
        }
    }

    void UpdateBuffList()
    {
        // This runs only on every fifth frame and skips when there is no main player.
        if (Time.frameCount % 5 != 0 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer() == null)
        {
            return;
        }
        int curCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BuffList.Count;
        for (int i = 0; i < 8; i++)
        {
            if (i >= curCount)
            {
                break;
            }
            int datal = i;
            // With more than 8 buffs, the slots show the last 8 in the list. For 10 buffs, slot i
            // shows buff i + 2.
            if (curCount > 8)
            {
                datal = i + curCount - 8;
            }
            float rate = 0;
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BuffList[datal].LastTime > 0)
            {
                // The fill is the elapsed share: RemainderTime 3 of LastTime 12 gives 1 - 0.25 =
                // 0.75. A LastTime of 0 or less leaves the fill at 0.
                rate = 1 - 1f * UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BuffList[datal].RemainderTime / UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BuffList[datal].LastTime;
            }
            uiBuffList[i].SetFill(rate);
            if (i > curCount)
            {
                uiBuffList[i].SetActive(false);
            }
            else
            {
                uiBuffList[i].SetActive(true);
            }

        }
    }
    void Update()
    {
        if (IsMain)
        {
            UpdateBuffList();
        }
    }

    public void UpdateBuffCount()
    {
        int curCount = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BuffList.Count;
        for (int i = 0; i < 8; i++)
        {
            // Slots past the buff count are hidden. The others get the icon of the buff at the
            // same offset that UpdateBuffList uses for its fill.
            if (i >= curCount)
            {
                uiBuffList[i].SetActive(false);
                continue;
            }
            int datal = i;
            if (curCount > 8)
            {
                datal = i + curCount - 8;
            }
            uiBuffList[i].SetActive(true);
            uiBuffList[i].SetIcon(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().BuffList[datal].Icon);


        }
    }
}
