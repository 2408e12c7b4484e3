/*
 * Pet data records and their display helpers. PetData holds a pet's full stats. It maps the
 * Quality tier, element and kind to icon names, color-tagged names and localized strings from
 * DataManager. PetShowData carries only what is needed to show a pet in the world. Both take their
 * shown name from a custom name or, when that is empty, from the localized string at NameIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PetData
{
	public uint ID;

	public uint Index;

	public int NameIndex;

	public float fScale;

	public int ModelID;

	public int IconID;

	public int Quality;

	public int startRank;

	public int element;

	public int petType;

	public int level;

	public int maxLevel;

	public uint CurExp;

	public uint CurMaxExp;

	public uint Hp;

	public uint AddHp;

	public uint Mp;

	public uint AddMp;

	public int PhyMinAttack;

	public int PhyMinAddAttack;

	public int PhyMaxAttack;

	public int PhyMaxAddAttack;

	public int EleMinAttack;

	public int EleMinAddAttack;

	public int EleMaxAttack;

	public int EleMaxAddAttack;

	public int PhyDefense;

	public int PhyAddDefense;

	public int EleDefense;

	public int EleAddDefense;

	public int CtValue;

	public int CtAddValue;

	public int HitValue;

	public int HitAddValue;

	public int DodgeValue;

	public int DodgeAddValue;

	public int TenValue;

	public int TenAddValue;

	public int curEnergy;

	public List<PlayersPetSkill> petSkills = new List<PlayersPetSkill>();

	private string showName;

	public string PetShowName
	{
		get
		{
			// A null or empty custom name falls back to the localized name, so assigning an empty
			// name restores the default.
			if (string.IsNullOrEmpty(this.showName))
			{
				return UnitySingleton<DataManager>.Instance.GetString(this.NameIndex);
			}
			return this.showName;
		}
		set
		{
			this.showName = value;
		}
	}

	public PetData()
	{
		this.fScale = 1f;
		this.ModelID = 0;
	}

	public string GetPetQualitylIconName()
	{
		string result = string.Empty;
		// Quality runs from 1 to 11 in five tiers: 1, 2–3, 4–6, 7–10 and 11. Any other value gives
		// an empty result here and in GetPetName.
		switch (this.Quality)
		{
		case 1:
			result = "Icon_0200";
			break;
		case 2:
		case 3:
			result = "Icon_0026";
			break;
		case 4:
		case 5:
		case 6:
			result = "Icon_0027";
			break;
		case 7:
		case 8:
		case 9:
		case 10:
			result = "Icon_0028";
			break;
		case 11:
			result = "Icon_0029";
			break;
		}
		return result;
	}

	public string GetPetName()
	{
		string result = string.Empty;
		switch (this.Quality)
		{
		case 1:
			// Each tier wraps the localized name in an [rrggbb] color tag closed by [-]. Quality
			// 5, for example, gives the name tagged [0081ff].
			result = "[ffffff]" + UnitySingleton<DataManager>.Instance.GetString(this.NameIndex) + "[-]";
			break;
		case 2:
		case 3:
			result = "[1eff00]" + UnitySingleton<DataManager>.Instance.GetString(this.NameIndex) + "[-]";
			break;
		case 4:
		case 5:
		case 6:
			result = "[0081ff]" + UnitySingleton<DataManager>.Instance.GetString(this.NameIndex) + "[-]";
			break;
		case 7:
		case 8:
		case 9:
		case 10:
			result = "[a335ff]" + UnitySingleton<DataManager>.Instance.GetString(this.NameIndex) + "[-]";
			break;
		case 11:
			result = "[ff8000]" + UnitySingleton<DataManager>.Instance.GetString(this.NameIndex) + "[-]";
			break;
		}
		return result;
	}

	public string GetPetAddQuality()
	{
		string result = string.Empty;
		// The plus badge counts steps within a tier: 5 is +1 and 6 is +2 in the 4–6 tier, and 10
		// is +3 in the 7–10 tier. The first quality of each tier, and 11, get no badge.
		switch (this.Quality)
		{
		case 3:
			result = "[1eff00]+1[-]";
			break;
		case 5:
			result = "[0081ff]+1[-]";
			break;
		case 8:
			result = "[a335ff]+1[-]";
			break;
		case 6:
			result = "[0081ff]+2[-]";
			break;
		case 9:
			result = "[a335ff]+2[-]";
			break;
		case 10:
			result = "[a335ff]+3[-]";
			break;
		}
		return result;
	}

	public bool ShowPetAddQuality()
	{
		bool result = false;
		// Returns true for exactly the qualities that GetPetAddQuality gives a badge, so the two
		// lists must change together.
		switch (this.Quality)
		{
		case 2:
		case 4:
		case 7:
		case 11:
			result = false;
			break;
		case 3:
		case 5:
		case 6:
		case 8:
		case 9:
		case 10:
			result = true;
			break;
		}
		return result;
	}

	public string GetPetElementIconName()
	{
		string result = string.Empty;
		// Element values not listed return an empty icon name.
		switch ((EPetAttribute)this.element)
		{
		case EPetAttribute.EPA_WATER:
			result = "Icon_0165";
			break;
		case EPetAttribute.EPA_FIRE:
			result = "Icon_0169";
			break;
		case EPetAttribute.EPA_WIND:
			result = "Icon_0167";
			break;
		case EPetAttribute.EPA_THUNDER:
			result = "Icon_0170";
			break;
		case EPetAttribute.EPA_LIGHT:
			result = "Icon_0168";
			break;
		case EPetAttribute.EPA_DARK:
			result = "Icon_0164";
			break;
		}
		return result;
	}

	public string GetPetElementDesc()
	{
		string result = string.Empty;
		switch ((EPetAttribute)this.element)
		{
		case EPetAttribute.EPA_WATER:
			result = UnitySingleton<DataManager>.Instance.GetString(192034);
			break;
		case EPetAttribute.EPA_FIRE:
			result = UnitySingleton<DataManager>.Instance.GetString(192032);
			break;
		case EPetAttribute.EPA_WIND:
			result = UnitySingleton<DataManager>.Instance.GetString(192033);
			break;
		case EPetAttribute.EPA_THUNDER:
			result = UnitySingleton<DataManager>.Instance.GetString(192035);
			break;
		case EPetAttribute.EPA_LIGHT:
			result = UnitySingleton<DataManager>.Instance.GetString(192036);
			break;
		case EPetAttribute.EPA_DARK:
			result = UnitySingleton<DataManager>.Instance.GetString(192037);
			break;
		}
		return result;
	}

	public void ShowPetStarRank(UISlicedSprite[] obj)
	{
		// Needs exactly five sprites. The first startRank sprites are shown and the rest hidden,
		// so startRank 3 shows indices 0 to 2. startRank must stay within 0 to 5.
		if (obj != null && obj.Length == 5)
		{
			for (int i = 0; i < this.startRank; i++)
			{
				((Component)obj[i]).gameObject.SetActive(true);
			}
			for (int j = this.startRank; j < 5; j++)
			{
				((Component)obj[j]).gameObject.SetActive(false);
			}
		}
	}

	public void ChangePetStarColor(UISlicedSprite[] obj)
	{
		if (obj != null && obj.Length == 5)
		{
			// All five stars take one sprite per quality tier; an unknown quality leaves the
			// sprites as they were.
			switch (this.Quality)
			{
			case 1:
			{
				for (int i = 0; i < obj.Length; i++)
				{
					obj[i].spriteName = "Icon_0178";
				}
				break;
			}
			case 2:
			case 3:
			{
				for (int j = 0; j < obj.Length; j++)
				{
					obj[j].spriteName = "Icon_0180";
				}
				break;
			}
			case 4:
			case 5:
			case 6:
			{
				for (int k = 0; k < obj.Length; k++)
				{
					obj[k].spriteName = "Icon_0181";
				}
				break;
			}
			case 7:
			case 8:
			case 9:
			case 10:
			{
				for (int l = 0; l < obj.Length; l++)
				{
					obj[l].spriteName = "Icon_0182";
				}
				break;
			}
			case 11:
			{
				for (int m = 0; m < obj.Length; m++)
				{
					obj[m].spriteName = "Icon_0179";
				}
				break;
			}
			}
		}
	}

	public string GetPetType()
	{
		string result = string.Empty;
		// Kinds not listed return an empty string, and GetPetTypeDesc does the same.
		switch ((EPetKind)this.petType)
		{
		case EPetKind.EPET_ATTACK_PHY:
			result = UnitySingleton<DataManager>.Instance.GetString(160386);
			break;
		case EPetKind.EPET_ATTACK_ELE:
			result = UnitySingleton<DataManager>.Instance.GetString(160387);
			break;
		case EPetKind.EPET_DEFENSE_PHY:
			result = UnitySingleton<DataManager>.Instance.GetString(160388);
			break;
		case EPetKind.EPET_DEFENSE_ELE:
			result = UnitySingleton<DataManager>.Instance.GetString(160389);
			break;
		case EPetKind.EPET_ASSIST:
			result = UnitySingleton<DataManager>.Instance.GetString(160390);
			break;
		case EPetKind.EPET_LIFE:
			result = UnitySingleton<DataManager>.Instance.GetString(160391);
			break;
		case EPetKind.EPET_MATERIAL:
			result = UnitySingleton<DataManager>.Instance.GetString(160392);
			break;
		}
		return result;
	}

	public string GetPetTypeDesc()
	{
		string result = string.Empty;
		switch ((EPetKind)this.petType)
		{
		case EPetKind.EPET_ATTACK_PHY:
			result = UnitySingleton<DataManager>.Instance.GetString(192043);
			break;
		case EPetKind.EPET_ATTACK_ELE:
			result = UnitySingleton<DataManager>.Instance.GetString(192044);
			break;
		case EPetKind.EPET_DEFENSE_PHY:
			result = UnitySingleton<DataManager>.Instance.GetString(192045);
			break;
		case EPetKind.EPET_DEFENSE_ELE:
			result = UnitySingleton<DataManager>.Instance.GetString(192046);
			break;
		case EPetKind.EPET_ASSIST:
			result = UnitySingleton<DataManager>.Instance.GetString(192049);
			break;
		case EPetKind.EPET_LIFE:
			result = UnitySingleton<DataManager>.Instance.GetString(192047);
			break;
		case EPetKind.EPET_MATERIAL:
			result = UnitySingleton<DataManager>.Instance.GetString(192048);
			break;
		}
		return result;
	}
}

public class PetShowData
{
	public uint PetID;

	public int NameIndex;

	private string showname;

	public int ModelID;

	public float fScale;

	public int Star;

	public int Quanity;

	public string PetShowName
	{
		get
		{
			if (string.IsNullOrEmpty(this.showname))
			{
				return UnitySingleton<DataManager>.Instance.GetString(this.NameIndex);
			}
			return this.showname;
		}
		set
		{
			this.showname = value;
		}
	}

	/// <summary>
	/// Starts with scale 1 and no custom name, so PetShowName falls back to the localized name
	/// until a name is set.
	/// </summary>
	public PetShowData()
	{
		this.NameIndex = 0;
		this.showname = string.Empty;
		this.PetShowName = string.Empty;
		this.fScale = 1f;
		this.Star = 0;
		this.Quanity = 0;
	}
}
