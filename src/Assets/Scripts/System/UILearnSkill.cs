/*
 * Queues learned skill IDs and shows them one at a time in a tweened popup with the skill's icon
 * and name. The first ID added starts the display. Each click opens the skill panel for that
 * skill's category, removes the head of the queue, and then either shows the next entry or hides
 * the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILearnSkill : MonoBehaviour
{
    private UILabel labSkill;
    private TweenPosition tweenPos;
    private UISlicedSprite sprIcon;
    private bool bInit = false;
    private string iconName;
    private int curOpenType = 0;
    /// <summary>
    /// Index 0 holds the skill that is currently on screen.
    /// </summary>
    private List<int> showList = new List<int>();

    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        tweenPos = GetComponent<TweenPosition>();
        labSkill = transform.FindChild("Label_Name").GetComponent<UILabel>();
        sprIcon = transform.FindChild("SprIcon").GetComponent<UISlicedSprite>();
    }

    public void ClearList()
    {
        showList.Clear();
    }

    public void ShowSkill(int skillID)
    {
        showList.Add(skillID);
        // Only the first entry starts the popup; later entries wait until clicks advance the
        // queue.
        if (showList.Count == 1)
        {
            Show();
        }
    }

    private void _ShowSkill(int skilliD)
    {
        if (UnitySingleton<UIManager>.Instance.IsShowGuide)
        {
            // While the guide is showing, only these three IDs tween to z 50; every other skill,
            // and every skill outside the guide, tweens to 950.
            if (skilliD == 10001 || skilliD == 20001 || skilliD == 30001)
            {
                tweenPos.to.z = 50;
            }
            else
            {
                tweenPos.to.z = 950;
            }

        }
        else
        {
            tweenPos.to.z = 950;
        }
        tweenPos.Reset();
        gameObject.SetActive(true);
        tweenPos.enabled = true;

        SkillOne _skillOnce = UnitySingleton<DataManager>.Instance.GetSkillByID(skilliD);
        // Maps the skill type to the category passed to ShowSkillInType on click: passive gives 2,
        // state buff gives 1, and special or any other type gives 0.
        switch ((SkillType)_skillOnce.SkillType)
        {
            case SkillType.SKILL_TYPE_PASSIVITY:
                curOpenType = 2;
                break;
            case SkillType.SKILL_TYPE_SPECIALL:
                curOpenType = 0;
                break;
            case SkillType.SKILL_TYPE_STATE_BUFF:
                curOpenType = 1;
                break;
            default:
                curOpenType = 0;
                break;
        }

        sprIcon.spriteName = _skillOnce.IconName;
        labSkill.text = string.Format("{0} {1}", UnitySingleton<DataManager>.Instance.GetString(110280), UnitySingleton<DataManager>.Instance.GetString(_skillOnce.SkillName));
        iconName = _skillOnce.IconName;
    }

    void OnClick()
    {
        UnitySingleton<UIManager>.Instance.ShowSkillInType(curOpenType);

        // Removing index 0 drops the skill just shown and advances the queue.
        showList.RemoveAt(0);
        if (showList.Count > 0)
        {
            _ShowSkill(showList[0]);
        }
        else
        {
            Hide();
        }
    }

    private void Show()
    {
        InitCompent();
        if (showList.Count > 0)
        {
            _ShowSkill(showList[0]);
        }
        
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
