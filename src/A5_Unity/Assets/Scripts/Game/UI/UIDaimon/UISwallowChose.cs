/*
 * Lets the player choose unequipped daimons to be swallowed by the main daimon picked in the
 * daimon UI, then sends that choice to the server. SetObj must supply the grid, drag control and
 * row prefab before the first Show, because InitCompent clones 20 rows from that prefab into the
 * grid. SetShowType shows the window, and InitData then lists, sorts and draws the candidates. Row
 * clicks and the one-key and select-all buttons change SwallowDaimonId, which is kept across pages
 * and pushed to the daimon UI through RestSetPro after each change. Swallow sends at once, or only
 * after a confirm box when a chosen daimon has quality 4 or more.
 */
using UnityEngine;
using System.Collections.Generic;
public class UISwallowChose : UIWindow 
{
	
	UIDragControl	DragControl ;
	UIGrid Grid;
	Vector3 GridPos;
	bool	bInit = false;
	UISlicedSprite		swallowBg;
	UISlicedSprite		aKeyBg;
	UISlicedSprite		allBg;
	UILabel				aKeyLable;
	UILabel				allLable;
	/// <summary>
	/// Toggle states of the one-key and select-all buttons: 1 shows their normal labels, while 0
	/// shows label 160201 and means the next press deselects.
	/// </summary>
	int				CurState1 = 1;
	int				CurState2 = 1;
	GameObject		objItem;
	GameObject		Btn_AllSelectObj;
	GameObject Btn_GetDaimon;
	
	List<UIMagicItem>  DaimonItemList = new List<UIMagicItem>();
	/// <summary>
	/// Number of rows built; candidates beyond it are reached by paging through ShowDaimonPage.
	/// </summary>
	int DaimonMaxItemNum = 20;
	/// <summary>
	/// Candidates are unequipped daimons other than the main one, in ComperQuality order;
	/// SwallowDaimonId holds the ids chosen from them.
	/// </summary>
	List<Daimon> SwallowDaimonList = new List<Daimon> ();
	List<int> SwallowDaimonId = new List<int> ();	
	
	void InitCompent()
	{
		if (!bInit)
		{
			bInit = true;
			Btn_AllSelectObj = transform.FindChild("Btn_AllSelect").gameObject;
			swallowBg = transform.FindChild("Btn_SwallowSelect/bg").GetComponent<UISlicedSprite>();
			aKeyBg = transform.FindChild("Btn_AKeySelect/bg").GetComponent<UISlicedSprite>();
			allBg = Btn_AllSelectObj.transform.FindChild("bg").GetComponent<UISlicedSprite>();
			aKeyLable = transform.FindChild("Btn_AKeySelect/Label").GetComponent<UILabel>();
			allLable = Btn_AllSelectObj.transform.FindChild("Label").GetComponent<UILabel>();
			Btn_GetDaimon = transform.FindChild("Btn_GetDaimon").gameObject;

	
			
			SwallowDaimonId.Clear();
			for (int i=0;i<DaimonMaxItemNum;i++)
			{
						// Rows are built once and reused. _OnClick turns the name suffix back into
						// a row index with int.Parse, so the suffix must be a plain number such as
						// "07".
						GameObject item = (GameObject)Instantiate(objItem);
						item.transform.parent = Grid.transform;
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;
						item.name = "SwallowItem" + Helper.IntToString(i,2);
						UIMagicItem script = item.GetComponent <UIMagicItem>();
						
						DaimonItemList.Add(script);
			}
			
			GridPos  = new Vector3 (5.296875f,300.7121f,-10);
		}
		
			// Every Show puts both toggles back to state 1 with their normal labels, shows
			// select-all and hides the get-daimon button.
			aKeyLable.text = UnitySingleton<DataManager>.Instance.GetString(160030);
			allLable.text = UnitySingleton<DataManager>.Instance.GetString(160031);
			CurState1 = CurState2 = 1;
			Btn_AllSelectObj.SetActive(true);
			Btn_GetDaimon.SetActive(false);
	}
	
