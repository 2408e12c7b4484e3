/*
 * Shows the main player's eight daimon slots, each as locked, unlocked but empty, or filled, along
 * with a packed list of property texts and an attack total. Show runs InitCompent, which looks up
 * the child widgets and resets every slot to the locked look. It then runs InitData, which places
 * each equipped daimon into slot pos-1 through SetPosInfo and marks the remaining unlocked slots
 * as empty. DaimonID is the state shared by click handling, UpPropShow and both UpEquipDaimon
 * overloads, with 0 marking an empty slot. All arrays are fixed at eight, so pos values and the
 * level table must fit that range.
 */
using UnityEngine;

public class UIRoleDaimonInfo : UIWindow 
{
	UILabel AttackValueLabel;
	UILabel NextLevelLabel;
	Transform RoleTran;
	GameObject objModel;
	UILabel[] PropLabel = new UILabel[8];
	UILabel[] LevelLabel = new UILabel[8];
	UILabel[] NeedLevelLable = new UILabel[8];
	UISlicedSprite[] IconSpr = new UISlicedSprite[8];
	/// <summary>
	/// Daimon id per slot; 0 means empty or locked, which is what clicks and UpPropShow test for.
	/// </summary>
	int[] DaimonID = new int[8];
	TweenAlpha[] tweenAlpha = new TweenAlpha[8];
	GameObject[] effectObj = new GameObject[8];
	bool	bInit = false;
	
	
	/// <summary>
	/// Finds the widgets under DaimonList/DaimonItem{i} when bInit is false, so slots 0 to 7 must
	/// all exist. It then always returns every slot to the locked look with its need-level text.
	/// That text reads DaimonLevelList[i], so the list needs at least eight entries.
	/// </summary>
	void InitCompent()
	{
		if (!bInit)
		{
			AttackValueLabel = transform.FindChild("AttackLabel").GetComponent<UILabel>();
			NextLevelLabel = transform.FindChild("NextLevelLabel").GetComponent<UILabel>();
			RoleTran = transform.FindChild("ModelPos");
			for (int i=0;i<8;i++)
			{
				DaimonID[i] = 0;
				PropLabel[i] = transform.FindChild("Label" + i).GetComponent<UILabel>();
				LevelLabel[i] = transform.Find("DaimonList/DaimonItem" + i+"/LevelLabel").GetComponent<UILabel>();
				IconSpr[i] = transform.Find("DaimonList/DaimonItem" + i+"/Icon").GetComponent<UISlicedSprite>();
				tweenAlpha[i] = IconSpr[i].GetComponent<TweenAlpha>();
				effectObj[i] = transform.Find("DaimonList/DaimonItem" + i+"/Effect").gameObject;
				NeedLevelLable[i] = transform.Find("DaimonList/DaimonItem" + i+"/needLevel").GetComponent<UILabel>();
			}
		}
		for (int i=0;i<8;i++)
		{
			DaimonID[i] = 0;
			PropLabel[i].gameObject.SetActive(false);
			LevelLabel[i].gameObject.SetActive(false);
			IconSpr[i].spriteName = "Icon_0079";
			IconSpr[i].gameObject.transform.localScale = new Vector3(58, 58, 1);
			tweenAlpha[i].enabled = false;
			effectObj[i].SetActive(false);
			NeedLevelLable[i].gameObject.SetActive(true);
			NeedLevelLable[i].text = "" + "LV." 
				+ UnitySingleton<DataManager>.Instance.DaimonLevelInfo.DaimonLevelList[i].Level;
			
			
		}
	}
	
