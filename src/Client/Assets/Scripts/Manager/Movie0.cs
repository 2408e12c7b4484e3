using UnityEngine;

/// <summary>
/// 首次进入游戏的开场动画: 由引导步骤推进(DoStep), 可跳过(EndQuick)
/// </summary>
public class Movie0 : MonoBehaviour
{
    const int LAST_STEP = 99199;

    int curStep = 0;
    bool bEnd = false;

    void Start()
    {
        UnitySingleton<UIManager>.Instance.ShowMovieLab(true);
        UnitySingleton<UIManager>.Instance.ShowEndMovieButton(true);
    }

    /// <summary>
    /// 引导步骤结束, 推进到下一段
    /// </summary>
    public void DoStep(int step)
    {
        curStep = step;
        if (curStep >= LAST_STEP)
            End();
    }

    /// <summary>
    /// 跳过动画
    /// </summary>
    public void EndQuick()
    {
        End();
    }

    void End()
    {
        if (bEnd)
            return;
        bEnd = true;
        UnitySingleton<GameApp>.Instance.NeedPlayMovie = false;
        UnitySingleton<UIManager>.Instance.DoMoiveEnd();
        UnitySingleton<UIManager>.Instance.ShowEndMovieButton(false);
        UnitySingleton<UIManager>.Instance.ShieldUI(true);
        Destroy(this);
    }
}
