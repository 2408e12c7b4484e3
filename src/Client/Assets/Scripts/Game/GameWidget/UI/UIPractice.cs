/*
 * Shows the exp and the second value gathered while sitting, a countdown of the remaining time,
 * and a button to collect. Show and UpdateData hide the button when both values are zero.
 * UpdateSitTime sets the remaining seconds, and FixedUpdate counts them down by one for each
 * second that passes.
 */
using UnityEngine;
using Games.LogicObj;

/// <summary>
/// 打坐练功
/// </summary>
public class UIPractice : UIWindow
{
    private bool bInit = false;
    private GameObject objGet;
    private UILabel labExp;
    private UILabel labLifeExp;
    private UILabel labTime;
    /// <summary>
    /// Seconds left; a negative value stops the countdown in FixedUpdate.
    /// </summary>
    private float LastTime = 0;
    /// <summary>
    /// Time left until the next one-second tick.
    /// </summary>
    private float fTime = 1;

    void InitCompent()
    {
        if (bInit == true)
        {
            return;
        }
        bInit = true;
        objGet = transform.FindChild("Btn_Get").gameObject;
        labExp = transform.FindChild("Label_Exp").GetComponent<UILabel>();
        labLifeExp = transform.FindChild("Label_LifeExp").GetComponent<UILabel>();
        labTime = transform.FindChild("Label_Time").GetComponent<UILabel>();
    }

    public override void Show()
    {
        InitCompent();
        base.Show();
        labLifeExp.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SitLifeExp.ToString();
        labExp.text = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SitExp.ToString();
        if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SitLifeExp == 0
            && UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SitExp == 0)
        {
            objGet.SetActive(false);
        }
        else
        {
            objGet.SetActive(true);
        }

    }



    public void UpdateData(MSGS2C_SITDOWN_VALUE Data)
    {
        // Server values are applied only while the window is shown; Show reads them again from the
        // main player.
        if (showWindow == true)
        {
            labExp.text = Data.nExp.ToString();
            labLifeExp.text = Data.nLilian.ToString();
            if (Data.nExp == 0 && Data.nLilian == 0)
            {
                objGet.SetActive(false);
            }
            else
            {
                objGet.SetActive(true);
            }
        }
    }

    public void UpdateSitTime(MSGS2C_SITDOWN_TOTAL_TIME time)
    {
        // Remaining time is total minus elapsed; a total of 3600 with 600 elapsed gives 3000.
        LastTime = time.nTotalTime - time.nTime;
        if (LastTime < 0)
            labTime.text = "00:00:00";
    }

    void FixedUpdate()
    {
        if (LastTime >= 0)
        {

            // fTime drops by deltaTime each step until it falls below 0.01; then one is added back
            // and LastTime drops by one, giving one tick about every second.
            if (fTime < 0.01f)
            {
                fTime++;
            }
            else
            {
                fTime -= Time.deltaTime;
                return;
            }
            LastTime--;
            labTime.text = Helper.Instance.SetLastTimeShow((int)LastTime);
        }

    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {

        if (name == "Btn_Get")
        {
            MSGC2S_SITDOWN_GET_REWARD msg = new MSGC2S_SITDOWN_GET_REWARD();
            // Type 1 is the only collect type sent from this window.
            msg.nGetType = (byte)1;
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        }
    }
    public override EUIType GetUIType()
    {
        return EUIType.UIPRACTICE;
    }

    public override void Hide()
    {
        base.Hide();
    }
}
