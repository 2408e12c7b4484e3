/*
 * Stores the rank list and this row's entry through Init. On click, the family power list shows
 * the family panel and requests family info with accid as the family id; any other list requests
 * role info for accid.
 */
using UnityEngine;
using ProtoBuf;

public class UIRankShow : MonoBehaviour {

    UIRank rankRoot;
    UIRank.RankInfo info;

    public void Init(UIRank root, UIRank.RankInfo info)
    {
        this.info = info;
        rankRoot = root;
    }

    private void OnClick()
    {
        // Until Init runs, rankRoot is null and clicks do nothing.
        if (rankRoot != null)
        {
            if (rankRoot.curType == ERANKLIST.RANK_FAMILY_POWER)
            {
                rankRoot.SetFamilyInfo(info.nRank,info.dwValue);       
                SendQuestTrade(info.accid);
            }
            else
                UnitySingleton<NetManager>.Instance.CheckRoleInfo(info.accid);
        }
    }
    
    private void SendQuestTrade(uint id)
    {
        MSGC2S_QUESTFAMILYINFO data = new MSGC2S_QUESTFAMILYINFO();
        data.familyid  = id;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(data));
    }
}
