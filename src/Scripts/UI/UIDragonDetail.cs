/*
 * Fills the detail panel for one dragon point: its name and level, the current and next level's
 * bonuses, and the next level's requirements coloured against the main player's stats. It also
 * shows the running upgrade's countdown and a two-column list of all dragon bonuses. ShowMe is the
 * main entry and calls ShowNeed and ShowTotalProperty, while UpdeteNeed and SetLastTimeShow
 * refresh parts of the panel in place. OnUIEvent sends upgrade or finish-now requests from the two
 * buttons. All label fields are found once in InitCompnet and read by every other method, so it
 * must run first.
 */
using UnityEngine;

public class UIDragonDetail : UIController {
	UILabel labPointName;

	UILabel labCur;

	UILabel labnext;

	UILabel labNLv;

	UILabel labPrePointLv;

	UILabel labNLiftExp;

	UILabel labNGold;

	UILabel labSuccessRate;

	UILabel labTotalTime;

	/// <summary>
	/// Left column of the total-bonus list; ShowTotalProperty puts odd-numbered entries here.
	/// </summary>
	UILabel labTotalPropertys;
	/// <summary>
	/// Right column of the total-bonus list; ShowTotalProperty puts even-numbered entries here.
	/// </summary>
	UILabel labTotalPropertysRight;
	UILabel labGem;
	/// <summary>
	/// Shows the remaining time of an upgrade in progress, or string 110206 when this point is not
	/// upgrading; ShowUPGem toggles its visibility.
	/// </summary>
	UILabel labLastTime;
	GameObject objDragonUp;
	UILabel labDragonUp;
	GameObject objUpInMoment;
	UILabel labDragonUpMoment;
	UIGrid uiGrid;
	UISlicedSprite sprUpBg;
	/// <summary>
	/// Set by the first InitCompnet call so the transform lookups happen only once.
	/// </summary>
	bool bInit = false;
	/// <summary>
	/// The point ID last passed to ShowMe. OnUIEvent sends the upgrade request for this ID, and
	/// ShowMe compares against it and curLv to skip a full redraw.
	/// </summary>
	int dragonID;
	int curLv;
	/// <summary>
	/// Gem cost of the next level, refreshed by ShowMe and UpdeteNeed.
	/// </summary>
	int upGem;

	/// <summary>
	/// A visible countdown goes with the plain green button sprite; a hidden one goes with the
	/// variant SetBtnSprite draws when its extra flag is true.
	/// </summary>
	public void ShowUPGem(bool show)
	{
		labLastTime.transform.gameObject.SetActive(show);
		if(show)
		{
			Helper.SetBtnSprite(sprUpBg,EBTN_TYPE.BTN_GREEN);
		}
		else
		{
			Helper.SetBtnSprite(sprUpBg,EBTN_TYPE.BTN_GREEN,true);
		}

	}

