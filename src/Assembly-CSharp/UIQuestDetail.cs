/*
 * Shows one quest's description, target, state and reward slots, and holds the selected quest's
 * IDs and target string IDs, which UIQuest reads when Go is pressed. Init finds the child controls
 * once and blanks them, so it must run before ShowDeatail. InitCurData and SetCurData then fetch
 * the quest from QuestManager and render it through ShowDeatail.
 */
using UnityEngine;

public class UIQuestDetail : MonoBehaviour
{
	private UILabel labQuestDesc;

	private ItemQuestRewardGoods[] itemRewardGood;

	private UILabel labTargetDesc;

	private UILabel labTargetState;

	private int questID;

	/// <summary>
	/// String ID of the target text currently being worked on; UIQuest turns it into a destination
	/// name while the quest is active.
	/// </summary>
	public int Curstrid;

	public int Tragetstrid;

	/// <summary>
	/// Remaining amount of the last unfinished variable shown, computed as final minus current, for
	/// example 10 - 3 = 7.
	/// </summary>
	public int TragetNum;

	public EQuestType curShowQuestType;

	private int groupID;

	private GameObject objGo;

	private GameObject objGiveUp;

	private bool bInit = false;

	public int QuestID => questID;

	public int GruopID => groupID;

	public void InitCurData(int qID, int gID)
	{
		questID = qID;
		groupID = gID;
		SetCurData();
	}

	/// <summary>
	/// Guarded by bInit; finds eight reward slots named Item_good1 to Item_good8.
	/// </summary>
	private void InitCompnent()
	{
		if (bInit)
		{
			return;
		}
		bInit = true;
		Transform transform = base.transform;
		labQuestDesc = transform.Find("QuestDesc/Label_Desc").GetComponent<UILabel>();
		itemRewardGood = new ItemQuestRewardGoods[8];
		for (int i = 0; i < 8; i++)
		{
			itemRewardGood[i] = transform.Find("QuestReward/Item_good" + (i + 1)).GetComponent<ItemQuestRewardGoods>();
		}
		labTargetDesc = transform.Find("QuestTarget/Label_Target").GetComponent<UILabel>();
		labTargetState = transform.Find("QuestTarget/Label_State").GetComponent<UILabel>();
		objGiveUp = transform.Find("Btn_GiveUp").gameObject;
		objGo = transform.Find("Btn_Go").gameObject;
	}

	public void Init()
	{
		InitCompnent();
		labQuestDesc.text = string.Empty;
		labTargetState.text = string.Empty;
		labTargetDesc.text = string.Empty;
		for (int i = 0; i < itemRewardGood.Length; i++)
		{
			itemRewardGood[i].gameObject.SetActive(false);
		}
		objGiveUp.SetActive(false);
		objGo.SetActive(false);
	}

	public EQuestState GetQuestState()
	{
		return UnitySingleton<QuestManager>.Instance.GetQuestByID(questID, groupID).mQuestState;
	}

	private void InitReciveData(int qID, int gID)
	{
		questID = qID;
		groupID = gID;
		SetReciveData();
	}

