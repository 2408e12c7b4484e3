/*
 * Tracks which nearby players, monsters and dropped goods the client holds for two grid scopes,
 * asks the server for shape info on roles it does not yet show, and removes roles that leave
 * range. AddRoleList fills RoleListOne/RoleListThree and the QuestRoleList queue, which
 * SendShepQuest drains; a separate m_QuestRoleList, fed by AddInQuestRoleList, is drained by Loop.
 * CheckRole prunes a grid list against a server snapshot, parking 3x3 removals in DeleteRoleList
 * with a timestamp in whole server seconds. CheckDeleteRoleList later destroys parked roles that
 * have not come back within 10 seconds. Loop must be called repeatedly: it destroys objects more
 * than one cell from the main player and sends throttled request batches, reading ServerTime as
 * milliseconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleManager : MySingleton<RoleManager>
{
    public enum GRID_TYPE
    {
        GRID_1X1 = 0,
        GRID_3X3 = 1
    }

    /// <summary>
    /// Holds roles reported for the 1x1 grid; AddRoleList puts every 1x1 role into RoleListThree
    /// too, so roles added that way sit in both lists.
    /// </summary>
    private List<AroundRole> RoleListOne = new List<AroundRole>();
    private List<AroundRole> RoleListThree = new List<AroundRole>();

    /// <summary>
    /// Pending shape requests, drained at most 10 per SendShepQuest call; duplicates are rejected
    /// by AroundRole equality in AddQuestShep.
    /// </summary>
    private Queue<AroundRole> QuestRoleList = new Queue<AroundRole>();
    /// <summary>
    /// Delayed deletions keyed by role id alone, so two roles of different types that share an id
    /// share one entry.
    /// </summary>
    private Dictionary<UInt32, DeleteRole> DeleteRoleList = new Dictionary<UInt32, DeleteRole>();

    /// <summary>
    /// Cell size in world units; nAreaWidth divides x and nAreaHigth divides z when Loop maps
    /// positions to cells.
    /// </summary>
    public int nAreaWidth = 10;
    public int nAreaHigth = 10;

	public RoleManager()
	{
	}

    public void AddQuestShep(AroundRole data)
    {
        if (!QuestRoleList.Contains(data))
        {
            QuestRoleList.Enqueue(data);
        }
    }

    /// <summary>
    /// Sends one message per call. For example, with 13 queued, num is 10, ten entries are
    /// dequeued, and 3 wait for the next call.
    /// </summary>
    public void SendShepQuest()
    {
        if (QuestRoleList.Count == 0)
        {
            return;
        }

        MSGC2S_QUESTSHAPEINFO msg = new MSGC2S_QUESTSHAPEINFO();

        if (QuestRoleList.Count >= 10)
        {
            msg.num = 10;
        }
        else
        {
            msg.num = QuestRoleList.Count;
        }
        msg.data = new QuestData[msg.num];
        msg.detail = 0;

        // The bound of 10 matches the cap on msg.num, and when fewer are queued the break stops
        // the loop at exactly msg.num entries, so the index stays inside msg.data.
        for (int i = 0; i < 10; i++)
        {
            if (QuestRoleList.Count == 0)
            {
                break;
            }

            AroundRole data = QuestRoleList.Dequeue();

            msg.data[i] = new QuestData();
            msg.data[i].nTargetID = (int)data.id;
            msg.data[i].nTargType = (int)data.type;
        }

        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }

    /// <summary>
    /// Removes every role in the chosen grid list whose (id, type) pair is absent from data. A 1x1
    /// role is dropped at once, while a 3x3 role is also scheduled in DeleteRoleList for delayed
    /// destruction. Any other type value changes nothing.
    /// </summary>
    public void CheckRole(sbyte type, AroundRole[] data)
    {
        if (type == (sbyte)GRID_TYPE.GRID_1X1)
        {
            for(int i = 0; i < RoleListOne.Count; i++)
            {
                bool bInList = false;
                for (int j = 0; j < data.Length; j++)
                {
                    if (data[j].id == RoleListOne[i].id && data[j].type == RoleListOne[i].type)
                    {
                        bInList = true;
                        break;
                    }
                }

                if (bInList == false)
                {
                    RoleListOne.RemoveAt(i);
                    // RemoveAt shifts the next element into slot i, so the index steps back;
                    // without this the element after each removal would be skipped.
                    i--;
                }
            }
        }
        else if (type == (sbyte)GRID_TYPE.GRID_3X3)
        {
            for (int i = 0; i < RoleListThree.Count; i++)
            {
                bool bInList = false;
                for (int j = 0; j < data.Length; j++)
                {
                    if (data[j].id == RoleListThree[i].id && data[j].type == RoleListThree[i].type)
                    {
                        bInList = true;
                        break;
                    }
                }

                if (bInList == false)
                {
                    // A role that leaves again before its deletion fires only has its timer
                    // restarted, because Dictionary.Add would throw on a duplicate key.
                    if (DeleteRoleList.ContainsKey(RoleListThree[i].id))
                    {
                        // Server milliseconds are converted to whole seconds by truncating
                        // division, so 125400 ms becomes 125.
                        DeleteRoleList[RoleListThree[i].id].startTime = (int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
                    }
                    else
                    {
                        DeleteRole delRole = new DeleteRole();
                        delRole.role.type = RoleListThree[i].type;
                        delRole.role.id = RoleListThree[i].id;
                        delRole.startTime = (int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
                        DeleteRoleList.Add(delRole.role.id, delRole);
                    }
                    RoleListThree.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// The type argument is not consulted; the search always runs over RoleListThree and matches on
    /// both id and type.
    /// </summary>
    public bool bInList(sbyte type, AroundRole data)
    {
        for (int i = 0; i < RoleListThree.Count; i++)
        {
            if (RoleListThree[i].id == data.id && RoleListThree[i].type == data.type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A 1x1 role goes into both lists, a 3x3 role only into RoleListThree. A shape request is
    /// queued for any type value, including one that matches neither grid.
    /// </summary>
    public void AddRoleList(sbyte type, AroundRole data)
    {
        if (type == (sbyte)GRID_TYPE.GRID_1X1)
        {
            RoleListOne.Add(data);
            RoleListThree.Add(data);
        }
        else if (type == (sbyte)GRID_TYPE.GRID_3X3)
        {
            RoleListThree.Add(data);
        }

        AddQuestShep(data);
    }

    /// <summary>
    /// Entries at least 10 seconds old are destroyed unless a role with the same id is back in
    /// RoleListThree. For example, an entry with startTime 100 checked at 110 s gives 10 ≥ 10, so
    /// it is destroyed if absent. Expired keys are collected first and removed after the foreach,
    /// because changing a Dictionary while enumerating its Keys throws.
    /// </summary>
    public void CheckDeleteRoleList()
    {
        List<UInt32> List = new List<uint>();
        foreach (UInt32 item in DeleteRoleList.Keys)
        {
            if ((int)(UnitySingleton<GameApp>.Instance.ServerTime / 1000) - DeleteRoleList[item].startTime >= 10)
            {
                bool bInList = false;
                for (int i = 0; i < RoleListThree.Count; i++)
                {
                    // The match is on id only, so a role of another type with the same id also
                    // keeps this entry alive.
                    if (item == RoleListThree[i].id)
                    {
                        bInList = true;
                        break;
                    }
                }

                // An expired entry whose id is still listed is not collected, so it stays in
                // DeleteRoleList and is checked again on every later call.
                if (bInList == false)
                {
                    List.Add(item);
                    switch (DeleteRoleList[item].role.type)
                    {
                        case (UInt32)AroundRoleType.PLAYER:
                            UnitySingleton<PlayerManager>.Instance.DelPlayer(item);
                            break;
                        case (UInt32)AroundRoleType.MONSTER:
                            UnitySingleton<MonsterManager>.Instance.DelMonster(item);
                            break;
                        case (UInt32)AroundRoleType.GOODS:
                            UnitySingleton<GoodsManager>.Instance.DeleteDropGoods(item);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        for (int i = 0; i < List.Count; i++)
        {
			if (DeleteRoleList.ContainsKey(List[i]))
			{
				DeleteRoleList.Remove(List[i]);
			}
        }
        List.Clear();
    }

    /// <summary>
    /// Performs an immediate removal. It cancels any pending delayed deletion, clears the UI
    /// selection, removes the first matching (id, type) entry from each grid list and destroys the
    /// scene object by type. Because of the breaks, a duplicate entry in a list survives.
    /// </summary>
    public void DeletRole(UInt32 id, UInt32 type)
    {
        if (DeleteRoleList.ContainsKey(id))
        {
            DeleteRoleList.Remove(id);
        }
        
        UnitySingleton<UIManager>.Instance.CancelSelectObject(id);

        for (int i = 0; i < RoleListOne.Count; i++)
        {
            if (RoleListOne[i].id == id && RoleListOne[i].type == type)
            {
                RoleListOne.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < RoleListThree.Count; i++)
        {
            if (id == RoleListThree[i].id && type == RoleListThree[i].type)
            {
                RoleListThree.RemoveAt(i);
                break;
            }
        }

        switch (type)
        {
            case (UInt32)AroundRoleType.PLAYER:
                UnitySingleton<PlayerManager>.Instance.DelPlayer(id);
                break;
            case (UInt32)AroundRoleType.MONSTER:
                UnitySingleton<MonsterManager>.Instance.DelMonster(id);
                break;
            case (UInt32)AroundRoleType.GOODS:
                UnitySingleton<GoodsManager>.Instance.DeleteDropGoods(id);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the four grid and request structures only. m_QuestRoleList, m_DelRoleList and the
    /// managers' scene objects are left as they are.
    /// </summary>
    public void RemoveAll()
    {
        RoleListOne.Clear();
        RoleListThree.Clear();
        QuestRoleList.Clear();
        DeleteRoleList.Clear();
    }

    /// <summary>
    /// Only monster and player types resolve; goods and any other type log an error and return
    /// null.
    /// </summary>
    public Role GetRole(UInt32 uType, UInt32 uID)
    {
        if (uType == (uint)AroundRoleType.MONSTER)
        {
            return UnitySingleton<MonsterManager>.Instance.GetMonster(uID);
        }
        else if (uType == (uint)AroundRoleType.PLAYER)
        {
            return UnitySingleton<PlayerManager>.Instance.GetPlayer(uID);
        }

        Helper.LogError("not found this role:" + uID + " type:" + uType);
        return null;
    }

    /// <summary>
    /// The main user's id returns true before uType is examined, whatever the type. Goods and
    /// unknown types otherwise return false.
    /// </summary>
    public bool HasRole(UInt32 uType, UInt32 uID)
    {
        if (uID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            return true;
        }

        if (uType == (uint)AroundRoleType.MONSTER)
        {
            return UnitySingleton<MonsterManager>.Instance.InMonsterList(uID);
        }
        else if (uType == (uint)AroundRoleType.PLAYER)
        {
            return UnitySingleton<PlayerManager>.Instance.InPlayerList(uID);
        }
        
        return false;
    }

    /// <summary>
    /// The type arrives as int, unlike the UInt32 used elsewhere. A missing role or any other type
    /// is silently ignored.
    /// </summary>
    public void Death(int uType, UInt32 uID)
    {
        if (uType == (int)AroundRoleType.MONSTER)
        {
            Monster mon = UnitySingleton<MonsterManager>.Instance.GetMonster(uID);
            if (mon != null)
            {
                mon.OnDeath();
            }
        }
        else if (uType == (int)AroundRoleType.PLAYER)
        {
            Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer(uID);
            if (player != null)
            {
                player.OnDeath();
            }
        }
    }


    /// <summary>
    /// Looks in m_QuestRoleList, the list Loop drains, not in the QuestRoleList queue.
    /// </summary>
    public bool bInQuestRoleList(AroundRole data)
    {
        if (m_QuestRoleList.Contains(data))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Membership uses List.Contains, so it depends on how AroundRole defines equality.
    /// </summary>
    public bool bInOneThreeList(AroundRole data)
    {
        if (RoleListOne.Contains(data))
        {
            return true;
        }
        if (RoleListThree.Contains(data))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Feeds the list that Loop batches and throttles; duplicates by AroundRole equality are
    /// skipped.
    /// </summary>
    public void AddInQuestRoleList(AroundRole data)
    {
        if (!m_QuestRoleList.Contains(data))
        {
            m_QuestRoleList.Add(data);
        }
    }

    /// <summary>
    /// Clearing the 1x1 list leaves those roles in RoleListThree, which AddRoleList had also
    /// filled.
    /// </summary>
    public void ClearRoleListByType(sbyte type)
    {
        if (type == (sbyte)GRID_TYPE.GRID_1X1)
        {
            RoleListOne.Clear();
        }
        else if (type == (sbyte)GRID_TYPE.GRID_3X3)
        {
            RoleListThree.Clear();
        }
    }

    /// <summary>
    /// Unlike AddRoleList, this adds only to the named list and queues no shape request.
    /// </summary>
    public void AddInRoleListByType(sbyte type, AroundRole data)
    {
        if (type == (sbyte)GRID_TYPE.GRID_1X1)
        {
            RoleListOne.Add(data);
        }
        else if (type == (sbyte)GRID_TYPE.GRID_3X3)
        {
            RoleListThree.Add(data);
        }
    }

    /// <summary>
    /// Reports whether the matching manager already has a scene object for the id; an unknown type
    /// gives false.
    /// </summary>
    public bool CheckRoleInList(UInt32 type, UInt32 ID)
    {
        bool bInList = false;
        if (type == (UInt32)AroundRoleType.PLAYER)
        {
            bInList = UnitySingleton<PlayerManager>.Instance.InPlayerList(ID);
        }
        else if (type == (UInt32)AroundRoleType.MONSTER)
        {
            bInList = UnitySingleton<MonsterManager>.Instance.InMonsterList(ID);
        }
        else if (type == (UInt32)AroundRoleType.GOODS)
        {
            bInList = UnitySingleton<GoodsManager>.Instance.InGoodsList(ID);
        }
        return bInList;
    }

    /// <summary>
    /// Both timers start at construction time, so the first 300 ms and 5 s windows count from when
    /// the singleton was created.
    /// </summary>
    ulong m_looptime_300 = UnitySingleton<GameApp>.Instance.ServerTime;
    ulong m_looptime_5000 = UnitySingleton<GameApp>.Instance.ServerTime;

    /// <summary>
    /// Scratch list reused on every Loop pass and cleared after its deletions run.
    /// </summary>
    List<AroundRole> m_DelRoleList = new List<AroundRole>();
    List<AroundRole> m_QuestRoleList = new List<AroundRole>();

	/// <summary>
	/// Runs two phases in order. First it destroys players, monsters and goods outside the 3x3 cell
	/// block around the main player. Then, only while m_QuestRoleList is non-empty, it sends a
	/// throttled shape request batch. It does nothing until a main player exists.
	/// </summary>
	public void Loop()
	{
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() == null)
        {
            return;
        }

        // The position is cast to int and then integer-divided, both truncating toward zero. For
        // example, x = 25.7 becomes cell 25/10 = 2, and x = -5 and x = 5 both land in cell 0.
        int CurCellX = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().transform.position.x / nAreaWidth;
        int CurCellZ = (int)UnitySingleton<PlayerManager>.Instance.GetMainPlayer().transform.position.z / nAreaHigth;

        int CellX = 0;
        int CellZ = 0;

        List<Player> playerList = UnitySingleton<PlayerManager>.Instance.GetAllPlayer();
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i] == null)
            {
                continue;
            }
            if (playerList[i].IsMain == true)
            {
                continue;
            }

            CellX = (int)playerList[i].transform.position.x / nAreaWidth;
            CellZ = (int)playerList[i].transform.position.z / nAreaHigth;

            // A role is out of range when either axis differs by more than one cell. With the main
            // player in cell (2,3), a role in (4,3) is destroyed, while one in (3,4) is kept.
            if (Mathf.Abs(CellX - CurCellX) > 1 || Mathf.Abs(CellZ - CurCellZ) > 1)
            {
                AroundRole data = new AroundRole();
                data.type = (uint)playerList[i].Type;
                data.id = playerList[i].ID;
                m_DelRoleList.Add(data);
            }
        }

        List<Monster> monsterList = UnitySingleton<MonsterManager>.Instance.GetAllMonster();
        for (int i = 0; i < monsterList.Count; i++)
        {
            if (monsterList[i] == null)
            {
                continue;
            }

            CellX = (int)monsterList[i].transform.position.x / nAreaWidth;
            CellZ = (int)monsterList[i].transform.position.z / nAreaHigth;

            if (Mathf.Abs(CellX - CurCellX) > 1 || Mathf.Abs(CellZ - CurCellZ) > 1)
            {
                AroundRole data = new AroundRole();
                data.type = (uint)monsterList[i].Type;
                data.id = monsterList[i].ID;
                m_DelRoleList.Add(data);
            }
        }

        List<DropGoods> goodsList = UnitySingleton<GoodsManager>.Instance.GetAllDropGoods();
        for (int i = 0; i < goodsList.Count; i++)
        {
            if (goodsList[i] == null)
            {
                continue;
            }

            CellX = (int)goodsList[i].transform.position.x / nAreaWidth;
            CellZ = (int)goodsList[i].transform.position.z / nAreaHigth;

            if (Mathf.Abs(CellX - CurCellX) > 1 || Mathf.Abs(CellZ - CurCellZ) > 1)
            {
                AroundRole data = new AroundRole();
                // Goods take their type and id from the wrapped goods object, not from the
                // DropGoods component.
                data.type = (uint)goodsList[i].GetGoods().Type;
                data.id = goodsList[i].GetGoods().ID;
                m_DelRoleList.Add(data);
            }
        }

        // Deletion waits until all three scans finish, so the manager lists are not changed while
        // they are being iterated above.
        for (int i = 0; i < m_DelRoleList.Count; i++)
        {
            switch (m_DelRoleList[i].type)
            {
                case (uint)AroundRoleType.PLAYER:
                    UnitySingleton<PlayerManager>.Instance.DelPlayer(m_DelRoleList[i].id);
                    break;
                case (uint)AroundRoleType.MONSTER:
                    UnitySingleton<MonsterManager>.Instance.DelMonster(m_DelRoleList[i].id);
                    break;
                case (uint)AroundRoleType.GOODS:
                    UnitySingleton<GoodsManager>.Instance.DeleteDropGoods(m_DelRoleList[i].id);
                    break;
                default:
                    break;
            }
        }
        m_DelRoleList.Clear();

        //队列不为空
        //需求一个id一个id的发，所以加时间限制
        if (m_QuestRoleList.Count > 0)
        {
            // Collects at most 20 roles into one outgoing batch. The 5-second sweep below also
            // runs only while m_QuestRoleList holds something.
            List<AroundRole> List = new List<AroundRole>();

            //1.获取队列前20个发送角色信息
            //300毫秒一次
            ulong key = UnitySingleton<GameApp>.Instance.ServerTime - m_looptime_300;

            // Fires when strictly more than 300 ms have passed since the last batch, and resets
            // the timer only when it fires.
            if (key > 300)
            {
                m_looptime_300 = UnitySingleton<GameApp>.Instance.ServerTime;

                // Pops from the front until 20 roles are gathered or the list empties. Roles
                // already in the scene are popped but not counted, so one pass can consume more
                // than 20 entries; with 25 queued and 5 already present, all 25 are popped and 20
                // are sent.
                while (m_QuestRoleList.Count > 0)
                {
                    if (List.Count >= 20)
                    {
                        break;
                    }

                    if (CheckRoleInList(m_QuestRoleList[0].type, m_QuestRoleList[0].id))
                    {
                        //在场景里的角色无需再发送协议
                    }
                    else 
                    {
                        List.Add(m_QuestRoleList[0]);
                    }
                    m_QuestRoleList.RemoveAt(0);
                }
            }

            //2.5秒钟一次
            key = UnitySingleton<GameApp>.Instance.ServerTime - m_looptime_5000;
            // Every 5 s, players other than the main one and monsters that appear in neither grid
            // list are added. They share the cap of 20 with step 1, and goods are not swept.
            if (key > 5000)
            {
                m_looptime_5000 = UnitySingleton<GameApp>.Instance.ServerTime;

                //3.获取玩家周围角色信息
                playerList = UnitySingleton<PlayerManager>.Instance.GetAllPlayer();
                for (int i = 0; i < playerList.Count; i++)
                {
                    if (playerList[i] == null)
                    {
                        continue;
                    }
                    if (playerList[i].IsMain == true)
                    {
                        continue;
                    }

                    if (List.Count >= 20)
                    {
                        break;
                    }

                    AroundRole data = new AroundRole();
                    data.type = (uint)playerList[i].Type;
                    data.id = playerList[i].ID;

                    // data is a newly built instance, so whether it is found depends on
                    // AroundRole's equality rather than on object identity.
                    if (!bInOneThreeList(data))
                    {
                        List.Add(data);
                    }
                }

                monsterList = UnitySingleton<MonsterManager>.Instance.GetAllMonster();
                for (int i = 0; i < monsterList.Count; i++)
                {
                    if (monsterList[i] == null)
                    {
                        continue;
                    }

                    if (List.Count >= 20)
                    {
                        break;
                    }

                    AroundRole data = new AroundRole();
                    data.type = (uint)monsterList[i].Type;
                    data.id = monsterList[i].ID;

                    if (!bInOneThreeList(data))
                    {
                        List.Add(data);
                    }
                }
            }

            //4.发送协议
            if (List.Count > 0)
            {
                // The whole batch goes out as a single message.
                ShepQuestRole(List);
            }
        }
	}

    /// <summary>
    /// Sizes the message to the list with no cap, so callers limit the count; Loop passes at most
    /// 20 and skips empty lists.
    /// </summary>
    public void ShepQuestRole(List<AroundRole> _list)
    {
        MSGC2S_QUESTSHAPEINFO msg = new MSGC2S_QUESTSHAPEINFO();
        msg.num = _list.Count;
        msg.data = new QuestData[msg.num];
        msg.detail = 0;

        for (int i = 0; i < _list.Count; i++)
        {
            msg.data[i] = new QuestData();
            msg.data[i].nTargType = (int)_list[i].type;
            msg.data[i].nTargetID = (int)_list[i].id;
        }
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }

    /// <summary>
    /// Sends a request for exactly one role and bypasses every queue and throttle.
    /// </summary>
    public void ShepQuestRole(UInt32 id, UInt32 type)
    {
        MSGC2S_QUESTSHAPEINFO msg = new MSGC2S_QUESTSHAPEINFO();
        msg.num = 1;
        msg.data = new QuestData[msg.num];
        msg.detail = 0;

        msg.data[0] = new QuestData();
        msg.data[0].nTargType = (int)type;
        msg.data[0].nTargetID = (int)id;

        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
    }

}

/// <summary>
/// Records a role scheduled for delayed destruction; startTime is in whole server seconds, as set
/// by CheckRole.
/// </summary>
public class DeleteRole
{
    public int startTime;
    public AroundRole role;

    public DeleteRole()
    {
        startTime = 0;
        // The role is allocated here so CheckRole can assign its type and id fields directly.
        role = new AroundRole();
    }
}
