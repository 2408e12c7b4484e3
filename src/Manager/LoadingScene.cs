using UnityEngine;

/// <summary>
/// 加载界面: 进度条与提示
/// </summary>
public class LoadingScene : MonoBehaviour
{
    UISlider sliderProgress;
    UILabel labProgress;
    UILabel labTips;
    bool bInit = false;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        sliderProgress = transform.FindChild("Progress").GetComponent<UISlider>();
        labProgress = transform.FindChild("Label_Progress").GetComponent<UILabel>();
        labTips = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        if (UnitySingleton<DataManager>.Instance != null)
            labTips.text = UnitySingleton<DataManager>.Instance.GetLoadingTips();
    }

    public void SetProgress(float progress)
    {
        SetProgress(progress, 1f);
    }

    public void SetProgress(float progress, float max)
    {
        InitCompent();
        float value = max > 0f ? Mathf.Clamp01(progress / max) : 0f;
        sliderProgress.sliderValue = value;
        labProgress.text = string.Format("{0}%", (int)(value * 100f));
    }

    /// <summary>
    /// 语言包加载完后刷新文字(动态字体)
    /// </summary>
    public void FixDynamicFontBug()
    {
        InitCompent();
        labTips.text = UnitySingleton<DataManager>.Instance.GetLoadingTips();
        labProgress.text = labProgress.text;
    }
}
