/*
 * Builds client quest records by reading fields in a fixed order from a BinarySerializer stream.
 * Quest.SetData and Quest.DaySetData read the same layout: scalar quest fields, a counted list of
 * group/quest prerequisite pairs, an optional pay block decoded by CQuestCompletePay.setData, and
 * a counted set of quest variables. SetData also adds the quest to the QuestManager singleton's
 * NowQuestList when it is still in progress, while DaySetData only fills fields.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class Quest
{
    public int GroupID;

    public ulong m_nQuestStartTime;
    public ulong m_nQuestTimeLimit;
    public ulong m_nLimitQuestStartTime;
 
    public string m_strQuestTimeDesc;
    //是否可以放弃该任务
    public bool m_bQuestCanBeDisband;
    //如果这个值是0  就不自动寻路 1就是自动寻路
    public bool m_bAutoFindTheWay;

    public int m_nQuestID;
    
    public int m_nQuestLevel;
    public int m_nQuestCountry;
    public int m_nQuestOccupation;

    public string m_strQuestName;
    public string m_strQuestDesc;
    public string m_strQuestDist;

    public EQuestType m_nQuestType;
    public CQuestCompletePay m_pQuestPay;

    public ulong m_nTimeRemain;

    public string m_strQuestTip;

    public int m_nQuestMinLevelLimit;

    private EQuestState m_nQuestState = EQuestState.QUEST_STATE_FAILED;

    public Dictionary<string, QuestVariable> m_mQuestVariable;
    public List<PreQuestItem> m_vPreQuests = null;

    public bool m_bIsFollowQuest = false;

    public EQuestState mQuestState
    {
        get
        {
            return m_nQuestState;
        }
        set
        {
            m_nQuestState = value;
        }
    }

    public Quest(int GroupID)
    {
        this.GroupID = GroupID;
    }

    /*******************************************************
     * 从部分序列化字符串中取出 Quest对象的数据
     * *****************************************************/
    public void SetData(BinarySerializer bin)
    {
        // Every read advances the stream, so these calls must stay in exactly this order and match
        // the sender's layout; one skipped or reordered read misaligns every field after it.
        m_nQuestID = bin.ReadInt();
        m_nQuestLevel = bin.ReadInt();
        m_nQuestCountry = bin.ReadInt();
        m_nQuestOccupation = bin.ReadInt();
        m_strQuestName = bin.ReadString();
        m_strQuestDesc = bin.ReadString();
        m_strQuestDist = bin.ReadString();
        m_nQuestType = (EQuestType)bin.ReadInt();
        mQuestState = (EQuestState)bin.ReadInt();
        m_nQuestMinLevelLimit = bin.ReadInt();
        m_nQuestStartTime = bin.ReadULong();
        m_nTimeRemain = bin.ReadULong();
        // Any nonzero byte counts as true: 0 gives false, while 1 and 2 both give true.
        m_bQuestCanBeDisband = (bin.ReadByte() == 0) ? false : true;
        m_bAutoFindTheWay = (bin.ReadByte() == 0) ? false : true;

        // Count-prefixed list of nReqNum pairs, group ID then quest ID; with a count of 0 the list
        // is empty rather than null.
        int nReqNum = bin.ReadInt();
        m_vPreQuests = new List<PreQuestItem>();
        for (int i = 0; i < nReqNum; i++)
        {
            PreQuestItem pQuestItem = new PreQuestItem();
            pQuestItem.groupID = bin.ReadInt();
            pQuestItem.questID = bin.ReadInt();
            m_vPreQuests.Add(pQuestItem);
        }

        // A flag byte says whether a pay block follows; when it is zero nothing more is read here
        // and m_pQuestPay keeps its earlier value, which is null on a fresh quest.
        bool hasPay = (bin.ReadByte() == 0) ? false : true;
        if (hasPay)
        {
            m_pQuestPay = CQuestCompletePay.setData(bin);
        }

        int varCount = bin.ReadInt();
        m_mQuestVariable = new Dictionary<string, QuestVariable>();
        for (int i = 0; i < varCount; i++)
        {
            QuestVariable pVar = QuestVariable.SetData(bin);
            // Keyed by variable name; Dictionary.Add throws if two variables in the stream share a
            // name.
            m_mQuestVariable.Add(pVar.m_strVarName, pVar);
        }

        // Quests in state NONE or COMPLETE are not added; Contains compares references because
        // Quest does not override Equals, so re-reading the same object never adds it twice.
        if (this.m_nQuestState != EQuestState.QUEST_STATE_NONE && this.m_nQuestState != EQuestState.QUEST_STATE_COMPLETE && !UnitySingleton<QuestManager>.Instance.NowQuestList.Contains(this))
        {
            UnitySingleton<QuestManager>.Instance.NowQuestList.Add(this);
        }
    }

    /// <summary>
    /// Requires m_pQuestPay to be non-null, that is, a pay block was read.
    /// </summary>
    public void SortReward()
    {
        m_pQuestPay.SortReward();
    }
    /// <summary>
    /// Reads the same layout as SetData field for field, but never adds the quest to QuestManager's
    /// NowQuestList.
    /// </summary>
    public void DaySetData(BinarySerializer bin)
    {
        m_nQuestID = bin.ReadInt();
        m_nQuestLevel = bin.ReadInt();
        m_nQuestCountry = bin.ReadInt();
        m_nQuestOccupation = bin.ReadInt();
        m_strQuestName = bin.ReadString();
        m_strQuestDesc = bin.ReadString();
        m_strQuestDist = bin.ReadString();
        m_nQuestType = (EQuestType)bin.ReadInt();
        mQuestState = (EQuestState)bin.ReadInt();
        m_nQuestMinLevelLimit = bin.ReadInt();
        m_nQuestStartTime = bin.ReadULong();
        m_nTimeRemain = bin.ReadULong();
        m_bQuestCanBeDisband = (bin.ReadByte() == 0) ? false : true;
        m_bAutoFindTheWay = (bin.ReadByte() == 0) ? false : true;

        int nReqNum = bin.ReadInt();
        m_vPreQuests = new List<PreQuestItem>();
        for (int i = 0; i < nReqNum; i++)
        {
            PreQuestItem pQuestItem = new PreQuestItem();
            pQuestItem.groupID = bin.ReadInt();
            pQuestItem.questID = bin.ReadInt();
            m_vPreQuests.Add(pQuestItem);
        }

        bool hasPay = (bin.ReadByte() == 0) ? false : true;
        if (hasPay)
        {
            m_pQuestPay = CQuestCompletePay.setData(bin);
        }

        int varCount = bin.ReadInt();
        m_mQuestVariable = new Dictionary<string, QuestVariable>();
        for (int i = 0; i < varCount; i++)
        {
            QuestVariable pVar = QuestVariable.SetData(bin);
            m_mQuestVariable.Add(pVar.m_strVarName, pVar);
        }
    }
}

