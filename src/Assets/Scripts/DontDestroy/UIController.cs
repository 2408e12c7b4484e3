/*
 * Defines the callback contract that UI widgets report into, and a base component whose callbacks
 * are all empty virtuals. A window overrides only the events it cares about and silently ignores
 * the rest.
 */
using UnityEngine;

public interface IUIController
{

    void OnUIEvent(string name, EUIEvent envent);
    void OnUIDragEvent(string name, Vector2 delta, EUIEvent envent);
    void OnUIDragEvent(string name, Vector2 delta);
    void OnPageMoveEnd(int CurrentPage);//页跳转结束
    void OnEnd(string name);
    void OnUpdatePage(int index);
    void OnMessageBox(int index, EBtnType btnType);
    void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType);
};

public class UIController : MonoBehaviour, IUIController
{
    //提示框类型: ShowTip 用 SYSTEM_MESSAGE_BOX(即 TIPS_TYPE.ENOTICE_SYSBASE), CreateTip 用 MBT_* 作为回调 OnMessageBox 的 index
    public class MsgBoxType
    {
        public const int SYSTEM_MESSAGE_BOX = 0;
        public const int MBT_OKCANCEL = 1;
        public const int MBT_OK = 2;
    }

    /// <summary>
    /// UIEventSend calls this with the sending GameObject's name, so overrides usually switch on
    /// that name to tell buttons apart.
    /// </summary>
    public virtual void OnUIEvent(string name, EUIEvent envent)
    {
    }

    public virtual void OnUIDragEvent(string name, Vector2 delta, EUIEvent envent)
    {
    }

    public virtual void OnUIDragEvent(string name, Vector2 Move)
    {
    }

    public virtual void OnPageMoveEnd(int CurrentPage)//页跳转结束
    {
    }

    public virtual void OnEnd(string name)
    {
    }

    public virtual void OnUpdatePage(int index)
    {
    }

    /// <summary>
    /// index is one of the MsgBoxType values, so one override can tell which kind of box produced
    /// the button press.
    /// </summary>
    public virtual void OnMessageBox(int index, EBtnType btnType)
    {
    }

    public virtual void OnCheckMessageTips(int type, bool bCheck, EBtnType btnType)
    {
    }
}