	/// <summary>
	/// Widgets must be found and reset before InitData fills them.
	/// </summary>
	public override void Show ()
	{
		base.Show ();
		InitCompent ();
		InitData ();
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
	}
	void InitData()
	{
		// Equipped daimons have pos 1 to 8 and land in slot pos-1; pos 0 means not equipped and is
		// skipped.
		for (int i=0;i<UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count;i++)
		{
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
			{
				SetPosInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i],0);
			}
		}
		
		
		for(int i=0;i<8;i++)
		{
			// Slot i is unlocked when i < UnlockDaimonNum. For example, with UnlockDaimonNum 3,
			// slots 0 to 2 are unlocked and slots 3 to 7 keep the locked look. Unlocked slots left
			// empty by the equip pass get the add sprite with its alpha tween on.
			if (i < UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
			{
				if (DaimonID[i] == 0)
				{
					LevelLabel[i].gameObject.SetActive(false);
					IconSpr[i].spriteName =  "ICON_+";
					IconSpr[i].gameObject.transform.localScale = new Vector3(40,40,1);
					tweenAlpha[i].enabled = true;
					effectObj[i].SetActive(false);
					NeedLevelLable[i].gameObject.SetActive(false);
				}
			}
			else
			{
				DaimonID[i] = 0;
				LevelLabel[i].gameObject.SetActive(false);
				IconSpr[i].spriteName = "Icon_0079";
				IconSpr[i].gameObject.transform.localScale = new Vector3(58,58,1);
				tweenAlpha[i].enabled = false;
				effectObj[i].SetActive(false);
				NeedLevelLable[i].gameObject.SetActive(true);
				NeedLevelLable[i].text = "" + "LV." 
					+ UnitySingleton<DataManager>.Instance.DaimonLevelInfo.DaimonLevelList[i].Level;
			
			}
			
		}
		UpPropShow ();
		
		AttackValueLabel.text = UnitySingleton<DataManager>.Instance.GetString(100311) +
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonAttackvalue();
		NextLevelLabel.text = UnitySingleton<DataManager>.Instance.GetString(100315,
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().NextNeedLevel.ToString());
	}
	
	/// <summary>
	/// Builds the player model from gender, occupation, head, stature, constellation and current
	/// equipment, then puts it under ModelPos at unit scale and zero position. It does nothing
	/// unless showWindow is set.
	/// </summary>
	void ShowCharactorModel()
	{
		if (	showWindow)
		{	
			PlayerDisplay info = new PlayerDisplay(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byGender,
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation,
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byHead,
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byStature,
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byConstellation);
			
			objModel = UnitySingleton<UIManager>.Instance.ShowUICharacter(
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetCurEquip(),info);
			objModel.transform.parent = RoleTran;
			objModel.transform.localScale = Vector3.one;
			objModel.transform.localPosition = Vector3.zero;
		}
		
		
	}
	
	
	/// <summary>
	/// A click on "DaimonItem5" parses 5 and acts only if 5+1 &lt;= UnlockDaimonNum, so locked
	/// slots are ignored. An empty slot opens ShowUI(1); a filled one opens the info view for that
	/// slot's daimon.
	/// </summary>
	public override void OnUIEvent (string name, EUIEvent envent)
	{
		switch(envent)
		{
			case EUIEvent.OnClick:
			{
				if (name.StartsWith("DaimonItem"))
				{
					int index = int.Parse(name.Replace("DaimonItem",string.Empty));
				if (index +1 <= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
				{
					if (DaimonID[index] == 0)
					{
						UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowUI(1);
					}
					else
					{
					UnitySingleton<UIManager>.Instance.GetUIDaimon().ShowDaimonInfo
							(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonID[index]));
					}	
				}
					
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Clears every slot to empty or locked by unlock count, lays the equipped daimons back in,
	/// then redoes the property texts.
	/// </summary>
	public void UpEquipDaimon()
	{
		for (int i=0;i<8;i++)
		{
			SetPosInfo(null,i);
		}
		for (int i=0;i<UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList.Count;i++)
		{

			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i].pos != 0)
			{
				SetPosInfo(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MyDaimonList[i],0);
			}
		}
		
		UpPropShow (); 
	}
		
	/// <summary>
	/// Clears only the first slot holding id and gives it the empty look without checking the
	/// unlock count, then refreshes the property texts. If nothing matches, no slot changes.
	/// </summary>
	public void UpEquipDaimon(int id)
	{
		for (int i=0;i<8;i++)
		{
		if (DaimonID[i] == id)
		{
				DaimonID[i] = 0;	
				LevelLabel[i].gameObject.SetActive(false);
				IconSpr[i].spriteName =  "ICON_+";
				IconSpr[i].gameObject.transform.localScale = new Vector3(40,40,1);
				tweenAlpha[i].enabled = true;
				effectObj[i].SetActive(false);
				NeedLevelLable[i].gameObject.SetActive(false);
					break;
			}
		}
		UpPropShow ();
	}	
	
	/// <summary>
	/// With a daimon, the slot comes from info.pos-1 and index is ignored, so pos 3 fills slot 2
	/// and pos must be 1 to 8. With null, slot index is cleared and styled as empty when index+1
	/// &lt;= UnlockDaimonNum, otherwise as locked.
	/// </summary>
	void SetPosInfo(Daimon info ,int index)
	{
		if (info != null)
		{
			DaimonID[info.pos-1] = info.id;
			LevelLabel[info.pos-1].gameObject.SetActive(true);
			LevelLabel[info.pos-1].text = info.GetShowName() + "LV." + info.level;
			IconSpr[info.pos-1].spriteName = info.GetIconName();
			IconSpr[info.pos-1].gameObject.transform.localScale = new Vector3(58,58,1);
			tweenAlpha[info.pos-1].enabled = false;
			IconSpr[info.pos-1].color = Color.white;
			effectObj[info.pos-1].SetActive(true);
			NeedLevelLable[info.pos-1].gameObject.SetActive(false);
		}
		else
		{
			DaimonID[index] = 0;			
			LevelLabel[index].gameObject.SetActive(false);
			effectObj[index].SetActive(false);
			if (index + 1 <= UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UnlockDaimonNum)
			{
				IconSpr[index].spriteName =  "ICON_+";
				IconSpr[index].gameObject.transform.localScale = new Vector3(40,40,1);
				tweenAlpha[index].enabled = true;
				NeedLevelLable[index].gameObject.SetActive(false);
			}
			else
			{
				IconSpr[index].spriteName = "Icon_0079";
				IconSpr[index].color = Color.white;
				IconSpr[index].gameObject.transform.localScale = new Vector3(58,58,1);
				tweenAlpha[index].enabled = false;
				NeedLevelLable[index].gameObject.SetActive(true);
				NeedLevelLable[index].text = "" + "LV." 
					+ UnitySingleton<DataManager>.Instance.DaimonLevelInfo.DaimonLevelList[index].Level;
				
			}
		}
	}
	
	/// <summary>
	/// Packs texts for occupied slots from label 0 upward. For example, with slots 1 and 4 filled,
	/// labels 0 and 1 show their texts and labels 2 to 7 are hidden. The attack line is rewritten
	/// afterwards.
	/// </summary>
	void UpPropShow()
	{
		int index = 0;			
		for (int i=0;i<8;i++)
		{
			if (DaimonID[i] != 0)
			{
				this.PropLabel[index].gameObject.SetActive(true);
				PropLabel[index].text  =
					UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonByID(DaimonID[i]).GetPropShow();
				index ++;
			}
		}
		for (int i=index;i<8;i++)
		{	
			PropLabel[i].gameObject.SetActive(false);
		}
		
		AttackValueLabel.text = UnitySingleton<DataManager>.Instance.GetString(100311) +
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetDaimonAttackvalue();
	}
	
	
	
	
	
}
