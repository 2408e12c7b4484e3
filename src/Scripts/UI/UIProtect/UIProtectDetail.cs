/*
 * Detail panel of the convoy selection window. For a 1-based quality slot it shows the name in its
 * quality color, the feat reward, today's convoy count against the maximum, an estimated exp gain
 * and the refresh cost. SetGem can also be called on its own after a refresh to update the
 * free-refresh and gem display.
 */
using UnityEngine;

public class UIProtectDetail : MonoBehaviour 
{
    bool bInit = false;
    UILabel labName;
    UILabel labExp;
    UILabel labFeat;
    UILabel labProNum;
    UILabel labFreeNum;
    UILabel labGem;
    UILabel labMyGem;

    GameObject objCost;
    GameObject LableReward;
    /// <summary>
    /// Looks up the child widgets once; every public method calls it first, so the panel works in
    /// whatever order it is first used.
    /// </summary>
    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        
        objCost = transform.FindChild("cost/moneycost").gameObject;
        labGem = objCost.transform.FindChild("Lable_cost").GetComponent<UILabel>();

        labName = transform.FindChild("Lable_ProName").GetComponent<UILabel>();

        labMyGem = transform.FindChild("Label_MyGem").GetComponent<UILabel>();

        labFeat = transform.FindChild("Lable_feat").GetComponent<UILabel>();

        labExp = transform.FindChild("Lable_exp").GetComponent<UILabel>();
        labProNum = transform.FindChild("Lable_ProtectNum").GetComponent<UILabel>();
        labFreeNum = transform.FindChild("cost/Lable_freeCost").GetComponent<UILabel>();
        LableReward = transform.FindChild("Lable_Reward").gameObject;
    }
    public void SetGem()
    {
        InitCompent();
        int nNum = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("ConvoyFreshCount_Day");
        // Free refreshes left = configured daily free count minus today's used count. For example,
        // PFree 3 with 1 used leaves 2; at or past the limit the value is 0 or negative.
        int FreeNum = (int)UnitySingleton<DataManager>.Instance.protectConfig.PFree - nNum;
        int MyGem = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pGem;
        labMyGem.text = MyGem.ToString();
        // While free refreshes remain, the gem cost is hidden and the gem total stays green.
        // Otherwise the cost is shown and the total turns red when it is below PGem.
        if (FreeNum > 0)
        {
            objCost.SetActive(false);
            labFreeNum.text = UnitySingleton<DataManager>.Instance.GetString(115378, FreeNum.ToString());
            labMyGem.color = Color.green;
        }
        else
        {
            labFreeNum.text = string.Empty;
            objCost.SetActive(true);
            if (MyGem >= (int)UnitySingleton<DataManager>.Instance.protectConfig.PGem)
            {
                labMyGem.color = Color.green;
            }
            else
            {
                labMyGem.color = Color.red;
            }
        }
    }
    public void ShowDetail(int pos,bool InDoubleTime)
    {
        InitCompent();

        // pos is 1-based, so pos 1 reads info[0]; pos must lie between 1 and the table's length.
        ProtectArticalInfo curInfo = UnitySingleton<DataManager>.Instance.protectConfig.ProGInfo.info[pos - 1];

        labGem.text = UnitySingleton<DataManager>.Instance.protectConfig.PGem.ToString();
        LableReward.SetActive(false);

        int times = 1;
        if (InDoubleTime)
        {
            times = 2;
            LableReward.SetActive(true);
        }

        SetGem();

        labName.text = UnitySingleton<DataManager>.Instance.GetNameColor((byte)curInfo.Quality) + UnitySingleton<DataManager>.Instance.GetString(curInfo.NameID);

        labFeat.text = curInfo.RewardFeat.ToString();

        labProNum.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetIntData("yunbiaocishu").ToString() + "/" + UnitySingleton<DataManager>.Instance.protectConfig.ProtectMaxNum.ToString();

        //  经验计算方式： 
        //  (护送系数 / 35) * 品质系数
        //  双倍时间显示 X2


        if (times == 1)
        {
            // The result is truncated to int after the quality factor is applied. For example,
            // coefficient 70 with quality coefficient 1.5 gives 70 / 35 × 1.5 = 3.
            labExp.text = ((int)((float)UnitySingleton<DataManager>.Instance.GetMyCurProtectCoefficient()/ 35f * curInfo.QualityCoefficient) * times).ToString();
        }
        else
        {
            // In double time the base value is shown unmultiplied, followed by an "X2" suffix in
            // NGUI color markup.
            labExp.text = ((int)((float)UnitySingleton<DataManager>.Instance.GetMyCurProtectCoefficient() / 35f * curInfo.QualityCoefficient)).ToString() + "[1eff00]X2[-]";
        }

        


    }

}
