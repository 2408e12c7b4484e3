/*
 * Window with a slider and label. In the pet scene it shows a pet tiredness value out of 1200;
 * elsewhere it shows the main player's morale out of 100. Show picks the mode by scene type. In
 * pet mode, FixedUpdate lowers the locally held tiredness by 10 for every 60 seconds of fixed time
 * while the window is shown, and does not read the value from the player again. Both modes clamp
 * the slider at 1 and color the number text by thresholds.
 */
using UnityEngine;

public class UIMorale : UIWindow
{
    private UISlider sliMorale;
    private UILabel labMorale;
    private UILabel labDes;
    private bool bInit = false;
    private int petTired = 0;
    /// <summary>
    /// Fixed-time seconds collected toward the next tiredness drop.
    /// </summary>
    private float pettemptime = 0f;

    private void InitCompent()
    {
        if (bInit)
        {
            return;
        }
        bInit = true;
        sliMorale = transform.FindChild("Slider").GetComponent<UISlider>();
        labMorale = transform.FindChild("labMorale").GetComponent<UILabel>();
        labDes = transform.FindChild("lab").GetComponent<UILabel>();
    }

    public override void Show()
    {
        base.Show();
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_PET)
        {
            petTired = 0;
            pettemptime = 0;
            SetPetInfo();
        }
        else
        {
            ShowData();
        }
        
    }

    private void SetPetInfo()
    {
        InitCompent();

        petTired = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().CurTired;
        ShowPetTired(petTired);
    }

    public void ShowPetTired(int value)
    {
        InitCompent();
        // The slider value is tiredness divided by 1200; for example, 900 gives 0.75, and anything
        // above 1200 is clamped to 1.
        float sliValue = value * 1.0f / 1200;
        if (sliValue > 1.0f)
        {
            sliValue = 1.0f;
        }
        sliMorale.sliderValue = sliValue;
        SetColorPet(value);
    }

    void FixedUpdate()
    {
        if (!showWindow)
        {
            return;
        }
        // Skips ticks until a Show path has looked up the child components.
        if (!bInit)
        {
            return;
        }

        if (UnitySingleton<SceneManager>.Instance.CurSceneType==SCENETYPE.ROOM_USAGE_PET)
        {
            if (petTired > 0)
            {
                pettemptime += Time.fixedDeltaTime;
                if (pettemptime > 60)
                {
                    pettemptime = 0;
                    petTired -= 10;
                    // Clamps at zero; once tiredness reaches 0, the outer check stops further
                    // decrements.
                    if (petTired <= 0)
                    {
                        petTired = 0;
                    }
                    ShowPetTired(petTired);
                }
            }
        }
    }

    private void SetColorPet(int value)
    {
        string strMorale = value.ToString() + "/1200";
        // Values of 600 and above, 300 to 599, and below 300 each get a different color; a value
        // of exactly 0 also switches the description string.
        if (value >= 600)
        {
            strMorale = Helper.SetColor(strMorale, "1eff00");
        }
        else if (value >= 300)
        {
            strMorale = Helper.SetColor(strMorale, "FFFF00");
        }
        else
        {
            strMorale = Helper.SetColor(strMorale, "ff0000");
        }

        if (value == 0)
        {
            labDes.text = UnitySingleton<DataManager>.Instance.GetString(108123);
        }
        else
        {
            labDes.text = UnitySingleton<DataManager>.Instance.GetString(108122);
        }

        labMorale.text = strMorale;
    }

    public void ShowData()
    {
        if(!showWindow)
        {
            return;
        }
        InitCompent();

        int nowMorale = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMorale;
        // For example, a morale of 80 gives 0.8; values over 100 fill the slider and take the
        // third color.
        float sliValue = nowMorale * 1.0f / 100;

        if (sliValue > 1.0f)
        {
            sliValue = 1.0f;
        }
        sliMorale.sliderValue = sliValue;

        SetColor(nowMorale);
        labDes.text = UnitySingleton<DataManager>.Instance.GetString(115387);
    }

    private void SetColor(int nowMorale)
    {
        string strMorale = nowMorale.ToString() + "/100";
        // The thresholds here are upper bounds: up to 50, then 51 to 100, then above 100.
        if (nowMorale <= 50)
        {
            strMorale = Helper.SetColor(strMorale, "1eff00");
        }
        else if (nowMorale <= 100)
        {
            strMorale = Helper.SetColor(strMorale, "0081ff");
        }
        else
        {
            strMorale = Helper.SetColor(strMorale, "a335ee");
        }

        labMorale.text = strMorale;
    }

    public override void Hide()
    {
        base.Hide();
    }
}