	public override void Show ()
	{

		InitCompent();
		base.Show ();
	}
	
	
	/// <summary>
	/// Rows are cleared only once they exist; before the first Show, base.Hide is not called
	/// either.
	/// </summary>
	public override void Hide ()
	{
		if (bInit)
		{
			for (int i=0;i<DaimonItemList.Count;i++)
			{
				DaimonItemList[i].SetNullInfo();
			}
			base.Hide ();
		}
	}
	
	public void SetShowType()
	{
		Show ();
		InitData();
	}
	
	public void SetObj(UIDragControl dragcontrol,UIGrid grid,GameObject itemobj)
	{
		DragControl = dragcontrol;
		Grid = grid;
		objItem = itemobj;
	}
	
	void InitData()
	{
		SwallowDaimonList.Clear();
		for(int i=0;i<UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count;i++)
		{
			// A candidate has pos 0, meaning not equipped, and is not the daimon whose id
			// SetSwallowMainID returns.
			if((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos == 0)&&(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].id != UnitySingleton<UIManager>.Instance.GetUIDaimon().SetSwallowMainID()))
			{
				SwallowDaimonList.Add(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i]);
			}
			
		}
		
		SwallowDaimonList.Sort(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ComperQuality);
		

		
		// Only the first 20 candidates are drawn here. With 25, rows 0-19 show candidates 0-19 and
		// the rest wait for paging; with fewer, the spare rows are cleared.
		if (DaimonItemList.Count >= SwallowDaimonList.Count)
		{
			for (int i=0;i<SwallowDaimonList.Count;i++)
			{
				DaimonItemList[i].gameObject.SetActive(true);
				DaimonItemList[i].SetDaimonInfo( SwallowDaimonList[i],2);
				DaimonItemList[i].SetCheck(false);
			}
			for (int i=SwallowDaimonList.Count;i<DaimonItemList.Count;i++)
			{
				DaimonItemList[i].SetNullInfo();
			}
		}
		else if (DaimonItemList.Count < SwallowDaimonList.Count)
		{
			for (int i=0;i<DaimonItemList.Count;i++)
			{
				DaimonItemList[i].gameObject.SetActive(true);
				DaimonItemList[i].SetDaimonInfo( SwallowDaimonList[i],2);
				DaimonItemList[i].SetCheck(false);
			}
		}
		
		
		// Re-lays the grid and springs it back to GridPos, adding a SpringPosition if none exists.
		// The drag control is then re-initialised with the candidate count.
		if (DragControl != null)
		{	
			Grid.repositionNow = true;
			if (Grid.transform.GetComponent<SpringPosition>() == null)
			{
				Grid.transform.gameObject.AddComponent<SpringPosition>();
			}
			Grid.transform.GetComponent<SpringPosition>().target = GridPos;
			
			DragControl.Init(SwallowDaimonList.Count,4
				,0);
			
			DragControl.ReSetItem();
		}
		// Each refill drops the earlier selection, so the swallow button starts with the true-flag
		// sprite.
		SwallowDaimonId.Clear();
		if (SwallowDaimonId.Count == 0)
		{
			Helper.SetBtnSprite (swallowBg,EBTN_TYPE.BTN_BULE_FRAME,true);
		}
		
		// With no candidates, the one-key and select-all buttons get the true-flag sprite and the
		// get-daimon button is shown.
		if (SwallowDaimonList.Count == 0)
		{
			Helper.SetBtnSprite (aKeyBg,EBTN_TYPE.BTN_GREEN,true);
			Helper.SetBtnSprite (allBg,EBTN_TYPE.BTN_GREEN,true);
			Btn_GetDaimon.SetActive(true);			
		}
		else
		{
			Helper.SetBtnSprite (aKeyBg,EBTN_TYPE.BTN_GREEN);
			Helper.SetBtnSprite (allBg,EBTN_TYPE.BTN_GREEN);
			Btn_GetDaimon.SetActive(false);
		}
	}
	
	public override void OnUIEvent (string name, EUIEvent envent)
	{
		switch(envent)
		{
			case EUIEvent.OnClick:
			{
				_OnClick(name);
			}
			break;
		}
	}
	
	void _OnClick(string btnname)
	{
		// A row click toggles that row. Its id is added or removed only while the main daimon is
		// below max level, so at max level the row looks checked but nothing is chosen. Checking
		// hides select-all and sets both toggles to 0; unchecking shows select-all and sets both
		// back to 1.
		if (btnname.StartsWith("SwallowItem"))
		{
			int index = int.Parse(btnname.Replace("SwallowItem",string.Empty));
			
			if (!DaimonItemList[index].GetIsChoose())
			{
				DaimonItemList[index].SetCheck(true);
				if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(UnitySingleton<UIManager>.Instance.GetUIDaimon().SetSwallowMainID()).IsMaxLevel())
				{
				SwallowDaimonId.Add(DaimonItemList[index].DaimonID);
				}
				UnitySingleton<UIManager>.Instance.GetUIDaimon().RestSetPro(SwallowDaimonId);
				Btn_AllSelectObj.SetActive(false);
				if (CurState1 == 1)
				{
					CurState1 = 0;
					aKeyLable.text = UnitySingleton<DataManager>.Instance.GetString(160201);
				}
				if (CurState2 == 1)
				{
					CurState2 = 0;
					allLable.text = UnitySingleton<DataManager>.Instance.GetString(160201);
				}
			}
			else
			{
				DaimonItemList[index].SetCheck(false);
				if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(UnitySingleton<UIManager>.Instance.GetUIDaimon().SetSwallowMainID()).IsMaxLevel())
				{
				SwallowDaimonId.Remove (DaimonItemList[index].DaimonID);
				}
				UnitySingleton<UIManager>.Instance.GetUIDaimon().RestSetPro(SwallowDaimonId);
				Btn_AllSelectObj.SetActive(true);
				if (CurState1 == 0)
				{
					CurState1 = 1;
					aKeyLable.text = UnitySingleton<DataManager>.Instance.GetString(160030);
				}
				if (CurState2 == 0)
				{
					CurState2 = 1;
					allLable.text = UnitySingleton<DataManager>.Instance.GetString(160031);
				}
			}
		}
		
		switch(btnname)
		{
			// Starts from an empty choice and resets select-all to 1. In state 1 it checks visible
			// rows of quality 3 or lower and, below max level, chooses every such candidate,
			// visible or not; qualities 2, 5, 3 choose the first and third. In state 0 it unchecks
			// the visible rows.
			case "Btn_AKeySelect":
			{
				SwallowDaimonId.Clear();
				if (SwallowDaimonList.Count == 0)
				{
					return;
				}
				int Num = 0;
				if (CurState2 == 0)
				{
					CurState2 = 1;
					allLable.text = UnitySingleton<DataManager>.Instance.GetString(160031);
				}
				
				if (CurState1>0)
				{
					if (DaimonItemList.Count >= SwallowDaimonList.Count)
					{
						Num = 0;
						for (int i=0;i<SwallowDaimonList.Count;i++)
						{
							DaimonItemList[i].SetCheck(false);
							if (!DaimonItemList[i].GetIsChoose()
							    && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonItemList[i].DaimonID).GetQuality() <= 3)
							{
								DaimonItemList[i].SetCheck (true);
								Num ++;
							}
						}
					}
					else if (DaimonItemList.Count < SwallowDaimonList.Count)
					{
						Num = 0;
						for (int i=0;i<DaimonItemList.Count;i++)
						{
							DaimonItemList[i].SetCheck(false);
							if ((UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonItemList[i].DaimonID) != null)
							    &&(!DaimonItemList[i].GetIsChoose())
							    && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonItemList[i].DaimonID).GetQuality() <= 3)
							{
								DaimonItemList[i].SetCheck (true);
								Num ++;
							}
						}
					}
					// Switches to state 0 only if some visible row was checked.
					if (Num > 0)
					{
						CurState1 = 0;
						aKeyLable.text = UnitySingleton<DataManager>.Instance.GetString(160201);
					}
					if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(UnitySingleton<UIManager>.Instance.GetUIDaimon().SetSwallowMainID()).IsMaxLevel())
					{
						for (int i=0;i<SwallowDaimonList.Count;i++)
						{
							if (SwallowDaimonList[i].GetQuality() <= 3)
							{
								SwallowDaimonId.Add (SwallowDaimonList[i].id);
							}
						}
					}
				}
				else
				{
					CurState1 = 1;
					aKeyLable.text = UnitySingleton<DataManager>.Instance.GetString(160030);
					Btn_AllSelectObj.SetActive(true);
					
					if (DaimonItemList.Count >= SwallowDaimonList.Count)
					{
						for (int i=0;i<SwallowDaimonList.Count;i++)
						{
							DaimonItemList[i].SetCheck(false);
						}
					}
					else if (DaimonItemList.Count < SwallowDaimonList.Count)
					{
						for (int i=0;i<DaimonItemList.Count;i++)
						{
							DaimonItemList[i].SetCheck(false);
						}
					}
				}
				UnitySingleton<UIManager>.Instance.GetUIDaimon().RestSetPro(SwallowDaimonId);
			}
			break;
			
			// Works like one-key without the quality limit: state 1 checks all visible rows and
			// chooses every candidate, while state 0 unchecks them and chooses none.
			case "Btn_AllSelect":
			{
				SwallowDaimonId.Clear();
				if (SwallowDaimonList.Count == 0)
				{
					return;
				}

				if(CurState1 == 0)
				{
					CurState1 = 1;
					aKeyLable.text = UnitySingleton<DataManager>.Instance.GetString(160030);
				}
				if (CurState2 > 0)
				{		
					CurState2 = 0;			
					allLable.text = UnitySingleton<DataManager>.Instance.GetString(160201);
					if (DaimonItemList.Count >= SwallowDaimonList.Count)
					{
						for (int i=0;i<SwallowDaimonList.Count;i++)
						{
							if (!DaimonItemList[i].GetIsChoose())
							{
								DaimonItemList[i].SetCheck(true);
							}
						}
					}
					else if (DaimonItemList.Count < SwallowDaimonList.Count)
					{
						for (int i=0;i<DaimonItemList.Count;i++)
						{
							if (!DaimonItemList[i].GetIsChoose())
							{
								DaimonItemList[i].SetCheck(true);
							}
						}
					}
					if (!UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(UnitySingleton<UIManager>.Instance.GetUIDaimon().SetSwallowMainID()).IsMaxLevel())
					{
						for (int i=0;i<SwallowDaimonList.Count;i++)
						{
							SwallowDaimonId.Add (SwallowDaimonList[i].id);
						}
					}
				}
				else
				{
					CurState2 = 1;
					allLable.text = UnitySingleton<DataManager>.Instance.GetString(160031);
					if (DaimonItemList.Count >= SwallowDaimonList.Count)
					{
						for (int i=0;i<SwallowDaimonList.Count;i++)
						{
							DaimonItemList[i].SetCheck(false);
						}
					}
					else if (DaimonItemList.Count < SwallowDaimonList.Count)
					{
						for (int i=0;i<DaimonItemList.Count;i++)
						{
							DaimonItemList[i].SetCheck(false);
						}
					}
				}
				UnitySingleton<UIManager>.Instance.GetUIDaimon().RestSetPro(SwallowDaimonId);
			}
			break;
			
			// An empty choice does nothing. Any chosen daimon of quality 4 or more raises tip
			// 160200, with this window as handler; otherwise the message is sent at once.
			case "Btn_SwallowSelect":
			{
				int swallownum = 0;
				if (SwallowDaimonId.Count == 0)
				{
					return;
				}
				for (int i=0;i<SwallowDaimonId.Count;i++)
				{
					if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(SwallowDaimonId[i]).GetQuality() >= 4)
					{
						swallownum ++;
					}
				}
				
				if (swallownum > 0)
				{
					UnitySingleton<UIManager>.Instance.CreateTip(false,160200,UnitySingleton<DataManager>.Instance.GetString(160200),this);
					return;
				}
				
				 SendSwallowMsg();
			}
			break;
			
			case "Btn_close":
			{
				UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowReturnUI();
			}
			break;
			
			case "Btn_GetDaimon":
			{
				UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowRoleUI();
				UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowUI(2);
			}
			break;
		}
		
		// After any click that did not return early, the swallow sprite follows whether anything
		// is chosen, and the other buttons follow whether any candidates exist.
		if (SwallowDaimonId.Count != 0)
		{
			Helper.SetBtnSprite (swallowBg,EBTN_TYPE.BTN_BULE_FRAME);
		}
		else
		{
			Helper.SetBtnSprite (swallowBg,EBTN_TYPE.BTN_BULE_FRAME,true);
		}
		
		if (SwallowDaimonList.Count == 0)
		{
			Helper.SetBtnSprite (aKeyBg,EBTN_TYPE.BTN_GREEN,true);
			Helper.SetBtnSprite (allBg,EBTN_TYPE.BTN_GREEN,true);
			Btn_GetDaimon.SetActive(true);
		}
		else
		{
			Helper.SetBtnSprite (aKeyBg,EBTN_TYPE.BTN_GREEN);
			Helper.SetBtnSprite (allBg,EBTN_TYPE.BTN_GREEN);
			Btn_GetDaimon.SetActive(false);
		}
	}
	
	/// <summary>
	/// Packs the main id, the count and the chosen ids in order into MSGC2S_DAIMON_COMPOSE,
	/// serializes it with MySerializer and sends it on the game connection. The selection is kept.
	/// </summary>
	void SendSwallowMsg()
	{
		MSGC2S_DAIMON_COMPOSE msg = new MSGC2S_DAIMON_COMPOSE ();
		msg.nMainID = UnitySingleton<UIManager>.Instance.GetUIDaimon().SetSwallowMainID();
		msg.num = SwallowDaimonId.Count;
		msg.data = new int[msg.num];
		for(int i=0;i<msg.num;i++)
		{
			msg.data[i] = SwallowDaimonId[i];
			Helper.Log("SwallowDaimonId[i]" + SwallowDaimonId[i]);
		}
		UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
	}
	
	
	/// <summary>
	/// Sends only on OK for tip 160200 from the swallow check.
	/// </summary>
	public override void OnMessageBox (int index, EBtnType btnType)
	{
		switch(btnType)
		{
			case EBtnType.OK:
			if (index == 160200)
			{
				SendSwallowMsg();
			}
			break;
		}
	}
	
	public override void OnUpdatePage(int index)
	{
		ShowDaimonPage (index);
	}
	
	/// <summary>
	/// index is the page's offset into the candidates. Rows whose ids are in SwallowDaimonId are
	/// checked again, so choices survive paging. For example, index 20 with 25 candidates fills
	/// rows 0-4 and hides rows 5-19 with DaimonID 0.
	/// </summary>
	void ShowDaimonPage(int index)
	{
		for (int i=0;i<DaimonMaxItemNum;i++)
		{
			
			if (index < SwallowDaimonList.Count)
			{
				DaimonItemList[i].gameObject.SetActive(true);
				DaimonItemList[i].SetDaimonInfo(SwallowDaimonList[index],2);
				DaimonItemList[i].SetCheck(false);
				if (SwallowDaimonId.Contains( SwallowDaimonList[index].id))
				{
					DaimonItemList[i].SetCheck(true);
				}
				index ++;
			}
			else
			{
				DaimonItemList[i].gameObject.SetActive(false);
				DaimonItemList[i].DaimonID = 0;
			}
		}	
	}
}
