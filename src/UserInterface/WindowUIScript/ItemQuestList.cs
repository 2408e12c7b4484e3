/*
 * Shows one quest row: a description label followed by a localized state suffix, with a checkbox
 * on the same object. init must run before SetData, because init is what looks up the label.
 */
using UnityEngine;

public class ItemQuestList : MonoBehaviour
{
    private UILabel labDesc;
    private EQuestState state;
    private int QuestID;
    private UICheckbox check;

    public ItemQuestList()
    {
    }

    /// <summary>
    /// Resets the row to no quest (id 0, state NONE) and binds the widgets. SetData writes to
    /// labDesc, so it relies on this having run first.
    /// </summary>
    public void init()
    {
        this.InitCompnent();
        this.state = EQuestState.QUEST_STATE_NONE;
        this.QuestID = 0;
    }

    public void cancelCheck()
    {
        this.InitCompnent();
        this.check.ReSet();
    }

    /// <summary>
    /// There is no once-only flag, so every init or cancelCheck repeats the child lookup. A missing
    /// Label_DescState child ends in a NullReferenceException.
    /// </summary>
    private void InitCompnent()
    {
        this.labDesc = base.transform.FindChild("Label_DescState").GetComponent<UILabel>();
        this.check = base.GetComponent<UICheckbox>();
    }

    public void SetData(string desc, EQuestState sqt, int id)
    {
        this.QuestID = id;
        this.state = sqt;
        // The suffix is appended with no separator. For example, desc "Kill wolves" in the FAILED
        // state becomes "Kill wolves" followed by string 110002 in parentheses, wrapped in NGUI
        // red markup.
        this.labDesc.text = desc + this.GetQState();
    }

    private string GetQState()
    {
        // CANDILIVER and DOING get bare strings with no parentheses. States without a case fall
        // through to string 110005 in plain parentheses.
        switch (this.state)
        {
            case EQuestState.QUEST_STATE_CANDILIVER:
                return UnitySingleton<DataManager>.Instance.GetString(110001);
            case EQuestState.QUEST_STATE_DOING:
                return UnitySingleton<DataManager>.Instance.GetString(110004);
            case EQuestState.QUEST_STATE_FAILED:
                return "[ff0000](" + UnitySingleton<DataManager>.Instance.GetString(110002) + ")[-]";
            case EQuestState.QUEST_STATE_NONE:
                return "[ff0000](" + UnitySingleton<DataManager>.Instance.GetString(110009) + ")[-]";
        }
        return "(" + UnitySingleton<DataManager>.Instance.GetString(110005) + ")";
    }
}
