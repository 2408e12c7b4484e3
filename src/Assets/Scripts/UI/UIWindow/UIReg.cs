/*
 * Drives a registration window: it finds its account and two key inputs once, clears them on each
 * Show, and on a click of btn_CreatAccount runs a chain of checks in which the first failure shows
 * one tip and stops. Only input that passes every check reaches the network registration call.
 */
using UnityEngine;


public class UIReg : UIWindow 
{
    UIInput inputAccount;
    UIInput inputFirstKey;
    UIInput inputSureKey;
    UILabel labTitle;
    /// <summary>
    /// Guards InitCompnent so the child lookups run only once, however often Show or CreatAccount
    /// call it.
    /// </summary>
    bool bInit = false;

    public void InitCompnent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        inputAccount = transform.FindChild("Input_ID").GetComponent<UIInput>();
        inputFirstKey = transform.FindChild("Input_NewKeyFirst").GetComponent<UIInput>();
        inputSureKey = transform.FindChild("Input_SureKey").GetComponent<UIInput>();
        labTitle = transform.FindChild("lab_title").GetComponent<UILabel>();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        if (envent != EUIEvent.OnClick)
        {
            return;
        }
        switch (name)
        {
            case "btn_CreatAccount":
                CreatAccount();
                break;
        }
    }

    public override void Show()
    {
        base.Show();
        InitCompnent();
        inputAccount.text = string.Empty;
        inputFirstKey.text = string.Empty;
        inputSureKey.text = string.Empty;
    }

    /// <summary>
    /// Returns false for empty input and for an all-digit ID whose first digit is 0 or 1; any
    /// non-digit character makes it return true at once. Example: "0123" gives false, "2123" and
    /// "a1" give true.
    /// </summary>
    bool CheckNumID(string strID)
    {
        if (string.IsNullOrEmpty(strID))
        {
            return false; 
        }
        char[] c = strID.ToCharArray();
        for (int i = 0; i < c.Length; i++)
        {
            if (c[i] <= '9' && c[i] >= '0')
            {
                continue;
            }
            return true;
        }
        if (c[0] == '0' || c[0] == '1')
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Calls InitCompnent itself, so it works even if Show has not run yet.
    /// </summary>
    public  void CreatAccount()
    {
        InitCompnent();
        if (string.IsNullOrEmpty(inputAccount.text))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 115450);
            return;
        }
        if (string.IsNullOrEmpty(inputFirstKey.text))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 115451);
            return;
        }
        if (string.IsNullOrEmpty(inputSureKey.text))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true , 115451);
            return;
            
        }
        // A true helper result on any field rejects the input. Tip 115450 is shown when the
        // account is flagged; otherwise tip 115451 is shown.
        if (MySingleton<Helper>.Instance.CheckStrOnlyHaveNumAndEn(inputAccount.text) || MySingleton<Helper>.Instance.CheckStrOnlyHaveNumAndEn(inputFirstKey.text) || MySingleton<Helper>.Instance.CheckStrOnlyHaveNumAndEn(inputSureKey.text))
        {
            if(MySingleton<Helper>.Instance.CheckStrOnlyHaveNumAndEn(inputAccount.text))
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 115450);
            }
            else
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 115451);
            }
            return;
        }
        // This comes before the length checks, so "12345" shows 115454, while "abc" passes here
        // and then fails the 4 to 14 length check.
        if (!CheckNumID(inputAccount.text))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 115454);
            return;
        }

        if (inputAccount.text.Length < 4 || inputAccount.text.Length > 14)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 115450);
            return;
        }
        if (inputFirstKey.text.Length < 6 || inputFirstKey.text.Length > 16)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 115451);
            return;
        }
        if (inputSureKey.text.Length < 6||inputSureKey.text.Length > 16)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 115451);
            return;
        }

        // Both keys are already within 6 to 16 characters, so only their contents can differ here.
        if (inputFirstKey.text != inputSureKey.text)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 115449);
            return ;
        }
        UnitySingleton<GameApp>.Instance.CurNetType = 1;
        // The coroutine runs on this component and is given only the account and the first key, as
        // the keys were found equal above.
        StartCoroutine(UnitySingleton<NetManager>.Instance.RegAccount(inputAccount.text, inputFirstKey.text, 1));
    }
}
