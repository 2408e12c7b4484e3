using UnityEngine;

/// <summary>
/// 游客充值确认框: Data 传入订单参数(json), 确认后交给 SDK 支付
/// </summary>
public class GuestOK : UIWindow
{
    string payParams = string.Empty;

    public void Data(string param)
    {
        payParams = param;
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "Btn_OK":
                SDKManager.UnityToAndroid(U2SMESSAGE.pay.ToString(), payParams);
                Destroy(gameObject);
                break;
            case "Btn_Close":
            case "Btn_Cancel":
                Destroy(gameObject);
                break;
        }
    }
}
