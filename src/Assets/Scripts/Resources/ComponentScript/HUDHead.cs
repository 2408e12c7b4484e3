/*
 * Drives the head-up display above a character: the name, two more text lines, a camp icon, a
 * title icon, an NPC icon and a row of up to five stars. Init must run first, because it finds
 * every child widget by name and caches it in fields that all other methods use without null
 * checks. Show and Hide keep a visible-head counter on PlayerManager in step with the object's
 * active state. Name colour is written as colour markup wrapped around the plain name. Later
 * recolouring compares the label text with those exact marked-up strings, and Bpk's hostility rule
 * picks between red and plain.
 */
using UnityEngine;


public class HUDHead : MonoBehaviour {
	UILabel uiName, uiTeam,uiTitle;
	UISlicedSprite uiIcon,RankIcon;
    UIFilledSprite uiNpcIcon;
    GameObject objStar;
    /// <summary>
    /// Holds the five star sprites, which Init fills from the children star0 to star4; SetStart
    /// indexes them 0 to 4.
    /// </summary>
    UISprite[] objStars = new UISprite[5];
	public void Init()
	{
	    uiIcon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
        uiNpcIcon = transform.FindChild("IconNpc").GetComponent<UIFilledSprite>();
		uiName = transform.FindChild("Label1").GetComponent<UILabel>();
		uiTeam = transform.FindChild("Label2").GetComponent<UILabel>();
		uiTitle = transform.FindChild("Label3").GetComponent<UILabel>();
		RankIcon = transform.FindChild("MRankIcon").GetComponent<UISlicedSprite>();
        objStar = transform.FindChild("stars").gameObject;
        RankIcon.gameObject.SetActive(false);

        // The star row starts hidden; SetStart turns it on only when at least one star is set.
        objStar.SetActive(false);
        for(int i = 0;i<5;i++)
        {
            objStars[i] = objStar.transform.FindChild("star" + i.ToString()).GetComponent<UISprite>();
        }

        objStar.SetActive(false);


        uiNpcIcon.enabled  = false;
    }
    void SetStarShow()
    {
    }
	
	public void Hide()
	{
        // Decrements the shared count every time, so the count stays right only while each Show is
        // matched by exactly one Hide.
        UnitySingleton<PlayerManager>.Instance.CurHeadShowNum--;
		gameObject.SetActive(false);
	}
	
	public void Show()
	{



        UnitySingleton<PlayerManager>.Instance.CurHeadShowNum++;
		gameObject.SetActive(true);
	}
	
	public void Clear()
	{
        uiIcon.enabled = false;
        uiNpcIcon.enabled = false;
		uiName.text = string.Empty;
		uiTeam.text = string.Empty;
		uiTitle.text = string.Empty;
	}
	
	public void UpdateJob(string job)
	{
		uiTeam.text = job;
	}
	/// <summary>
	/// Recolours only when the label holds one of the exact strings this class writes, so a name
	/// carrying any other markup is left unchanged.
	/// </summary>
	public void UpdateNameColor(string name, int type, Player player)
	{
		string curname=string.Empty; 
		switch(type)
		{
		// A plain or red name becomes the [66FFFF] tint; any other text is kept.
		case 1://下线
			
			curname = "[FF0000]"+name+"[-]";
			if(uiName.text.Equals(name) || uiName.text.Equals(curname))
			{
				uiName.text="[66FFFF]" +name+"[-]";
			}
			break;
		// Only a name in the [66FFFF] tint is repainted: red when Bpk reports hostile, otherwise
		// plain.
		case 2://在线
			
			curname = "[66FFFF]"+name+"[-]";
			if(uiName.text.Equals(curname))
			{
				if(Bpk(player))
				{
                    uiName.text = "[FF0000]" + name + "[-]";
				}
				else
				{
                    uiName.text = name;
				}
			}
			break;
		// A plain name turns red when hostile and a red name turns plain when not; Bpk is
		// evaluated separately for each check.
		case 3://组队
			curname = "[FF0000]"+name+"[-]";
			if(uiName.text.Equals(name) && Bpk(player))
			{
				uiName.text ="[FF0000]" +name+"[-]";
			}
			if(uiName.text.Equals(curname) && !Bpk(player) )
			{
				uiName.text = name;
			}
			break;
			
		}
	}

