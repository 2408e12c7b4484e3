/*
 * Displays one boss reward entry. ShowMe activates the entry, looks up the goods by id and fills
 * the name, description, icon, quality frame and an "X"-prefixed count. The goods found are kept
 * in data so that a click on sprIcon can open the tip window; Hide clears data, so later clicks do
 * nothing.
 */
using UnityEngine;

public class ItemBossReward : UIController
{
    #region 全局变量

    bool bInit = false;
    UILabel labName;
    UILabel labFunction;
    UILabel labNum;
    UISprite sprIcon;
    UISprite sprQ;

    GoodsData data;
    #endregion
    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labFunction = transform.FindChild("Label_Function").GetComponent<UILabel>();
        labNum = transform.FindChild("Label_Num").GetComponent<UILabel>();
        sprIcon = transform.FindChild("sprIcon").GetComponent<UISprite>();
        sprQ = transform.FindChild("sprGoodQ").GetComponent<UISprite>();
    }

    public void ShowMe(int goodID, int num)
    {
        InitCompent();
        gameObject.SetActive(true);
        data = UnitySingleton<GoodsManager>.Instance.GetGoods(goodID);
        // The count is set before the null check, so an unknown goodID still shows its number,
        // such as "X3" for num 3.
        labNum.text = "X" + num.ToString();
        if (data != null)
        {
            labName.text = UnitySingleton<DataManager>.Instance.GetString(data.TextName);
            labFunction.text = UnitySingleton<DataManager>.Instance.GetString(data.DescID);
            sprIcon.spriteName = data.IconName;
            // Quality 1 or lower hides the frame sprite; higher values take their frame name from
            // GoodsManager.
            if (data.Quality > 1)
            {
                sprQ.enabled = true;
                sprQ.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(data.Quality);
            }
            else
                sprQ.enabled = false;
        }
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(name)
        {
            case "sprIcon":
                if (data!=null)
                {
                    UnitySingleton<UIManager>.Instance.ShowGoodsTips(data, ShowType.SHOW_OTHER);
                }
                break;
        }
    }

    public void Hide()
    {
        data = null;
        gameObject.SetActive(false);
    }
}
