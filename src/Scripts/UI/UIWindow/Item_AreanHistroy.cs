/*
 * One arena history row, showing the opponent's name, level and head icon, win or loss, rank
 * change and how long ago the fight was. Show binds its child widgets on first use and fills them
 * from one History record.
 */
using UnityEngine;
using Message;

public class Item_AreanHistroy : MonoBehaviour
{
    UISlicedSprite sprWin;
    UISlicedSprite sprUp;
    UISlicedSprite sprHead;
    UILabel labUp;
    UILabel labLevel;
    UILabel labName;
    UILabel labTime;
    bool bInit = false;

    void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        sprWin = transform.FindChild("sprWin").GetComponent<UISlicedSprite>();
        sprUp = transform.FindChild("sprUp").GetComponent<UISlicedSprite>();
        sprHead = transform.FindChild("sprHead").GetComponent<UISlicedSprite>();
        labUp = transform.FindChild("Label_Rank").GetComponent<UILabel>();
        labName = transform.FindChild("Label_Name").GetComponent<UILabel>();
        labLevel = transform.FindChild("Label_Lv").GetComponent<UILabel>();
        labTime = transform.FindChild("Label_Time").GetComponent<UILabel>();
    }

    public void Show(MSGS2C_RETURNLARENALIST.History hist)
    {
        gameObject.SetActive(true);
        InitCompent();
        labName.text = hist.Playername;
        labLevel.text = hist.nLevel.ToString();
        sprHead.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(hist.headID);
        // Only ucWin equal to 2 shows the win icon. Any other value shows the loss icon.
        if (hist.ucWin == 2)
        {
            sprWin.spriteName = "win_icon";
        }
        else
        {
            sprWin.spriteName = "lose_icon";
        }
        labUp.text = hist.ucChange.ToString();
        // A change of 0 hides the arrow and the number. A positive change uses the green arrow
        // with no rotation. A negative change uses the red arrow with a different rotation.
        if (hist.ucChange == 0)
        {
            sprUp.enabled = false;
            labUp.text = string.Empty;
        }
        else if (hist.ucChange > 0)
        {
            sprUp.enabled = true;
            sprUp.spriteName = "arrow_green";
            sprUp.transform.localRotation = Quaternion.identity;
            labUp.color = Color.green;
           
        }
        else
        {
            sprUp.spriteName = "arrow_red";
            sprUp.transform.localRotation = new Quaternion(0, 0, -180, 0);
            sprUp.enabled = true;
            labUp.color = Color.red;
        }
        // Server time is divided by 1000 and then hist.nTime is subtracted. Both are unsigned, so
        // if nTime is later than the result, the difference wraps to a large value and lands in
        // getTimes' last case.
        uint nowtime = (uint)(UnitySingleton<GameApp>.Instance.ServerTime / 1000);
        uint deltatime = nowtime - hist.nTime;
        labTime.text = getTimes(deltatime);
    }
    /// <summary>
    /// Chooses the largest unit that fits. Under 60 gives seconds, under 3600 gives whole minutes,
    /// and under 86400 gives whole hours, each number followed by its unit string. For example,
    /// 7300 gives 7300/3600 = 2 followed by string 110235. Under two days and under three days each
    /// have a fixed string, and anything older uses 110238.
    /// </summary>
    string getTimes(uint tms)
    {
        string temp = string.Empty;
        if (tms < 60)
        {
            temp = tms.ToString() + UnitySingleton<DataManager>.Instance.GetString(110233);
        }
        else if (tms < 3600)
        {
            temp = (tms / 60).ToString() + UnitySingleton<DataManager>.Instance.GetString(110234);
        }
        else if (tms < 86400)
        {
            temp = (tms / 3600) .ToString() + UnitySingleton<DataManager>.Instance.GetString(110235);
        }
        else if (tms<86400*2)
        {
            temp = UnitySingleton<DataManager>.Instance.GetString(110236);
        }
        else if (tms < 86400*3)
        {
            temp = UnitySingleton<DataManager>.Instance.GetString(110237);
        }
        else
        {
            temp = UnitySingleton<DataManager>.Instance.GetString(110238);
        }
        return temp;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
