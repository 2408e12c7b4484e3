/*
 * A text-entry panel that sends feedback to the game server. Init looks up the input field once
 * and empties it on every Show. BtnSend splits the text into one-character strings inside an
 * EventLogSuggest and sends it with SendNoCRC. SendResult, called by the settings window with the
 * server's reply, clears the input and shows tip 160143 when the result is 0.
 */
using System;
using UnityEngine;
using Mobirum;
using LitJson;

/////////////////////////////////////////////////////
/// 描述: GM反馈界面
/////////////////////////////////////////////////////

public class UIFeedBack : UIWindow
{
	bool bInit = false;
    UIInput ContentInput = null;

    void Init()
    {
        if( !bInit )
        {
            ContentInput = transform.FindChild("ContentInput").GetComponent<UIInput>();
        }
        // Runs on every Show, not only the first, so reopening the panel always starts with an
        // empty input.
        ContentInput.text = string.Empty;
        this.bInit = true;
    }

    public override void Show()
    {
        Init();
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent( string name , EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
            default:
                break;
        }
    }

    private void _OnClick( string name )
    {
        switch( name )
        {
            case "BtnClose":
                Hide();
                break;

            case "BtnSend":
                // Empty text shows tip 160139 instead of sending.
                if( ContentInput.text.Equals( string.Empty ) == false )
                {
                    string strMes = ContentInput.text;
					EventLogSuggest eventLogGM = new EventLogSuggest();
					eventLogGM.uid = UnitySingleton<PlayerManager>.Instance.GetMainUserID() ;
					// num is the character count. For example, "hi" gives num 2 and data {"h",
					// "i"}. Substring works on UTF-16 units, so a character outside the Basic
					// Multilingual Plane becomes two entries.
					eventLogGM.num = strMes.Length;
					eventLogGM.data = new string[eventLogGM.num];
                    for( int j = 0; j < eventLogGM.num; j++)
                    {
						eventLogGM.data[j] = strMes.Substring(j, 1);
                    }
					UnitySingleton<NetManager>.Instance.GetGameNet().SendNoCRC(Mobirum.MySerializer.Serialize(eventLogGM));
                }
                else
                {
                    UnitySingleton<UIManager>.Instance.ShowTip( 0, UnitySingleton<DataManager>.Instance.GetString( 160139 ) );
                }
                break;

            case "BtnLinkAdr":
                break;

            case "BtnLinkBBS":
                break;
        }
    }

    public void SendResult( EventLogSuggestResult info )
    {
        // Any nonzero result leaves the text in place and shows no tip.
        if( info.result == 0 )
        {
            ContentInput.text = string.Empty;
            UnitySingleton<UIManager>.Instance.ShowTip( 0, UnitySingleton<DataManager>.Instance.GetString( 160143 ) );            
        }
    }
}
