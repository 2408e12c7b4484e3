/*
 * Renders one guild entry in a list and remembers its family id, so the owning list can ask which
 * guild a row stands for through GetTradeID. Clear resets that id to 0. SetData runs the one-time
 * child lookup, then fills rank, camp icon, name, level, head count and apply status.
 */
using System.Text;
using UnityEngine;



public class Item_TradeList : MonoBehaviour 
{
    // 公会数据
    UILabel labRank;
    UILabel labName;
    UILabel labLv;
    UILabel labNum;
    UILabel labApplay;

    UISlicedSprite sprCamp;

    uint TradeID;

    bool bInit;

    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labRank = transform.FindChild("Label_Rank").GetComponent<UILabel>();
        labNum = transform.FindChild("Label_Nums").GetComponent<UILabel>();
        labLv = transform.FindChild("Label_LV").GetComponent<UILabel>();
        sprCamp = transform.FindChild("spr_Camp").GetComponent<UISlicedSprite>();
        labApplay = transform.FindChild("Label_bApply").GetComponent<UILabel>();
    }

    public void SetData(TradeInfo trade)
    {
        InitCompent();
        // Ranks above 100 collapse into one text, so 101 and 250 both show 100+, while 100 itself
        // still shows as 100.
        if (trade.rank > 100)
        {
            labRank.text = "100+";
        }
        else
        {
            labRank.text = trade.rank.ToString();
        }
        // 没有加入阵营
        if (trade.camp == 0u)
        {
            sprCamp.gameObject.SetActive(false);
        }
        else
        {
            sprCamp.gameObject.SetActive(true);
            // The sprite name is built from 16 plus the camp number, so camp 1 gives Icon_0017 and
            // camp 2 gives Icon_0018. Camp 0 never reaches here, because its sprite is hidden
            // instead.
            sprCamp.spriteName = "Icon_00" + (16 + trade.camp).ToString();
        }

        // 显示公会名
        labName.text = trade.familyName;
        labLv.text = trade.familylevel.ToString();

        TradeID = trade.familyid;
       
        labNum.text = trade.number.ToString() +" / " + trade.maxnumber.ToString();
        // The apply status appears only while the local player belongs to no family (id 0). A
        // player already in one sees an empty label whatever IsApplay holds.
        if (UnitySingleton<DataManager>.Instance.MyTradeInfo.unFamilyID == 0u)
        {
            if (trade.IsApplay == 1)
            {
                labApplay.color = Color.green;
                labApplay.text = UnitySingleton<DataManager>.Instance.GetString(110223);
            }
            else
            {
                labApplay.color = Color.white;
                labApplay.text = UnitySingleton<DataManager>.Instance.GetString(110224);
            }
        }
        else
        {
            labApplay.text = string.Empty;
        }        
    }

    public void Clear()
    {
        TradeID = 0u;
    }

    public uint GetTradeID()
    {
        return TradeID;
    }
}
