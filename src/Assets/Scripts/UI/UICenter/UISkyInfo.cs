/*
 * Shows a small info window with two buttons: one sends the arena list request and the other
 * closes the window.
 */
using UnityEngine;

public class UISkyInfo : UIWindow 
{

    UILabel Label_Info;

    /// <summary>
    /// The label is looked up again on every Show.
    /// </summary>
    public override void Show()
    {
        Label_Info = transform.FindChild("Label_Info").GetComponent<UILabel>();


        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                this.Onclick(name);
                break;
            case EUIEvent.OnDoubleClick:
                break;
            default:
                break;
        }
    }

    void Onclick(string name)
    {
        switch(name)
        {
            case "Btn_GoSkyFloor"://发送排行榜请求
                // Sends the request with no fields set. Nothing in this class handles the reply.
                MSGC2S_QUESTARENALIST sendMsg = new MSGC2S_QUESTARENALIST();
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(sendMsg));
                break;
            case "Btn_CloseInfo"://关闭详情界面
                Hide();
                break;
            default:
                break;
        }
    }

    public override EUIType GetUIType()
    {
        return EUIType.UISkyInfo ;
    }

}