    /// <summary>
    /// Maps the pet quality to a colour band through Helper.SetColor; levels one and unknown, and
    /// any value outside the listed cases, keep the plain display name.
    /// </summary>
    public void SetPetNameColor(int quanity, string disName)
    {
         string str = disName;
        switch((EPetQuality)quanity)
        {
            case EPetQuality.EPG_LEVEL_UNKNOW:
            case EPetQuality.EPQ_LEVEL_ONE:
                str = disName;
                break ;
			case EPetQuality.EPQ_LEVEL_TWO:
			case EPetQuality.EPQ_LEVEL_THREE:
                str = Helper.SetColor(str,"1eff00");
                break;
			case EPetQuality.EPQ_LEVEL_FOUR:
			case EPetQuality.EPQ_LEVEL_FIVE:
			case EPetQuality.EPQ_LEVEL_SIX:
                str = Helper.SetColor(str,"0081ff");
                break ;
			case EPetQuality.EPQ_LEVEL_SEVEN:
			case EPetQuality.EPQ_LEVEL_EIGHT:
			case EPetQuality.EPQ_LEVEL_NINE:
			case EPetQuality.EPQ_LEVEL_TEN:
                str = Helper.SetColor(str,"a335ee");
                break;
            case EPetQuality.EPQ_LEVEL_ELEVEN:
                str = Helper.SetColor(str,"ff8000");
                break ;
        }
         uiName.text =str;
    }