public class PreQuestItem
{
    public int groupID;
    public int questID;
}

public class QuestCompleteLog
{
    
}

public class PayGood
{
	public string strGoodsName;
	public int nNumber;
	public int nOccupation;
	public int nfix;
	
	/// <summary>
	/// These defaults only last for goods built outside CQuestCompletePay.setData, which overwrites
	/// all four fields.
	/// </summary>
	public PayGood()
	{
		nNumber = 1;
		nOccupation = -1;
		nfix = 0;
	}
}

public class QuestReward
{
    public int type;              //奖励类型，奖励经验或者铜钱，见enum AwardType
    public int Value;             //奖励值
}

public class CQuestCompletePay
{
    public List<PayGood> mGoods;

	/**********************************************
	 * 任务奖励，可选物品：
	 * -1 全是必选，不限制奖励物品个数
	 * 0  无物品奖励
	 * 0< n <# 任务中需要提交给NPC的物品数 # 标识可选物品总数
	 * ********************************************/
    public int m_bSelectGoods;

    public List<QuestReward> questReward;

    public CQuestCompletePay()
    {

    }

    public void SortReward()
    {
        questReward.Sort(_Sort);
    }

    /// <summary>
    /// Orders rewards by type modulo 100 only: for types 205 and 103 the keys are 5 and 3, so 103
    /// comes first, while 101 and 201 compare equal; List.Sort is unstable, so rewards with equal
    /// keys may end up in any order.
    /// </summary>
    int _Sort(QuestReward qA, QuestReward qB)
    {
        if (qA.type % 100 == qB.type % 100)
            return 0;
        if (qA.type % 100 > qB.type % 100)
            return 1;
        else
            return -1;
    }

    public static CQuestCompletePay setData(BinarySerializer bin)
    {
        CQuestCompletePay pPay = new CQuestCompletePay();

        int goodsCount = bin.ReadInt();
        pPay.mGoods = new List<PayGood>();
        for (int i = 0; i < goodsCount; i++)
        {
            PayGood pGood = new PayGood();
            pGood.strGoodsName = bin.ReadString();
            pGood.nNumber = bin.ReadInt();
            pGood.nOccupation = bin.ReadInt();
            pGood.nfix = bin.ReadInt();
            pPay.mGoods.Add(pGood);
        }

        pPay.m_bSelectGoods = bin.ReadInt();

        // The reward count follows the goods list and the select-goods value; with 0 rewards an
        // empty list is still created, so SortReward can run on it.
        int rewardCount = bin.ReadInt();
        {
            pPay.questReward = new List<QuestReward>();

            for (int i = 0; i < rewardCount; ++i)
            {
                QuestReward reward = new QuestReward();
                reward.type = bin.ReadInt();
                reward.Value = bin.ReadInt();

                pPay.questReward.Add(reward);
            }
        }

        return pPay;
    }
}
