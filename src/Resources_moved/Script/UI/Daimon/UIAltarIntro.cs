/*
 * Shows a popup with two labels whose texts are chosen by a type number, and hides it again when
 * its OK button is clicked. ShowType looks up the two labels once, fills them from the DataManager
 * string table for types 1 to 5, then opens the window. OnUIEvent passes clicks to _OnClik, which
 * hides the window on Btn_OK.
 */
using UnityEngine;
/// <summary>
/// 祭坛说明UI
/// </summary>
public class UIAltarIntro : UIWindow
{
    /// <summary>
    /// Set once the two labels have been found, so later ShowType calls skip the child lookups by
    /// name.
    /// </summary>
    bool bInit = false;

    UILabel lableAltar;
    UILabel lableGold;


    void InitCompent()
    {
        if (!bInit)
        {
            // The lookups go by child name, so renaming Lable1 or Lable2 in the prefab leaves
            // these fields null and ShowType fails when it sets the text.
            lableAltar = this.transform.FindChild("Lable1").GetComponent<UILabel>();
            lableGold = this.transform.FindChild("Lable2").GetComponent<UILabel>();
            bInit = true;
        }
    }
    void InitData()
    {

    }
    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// 根据类型显示UI
    /// </summary>
    /// <param name="type">祭坛类型</param>
    public void ShowType(int type)
    {
        InitCompent();
        // Each type picks one pair of string ids. A type outside 1 to 5 matches no case, so the
        // labels keep the text from the previous call (or their prefab text on first use), and the
        // window still opens.
        switch (type)
        {
            case 1:
                lableAltar.text = UnitySingleton<DataManager>.Instance.GetString(160025);
				lableGold.text = UnitySingleton<DataManager>.Instance.GetString(96227);
                break;
            case 2:
                lableAltar.text = UnitySingleton<DataManager>.Instance.GetString(160026);
				lableGold.text =  UnitySingleton<DataManager>.Instance.GetString(96228);
                break;
            case 3:
                lableAltar.text = UnitySingleton<DataManager>.Instance.GetString(160027);
				lableGold.text = UnitySingleton<DataManager>.Instance.GetString(96229);
                break;
            case 4:
                lableAltar.text = UnitySingleton<DataManager>.Instance.GetString(160028);
				lableGold.text = UnitySingleton<DataManager>.Instance.GetString(96230);
                break;
            case 5:
                lableAltar.text = UnitySingleton<DataManager>.Instance.GetString(160029);
				lableGold.text = UnitySingleton<DataManager>.Instance.GetString(96231);
                break;
        }
        Show();
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// 事件响应处理
    /// </summary>
    /// <param name="name">控件名</param>
    /// <param name="envent">事件类型</param>
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }

    /// <summary>
    /// 当作响应事件
    /// </summary>
    /// <param name="name">控件名</param>
    private void _OnClik(string name)
    {
        switch (name)
        {
            case "Btn_OK":
                Hide();
                break;
        }
    }
}
