/*
 * A window that opens or closes according to the flag passed to ShowTipUI, and closes itself when
 * Btn_Ok is clicked.
 */
using UnityEngine;

public class UIEnterTradeTip : UIWindow
{

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}
	public void ShowTipUI(bool bShow)
	{
        if (bShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
	    // Only click events are handled, and any name other than Btn_Ok is ignored.
	    switch(envent)
		{
			case EUIEvent.OnClick:
				{
					if (name.Equals("Btn_Ok"))
					{
						Hide();
					}
				}
				break;
	     }			
	}

 
}