	/// <summary>
	/// A quest with no variables takes its target text from m_strQuestDist. Otherwise every
	/// variable is visited and Curstrid ends as the last variable's description ID. Unfinished
	/// variables with a positive goal show their progress, while finished or goal-less ones fall
	/// back to the quest's target text. The state string is appended once per variable.
	/// </summary>
	public void ShowDeatail(Quest quest)
	{
		questID = quest.m_nQuestID;
		groupID = quest.GroupID;
		curShowQuestType = quest.m_nQuestType;
		int byLevel = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel;
		if (quest.m_bQuestCanBeDisband)
		{
			objGiveUp.SetActive(true);
		}
		else
		{
			objGiveUp.SetActive(false);
		}
		objGo.SetActive(true);
		for (int i = 0; i < 8; i++)
		{
			itemRewardGood[i].gameObject.SetActive(false);
		}
		labTargetState.text = string.Empty;
		Tragetstrid = int.Parse(quest.m_strQuestDist);
		if (quest.m_mQuestVariable.Count == 0)
		{
			Curstrid = Tragetstrid;
			labTargetDesc.text = UnitySingleton<DataManager>.Instance.GetString(Tragetstrid);
			labTargetState.text += MySingleton<Helper>.Instance.GetQuestStateStr(quest.mQuestState);
		}
		else
		{
			foreach (QuestVariable value in quest.m_mQuestVariable.Values)
			{
				Curstrid = int.Parse(value.m_strVarDesc);
				if (value.m_nFinalValue > 0 && value.m_nFinalValue != value.m_nCurrentValue)
				{
					labTargetDesc.text = UnitySingleton<DataManager>.Instance.GetString(int.Parse(value.m_strVarDesc));
					UILabel uILabel = labTargetDesc;
					string s = uILabel.text;
					uILabel.text = s + "(" + value.m_nCurrentValue + " / " + value.m_nFinalValue + " )";
					TragetNum = value.m_nFinalValue - value.m_nCurrentValue;
				}
				if (value.m_nFinalValue == value.m_nCurrentValue || value.m_nFinalValue == 0)
				{
					labTargetDesc.text = UnitySingleton<DataManager>.Instance.GetString(int.Parse(quest.m_strQuestDist));
					labTargetState.text += MySingleton<Helper>.Instance.GetQuestStateStr(quest.mQuestState);
				}
				else
				{
					labTargetState.text += MySingleton<Helper>.Instance.GetQuestStateStr(quest.mQuestState);
				}
			}
		}
		labQuestDesc.text = UnitySingleton<DataManager>.Instance.GetString(int.Parse(quest.m_strQuestDesc));
		int num = 0;
		quest.SortReward();
		// A goods reward is shown only when its occupation is -1 or matches the player's, and
		// slots fill in order from 0.
		for (int j = 0; j < quest.m_pQuestPay.mGoods.Count; j++)
		{
			if (quest.m_pQuestPay.mGoods[j].nOccupation != -1 && quest.m_pQuestPay.mGoods[j].nOccupation != UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byOccupation)
			{
				continue;
			}
			itemRewardGood[num].gameObject.SetActive(true);
			itemRewardGood[num].Init(quest.m_pQuestPay.mGoods[j].strGoodsName, quest.m_pQuestPay.mGoods[j].nNumber);
			num++;
		}
		// The first zero-valued reward ends the whole method, so no later rewards are shown.
		for (int k = 0; k < quest.m_pQuestPay.questReward.Count; k++)
		{
			if (quest.m_pQuestPay.questReward[k].Value == 0)
			{
				return;
			}
			itemRewardGood[num].gameObject.SetActive(true);
			if (quest.m_nQuestType != EQuestType.QUESTTYPE_NEW_LOOP2)
			{
				itemRewardGood[num].Init(quest.m_pQuestPay.questReward[k]);
			}
			else if (quest.m_nQuestType == EQuestType.QUESTTYPE_NEW_LOOP2)
			{
				// NEW_LOOP2 rewards are scaled by the player's reward_accept_fixed_rate, with 0
				// read as 1; a value of 100 at rate 1.5 shows 150, truncated to an int.
				float num2 = float.Parse(UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetScriptDataValue("reward_accept_fixed_rate"));
				if (num2 == 0f)
				{
					num2 = 1f;
				}
				int nMul = (int)((float)quest.m_pQuestPay.questReward[k].Value * num2);
				itemRewardGood[num].Init(quest.m_pQuestPay.questReward[k], nMul);
			}
			num++;
		}
	}

	private void SetCurData()
	{
		Quest questByID = UnitySingleton<QuestManager>.Instance.GetQuestByID(questID, groupID);
		if (questByID != null)
		{
			ShowDeatail(questByID);
		}
	}

	/// <summary>
	/// Only checks that the acceptable quest exists and logs when it does not; it draws nothing.
	/// </summary>
	private void SetReciveData()
	{
		_NpcQuestInfo reciveQuest = UnitySingleton<QuestManager>.Instance.GetReciveQuest(groupID, questID);
		if (reciveQuest == null)
		{
			Helper.LogError($"No Quest In Group: {groupID}  ID : {questID}");
		}
	}

	public string getReciveNpcName()
	{
		return UnitySingleton<QuestManager>.Instance.FindQuestNpcGet(questID, groupID);
	}

	/// <summary>
	/// Looks up goods by the name held in the chosen slot and shows their tooltip; an unknown name
	/// does nothing.
	/// </summary>
	public void ShowGoods(int itemPos)
	{
		GoodsData goods = UnitySingleton<GoodsManager>.Instance.GetGoods(itemRewardGood[itemPos].GetName());
		if (goods == null)
		{
			return;
		}
		UnitySingleton<UIManager>.Instance.ShowGoodsTips(goods, ShowType.SHOW_QUEST);
	}
}
