/*
 * Keeps live monsters and NPCs in a table keyed by uint ID and answers queries over it; Init must
 * create the table before any other call. CreateMonster builds a GameObject with a Monster
 * component, registers it, and then feeds it the raw data, while DelMonster and RemoveAll call
 * Death before dropping entries. The name lookup caches its last match in oldID. An m_MonsterType
 * of 0 counts as a monster and 1 as an NPC in the position and nearby-enemy queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class MonsterManager : UnitySingleton<MonsterManager>, IManager
{
	private Hashtable Monsters;

	public bool Init()
	{
		this.Monsters = new Hashtable();
		this.CreatePool();
		return true;
	}

	public int GetMonsterNum()
	{
		if (this.Monsters != null)
		{
			return this.Monsters.Count;
		}
		return 0;
	}

	private void CreatePool()
	{
	}

	/// <summary>
	/// Calls Death on every entry and clears the table only after the loop, so the enumeration is
	/// not invalidated.
	/// </summary>
	public void RemoveAll()
	{
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				current.Death();
			}
		}
		this.Monsters.Clear();
	}

	/// <summary>
	/// Skips IDs that are already present. The monster enters the table before Init and SetBaseInfo
	/// run, so it can be found by ID during its own setup.
	/// </summary>
	public void CreateMonster(uint id, byte[] data)
	{
		if (!this.InMonsterList(id))
		{
			GameObject gameObject = new GameObject();
			gameObject.transform.parent = UnitySingleton<PoolManager>.Instance.RootObject;
			gameObject.name = "M_" + id;
			gameObject.layer = LayerMask.NameToLayer("Monster");
			Monster monster = gameObject.AddComponent<Monster>();
			this.AddMonster(id, monster);
			monster.Init(id);
			monster.SetBaseInfo(data);
			monster = null;
		}
	}

	/// <summary>
	/// Only the first monster whose OrgName matches has its icon refreshed.
	/// </summary>
	public void UpdateNpcHeadIcon(string orgName)
	{
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				if (current.OrgName.Equals(orgName))
				{
					current.ShowNpcIcon();
					break;
				}
			}
		}
	}

	public void UpdateAllNpcHeadIcon()
	{
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				current.ShowNpcIcon();
			}
		}
	}

	public Monster GetMonster(uint id)
	{
		if (this.Monsters.ContainsKey(id))
		{
			return (Monster)this.Monsters[id];
		}
		Helper.LogWarning.Invoke("not found this monster, id: " + id);
		return null;
	}

	public void AddMonster(uint id, Monster m)
	{
		if (m == null)
		{
			Helper.LogError.Invoke("this monster is null");
			return;
		}
		if (!this.Monsters.ContainsKey(id))
		{
			this.Monsters.Add(id, m);
		}
		else
		{
			Helper.LogWarning.Invoke("has been add this monster, id: " + m.ID);
		}
	}

	public void DelMonster(uint id)
	{
		if (this.Monsters.ContainsKey(id))
		{
			((Monster)this.Monsters[id]).Death();
			this.Monsters.Remove(id);
		}
	}

	public bool InMonsterList(uint id)
	{
		return this.Monsters.ContainsKey(id);
	}

	public void Clear()
	{
		this.Monsters.Clear();
	}

	private uint oldID;

	public void ClearOldId()
	{
		this.oldID = 0u;
	}

	/// <summary>
	/// The cache is used only for type 3, and only while that ID is still in the table under the
	/// same name. Otherwise the table is scanned, and the first match by name and type becomes the
	/// new cache for any type; ClearOldId resets it.
	/// </summary>
	public Monster GetMonster(string oldname, int type)
	{
		if (this.oldID != 0u && this.GetMonster(this.oldID) != null && type == 3 && this.GetMonster(this.oldID).OrgName.Equals(oldname))
		{
			return this.GetMonster(this.oldID);
		}
		IDictionaryEnumerator enumerator = this.Monsters.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Monster monster = (Monster)enumerator.Value;
			// m_MonsterType is unsigned, so both sides are widened to long before the comparison,
			// and a negative type never matches.
			if (monster.OrgName.Equals(oldname) && (long)((ulong)monster.m_MonsterType) == (long)type)
			{
				this.oldID = monster.ID;
				return monster;
			}
			monster = null;
		}
		return null;
	}

	/// <summary>
	/// Returns the camp of the first monster with that name, or 0 when none matches.
	/// </summary>
	public byte GetAroundMonsterCamp(string orgname)
	{
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				if (current.OrgName == orgname)
				{
					return current.m_btCamp;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Collects type-1 entries strictly closer than distance to the main player and tags each
	/// position with 1.
	/// </summary>
	public List<MiniPosInfo> GetNPCPos(float distance)
	{
		Vector3 position = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition();
		List<MiniPosInfo> list = new List<MiniPosInfo>();
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				if (current.m_MonsterType == 1u && Vector3.Distance(position, current.GetPosition()) < distance)
				{
					list.Add(new MiniPosInfo(current.GetPosition(), 1));
				}
			}
		}
		return list;
	}

	/// <summary>
	/// The same as GetNPCPos, but for type-0 entries, tagged with 5.
	/// </summary>
	public List<MiniPosInfo> GetMonsterPos(float distance)
	{
		Vector3 position = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition();
		List<MiniPosInfo> list = new List<MiniPosInfo>();
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				if (current.m_MonsterType == 0u && Vector3.Distance(position, current.GetPosition()) < distance)
				{
					list.Add(new MiniPosInfo(current.GetPosition(), 5));
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Entries whose IsAlive is false are left out.
	/// </summary>
	public List<Monster> GetAllMonster()
	{
		List<Monster> list = new List<Monster>();
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				if (current.IsAlive)
				{
					list.Add(current);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Returns true as soon as any type-0 entry exists, whatever its distance or camp, or when a
	/// type-1 entry has a nonzero camp that differs from a nonzero myCamp.
	/// </summary>
	public bool GetAroundHaveMonster(byte myCamp)
	{
		Hashtable obj = this.Monsters;
		lock (obj)
		{
			foreach (Monster current in this.Monsters.Values)
			{
				if (current.m_MonsterType == 0u)
				{
					return true;
				}
				if (current.m_MonsterType == 1u && current.m_btCamp != 0 && myCamp != 0 && myCamp != current.m_btCamp)
				{
					return true;
				}
			}
		}
		return false;
	}
}
