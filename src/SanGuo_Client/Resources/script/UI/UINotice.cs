/*
 * Notice window with tabs for notice text, update text and a log panel. Text comes from the
 * GameApp configuration. ShowNoticeType puts the text into a scrollable table and compares its
 * height with the panel's clip height. When the text is taller, a collider is added after a short
 * delay and the down arrow is shown. Update then shows or hides the up and down arrows from how
 * far the table has moved from its start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UINotice : UIWindow
{
    private bool bInit = false;

    //公告信息
    private UIPanel DescPanel;
    private GameObject table;
    private UILabel Desclabel;
    private Vector3 StartVector;
    private GameObject upObj;
    private GameObject downObj;
    private GameObject CheckLog;
    private GameObject Notice;
    private Vector3 ShowDown;
    private Vector4 NoticePanelV4;
    private UICheckbox Check_Notice;
    private UICheckbox Check_Up;
    private UICheckbox Check_Log;
    private float CurY;
    /// <summary>
    /// Gates Update. InitCompent sets it, so Update does nothing before the first Show.
    /// </summary>
    bool bshowNotice=false;
    private UILog uilog;
    private float compery = 0;
    //--------------------------
    #region //系统函数
    void InitCompent()
    {
        if (!bInit)
        {
            bInit = true;
            //--------------公告面板初始化-------------------------
            Notice = transform.FindChild("Notice").gameObject;
            DescPanel = transform.FindChild("Notice/DescPanel").GetComponent<UIPanel>();
            table = DescPanel.transform.FindChild("Tabel").gameObject;
            Desclabel = table.transform.FindChild("Desclabel").GetComponent<UILabel>();
            upObj = transform.FindChild("Notice/up").gameObject;
            downObj = transform.FindChild("Notice/down").gameObject;
            CheckLog = transform.FindChild("CheckLog").gameObject;
            uilog = transform.FindChild("UILog").GetComponent<UILog>();
            Check_Notice = transform.FindChild("CheckNotice").GetComponent<UICheckbox>();
            Check_Up = transform.FindChild("CheckUp").GetComponent<UICheckbox>();
            Check_Log = CheckLog.GetComponent<UICheckbox>();

            // Captured once, so each tab switch can reset the scroll to this start, and Update can
            // measure the scroll offset against it.
            StartVector = table.transform.localPosition;
            // The w component, the clip height in NGUI, is the visible height that the text height
            // is compared with.
            NoticePanelV4 = DescPanel.clipRange;
            //------------------------------------
        }
        // Runs on every call, not only the first.
        Notice.SetActive(true);
        bshowNotice = true;
    }

    public override void Show()
    {
        UnitySingleton<GameApp>.Instance.bHaveUp = false;
        base.Show();
        InitCompent();
        // The log tab is offered only in the main scene.
        CheckLog.SetActive(UnitySingleton<UIManager>.Instance.IsMainScene);
        ShowNoticeType(1);
       
    }

    void ShowNoticeType(int type)
    {
        // Without a configuration, nothing changes, not even the label or the checkbox.
        if (UnitySingleton<GameApp>.Instance.Gameconfigure == null)
        {
            return;
        }
        string tempStr = string.Empty;
        Check_Notice.isChecked = true;

        uilog.Hide();
        switch (type)
        {
            case 1:
                // Only the notice text passes through GetNoticeStr; the update text is used as is.
                tempStr = GetNoticeStr(UnitySingleton<GameApp>.Instance.Gameconfigure.NoticeStr.Str);
                break;
            case 2:
                tempStr = UnitySingleton<GameApp>.Instance.Gameconfigure.UpdateStr.Str;
                break;
            case 3:
                // Types 3 and 4 leave tempStr empty, so the label is cleared.
                uilog.Show();
                break;

        }
        ShowIntroduce(4==type);
        Desclabel.text = tempStr;
        // Rendered height in parent units. Example: relative height 10 times scale 20 gives 200.
        CurY = Desclabel.relativeSize.y * Desclabel.transform.localScale.y;
        // Removes the previous tab's collider, so a shorter text does not keep a stale drag area.
        if (table.GetComponent<BoxCollider>() != null)
            Destroy(table.GetComponent<BoxCollider>());
        if (CurY > NoticePanelV4.w)
        {
            // The collider is added 0.05 seconds later and sized from the table's widgets at that
            // moment.
            StartCoroutine(SetBoxCollider());
        }
        else
        {
            downObj.SetActive(false);
        }
        // Every tab switch scrolls back to the top.
        table.transform.localPosition = StartVector;
    }

    public void ShowIntroduce(bool bShow)
    {
       

    }
    IEnumerator SetBoxCollider()
    {
        yield return new WaitForSeconds(0.05f);
        NGUITools.AddWidgetCollider(table);
        downObj.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
            {
                case EUIEvent.BTN_CLICK:
                    _OnClick( name);
                    break;

                default:
                    break;
        }

    }

    void _OnClick(string name)
    {
        switch (name)
        {
            case "BtnClose":
                Hide();
                break;
            case "CheckNotice":
                ShowNoticeType(1);
                uilog.Hide();
                Check_Notice.isChecked = true;
                break;
            case "CheckLog":
                ShowNoticeType(3);
                Check_Log.isChecked = true;
                break;
            case "CheckUp":
                ShowNoticeType(2);
                uilog.Hide();
                Check_Up.isChecked = true;
                break;
            case "CheckInfo":
                uilog.Hide();
                ShowNoticeType(4);
                break;
        }
    }

    private void Update()
    {
        if (!bshowNotice) //检测滚动条停留
        { return; }
        //控制上方按钮
        if (table.transform.localPosition.y > StartVector.y+10)
        {
            upObj.SetActive(true);

        }
        else
        {
            upObj.SetActive(false);
        }

        //控制下方按钮
      
    
         compery = CurY - (table.transform.localPosition.y - StartVector.y);
            // compery is the text height still below the top. Example: CurY 500 scrolled by 350
            // leaves 150, which is inside a 300 clip height, so the down arrow hides.
            if (compery > 0 && compery < NoticePanelV4.w)
            {
                downObj.SetActive(false);
            }
            else if (CurY > NoticePanelV4.y)
            {
                downObj.SetActive(true);
            }
    }

    #endregion
 
    //--------------------
    public override EUIType GetUIType()
    {
        return EUIType.UINOTICE;
    }

    private string GetNoticeStr(string str)
    {
        // Literal backslash-n pairs become real line breaks by way of "^". Any caret already in
        // the text also splits, and a trailing newline is always added. Example: "a\\nb" becomes
        // "a\nb\n".
        if (str.IndexOf("\\n") != -1)
        {
            str = str.Replace("\\n", "^");
            string[] tempStr = str.Split('^');
            str = string.Empty;
            for (int i = 0; i < tempStr.Length; i++)
            {
                str = str + tempStr[i] + "\n";
            }
        }
        return str;
    }


}
