using UnityEngine;

/// <summary>
/// 等待服务器回应的转圈界面
/// </summary>
public class UIWaitServer : MonoBehaviour
{
    GameObject objWait;
    bool bInit = false;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        objWait = transform.FindChild("Wait").gameObject;
    }

    /// <summary>
    /// 显示; type为1时不显示转圈, 只挡住点击
    /// </summary>
    public void ShowInType(int type)
    {
        InitCompent();
        gameObject.SetActive(true);
        objWait.SetActive(type != 1);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
