/*
 * Shows one numbered line of VIP privilege text, built from a string id and its argument;
 * UIVIPDetail takes these rows from the ITEM_VIPTIP pool.
 */
using UnityEngine;

public class Item_VipTip : MonoBehaviour
{
    UILabel labTip;
    GameObject objNew;
    bool bInit = false;
    void InitCompent()
    {
        if (bInit)
            return;


        bInit = true;
        labTip = transform.FindChild("Label_VipInfo").GetComponent<UILabel>();
        objNew = transform.FindChild("SprNew").gameObject;
        objNew.SetActive(false);
    }

    public void ShowTis(VipLTip tipInfo, int tipNum)
    {
        InitCompent();
        labTip.lineWidth = 500;
        // tipNum is zero-based, so tip 0 is shown as "1.".
        labTip.text = (tipNum + 1).ToString() + "." + UnitySingleton<DataManager>.Instance.GetString(tipInfo.StrID, tipInfo.SriNum);
    }
}