    /// <summary>
    /// A count above five returns at once and leaves the previous stars as they were; zero or less
    /// hides the whole row. The quality picks one sprite name shared by all five stars, and a
    /// quality not listed leaves that name empty.
    /// </summary>
    public void SetStart(int starNum,int PetQuan)
    {
        if (starNum > 5) return;
        string iconname = string.Empty;
        switch(PetQuan)
        {
            case (int)EPetQuality.EPG_LEVEL_UNKNOW:
            case (int)EPetQuality.EPQ_LEVEL_ONE:
                iconname = "Icon_0178";
                break;
            case (int)EPetQuality.EPQ_LEVEL_TWO:
            case (int)EPetQuality.EPQ_LEVEL_THREE:
                iconname = "Icon_0180";
                break ;
            case (int)EPetQuality.EPQ_LEVEL_FOUR:
            case (int)EPetQuality.EPQ_LEVEL_FIVE:
            case (int)EPetQuality.EPQ_LEVEL_SIX:
            iconname = "Icon_0181";

                break;

            case (int)EPetQuality.EPQ_LEVEL_SEVEN:
            case (int)EPetQuality.EPQ_LEVEL_EIGHT:
            case (int)EPetQuality.EPQ_LEVEL_NINE:
            case (int)EPetQuality.EPQ_LEVEL_TEN:
             iconname = "Icon_0182";
                break;

            case (int)EPetQuality.EPQ_LEVEL_ELEVEN:
            iconname = "Icon_0179";
                break;

        }
         
        if(starNum > 0)
        {
            objStar.SetActive(true);
            for(int i = 0;i < 5;i++)
            {
                objStars[i].spriteName = iconname;
                if(starNum > i)
                {
                    objStars[i].gameObject.SetActive(true);

                }
                else
                    objStars[i].gameObject.SetActive(false);
            }
            // Shifts the row left by 11 units for each extra star so a shorter row stays centred,
            // e.g. three stars give x = -11 * 2 = -22; y is fixed at 28.
            objStar.transform.localPosition = new Vector3(-11 * (starNum -1),28,0);
        }
        else
        {
            objStar.SetActive(false);
        }
    }
	/// <summary>
	/// 是否显示为红名
	/// </summary>
	bool Bpk(Player player)
	{
		// Uses the given player's attack mode, compared with the main player: mode 0 is never red,
		// 1 is red only for a different m_btCamp, 3 is always red, and 4 is red only for a
		// different myTrade.tradeID. Any other mode, including 2, falls through to red.
		switch(player.bAttackModel)
		{
		case 0://和平
            return false;
            
		case 1://阵营
			if(player.m_btCamp != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp)
			{
				return true;
			}
			return false;
		case 3://全体
                return true;
		case 4://队伍
			if(player.myTrade.tradeID != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.tradeID)
			{
				return true;
			}
			return false;
		}
		return true;
	}
	public void SetNameColor(Player player, string name)
	{
		// Only ever turns the name red and never resets it; the main player's own head is skipped
		// by ID.
		if(Bpk(player) && player.ID != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ID)
		{
            uiName.text = "[FF0000]" + name + "[-]";
		}
	}
	/// <summary>
	/// 设置英雄显示
	/// </summary>
    public void SetInfo(string name, string team, string rankname, int Camp, string titleiconname)
	{
		uiName.text = name;
		// Replaces the plain name with the [66FFFF] tint when it matches any team member's szName;
		// the loop keeps going after a match, but the result is the same.
		for(int i = 0;i < UnitySingleton<DataManager>.Instance.teamMember.Count; ++i)
		{
			if(name.Equals(UnitySingleton<DataManager>.Instance.teamMember[i].szName))
			{
				uiName.text="[66FFFF]" +name+"[-]";
			}
		}
				float RankX=0;
        if (Camp > 0)
        {
			uiIcon.enabled = true;
				// Places the camp icon left of the name with a 5-unit gap: with the name at x 0,
				// width 100 and icon scale 20, x = 0 - (50 + 10 + 5) = -65.
				float x = uiName.transform.localPosition.x - (uiName.GetSizeX() / 2 + uiIcon.transform.localScale.x / 2 + 5);
				Vector3 pos =uiIcon.transform.localPosition;
				uiIcon.transform.localPosition = new Vector3 (x, pos.y, pos.z);
            // Builds the sprite name by adding 16 to the camp, e.g. camp 1 gives "Icon_0017" and
            // camp 3 gives "Icon_0019".
            uiIcon.spriteName = "Icon_00" + (16 + Camp).ToString();
        }
        else 
        {
            uiIcon.enabled = false;
        }
		// With no team text but a rank name, the rank moves up into the team line and the title
		// line is cleared, so no blank line sits between name and rank. RankX mirrors the camp
		// icon offset on the right side of the name and is the same in both branches.
		if(team.Equals(string.Empty) && !rankname.Equals(string.Empty))
		{
			uiTeam.text = rankname;
			uiTitle.text=string.Empty;
			RankX=uiName.transform.localPosition.x + (uiName.GetSizeX() / 2 + RankIcon.transform.localScale.x / 2 + 5);
		}
		else 
		{
			uiTeam.text = team;
			uiTitle.text=rankname;
			RankX=uiName.transform.localPosition.x +(uiName.GetSizeX()/2+RankIcon.transform.localScale.x/2+5);
		}
        if(!string.IsNullOrEmpty(titleiconname))
        {
            RankIcon.spriteName = titleiconname;
            RankIcon.gameObject.SetActive(true);

			Vector3 pos =RankIcon.transform.localPosition;
			// Only x is moved; the title icon keeps its y.
			RankIcon.transform.localPosition = new Vector3 (RankX, RankIcon.transform.localPosition.y, pos.z);        
		}
        else
        {
            RankIcon.gameObject.SetActive (false);
        }
	}
	/// <summary>
	/// 更新英雄显示
	/// </summary>
    public void UpDateHeadInfo(string team, string rankname, string titleiconname,string NpcIconName)
	{
		float RankX=0;
        // Stars are hidden on every update, so SetStart must be called again after this to show
        // them.
        objStar.SetActive(false);


		// y is where the NPC icon will sit: 30 above the team line when the rank moved up,
		// otherwise 40 above the title line. Both branches replace this first name-based value.
		float y = uiName.transform.localPosition.y + 30;
        if (team.Equals(string.Empty) && !rankname.Equals(string.Empty))
        {
            uiTeam.text = rankname;
            uiTitle.text = string.Empty;
            RankX = uiName.transform.localPosition.x + (uiName.GetSizeX() / 2 + RankIcon.transform.localScale.x / 2 + 5);
            y = uiTeam.transform.localPosition.y + 30;

        }
        else
        {
            uiTeam.text = team;
            uiTitle.text = rankname;
            RankX = uiName.transform.localPosition.x + (uiName.GetSizeX() / 2 + RankIcon.transform.localScale.x / 2 + 5);
            y = uiTitle.transform.localPosition.y + 40;
        }
        if (!string.IsNullOrEmpty(titleiconname))
        {
            RankIcon.spriteName = titleiconname;
            RankIcon.gameObject.SetActive(true);
			
			Vector3 pos =RankIcon.transform.localPosition;
            RankIcon.transform.localPosition = new Vector3(RankX, RankIcon.transform.localPosition.y, pos.z);
        }
        else
        {
            RankIcon.gameObject.SetActive(false);
        }
        
		if(!string.IsNullOrEmpty(NpcIconName))
        {
            uiNpcIcon.enabled = true;
            uiNpcIcon.spriteName = NpcIconName;
            // Uses a fixed 60 by 60 size, unlike ShowNpcIcon, which uses the sprite's own pixel
            // size.
            uiNpcIcon.transform.localScale = new Vector3(60, 60, 0);
            uiNpcIcon.transform.localPosition = new Vector3(0,y,0);
        }
        else
        {
            uiNpcIcon.enabled = false;
        }
	}
    
