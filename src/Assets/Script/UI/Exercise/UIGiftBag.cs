/*
 * When btn_Get is clicked, reads the key typed into the Input_Key label and sends it to the server
 * as a CDKey message. UpdateCDkey stores the type it is given in isGet.
 */
using UnityEngine;
using ExitGames.Client.Photon;
//CDkey界面
public class UIGiftBag : UIWindow
{
    private bool bInit;

    private int isGet;

    private UILabel uiInput;


    //初始化组件
    private void InitCompent()
    {
        if (bInit)
            return;

        // Looked up from Show after base.Show, so the label is cached before a click can send
        // anything.
        uiInput = transform.FindChild("Input_Key/Label").GetComponent<UILabel>();
    }

    //单例界面打开
    public override void Show()
    {
        base.Show();
        InitCompent();
    }

    //关闭
    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                OnClick(name);
                break;
            default:
                break;
        }

    }

    //UI的点击事件
    public void OnClick(string name)
    {
        switch (name)
        {
            //获取领取
            case "btn_Get":
                GetCDkey();
                break;
        }
    }



    //获取领取
    public void GetCDkey()
    {
        MSGC2S_CDKEYACHIEVEMENT msg = new MSGC2S_CDKEYACHIEVEMENT();
        // The label text is sent as it is, so an empty label sends an empty key.
        msg.szCDKey = uiInput.text;
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));//发送类
    }


    //领取返回消息处理
    public void UpdateCDkey(int type)
    {
        isGet = type;
    }
}