	public void ClearInfo()
	{
		// Runs the lookup first so ClearInfo works even before ShowMe, which does not call
		// InitCompnet itself.
		InitCompnet();
		labPointName.text = string.Empty;
		labCur.text =string.Empty;
		labnext.text = string.Empty;
		labNLv.text = string.Empty;
		labPrePointLv.text = string.Empty;
		labNLiftExp.text = string.Empty;
		labNGold.text = string.Empty;
		labSuccessRate.text = string.Empty;
		labTotalTime.text = string.Empty;
		labLastTime.text =string.Empty;
		labTotalPropertys.text = string.Empty;
		labTotalPropertysRight.text = string.Empty;
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch(name)
		{
		case "Btn_Active":
			// Requests an upgrade of the point last shown by ShowMe. Nothing here changes the
			// panel; any update has to come from elsewhere.
			MSGC2S_DRAGON_UPGRADE msg = new MSGC2S_DRAGON_UPGRADE();
			msg.nDragonID = dragonID;
			UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
			break;
		case "Btn_Annihilate":
		{
			// Sent only while some upgrade is running, meaning the current ID is non-zero. The
			// message carries no point ID, so it targets whichever upgrade is in progress, not
			// necessarily the point on screen.
			int tt = UnitySingleton<DataManager>.Instance.dragonState.GetCurUpID();
			if(tt != 0)
			{
				MSGC2S_DRAGON_UPGRADE_FIN_NOW msgg = new MSGC2S_DRAGON_UPGRADE_FIN_NOW();
				UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msgg));
			}
			break;
		}
	
		}
	}

	public void InitCompnet()
	{
		if(bInit) return;
		bInit = true;
		// The paths are fixed child names in the panel. A renamed child makes Find return null,
		// and the following GetComponent call then throws.
		labPointName = base.transform.Find("LabelFunction/Label_PointName").GetComponent<UILabel>();

		labCur = base.transform.Find("LabelFunction/Label_CurLv").GetComponent<UILabel>();
		
		labnext = base.transform.Find("LabelFunction/Label_NextLv").GetComponent<UILabel>();
		
		labNLv = base.transform.Find("LabelFunction/Label_NeedLv").GetComponent<UILabel>();
		
		labPrePointLv = base.transform.Find("LabelFunction/Label_NeedPoint").GetComponent<UILabel>();
		
		labNLiftExp = base.transform.Find("LabelFunction/Label_NeedLifeExp").GetComponent<UILabel>();
		
		labNGold = base.transform.Find("LabelFunction/Label_NeedGold").GetComponent<UILabel>();
		
		labSuccessRate = base.transform.Find("LabelFunction/Label_SuccessRate").GetComponent<UILabel>();
		
		labTotalTime = base.transform.Find("LabelFunction/Label_TotalTime").GetComponent<UILabel>();
		labGem = base.transform.Find("LabelFunction/Label_Gem").GetComponent<UILabel>();
		labLastTime = base.transform.Find("LabelFunction/Label_Time").GetComponent<UILabel>();
		sprUpBg = base.transform.FindChild("Btn_Annihilate/Bg").GetComponent<UISlicedSprite>();
		uiGrid = base.transform.Find("Panel_Total/Grid").GetComponent<UIGrid>();
		// Both value labels live under the grid, so uiGrid must be found before them.
		labTotalPropertys = uiGrid.transform.FindChild("Label_Value").GetComponent<UILabel>();
		labTotalPropertysRight = uiGrid.transform.FindChild("Label_Value1").GetComponent<UILabel>();
		objDragonUp = base.transform.FindChild("Btn_Active").gameObject;
		objUpInMoment = base.transform.FindChild("Btn_Annihilate").gameObject;
		labDragonUp = objDragonUp.transform.FindChild("Label").GetComponent<UILabel>();
		labDragonUpMoment = objUpInMoment.transform.FindChild("Label").GetComponent<UILabel>();
	}
	
	string DragonLvEffect(DragonLevel dv)
	{
		// Entries with Hide == 1 are skipped, and a newline follows every entry except the last by
		// index. For example, entries A, B and a hidden C give "A +x\nB +y\n".
		string s = string.Empty;
		for( int i =0;i < dv.dragonValues.Count;i++)
		{
			if(dv.dragonValues[i].Hide == 1)continue;
			s += dv.dragonValues[i].Desc + " +" + dv.dragonValues[i].DragonV.ToString();
			if( i < dv.dragonValues.Count - 1)
				s += "\n";
		}
		return s;
	}

	public void ShowMe(int dID,int lv)
	{
		base.gameObject.SetActive(true);
		// Same point and level as last time, so only the next-level text and requirement colours
		// are refreshed, since the player's stats may have changed.
		if(dID == dragonID && curLv == lv)
		{
			UpdeteNeed();
			return;
		}
		// These are stored before the config lookup, so they change even if the method returns
		// early below.
		dragonID = dID;
		curLv = lv;
		DragonPointInfo t = UnitySingleton<DataManager>.Instance.GetDragonPoint(dragonID);
		if(t == null)
		{
			return;
		}
		// curLv counts the levels reached. With 5 levels configured, curLv 2 shows dragonLevels[1]
		// as current and dragonLevels[2] as next, 5 is the maximum, and 6 is logged and rejected.
		if(curLv > t.dragonLevels.Count)
		{
			Helper.LogError.Invoke("NoDragonLv" + curLv);
			return;
		}
		labPointName.text = UnitySingleton<DataManager>.Instance.GetString(t.PointName) + " LV." + curLv.ToString();
		
		labCur.text = string.Empty;
		labnext.text = string.Empty;
		// Level 0 has no current bonus, so the current text shows string 110206.
		if(curLv > 0)
		{
			labCur.text = DragonLvEffect(t.dragonLevels[curLv - 1]);
		}
		else
		{
			labCur.text = UnitySingleton<DataManager>.Instance.GetString(110206);
		}
		// At the maximum level there is no next level, so every requirement label copies the
		// next-level text and the upgrade button is hidden.
		if(curLv == t.dragonLevels.Count)
		{
			labnext.text = UnitySingleton<DataManager>.Instance.GetString(110206);
			
			labNLv.text = labnext.text;
			labPrePointLv.text = labnext.text;
			labNLiftExp.text = labnext.text;
			labNGold.text = labnext.text;
			labSuccessRate.text = labnext.text;
			labGem.text = labnext.text;
			labLastTime.text = labnext.text;
			objDragonUp.SetActive(false);
			
		}
		else
		{
			// Index curLv is the next level because curLv is one past the current entry's index.
			DragonLevel dv = t.dragonLevels[curLv];
			upGem = dv.Gem;
			labnext.text = DragonLvEffect(dv);
			objDragonUp.SetActive(true);
			
			ShowNeed(dv);
		}
		// This branch always sets labLastTime last, replacing the text written in the
		// maximum-level branch above.
		if(UnitySingleton<DataManager>.Instance.dragonState.GetCurUpID() == dID)
		{
			labLastTime.text = UnitySingleton<DataManager>.Instance.dragonState.GetUpLastTime().ToString();
			Helper.SetBtnSprite(sprUpBg,EBTN_TYPE.BTN_GREEN);
			ShowUPGem(true);
			
		}
		else
		{
			labLastTime.text = UnitySingleton<DataManager>.Instance.GetString(110206);
			Helper.SetBtnSprite(sprUpBg,EBTN_TYPE.BTN_GREEN,true);
			ShowUPGem(false);
		}

		// Runs on every full redraw, including when the point has no next level.
		ShowTotalProperty();


	}

	public void ShowTotalProperty()
	{
		DragonFight dFight = UnitySingleton<DataManager>.Instance.dragonTotal;
		labTotalPropertys.text = string.Empty;
		labTotalPropertysRight.text = string.Empty;
		int itemnum = 0;
		// Each non-zero stat takes the next slot, with odd counts going left and even counts
		// right. With CalDragonMaxHP, CalDragonMaxMP and CalDragonPyhAtk all non-zero, MaxHP goes
		// left, MaxMP right and PyhAtk left.
		if(dFight.CalDragonMaxHP != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110211) + " +" + dFight.CalDragonMaxHP.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110211) + " +" + dFight.CalDragonMaxHP.ToString()+"\n";
			}
		}
		if(dFight.CalDragonMaxMP != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110212) + " +" +dFight.CalDragonMaxMP.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110212) + " +" +dFight.CalDragonMaxMP.ToString()+"\n";
			}
		}
		if(dFight.CalDragonPyhAtk != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110022) + " +" + dFight.CalDragonPyhAtk.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110022) + " +" + dFight.CalDragonPyhAtk.ToString()+"\n";
			}
		}
		if(dFight.CalDragonEleAtk != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110023) + " +" + dFight.CalDragonEleAtk.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110023) + " +" + dFight.CalDragonEleAtk.ToString()+"\n";
			}
		}
		
		if(dFight.CalDragonTotalArmor != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110016) + " +" + dFight.CalDragonTotalArmor.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110016) + " +" + dFight.CalDragonTotalArmor.ToString()+"\n";
			}
		}
		if(dFight.CalDragonTotalResist != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110017) + " +" + dFight.CalDragonTotalResist.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110017) + " +" + dFight.CalDragonTotalResist.ToString()+"\n";
			}
		}
		if(dFight.CalDragonCtPowerValue != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				// Ratio stats are scaled by 100 and shown with a percent sign, so a stored 0.25
				// displays as "+25%".
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110207) + " +" + (dFight.CalDragonCtPowerValue * (float)100).ToString()+"%\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110207) + " +" + (dFight.CalDragonCtPowerValue * (float)100).ToString()+"%\n";
			}
		}
		if(dFight.CalDragonCtValue != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110020)+ " +" + dFight.CalDragonCtValue.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110020)+ " +" + dFight.CalDragonCtValue.ToString()+"\n";
			}
		}
		if(dFight.CalDragonDodgeValue != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110019) + " +" + dFight.CalDragonDodgeValue.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110019) + " +" + dFight.CalDragonDodgeValue.ToString()+"\n";
			}
		}
		if(dFight.CalDragonElePen != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110208) + " +" +( (float)100*dFight.CalDragonElePen).ToString()+"%\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110208) + " +" +( (float)100*dFight.CalDragonElePen).ToString()+"%\n";
			}
		}
		if(dFight.CalDragonEleRebound != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110209) + " +" + (100.0f*dFight.CalDragonEleRebound).ToString()+"%\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110209) + " +" + (100.0f*dFight.CalDragonEleRebound).ToString()+"%\n";
			}
		}
		if(dFight.CalDragonEleReduce != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110210) + " +" + (100.0f*dFight.CalDragonEleReduce).ToString()+"%\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110210) + " +" + (100.0f*dFight.CalDragonEleReduce).ToString()+"%\n";
			}
		}
		if(dFight.CalDragonHitValue != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110018)+ " +" + dFight.CalDragonHitValue.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110018)+ " +" + dFight.CalDragonHitValue.ToString()+"\n";
			}
		}
		if(dFight.CalDragonPhyPen != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text +=UnitySingleton<DataManager>.Instance.GetString(110213)+ " +" + (100.0f*dFight.CalDragonPhyPen).ToString() + "%\n";
			}
			else
			{
				labTotalPropertys.text +=UnitySingleton<DataManager>.Instance.GetString(110213)+ " +" + (100.0f*dFight.CalDragonPhyPen).ToString() + "%\n";
			}
		}
		if(dFight.CalDragonPhyRebound != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text +=UnitySingleton<DataManager>.Instance.GetString(110214)+ " +" +( 100.0f*dFight.CalDragonPhyRebound).ToString() + "%\n";
			}
			else
			{
				labTotalPropertys.text +=UnitySingleton<DataManager>.Instance.GetString(110214)+ " +" +( 100.0f*dFight.CalDragonPhyRebound).ToString() + "%\n";
			}
		}
		if(dFight.CalDragonPhyReduce != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110215)+ " +" + (100.0f*dFight.CalDragonPhyReduce).ToString() + "%\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110215)+ " +" + (100.0f*dFight.CalDragonPhyReduce).ToString() + "%\n";
			}
		}
		if(dFight.CalDragonTenValue != 0)
		{
			itemnum++;
			if(itemnum % 2 == 0 && (itemnum >0))
			{
				labTotalPropertysRight.text += UnitySingleton<DataManager>.Instance.GetString(110021) + " +" + dFight.CalDragonTenValue.ToString()+"\n";
			}
			else
			{
				labTotalPropertys.text += UnitySingleton<DataManager>.Instance.GetString(110021) + " +" + dFight.CalDragonTenValue.ToString()+"\n";
			}
		}
		// Re-lays out the grid after the label texts change size.
		uiGrid.Reposition();
	}

	public void SetLastTimeShow(int lastTime)
	{
		// Formatting of lastTime is left to Helper; this only overwrites the countdown label, so
		// the caller decides how often it is refreshed.
		labLastTime.text = MySingleton<Helper>.Instance.SetLastTimeShow(lastTime);
	}

	public void UpdeteNeed()
	{
		DragonPointInfo t = UnitySingleton<DataManager>.Instance.GetDragonPoint(dragonID);
		// Nothing is refreshed at the maximum level or when the point has no config; dragonID and
		// curLv are never changed here.
		if(t == null || curLv >= t.dragonLevels.Count)
			return;
		
		DragonLevel dv = t.dragonLevels[curLv];
		upGem = dv.Gem;
		labnext.text = DragonLvEffect(dv);
		
		
		ShowNeed(dv);
	}
	
	void ShowNeed(DragonLevel dL)
	{
		// All requirement colours compare against the main player's current values.
		Player mainPlayer = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		
		labNLv.text = dL.Playerlevel.ToString();
		// A requirement met exactly counts as met: needed level 30 with player level 30 shows
		// green.
		labNLv.color = (mainPlayer.byLevel < dL.Playerlevel)?Color.red:Color.green;
		labNLiftExp.text = dL.LifeExp.ToString();
		labNLiftExp.color = (mainPlayer.LifeExp < dL.LifeExp)?Color.red:Color.green;
		labNGold.text = dL.Gold.ToString();
		labNGold.color = (mainPlayer.pMoney < dL.Gold)?Color.red:Color.green;
		labSuccessRate.text = MySingleton<Helper>.Instance.ShowRate(dL.Baseratio);
		// Uplvtime is shown as a number followed by string 100140.
		labTotalTime.text = dL.Uplvtime.ToString() + UnitySingleton<DataManager>.Instance.GetString(100140);
		labGem.text = dL.Gem.ToString();
		labGem.color = (mainPlayer.pGem < dL.Gem)?Color.red:Color.green;
		// Pretype 0 means this level has no prerequisite point. Otherwise the label names the
		// prerequisite point and the level it needs.
		if(dL.Pretype != 0)
		{
			labPrePointLv.text = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.GetDragonPoint(dL.Pretype).PointName) 
				+ " LV." + dL.Prelevel.ToString();
			PlayerDragonInfo plTt = UnitySingleton<DataManager>.Instance.dragonState.GetDragonInfo(dL.Pretype);
			
			// A prerequisite with no record in the player's dragon state is logged here and also
			// shown red below, the same as one below the needed level.
			if(plTt == null)
			{
				Helper.LogError.Invoke("龙纹配置表错误" + dL.Pretype);
			}
			if(plTt == null || plTt.DragonLv<dL.Prelevel)
			{
				labPrePointLv.color = Color.red;
			}
			else
			{
				labPrePointLv.color = Color.green;
			}
		}
		else
		{
			labPrePointLv.text = UnitySingleton<DataManager>.Instance.GetString(110206);
		}
		mainPlayer = null;
	}
}
