/*
 * Drives the intro cutscene. ShowLab resets the subtitle label and, on first use, loads the
 * "kaitou" prefab far off-screen, plays the prefab's audio clip through SoundManager and mutes the
 * Login sound. It then starts ReadBook, which steps timed subtitles and book animation states,
 * fades the label, restores the main camera and Login sound and destroys the prefab. The EndMovie
 * UI event and DoMoiveEnd end the cutscene early. Init must run before lab or tw are touched; it
 * runs once and caches the child components.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class MovieScreen : UIController
{

    private UILabel lab = null;

    private bool bInit = false;

    string strold = string.Empty;

    StringBuilder strNew;
    /// <summary>
    /// 当前的文字的下表
    /// </summary>
    private int nowtextIndex = 0;

    /// <summary>
    /// 总数的
    /// </summary>
    int max = 0;

    /// <summary>
    /// 显示文字
    /// </summary>
    private bool isShowLab = false;

    private float time = 27f;

    float showOneWordTime = 0;

    float movePos = 0;

    float moveTime = 0;

    private GameObject objYP;

    private TweenAlpha tw;

    private Animator anBook;

    private int bookState;

    private UIPanel uiPanel;

    private Vector3 curpos;

    private static Dictionary<string, int> kg;

    void Init()
    {
        if (bInit) return;
        bInit = true;
        // Requires children "labs" and "labs/lab", with the label carrying a TweenAlpha, which
        // stays disabled until ShowAlpha runs.
        lab = transform.FindChild("labs/lab").GetComponent<UILabel>();
        uiPanel = transform.FindChild("labs").GetComponent<UIPanel>();
        tw = lab.GetComponent<TweenAlpha>();
        tw.enabled = false;
        curpos = lab.transform.localPosition;
    }

    void Show(bool bShow)
    {
        gameObject.SetActive(bShow);
    }

    public void showBlack()
    {
        gameObject.SetActive(true);
        Init();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (name)
        {
            case "EndMovie":
                {
                    // Skipping stops the voice line and hides the label. ShowLab(false)
                    // deactivates this GameObject, which in Unity also stops its running
                    // coroutines, including ReadBook.
                    UnitySingleton<UIManager>.Instance.DoMovieQuickEnd();
                    UnitySingleton<SoundManager>.Instance.StopSound("DragonGuardIntro_VO_COMP_02");
                    ShowLab(false);
                    isShowLab = false;
                    lab.gameObject.SetActive(false);
                    if (objYP != null)
                        UnityEngine.GameObject.Destroy(objYP);
                    break;
                }
        }
    }

    void ShowAlpha(float time)
    {
        // Restarts the tween as a single fade of the label from fully visible to transparent over
        // time seconds.
        tw.Reset();

        tw.style = UITweener.Style.Once;
        tw.from = 1f;
        tw.to = 0f;
        tw.duration = time;
        tw.enabled = true;
    }

    IEnumerator ShowWords(float time, int line)
    {

        yield break;
    }

    public void ShowLab(bool bshow)
    {
        Init();
        if (bshow)
        {
            // The label is placed at a fixed local position and curpos is recorded from it.
            lab.transform.localPosition = new Vector3(-19f, 100, 0f);
            curpos = lab.transform.localPosition;
            moveTime = 0f;
            strold = UnitySingleton<DataManager>.Instance.GetString(108000);
            lab.gameObject.SetActive(true);
            lab.text = string.Empty;
            lab.alpha = 1f;
            // The prefab and ReadBook are only started when objYP is null, so calling
            // ShowLab(true) again while it plays does not restart the sequence.
            if (objYP == null)
            {
                bookState = 0;
				objYP = (GameObject)Instantiate(Resources.Load("kaitou"));
                anBook = objYP.transform.FindChild("book").GetComponent<Animator>();

                //将背景音乐暂时静音
                AudioSource readBookBgm = objYP.GetComponent<AudioSource>();
                UnitySingleton<SoundManager>.Instance.PlaySoundToCamera(readBookBgm.clip);
                UnitySingleton<SoundManager>.Instance.SoundSilent("Login");
                // Only the AudioSource component is removed, after its clip has been handed to
                // SoundManager. The prefab object stays.
                UnityEngine.GameObject.Destroy(readBookBgm);

                StartCoroutine(ReadBook());
                StartCoroutine(ShowWords(time - 7f, 5));
            }
        }
        Show(bshow);
    }
    IEnumerator ReadBook()
    {
        objYP.transform.localPosition = new Vector3(1000, 1000, 1000);
        objYP.transform.localScale = Vector3.one;
		
	   
	    // The sequence runs for about 35.7 seconds in total: 1.2 + 0.5 before the voice line, then
	    // 6, 8, 7, 3, 7.5 and 2.5.
	    yield return new WaitForSeconds(1.2f);
        lab.text = string.Empty;

        yield return new WaitForSeconds(0.5f);

        UnitySingleton<SoundManager>.Instance.PlaySound("DragonGuardIntro_VO_COMP_02", false);

        SetBookAction(1);
        //字幕
        lab.text = UnitySingleton<DataManager>.Instance.GetString(108000);

        UnitySingleton<SoundManager>.Instance.PlaySound("S_book_2", false);
        yield return new WaitForSeconds(6f);

        SetBookAction(2);

        UnitySingleton<SoundManager>.Instance.PlaySound("S_book_3", false);

        lab.text = UnitySingleton<DataManager>.Instance.GetString(108107);

        yield return new WaitForSeconds(8f);

        lab.text = UnitySingleton<DataManager>.Instance.GetString(108108);

        yield return new WaitForSeconds(7f);

        lab.text = UnitySingleton<DataManager>.Instance.GetString(108109);

        yield return new WaitForSeconds(3f);

        SetBookAction(3);

        UnitySingleton<SoundManager>.Instance.PlaySound("S_book_3", false);

        lab.text = UnitySingleton<DataManager>.Instance.GetString(108110);

        yield return new WaitForSeconds(7.5f);

        SetBookAction(4);

        ShowAlpha(1f);

        yield return new WaitForSeconds(2.5f);

        lab.gameObject.SetActive(false);
        changeCameraNormal();
        if (objYP != null)
            UnityEngine.GameObject.Destroy(objYP);
    }

    private void SetBookAction(int action)
    {
        // A repeat of the current state is skipped, except for state 2, which is always re-sent to
        // the Animator. bookState is reset to 0 whenever the prefab is created.
        if ((bookState != action) || (bookState == 2))
        {
            bookState = action;
            anBook.SetInteger("bookA", action);
        }
    }

    IEnumerator _DoMoiveEnd()
    {
        yield return new WaitForSeconds(0.1f);
        if (objYP != null)
            UnityEngine.GameObject.Destroy(objYP);
        // The prefab is destroyed before StopCoroutine, so the 0.1-second delay is the only wait
        // before teardown.
        StopCoroutine("ReadBook");

        changeCameraNormal();
        gameObject.SetActive(false);
    }

    public void changeCameraNormal()
    {
        // Expects a GameObject tagged MainCamera that has a Camera component.
        GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled = true;
        UnitySingleton<SoundManager>.Instance.PlaySoundInCamera("Login");
    }

    public void DoMoiveEnd()
    {
        // The object is activated first because Unity cannot start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);
        StartCoroutine(_DoMoiveEnd());
    }
}
