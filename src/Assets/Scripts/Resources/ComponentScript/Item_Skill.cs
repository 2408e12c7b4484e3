/*
 * Runs one skill button: it shows the skill icon, counts its cooldown down each frame into a
 * slider, greys the icon when the main player cannot afford the MP cost, and asks the main player
 * to use the skill on click. useTime holds the remaining cooldown in seconds, and bCoolDown is
 * true when the button is ready. SetData, both SetCoolDownTime overloads and Update move these two
 * values together, with a 0.1 second threshold deciding readiness.
 */
using UnityEngine;

public class Item_Skill : MonoBehaviour {

	UISlicedSprite sprIcon;
	UISlider skillSlider;
	/// <summary>
	/// Holds the full cooldown length in seconds, set by SetData; the slider divides by it, and the
	/// parameterless SetCoolDownTime restarts from it.
	/// </summary>
	float CoolDownTime = 1;
	bool bCoolDown = true;
	float useTime = 0.0f;
	int skillID = 0;
	int skillLv = 0;
	int constMp = 0;
    bool bInit = false;
	
		
	public void Init()
	{	
        InitCompnent();
		bCoolDown = true;
    }
    public int GetSkillID()
    {
        return skillID;
    }
    public float GetUseTime()
    {
        return useTime;
    }

    public void SetCoolDownTime(float uTime)
    {
        useTime = uTime;
        _SetCoolDownTime();
    }
    void _SetCoolDownTime()
    {
        if (useTime > 0.1f) 
        {
            bCoolDown = false;
        } 
        else 
        {
            bCoolDown = true;
        }
    }
    public void SetCoolDownTime()
    {	
        useTime = CoolDownTime;
        _SetCoolDownTime();
    }
    public void ClearCD()
    {
        skillSlider.sliderValue = 0;
		bCoolDown = true;
        UpdateSkillIconColor();
    }

    public void Clear()
    {
        bCoolDown = true;
        sprIcon.gameObject.SetActive(false);
        skillID = 0;
        skillLv = 0;
        skillSlider.sliderValue = 0;
    }
		
	void InitCompnent()
	{
        if (!bInit)
        {
            sprIcon = transform.FindChild("Sprit_Icon").GetComponent<UISlicedSprite>();
            skillSlider = transform.FindChild("Slider_Skill").GetComponent<UISlider>();
        }
            sprIcon.gameObject.SetActive(false);
            skillSlider.sliderValue = 0;
	}
	public void SetData(SkillInfo ski)
	{
		// SkillCoolDownTime and the elapsed server time are in milliseconds here: a 5000 cooldown
		// with 2000 elapsed gives CoolDownTime 5 and useTime 3, so the slider starts at 0.6.
		CoolDownTime = (ski.SkillCoolDownTime * 1.0f) / 1000f;
		if(ski.SkillLastTime == 0)
		{
			useTime = 0;
		}
		else
		{
			float now = UnitySingleton<GameApp>.Instance.ServerTime - ski.SkillLastTime;
			if(now >= ski.SkillCoolDownTime)//超过cd时间
			{
				useTime = 0;
			}
			else
			{
				useTime = ((float)ski.SkillCoolDownTime - now)/1000f;
			}

		}
		if (useTime > 0.1f)
		{
			bCoolDown = false;
		} 
		else 
		{
			bCoolDown = true;
		}

        if (bCoolDown)
        {
            skillSlider.sliderValue = 0;
        }
		sprIcon.gameObject.SetActive(true);

        
		skillID = ski.SkillID;
		skillLv = ski.SkillLv;
        sprIcon.spriteName = (UnitySingleton<DataManager>.Instance.GetSkillByID(skillID).IconName);
        // skill_lv is indexed from zero, so SkillLv must be at least 1.
        constMp = UnitySingleton<DataManager>.Instance.GetSkillByID(skillID).skilllvSet.skill_lv[skillLv - 1].sConst.constMP.MValue;
		UpdateSkillIconColor ();
	}

	void OnClick()
	{
		// Clicks during cooldown are ignored; pathfinding and auto-move are stopped before the
		// skill is used.
		if(bCoolDown)
        {
            if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().IsFindWay)
            {
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopFindWay();
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopAutoMove();
            }
            if (UnitySingleton<DataManager>.Instance.bNomalSkill)
            {
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetNormalAttackTime();

            }
            UnitySingleton<DataManager>.Instance.PlayerWantUse = skillID;
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UseSkill(skillID,skillLv);
		}
	}
    public void UpdateSkillIconColor()
    {
        // Colour is refreshed only on a ready button; a cooling button keeps its old tint until
        // Update ends the cooldown.
        if (!bCoolDown) return;
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() == null)
            return;
        //蓝不足
		if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().EnableToUseSkill(constMp))
        {
            sprIcon.color = Color.grey;
        }
        else
        {
            sprIcon.color = Color.white;
        }
    }
	void Update()
	{
		if (!bCoolDown && skillSlider != null) 
		{
			// Guards the division: a cooldown of 0.01 seconds or less shows a full slider.
			skillSlider.sliderValue = (CoolDownTime <= 0.01f)? 1 : useTime / CoolDownTime;
			
			useTime = useTime - Time.deltaTime;
			if (useTime <= 0.01f)
			{
                skillSlider.sliderValue = 0;
				bCoolDown = true;
                UpdateSkillIconColor();
			}
		}
	}

    /// <summary>
    /// Copies only the id, level and readiness; the icon, MP cost and timing stay as they were on
    /// this item.
    /// </summary>
    public void CloneBasicInfo(Item_Skill skillItem)
    {
        this.skillID = skillItem.skillID;
        this.skillLv = skillItem.skillLv;
        this.bCoolDown = skillItem.bCoolDown;
    }
}