    /// <summary>
    /// Unlike SetInfo, a camp of zero or less leaves the icon as it was instead of hiding it.
    /// </summary>
    public void ChangeCampIcon(int camp)
    {
        if (camp > 0)
        {
            uiIcon.enabled = true;
			float x = uiName.transform.localPosition.x - (uiName.GetSizeX() / 2 + uiIcon.transform.localScale.x / 2 + 5);
			Vector3 pos =uiIcon.transform.localPosition;
			uiIcon.transform.localPosition = new Vector3 (x, pos.y, pos.z);
            uiIcon.spriteName = "Icon_00" + (16 + camp).ToString();
        }
    }
	
	public void ShowNpcIcon(int icon,string title)
    {
        // The title replaces the team line, and an empty title clears it.
        if (!title.Equals(string.Empty))
        {
            uiTeam.text = title;
        }
        else
            uiTeam.text = string.Empty;

        if (icon > 0)
        {
            uiNpcIcon.enabled = true;
            uiNpcIcon.spriteName = Helper.GetIconString(icon);
            // MakePixelPerfect sizes the sprite to its native pixels; the icon is raised to y 85
            // when a title line is shown, otherwise to 40.
            uiNpcIcon.MakePixelPerfect();
            if (!title.Equals(string.Empty))
                uiNpcIcon.transform.localPosition = new Vector3(0, 85, 0);
            else
                uiNpcIcon.transform.localPosition = new Vector3(0, 40, 0);

        }
        else
        {
            uiNpcIcon.enabled = false;
        }
	}

    /// <summary>
    /// Changes only the sprite and its visibility; size and position come from
    /// SetHeadIconScaleandPos or an earlier update.
    /// </summary>
    public void SetHeadIcon(string iconname)
    {
        if (!iconname.Equals(string.Empty))
        {
            uiNpcIcon.enabled = true;
            uiNpcIcon.spriteName = iconname;
        }
        else
        {
            uiNpcIcon.enabled = false;
        }
    }
    public void SetHeadIconScaleandPos(Vector3 v3scale,Vector3 v3pos)
    {
          uiNpcIcon.transform.localScale = v3scale;
           uiNpcIcon.transform.localPosition = v3pos;
    }
	
}
