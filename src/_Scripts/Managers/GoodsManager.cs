/*
 * Loads item definitions from asset bundles, indexes them by numeric index and by name, and tracks
 * item drops placed in the world. Init must run first: it starts the loading coroutine, which sets
 * LoadingOver once the file list has been read, and it creates the drop table and pool that
 * CreateDrop, GetDropGoods, DeleteDropGoods and ClearAllDropGoods share. The inlay helpers resolve
 * an index through GetGoods and then walk that item's addon table, passing each entry to
 * GetAddonAtckValue or GetAddonString. The remaining helpers map quality, equipment and stone
 * codes to icon names, inlay compatibility and sort order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public class GoodsManager : UnitySingleton<GoodsManager>, IManager
{
	/// <summary>
	/// Maps an item's name to its index and is filled only by LoadGoodsData; when two items share a
	/// name, the first one loaded keeps the entry.
	/// </summary>
	private Dictionary<string, int> GoodsIDList = new Dictionary<string, int>();

	/// <summary>
	/// Item definitions keyed by index; the first definition loaded for an index is kept, and later
	/// ones with the same index are logged and dropped.
	/// </summary>
	private Dictionary<int, GoodsData> GoodsInfo = new Dictionary<int, GoodsData>();

	/// <summary>
	/// Active drops keyed by uint ID, each value a DropGoods component; it stays null until Init
	/// runs, so every drop method depends on Init having been called.
	/// </summary>
	private Hashtable DropGoodsList;

	/// <summary>
	/// False while LoadGoodsData runs; it becomes true only when the file list loads without error,
	/// even if some of the listed files then fail.
	/// </summary>
	public bool LoadingOver;

	/// <summary>
	/// Returns null and logs an error for an index that was never loaded, which includes any call
	/// made before LoadingOver is true.
	/// </summary>
	public GoodsData GetGoods(int id)
	{
		if (this.GoodsInfo.ContainsKey(id))
		{
			return this.GoodsInfo[id];
		}
		Helper.LogError.Invoke("GoodsData Can't find id: " + id);
		return null;
	}

	/// <summary>
	/// Returns ModelidMale for sex 1 and ModelidFemale for sex 2; any other sex value, or an
	/// unknown index, gives -1.
	/// </summary>
	public int GetModelIDBySex(int id, byte sex)
	{
		if (this.GetGoods(id) == null)
		{
			return -1;
		}
		if (sex == 1)
		{
			return this.GetGoods(id).ModelidMale;
		}
		if (sex == 2)
		{
			return this.GetGoods(id).ModelidFemale;
		}
		return -1;
	}

	/// <summary>
	/// Resolves the name to an index through GoodsIDList and then to the definition; a miss at the
	/// name step logs here, and a miss at the index step logs inside GetGoods(int).
	/// </summary>
	public GoodsData GetGoods(string oldname)
	{
		if (this.GoodsIDList.ContainsKey(oldname))
		{
			return this.GetGoods(this.GoodsIDList[oldname]);
		}
		Helper.LogError.Invoke("GoodsData Can't find name: " + oldname);
		return null;
	}

	/// <summary>
	/// Loading is asynchronous, so item data is not yet available when this returns true and
	/// callers must wait for LoadingOver; the EmpDrop pool created here is the one CreateDrop takes
	/// objects from.
	/// </summary>
	public bool Init()
	{
		base.StartCoroutine(this.LoadGoodsData());
		this.DropGoodsList = new Hashtable();
		UnitySingleton<PoolManager>.Instance.CreatePool("EmpDrop", (GameObject)Resources.Load("DropObj"), 5, false);
		return true;
	}

	/// <summary>
	/// Reads the goods list bundle to get the item file names, then downloads each file's bundle in
	/// turn, yielding once per download so only one request is open at a time.
	/// </summary>
	private IEnumerator LoadGoodsData()
	{
		this.LoadingOver = false;
		string url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_goods_goodsList");
		WWW _www = new WWW(url);
		yield return _www;
		// An error on the list itself ends loading with nothing indexed, and LoadingOver stays
		// false.
		if (_www.error != null)
		{
			Helper.LogError.Invoke(_www.error);
		}
		else
		{
			// The bundle's main asset holds the XML text; Unload(false) releases the bundle but
			// keeps the objects already loaded from it.
			FileConfig files = MyXML.LoadXml<FileConfig>(_www.assetBundle.mainAsset as TextAsset);
			_www.assetBundle.Unload(false);
			_www = null;
			int j = 0;
			while (j < files.files.Count)
			{
				GoodsSet Allgoods = new GoodsSet();
				// The asset key is the file name without its .xml suffix, so a file listed as
				// weapon.xml is fetched as xml_goods_weapon.
				url = UnitySingleton<AssetManager>.Instance.GetUrl("xml_goods_" + files.files[j].FName.Replace(".xml", string.Empty));
				_www = new WWW(url);
				yield return _www;
				// A failed file is logged and skipped, and the loop still moves on to the next
				// file.
				if (_www.error != null)
				{
					Helper.LogError.Invoke(_www.error);
				}
				else
				{
					Allgoods = MyXML.LoadXml<GoodsSet>(_www.assetBundle.mainAsset as TextAsset);
					_www.assetBundle.Unload(false);
					_www = null;
					// A set that failed to parse or has no items adds nothing.
					if (Allgoods != null && Allgoods.GoodsList.Count != 0)
					{
						for (int i = 0; i < Allgoods.GoodsList.Count; i++)
						{
							GoodsData addobj = Allgoods.GoodsList[i];
							// Builds the per-type addon lookup that the inlay helpers iterate;
							// Dictionary.Add throws if one item lists the same addon type twice.
							addobj.additionIndex = new Dictionary<EGOODS_ADDON_PRO, AddonInfo>();
							for (int k = 0; k < addobj.addInfo.Count; k++)
							{
								addobj.additionIndex.Add((EGOODS_ADDON_PRO)addobj.addInfo[k].type, addobj.addInfo[k]);
							}
							// A repeated name keeps its first index; the later item can still be
							// found by index if its own index is new.
							if (!this.GoodsIDList.ContainsKey(addobj.GoodsName))
							{
								this.GoodsIDList.Add(addobj.GoodsName, addobj.GoodIndex);
							}
							else
							{
								Helper.LogError.Invoke("物品名重复  " + addobj.GoodsName);
							}
							if (!this.GoodsInfo.ContainsKey(addobj.GoodIndex))
							{
								this.GoodsInfo.Add(addobj.GoodIndex, addobj);
							}
							else
							{
								Helper.LogError.Invoke("物品ID重复 " + addobj.GoodIndex);
							}
							addobj = null;
						}
					}
					Allgoods = null;
				}
				j++;
			}
			this.LoadingOver = true;
		}
		yield break;
	}

	/// <summary>
	/// An ID that is already present is ignored, so a repeated spawn creates no second object. A
	/// new drop takes a pooled object, sits under the pool root on the Monster layer, and survives
	/// scene loads until it is deleted or cleared.
	/// </summary>
	public void CreateDrop(uint id, float x, float z, Goods goods)
	{
		if (!this.DropGoodsList.ContainsKey(id))
		{
			GameObject gameObject = UnitySingleton<PoolManager>.Instance.GetPool("EmpDrop").GetObject();
			gameObject.transform.parent = UnitySingleton<PoolManager>.Instance.RootObject;
			gameObject.SetActive(true);
			gameObject.layer = LayerMask.NameToLayer("Monster");
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			// The component is added only when the pooled object lacks one, so a reused object
			// keeps its existing DropGoods.
			DropGoods dropGoods = gameObject.GetComponent<DropGoods>();
			if (dropGoods == null)
			{
				dropGoods = gameObject.AddComponent<DropGoods>();
			}
			dropGoods.Init(id, x, z, goods);
			this.DropGoodsList.Add(id, dropGoods);
			dropGoods = null;
		}
	}

	public DropGoods GetDropGoods(uint id)
	{
		if (this.DropGoodsList.ContainsKey(id))
		{
			return (DropGoods)this.DropGoodsList[id];
		}
		Helper.LogError.Invoke("Not found this DropGoods: " + id);
		return null;
	}

	/// <summary>
	/// Calls DestoryDrop before removing the entry; an unknown ID is ignored without logging,
	/// unlike GetDropGoods.
	/// </summary>
	public void DeleteDropGoods(uint id)
	{
		if (this.DropGoodsList.ContainsKey(id))
		{
			((DropGoods)this.DropGoodsList[id]).DestoryDrop();
			this.DropGoodsList.Remove(id);
		}
	}

	/// <summary>
	/// Destroys every drop during enumeration and clears the table only afterwards, because
	/// removing entries inside the loop would invalidate the enumerator.
	/// </summary>
	public void ClearAllDropGoods()
	{
		IDictionaryEnumerator enumerator = this.DropGoodsList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			((DropGoods)enumerator.Value).DestoryDrop();
		}
		this.DropGoodsList.Clear();
	}

	/// <summary>
	/// Scores one addon entry from value1 and its type code; types not listed, and types 23 and 25,
	/// give 0. Some types count only when the main player's occupation is 1 or 2, others only for
	/// every other occupation. For example, type 20 with value1 5 gives 5 * 0.2 = 1, type 28 with
	/// value1 5 gives 20, and type 49 with value1 3 gives 3 * 4 * 10 = 120.
	/// </summary>
	public float GetAddonAtckValue(AddonInfo info)
	{
		float result = 0f;
		int value = info.value1;
		switch (info.type)
		{
		case 23:
			result = 0f;
			break;
		case 22:
			// Occupations 1 and 2 score twice value1, and all others score 0; types 32 and 40
			// follow the same split.
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = (float)(value * 2);
			}
			else
			{
				result = 0f;
			}
			break;
		case 25:
			result = 0f;
			break;
		case 24:
			// The reverse of type 22: occupations 1 and 2 score 0, and all others score twice
			// value1; types 33 and 41 do the same.
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = 0f;
			}
			else
			{
				result = (float)(value * 2);
			}
			break;
		case 20:
			result = (float)value * 0.2f;
			break;
		case 21:
			result = (float)value * 0.02f;
			break;
		case 26:
			result = (float)(value * 2);
			break;
		case 27:
			result = (float)(value * 2);
			break;
		case 28:
			result = (float)value * 4f;
			break;
		case 29:
			result = (float)(value * 4);
			break;
		case 30:
			result = (float)(value * 3);
			break;
		case 31:
			result = (float)(value * 3);
			break;
		case 32:
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = (float)(value * 2);
			}
			else
			{
				result = 0f;
			}
			break;
		case 33:
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = 0f;
			}
			else
			{
				result = (float)(value * 2);
			}
			break;
		case 34:
			result = (float)value * 0.2f;
			break;
		case 35:
			result = (float)value * 0.02f;
			break;
		case 36:
			result = (float)(value * 2);
			break;
		case 37:
			result = (float)(value * 2);
			break;
		case 40:
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = (float)(value * 2);
			}
			else
			{
				result = 0f;
			}
			break;
		case 41:
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = 0f;
			}
			else
			{
				result = (float)(value * 2);
			}
			break;
		case 42:
			result = (float)(value * 2);
			break;
		case 43:
			result = (float)(value * 2);
			break;
		case 44:
			result = (float)value * 4f;
			break;
		case 45:
			result = (float)(value * 4);
			break;
		case 46:
			result = (float)(value * 3);
			break;
		case 47:
			result = (float)(value * 3);
			break;
		// Types 48 and 51 use a factor of 100, split by occupation in the same way as 22 and 24,
		// so value1 2 gives 200 for the matching occupations.
		case 48:
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = (float)(value * 100);
			}
			else
			{
				result = 0f;
			}
			break;
		case 51:
			if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 1 || UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation == 2)
			{
				result = 0f;
			}
			else
			{
				result = (float)(value * 100);
			}
			break;
		case 49:
			result = (float)value * 4f * 10f;
			break;
		case 50:
			result = (float)value * 5f * 10f;
			break;
		case 52:
			result = (float)value * 4f * 10f;
			break;
		case 53:
			result = (float)value * 5f * 10f;
			break;
		case 54:
			result = (float)value * 0.2f;
			break;
		case 55:
			result = (float)value * 0.02f;
			break;
		}
		return result;
	}

	/// <summary>
	/// Builds a label from a localized string and value1 for the base and metal addon types. The
	/// penetration, reduction and rebound types add a plus sign and a percent sign, so value1 12
	/// becomes the label followed by "+12%". Any other type returns the empty string.
	/// </summary>
	public string GetBaseString(AddonInfo info)
	{
		string result = string.Empty;
		switch ((EGOODS_ADDON_PRO)info.type)
		{
		case EGOODS_ADDON_PRO.EGAP_HP_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100059) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_MP_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100060) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_ARMOR_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100063) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_RESIST_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100064) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_ATK_PHY_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100141) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_ATK_ELE_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100142) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_ARMOR_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100063) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_RESIST_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100064) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_HIT_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100065) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_DODGE_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100066) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_CT_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100067) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_TEN_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100068) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_PHY_PEN_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(115080) + "+" + info.value1.ToString() + "%";
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_PHY_REDUCE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(90055) + "+" + info.value1.ToString() + "%";
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_PHY_REBOUND_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(90057) + "+" + info.value1.ToString() + "%";
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_ELE_PEN_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(115081) + "+" + info.value1.ToString() + "%";
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_ELE_REDUCE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(90056) + "+" + info.value1.ToString() + "%";
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_ELE_REBOUND_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(90058) + "+" + info.value1.ToString() + "%";
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_HP_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100059) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_METAL_MP_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100060) + info.value1.ToString();
			break;
		}
		return result;
	}

	/// <summary>
	/// Labels the hit, dodge, crit, toughness and addition-stat types and appends a newline when
	/// bEnter is set; any other type stays empty and gets neither a colour nor a newline.
	/// </summary>
	public string GetAddonString(AddonInfo info, bool bEnter)
	{
		string result = string.Empty;
		switch ((EGOODS_ADDON_PRO)info.type)
		{
		case EGOODS_ADDON_PRO.EGAP_HIT_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100065) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_DODGE_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100066) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_CT_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100067) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_TEN_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100068) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_ADDTION_ATK_PHY_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100141) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_ADDTION_ATK_ELE_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100142) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_ADDTION_HP_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100059) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_ADDTION_MP_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100060) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_ADDTION_ARMOR_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100063) + info.value1.ToString();
			break;
		case EGOODS_ADDON_PRO.EGAP_ADDTION_RESIST_VALUE_ADD:
			result = UnitySingleton<DataManager>.Instance.GetString(100064) + info.value1.ToString();
			break;
		}
		if (!result.Equals(string.Empty))
		{
			// The colour is chosen from value1 against nRandMaxVal; an empty colour leaves the
			// label unwrapped, otherwise the label becomes colour + label + "[-]".
			string propColor = UnitySingleton<DataManager>.Instance.GetPropColor(info.value1, info.nRandMaxVal);
			if (!propColor.Equals(string.Empty))
			{
				result = string.Concat(new string[]
				{
					propColor,
					result,
					"[-]"
				});
			}
		}
		if (bEnter && !result.Equals(string.Empty))
		{
			result += "\n";
		}
		return result;
	}

	/// <summary>
	/// Joins the labels of every addon on the item, each wrapped in the quality's name colour and
	/// followed by three spaces. Types that GetAddonString leaves empty are skipped, and an unknown
	/// index returns the empty string.
	/// </summary>
	public string GetInlayAddonString(int goodsindex)
	{
		string text = string.Empty;
		GoodsData goods = this.GetGoods(goodsindex);
		if (goods != null)
		{
			foreach (AddonInfo current in goods.additionIndex.Values)
			{
				string addonString = UnitySingleton<GoodsManager>.Instance.GetAddonString(current, false);
				if (!addonString.Equals(string.Empty))
				{
					string nameColor = UnitySingleton<DataManager>.Instance.GetNameColor(goods.Quality);
					text = text + nameColor + addonString + "[-]   ";
				}
			}
		}
		return text;
	}

	public string GetInlayAddonIcon(int goodsindex)
	{
		GoodsData goods = this.GetGoods(goodsindex);
		if (goods != null)
		{
			return goods.IconName;
		}
		return string.Empty;
	}

	/// <summary>
	/// Sums GetAddonAtckValue over every addon on the item, so the result depends on the main
	/// player's occupation; an unknown index gives 0.
	/// </summary>
	public float GetInlayAtackValue(int goodsindex)
	{
		GoodsData goods = this.GetGoods(goodsindex);
		float num = 0f;
		if (goods != null)
		{
			foreach (AddonInfo current in goods.additionIndex.Values)
			{
				num += this.GetAddonAtckValue(current);
			}
		}
		return num;
	}

	/// <summary>
	/// Qualities 2 to 7 map to consecutive icon names, and any other quality yields the empty
	/// string.
	/// </summary>
	public string GetLevelIconName(byte Quality)
	{
		string result = string.Empty;
		switch (Quality)
		{
		case 2:
			result = "Icon_0026";
			break;
		case 3:
			result = "Icon_0027";
			break;
		case 4:
			result = "Icon_0028";
			break;
		case 5:
			result = "Icon_0029";
			break;
		case 6:
			result = "Icon_0030";
			break;
		case 7:
			result = "Icon_0031";
			break;
		}
		return result;
	}

	/// <summary>
	/// Copies the drops into a new list, so later changes to the table do not alter the list that
	/// was returned.
	/// </summary>
	public List<DropGoods> GetAllDropGoods()
	{
		List<DropGoods> list = new List<DropGoods>();
		Hashtable obj = this.DropGoodsList;
		lock (obj)
		{
			foreach (DropGoods dg in this.DropGoodsList.Values)
			{
				list.Add(dg);
			}
		}
		return list;
	}

	public bool InGoodsList(uint id)
	{
		return this.DropGoodsList.ContainsKey(id);
	}

	/// <summary>
	/// Equipment types 1–6 accept stone types 1, 4 and 5; types 7–8 accept 6, 7 and 9; types 9–10
	/// accept 2, 3 and 8; any other equipment type accepts nothing. For example, equiptype 8 with
	/// stonetype 7 is true, but with stonetype 1 it is false.
	/// </summary>
	public bool bCanInlay(int equiptype, int stonetype)
	{
		bool result = false;
		switch (equiptype)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
			if (stonetype == 1 || stonetype == 4 || stonetype == 5)
			{
				result = true;
			}
			break;
		case 7:
		case 8:
			if (stonetype == 6 || stonetype == 7 || stonetype == 9)
			{
				result = true;
			}
			break;
		case 9:
		case 10:
			if (stonetype == 2 || stonetype == 3 || stonetype == 8)
			{
				result = true;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Orders by GetAttackValue in ascending order: it returns 1 when a is higher, 0 when the two
	/// are equal, and -1 when a is lower.
	/// </summary>
	public int ComperGoodsAttack(Goods a, Goods b)
	{
		int attackValue = a.GetAttackValue();
		int attackValue2 = b.GetAttackValue();
		if (attackValue > attackValue2)
		{
			return 1;
		}
		if (attackValue == attackValue2)
		{
			return 0;
		}
		if (attackValue < attackValue2)
		{
			return -1;
		}
		return 1;
	}
}
