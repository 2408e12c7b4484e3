/*
 * Fills one row of a team list with a member's occupation, level, name, camp icon, leader marker,
 * head icon and map or online status, and exposes the row's checkbox. Child widgets are looked up
 * once by InitCompent, which ShowMember, ShowMain and Checked each call first. ShowMember draws
 * another member from a TeamMemberInfo, while ShowMain draws the local player.
 */
using UnityEngine;
public class ItemTeam : MonoBehaviour
{
	bool bInit=false;
	/// <summary>
	/// Set by ShowMember to the shown member's dwUserID so the row can be matched to that member;
	/// ShowMain leaves it unchanged.
	/// </summary>
	public uint userID;
	
	UILabel labJob;
	UILabel labLv;
	UILabel labName;
	UILabel MapName;
	UISprite  sprCamp;
	GameObject objLeader;
	UISprite sprSex;
	UICheckbox checkBoxs;

	/// <summary>
	/// Reads checkBoxs without calling InitCompent, so Checked, ShowMember or ShowMain must already
	/// have run on this row.
	/// </summary>
	public bool IsCheck()
	{
		return checkBoxs.isChecked;
	}
	
	void  InitCompent()
	{
		// The child lookups by path happen only on the first call; bInit makes every later call
		// return at once.
		if(bInit) return;
		bInit=true;
		labJob=transform.FindChild("Label_Job").GetComponent<UILabel>();
		labLv=transform.FindChild("Label_Lv").GetComponent<UILabel>();
		labName=transform.FindChild("Label_Name").GetComponent<UILabel>();
		sprCamp=transform.FindChild("spr_Camp").GetComponent<UISprite>();
		objLeader=transform.FindChild("spr_Leader").gameObject;
		sprSex = transform.FindChild("spr_Sex").GetComponent<UISprite>();
		MapName=transform.FindChild("Label_MapName").GetComponent<UILabel>();
		checkBoxs = GetComponent<UICheckbox>();
	}
	
	public void Checked(bool bCheck)
	{
		InitCompent();
		checkBoxs.isChecked = bCheck;
	}
	
	string getOccName(byte occ)
	{
		// Occupation codes 1 to 3 map to three string-table entries; any other code keeps the
		// empty string, so the job label shows blank.
		string occName=string.Empty;
		switch(occ)
		{
		case 1:
			occName=UnitySingleton<DataManager>.Instance.GetString(90004);//法师
			break;
		case 2:
			occName=UnitySingleton<DataManager>.Instance.GetString(90005);//战士
			break;
		case 3:
			occName=UnitySingleton<DataManager>.Instance.GetString(90006);//牧师
			break;
		}
		return occName;
	}
	
	public void ShowMember(TeamMemberInfo member)
	{
		gameObject.SetActive(true);
		InitCompent();
		
		labJob.text = getOccName(member.dwOccupation);
		labLv.text = "LV."+member.byLevel.ToString();
		labName.text = member.szName;
		// Camp 0 hides the camp sprite; any other value is narrowed to a byte for the icon lookup.
		if(member.dwCamp != 0)
		{
			sprCamp.gameObject.SetActive(true);
			sprCamp.spriteName = MySingleton<Helper>.Instance.GetCampIcon((byte)member.dwCamp);
		}
		else
		{
			sprCamp.gameObject.SetActive(false);
		}
		
		objLeader.SetActive(UnitySingleton<DataManager>.Instance.teamLeaderID == member.dwUserID);
		sprSex.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(member.headid);
		userID = member.dwUserID;
		if(member.byOnline != 0)//在线
		{
			// Only map ids above 1 are looked up; 0 or 1, like a name that resolves to empty,
			// falls back to string 100156.
			if(member.MapResID > 1)
			{
				string mapName = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<SceneManager>.Instance.GetMapName((int)member.MapResID));
				if(!mapName.Equals(string.Empty))
				{
					MapName.text = "[00ff00]"+mapName+"[-]";
				}else{
					MapName.text = UnitySingleton<DataManager>.Instance.GetString(100156);//未开启
				}
			}else{
				MapName.text = UnitySingleton<DataManager>.Instance.GetString(100156);//未开启
			}	
		}
		else//离线
		{
			MapName.text = UnitySingleton<DataManager>.Instance.GetString(100157);//离线
		}
	}
	
	/// <summary>
	/// 自己
	/// </summary>
	public void ShowMain()
	{
		gameObject.SetActive(true);
		InitCompent();
		Player mainp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
		labJob.text = getOccName(mainp.byOccupation);
		labLv.text = "LV."+mainp.byLevel.ToString();
		labName.text = mainp.DisName;
		if(mainp.m_btCamp!=0)
		{
			sprCamp.gameObject.SetActive(true);
			sprCamp.spriteName = MySingleton<Helper>.Instance.GetCampIcon(mainp.m_btCamp);
		}
		else
		{
			sprCamp.gameObject.SetActive(false);
		}
		objLeader.SetActive(UnitySingleton<DataManager>.Instance.teamLeaderID == mainp.ID);
		sprSex.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(mainp.byHead);
		// Unlike ShowMember there is no online check, and the map comes from the scene's current
		// map id rather than from a member field.
		string mapName = UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<SceneManager>.Instance.GetMapName((int)UnitySingleton<SceneManager>.Instance.CurMapID));
		if(!mapName.Equals(string.Empty))
		{
			MapName.text = "[00ff00]"+mapName+"[-]";
		}
		else 
		{
			MapName.text = UnitySingleton<DataManager>.Instance.GetString(100156);//未开启
		}
			
	}
}
