/*
 * Pops up after a player level-up and lists up to five activities whose NeedLevel equals the new
 * level. OpenUI calls Show first, and Show's InitCompent finds and hides the five item slots.
 * OpenUI then fills the slots in list order and hides the unused ones.
 */
using UnityEngine;

public class UIAdvanceLevel : UIWindow
{
    private const int MaxItemNum = 5;
    
    private bool bInit = false;
    LevelItem[] ItemList = new LevelItem[MaxItemNum];
    private void InitCompent()
    {
        if (bInit)
            return;

        for (int i = 0;i < 5;i++)
        {
            ItemList[i] = transform.FindChild("Item/Item_Activity" + i).GetComponent<LevelItem>();
            ItemList[i].gameObject.SetActive(false);
        }
        bInit = true;
    }

    public void OpenUI(MSGS2C_PLAYERLEVELUP msg)
    {
        // 开启规则
        if(UnitySingleton<DataManager>.Instance.LevelList.Contains(msg.ucChangeLevel) && !UnitySingleton<UIManager>.Instance.IsShowGuide)
        {
            Show();
            int index = 0;
            for (int i = 0; i<UnitySingleton<DataManager>.Instance.UpActivity.ActiveiList.Count; i++)
            {
                if (UnitySingleton<DataManager>.Instance.UpActivity.ActiveiList[i].NeedLevel == msg.ucChangeLevel)
                {
                    // Matches past the fifth are dropped: seven matching activities fill slots 0
                    // to 4, and the last two are ignored.
                    if(index >= MaxItemNum)
                        break;
                    /// 填充数据
                    ItemList[index].SetData(UnitySingleton<DataManager>.Instance.UpActivity.ActiveiList[i]);
                    ItemList[index].gameObject.SetActive(true);
                    index++;
                }
            }

            // Clears slots left over from an earlier level-up that had more matches.
            for (int i = index; i < MaxItemNum; i++)
                ItemList[i].gameObject.SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();
        InitCompent();
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < MaxItemNum; i++)
            ItemList[i].gameObject.SetActive(false);

    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch(envent)
        {
            case EUIEvent.OnClick:
                _OnClik(name);
                break;
        }
    }

    private void _OnClik(string name)
    {
        if(name.Equals("Btn_Close"))
            Hide();

    }

}
