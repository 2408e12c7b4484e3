/*
 * Fades a full-screen black or white sprite from clear to opaque over a given time, with an
 * optional collider that blocks clicks. Every show call runs Begin to pick the sprite and reset
 * the timer. Update raises alpha each frame, and ShowEnd hides the object.
 */
using UnityEngine;

/// <summary>
/// 黑屏/白屏过渡界面
/// </summary>
public class UIBlackScreen : MonoBehaviour
{
    UISprite spBlack;
    UISprite spWhite;
    GameObject objCollider;     // 挡住点击
    bool bInit = false;

    float showTime;
    float leftTime;
    UISprite curSprite;

    void InitCompent()
    {
        if (bInit)
            return;
        bInit = true;
        spBlack = transform.FindChild("Black").GetComponent<UISprite>();
        spWhite = transform.FindChild("White").GetComponent<UISprite>();
        objCollider = transform.FindChild("Collider").gameObject;
    }

    void Begin(UISprite sp, float time, bool bCanClick)
    {
        InitCompent();
        gameObject.SetActive(true);
        spBlack.gameObject.SetActive(sp == spBlack);
        spWhite.gameObject.SetActive(sp == spWhite);
        objCollider.SetActive(!bCanClick);
        curSprite = sp;
        showTime = time;
        leftTime = time;
        // With a time of zero or less the sprite is opaque at once and Update skips it, so
        // showTime is never used as a divisor.
        sp.alpha = time > 0f ? 0f : 1f;
    }

    /// <summary>
    /// 在time秒内渐变为黑屏
    /// </summary>
    public void ShowBlack(float time, bool bCanClick)
    {
        InitCompent();
        Begin(spBlack, time, bCanClick);
    }

    public void ShowBlack()
    {
        ShowBlack(0f, false);
    }

    /// <summary>
    /// 在time秒内渐变为白屏
    /// </summary>
    public void ShowWhite(float time, bool bCanClick)
    {
        InitCompent();
        Begin(spWhite, time, bCanClick);
    }

    public void ShowEnd()
    {
        curSprite = null;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (curSprite == null || leftTime <= 0f)
            return;
        leftTime -= Time.deltaTime;
        // Example: with showTime 2 and 0.5 left, alpha is 0.75. Clamp01 keeps an overshoot past
        // zero at 1.
        curSprite.alpha = Mathf.Clamp01(1f - leftTime / showTime);
    }
}
