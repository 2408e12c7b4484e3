/*
 * Code-redemption window: Show clears the input field, and each click on btn_Exchange sends the
 * field's text to the server as a MSGC2S_CHECKCARD request.
 */
using UnityEngine;

public class UI_CDK : UIWindow
{
    bool bInit = false;
    UIInput CDKLable;
    private void InitCompent()
    {
        if (!bInit)
        {
            CDKLable = transform.FindChild("Input").GetComponent<UIInput>();
            bInit = true;
        }
        
    }
	public override void  Show()
	{ 
        base.Show();
        InitCompent();
        CDKLable.text = string.Empty;
	}
    public override void Hide()
    {
        base.Hide();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent.Equals(EUIEvent.OnClick))
        {
            switch (name)
            {
                case "btn_Exchange":
                    MSGC2S_CHECKCARD data = new MSGC2S_CHECKCARD();
                    // A NUL character is appended to the entered text before serialization, and
                    // the request is sent even when the field is empty.
                    data.szCard = CDKLable.text + "\0";
                    UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(data));
                    break;
            }
        }
    }
}
