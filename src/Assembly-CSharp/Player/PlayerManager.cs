/*
 * Tracks the local player and the players around it, and decides which of them get a visible model
 * and a head label. The selected character's info fixes the main player's id. CreatePlayer keeps
 * the main player in its own field and every other player in aroundPlayers keyed by id, so the
 * main player is never in that table. NeedShow applies scene type, the MaxShowNum cap and camp,
 * family and friend settings, and ResetPlayerShow applies it to every player. DelModel and
 * DelHeadUI refill freed slots. Init must run after PoolManager.Init, because it creates the
 * HeadUI pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : UnitySingleton<PlayerManager>, IManager
{
	/// <summary>
	/// Cap on head labels; the same value 50 is written literally in DelHeadUI and CanCreateHeadUI,
	/// so change all three together.
	/// </summary>
	public const int HEAD_MAX_NUM = 50;

	private SelectUserInfo userInfo;

	private Player mainPlayer;

	/// <summary>
	/// Non-main players keyed by uint id; values are Player components.
	/// </summary>
	private Hashtable aroundPlayers;

	private int curshownum;

	private int curheadshownum;

	/// <summary>
	/// Set when a show counter first reaches 15, so the tip in the count setters appears only while
	/// this is still false.
	/// </summary>
	public bool bTipsPlayernum;

	public Dictionary<uint, bool> ShowPlayers = new Dictionary<uint, bool>();

	/// <summary>
	/// Number of head labels shown; raised by AddHeadUI, lowered by DelHeadUI and DelModel and
	/// clamped at zero there, and reset by RemoveAll.
	/// </summary>
	public int headShowNum;

	public PlayerManager()
	{
	}

	public bool Init()
	{
		aroundPlayers = new Hashtable();
		CreatePlayerPool();
		return true;
	}

	private void CreatePlayerPool()
	{
		// Registers a pool of 20 HeadUI prefabs; if PoolManager.Init has not run, CreatePool logs
		// and returns false.
		GameObject gameObject = (GameObject)Resources.Load("HeadUI");
		UnitySingleton<PoolManager>.Instance.CreatePool("HeadUI", gameObject, 20, false);
	}

	public void CreatePlayer(uint id)
	{
		// With no selected character GetMainUserID returns 0, so id 0 would then be taken as the
		// main player.
		if (id == GetMainUserID())
		{
			// A repeat call for the main id does nothing while a main player exists.
			if (mainPlayer == null)
			{
				GameObject gameObject = new GameObject();
				gameObject.name = "P_" + id;
				Transform parent = UnitySingleton<PoolManager>.Instance.RootObject;
				gameObject.transform.parent = parent;
				int layer = LayerMask.NameToLayer("Player");
				gameObject.layer = layer;
				mainPlayer = gameObject.AddComponent<Player>();
				mainPlayer.SetMainPlayer();
				mainPlayer.Init(id);
			}
		}
		else if (!InPlayerList(id))
		{
			// Other players are created only when the id is not already in aroundPlayers, so
			// duplicate ids are ignored.
			GameObject gameObject2 = new GameObject();
			gameObject2.name = "P_" + id;
			Transform parent2 = UnitySingleton<PoolManager>.Instance.RootObject;
			gameObject2.transform.parent = parent2;
			int layer2 = LayerMask.NameToLayer("Player");
			gameObject2.layer = layer2;
			Player player = gameObject2.AddComponent<Player>();
			player.ID = id;
			player.Init(id);
			AddPlayer(id, player);
			player = null;
		}
	}

	public void SetSelectUserInfo(SelectUserInfo info)
	{
		userInfo = info;
	}

	public Equipment GetSelectEquip()
	{
		if (userInfo != null)
		{
			return userInfo.CharEquip;
		}
		Helper.LogError("This select userinfo is null...");
		return null;
	}

	public byte GetOccupation()
	{
		if (userInfo != null)
		{
			return userInfo.Occupation;
		}
		Helper.LogError("This select userinfo is null...");
		return 0;
	}

	public Player GetMainPlayer()
	{
		return mainPlayer;
	}

	public void ClearMain()
	{
		mainPlayer = null;
	}

	public SelectUserInfo GetBaseInfo()
	{
		return userInfo;
	}

	public uint GetMainUserID()
	{
		if (userInfo == null)
		{
			Helper.LogError("not found main user select user.");
			return 0u;
		}
		return userInfo.CharID;
	}

	public bool IsMainPlayer(uint id)
	{
		if (userInfo == null)
		{
			Helper.LogError("not found main user select user.");
			return false;
		}
		return userInfo.CharID == id;
	}

	/// <summary>
	/// Inserts or overwrites; a second Player for the same id replaces the first without Death
	/// being called on it.
	/// </summary>
	public void AddPlayer(uint id, Player player)
	{
		if (!aroundPlayers.ContainsKey(id))
		{
			aroundPlayers.Add(id, player);
		}
		else
		{
			aroundPlayers[id] = player;
		}
	}

	/// <summary>
	/// Calls Death on the stored Player before dropping it; an unknown id only logs a warning.
	/// </summary>
	public void DelPlayer(uint id)
	{
		if (aroundPlayers.ContainsKey(id))
		{
			((Player)aroundPlayers[id]).Death();
			aroundPlayers.Remove(id);
		}
		else
		{
			Helper.LogWarning("Delete player error,can't find player " + id);
		}
	}

	public void UpdatePlayerHeadUI()
	{
		foreach (Player value in aroundPlayers.Values)
		{
			value.UpdateNameColor(value.DisName, 3);
		}
	}

	public void UpdatePlayer(Player player)
	{
		if (aroundPlayers.ContainsKey(player.ID))
		{
			aroundPlayers[player.ID] = player;
		}
		else
		{
			Helper.LogError("Updata player Data error " + player.ID);
		}
	}

	/// <summary>
	/// The main player is answered from its own field; others come from aroundPlayers, and a miss
	/// logs a warning and returns null.
	/// </summary>
	public Player GetPlayer(uint playerid)
	{
		if (playerid == GetMainUserID())
		{
			return GetMainPlayer();
		}
		if (aroundPlayers.ContainsKey(playerid))
		{
			return (Player)aroundPlayers[playerid];
		}
		Helper.LogWarning("Can not find player id: " + playerid);
		return null;
	}

	public bool InPlayerList(uint id)
	{
		return aroundPlayers.ContainsKey(id);
	}

	public int PlayerCount()
	{
		if (aroundPlayers == null)
		{
			return 0;
		}
		return aroundPlayers.Count;
	}

	public void Clear()
	{
		aroundPlayers.Clear();
	}

	/// <summary>
	/// Requires mainPlayer to be set. Collects minimap markers for players closer than distance:
	/// kind 4 for team members, 3 when both camps are non-zero and differ, otherwise 2. Example:
	/// main camp 1 and other camp 2 give 3; other camp 0 gives 2.
	/// </summary>
	public List<MiniPosInfo> GetPlayersPos(float distance)
	{
		Vector3 position = mainPlayer.GetPosition();
		List<MiniPosInfo> list = new List<MiniPosInfo>();
		lock (aroundPlayers)
		{
			foreach (Player value in aroundPlayers.Values)
			{
				if (Vector3.Distance(position, value.GetPosition()) < distance)
				{
					if (!UnitySingleton<DataManager>.Instance.TeamHaveMember(value.ID))
					{
						list.Add(new MiniPosInfo(value.GetPosition(), (byte)((value.m_btCamp != mainPlayer.m_btCamp && value.m_btCamp != 0 && mainPlayer.m_btCamp != 0) ? 3 : 2)));
					}
					else
					{
						list.Add(new MiniPosInfo(value.GetPosition(), 4));
					}
				}
			}
			return list;
		}
	}

	public List<Player> GetAllPlayer()
	{
		List<Player> list = new List<Player>();
		lock (aroundPlayers)
		{
			foreach (Player value in aroundPlayers.Values)
			{
				list.Add(value);
			}
			return list;
		}
	}

	/// <summary>
	/// Calls Death on every stored player, then empties the table and zeroes both show counters;
	/// the main player is left untouched.
	/// </summary>
	public void RemoveAll()
	{
		IDictionaryEnumerator enumerator = aroundPlayers.GetEnumerator();
		while (enumerator.MoveNext())
		{
			((Player)enumerator.Value).Death();
		}
		aroundPlayers.Clear();
		CurShowNum = 0;
		headShowNum = 0;
	}

	/// <summary>
	/// First pass: each player that passes NeedShow and has a model is counted and shown on the
	/// Player layer, with equipment unless sitting. The rest are hidden and moved to the HidePlayer
	/// layer. Because NeedShow returns false once CurShowNum reaches MaxShowNum, players later in
	/// the table are hidden after the cap is hit.
	/// </summary>
	public void ResetPlayerShow(bool bHide)
	{
		CurShowNum = 0;
		foreach (Player value in aroundPlayers.Values)
		{
			if (NeedShow(value.ID) && value.HasModel)
			{
				CurShowNum++;
				if (!value.bShowModel)
				{
					value.bShowMainModel(true);
					if (value.RState != RoleState.STATE_SITDOWN)
					{
						value.ShowModelShowEuqip();
					}
					value.ChangeState((int)value.RState);
				}
				value.ShowPet();
				int layer = LayerMask.NameToLayer("Player");
				value.gameObject.layer = layer;
			}
			else
			{
				value.bShowMainModel(false);
				value.HidePet();
				int layer2 = LayerMask.NameToLayer("HidePlayer");
				value.gameObject.layer = layer2;
			}
		}
		// The second pass runs only when bHide is false and the cap is not reached. Players that
		// have a head label but no model get one built, and the loop stops once the count reaches
		// the cap.
		if (bHide || CurShowNum >= LocalSetting.SysSetting.MaxShowNum)
		{
			return;
		}
		foreach (Player value2 in aroundPlayers.Values)
		{
			if (!value2.HasHeadUI)
			{
				continue;
			}
			if (!value2.HasModel)
			{
				value2.CreateModel();
				value2.ShowPet();
				value2.ChangeState((int)value2.RState);
				if (CurShowNum >= LocalSetting.SysSetting.MaxShowNum)
				{
					break;
				}
			}
		}
	}

	public void ResetHeadShow()
	{
		foreach (Player value in aroundPlayers.Values)
		{
			value.SetNameShow();
		}
		UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetNameShow();
	}

	/// <summary>
	/// Setting 15 or more shows tip string 100388 while bTipsPlayernum is false; unlike
	/// CurHeadShowNum, negative values are kept here.
	/// </summary>
	public int CurShowNum
	{
		get
		{
			return curshownum;
		}
		set
		{
			curshownum = value;
			if (curshownum >= 15 && !bTipsPlayernum)
			{
				bTipsPlayernum = true;
				UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100388));
			}
		}
	}

	public int CurHeadShowNum
	{
		get
		{
			return curheadshownum;
		}
		set
		{
			curheadshownum = value;
			if (curheadshownum < 0)
			{
				curheadshownum = 0;
			}
			if (curheadshownum >= 15 && !bTipsPlayernum)
			{
				bTipsPlayernum = true;
				UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100388));
			}
		}
	}

	/// <summary>
	/// The main player is always shown, and so is everyone in the two arena scene types and the
	/// express scene. Otherwise the cap is checked first. Then come the camp rules, applied only
	/// when the main player's camp is non-zero; HideOtherCamp ignores camp-0 players. Then same
	/// family via a non-zero tradeID, then HideNotFriend.
	/// </summary>
	public bool NeedShow(uint id)
	{
		if (userInfo == null)
		{
			Helper.LogError("not found main user select user.");
			return false;
		}
		if (userInfo.CharID == id)
		{
			return true;
		}
		if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS)
		{
			return true;
		}
		if (CurShowNum >= LocalSetting.SysSetting.MaxShowNum)
		{
			return false;
		}
		Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer(id);
		if (player == null)
		{
			Helper.LogError("Player is null : " + id);
			return false;
		}
		// Requires the main player to exist, since its camp and trade are read here and below.
		byte m_btCamp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp;
		if (m_btCamp != 0)
		{
			if (LocalSetting.SysSetting.HideOtherCamp && m_btCamp != player.m_btCamp && player.m_btCamp != 0)
			{
				return false;
			}
			if (LocalSetting.SysSetting.HideSameCamp && m_btCamp == player.m_btCamp)
			{
				return false;
			}
		}
		uint tradeID = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.tradeID;
		if (tradeID != 0 && LocalSetting.SysSetting.HideSameFamily && tradeID == player.myTrade.tradeID)
		{
			return false;
		}
		if (LocalSetting.SysSetting.HideNotFriend && !UnitySingleton<DataManager>.Instance.IsMyFriend(id))
		{
			return false;
		}
		return true;
	}

	public void AddHeadUI()
	{
		headShowNum++;
	}

	/// <summary>
	/// Frees one label slot, then gives labels to players that lack one while the count is below
	/// 50. It checks again after each one, so the loop stops at the limit.
	/// </summary>
	public void DelHeadUI()
	{
		headShowNum--;
		if (headShowNum < 0)
		{
			headShowNum = 0;
		}
		foreach (Player value in aroundPlayers.Values)
		{
			if (!value.HasHeadUI && headShowNum < 50)
			{
				value.CreateHeadUI();
				value.SetNameShow();
				if (headShowNum >= 50)
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Frees one model slot and one label slot, clamping both at zero, then builds models for
	/// players that have a label but no model until CurShowNum reaches MaxShowNum.
	/// </summary>
	public void DelModel()
	{
		CurShowNum--;
		if (CurShowNum < 0)
		{
			CurShowNum = 0;
		}
		headShowNum--;
		if (headShowNum < 0)
		{
			headShowNum = 0;
		}
		foreach (Player value in aroundPlayers.Values)
		{
			if (CurShowNum >= LocalSetting.SysSetting.MaxShowNum)
			{
				break;
			}
			if (!value.HasModel && value.HasHeadUI)
			{
				value.CreateModel();
			}
		}
	}

	public bool CanCreateHeadUI => 50 > headShowNum;
}
