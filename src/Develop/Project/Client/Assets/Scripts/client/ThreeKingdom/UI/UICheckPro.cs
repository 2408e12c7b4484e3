using UnityEngine;

/// <summary>
/// 创建角色时的职业选择标记
/// </summary>
public class UICheckPro : MonoBehaviour
{
    public int curPos = 0;          // 当前选中的职业

    const int PRO_NUM = 3;

    /// <summary>
    /// 选中职业(PROFESSION)
    /// </summary>
    public void SetPro(int pro)
    {
        curPos = pro;
        for (int i = 0; i < PRO_NUM; i++)
        {
            transform.FindChild("Pro_" + i + "/Check").gameObject.SetActive(i == pro - 1);
        }
        UnitySingleton<UIManager>.Instance.ChangeOcc((byte)pro);
        UnitySingleton<UIManager>.Instance.ChangeModel();
    }
}
