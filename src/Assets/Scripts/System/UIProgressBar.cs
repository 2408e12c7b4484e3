/*
 * Window with a labelled slider that fills from 0 to 1 over a given time in FixedUpdate, and can
 * repeat for a set number of rounds. Show with arguments sets the label from a string ID, resets
 * progress and opens the window. The Show and Hide overrides keep IsShow matched to the window
 * state.
 */
using UnityEngine;

public class UIProgressBar : UIWindow
{
    private UILabel showlabel;

    private UISlider progressbar;

    public bool IsShow = false;

    private bool bShowArms = false;

    private float maxtime;

    private float mintime;

    private bool isbegin = false;

    private int loop = 0;

    public void InitCompent()
    {
        showlabel = transform.FindChild("Name_Label").GetComponent<UILabel>();
        progressbar = transform.FindChild("Progress Bar").GetComponent<UISlider>();
    }

    public void Show(float showtime, int strid, int times, bool bshowarms)
    {
        InitCompent();
        loop = times;
        IsShow = true;
        isbegin = true;
        mintime = 0;
        maxtime = showtime;
        showlabel.text = UnitySingleton<DataManager>.Instance.GetString(strid);
        progressbar.sliderValue = 0;
        bShowArms = bshowarms;
        Show();
    }

    void FixedUpdate()
    {
        if (isbegin)
        {
            // Progress is elapsed fixed time divided by the duration. For example, with showtime 2
            // and a 0.02 step, the bar moves 0.01 per physics step.
            mintime += Time.fixedDeltaTime;
            if (mintime < maxtime)
            {
                progressbar.sliderValue = mintime / maxtime;
            }
            else
            {
                // Each extra round restarts from zero; with times 3 the bar fills three times
                // before it stays at the end.
                if (loop > 1)
                {
                    loop--;
                    mintime = 0;
                }
            }
        }
    }

    public override void Show()
    {
        IsShow = true;
        base.Show();
    }

    public override void Hide()
    {
        IsShow = false;
        base.Hide();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UIProgressBar;
    }
}
