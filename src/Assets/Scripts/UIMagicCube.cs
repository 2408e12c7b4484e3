/*
 * Hosts three sub-panels (inlay, compose, transform) under one window, each with a tab checkbox;
 * it routes server results to the matching panel and switches which panel is visible. Tab clicks
 * go through SetType, which asks UIManager to show a menu type, while ShowType toggles the panels
 * and checkboxes directly. PutInGoods calls ShowType before handing goods to a panel. Every entry
 * point calls InitCompent first, because the cached child fields stay null until it has run once.
 * Type codes are 1 inlay, 2 compose and 3 transform throughout.
 */
using Logic;
using UnityEngine;
using pbstream = global::ProtoBuf.Meta.TypeModel;
using ProtoBuf;

public class UIMagicCube: UIWindow
{
    UICheckbox InlayCheck;
    UICheckbox ComposeCheck;
    UICheckbox TransformCheck;
    public UIInlay uiinlay;
    UICompose uicompose;
    UITransform uitransform;

    /// <summary>
    /// Guards InitCompent so the child lookups run only once per instance.
    /// </summary>
    bool binit = false;
	/// <summary>
	/// Last type chosen through SetType. CheckBtn reads it to re-tick the matching tab after any
	/// click.
	/// </summary>
	int curtype = 1;
    void InitCompent()
    {
        if (binit)
            return;

        binit = true;
        InlayCheck = transform.Find("CheckBox/Btn_Inlay").GetComponent<UICheckbox>();
        ComposeCheck = transform.Find("CheckBox/Btn_Compose").GetComponent<UICheckbox>();
        TransformCheck = transform.Find("CheckBox/Btn_Transform").GetComponent<UICheckbox>();

        uiinlay = transform.FindChild("UIInlay").GetComponent<UIInlay>();
        uicompose = transform.FindChild("UICompose").GetComponent<UICompose>();
        uitransform = transform.FindChild("UITransform").GetComponent<UITransform>();
    }
	
	/// <summary>
	/// The same body is read first as MSGS2C_INLAY to get msgtype. On success it is read again as
	/// MSGS2C_INLAY_RESULT to get nOperType, and any other msgtype is ignored. Four inlay operation
	/// types all refresh the inlay panel. The null checks cover results that arrive before
	/// InitCompent has run.
	/// </summary>
	public void OnUIMsg(CmdInfo cmd)
	{
		MSGS2C_INLAY msginlay = MySerializer.Deserialize<MSGS2C_INLAY>(cmd.body);
		switch (msginlay.msgtype)
		{
		case (int)E_RESULT.E_RESULT_OPSUCCEED:
			{
				MSGS2C_INLAY_RESULT msgresult = MySerializer.Deserialize<MSGS2C_INLAY_RESULT>(cmd.body);
				switch (msgresult.nOperType)
				{
				case (int)InLayOperType.INLAYOPER_TYPE_UNINLAY:
				case (int)InLayOperType.INLAYOPER_TYPE_COMPOSE:
				case (int)InLayOperType.INLAYOPER_TYPE_INLAY:
				case (int)InLayOperType.INLAYOPER_TYPE_CLEAR_ONE_GOODS:
					if (uiinlay != null)
					{
						uiinlay.UpDataUI();
					}
					break;
				case (int)InLayOperType.INLAYOPER_GOODSCOMPOSE:
					if (uicompose != null)
					{
						uicompose.UpDataUI();
					}
					break;
				case (int)InLayOperType.INLAYOPER_TYPE_TRANSFORM:
					if (uitransform != null)
					{
						uitransform.UpUI();
					}
					break;
				}
				break;
			}
		}
	}
    /// <summary>
    /// Opens on the inlay panel by default and leaves the other panels' visibility and the
    /// checkboxes as they were.
    /// </summary>
    public override void Show()
    {
        base.Show();
        InitCompent();
		uiinlay.Show();
    }

	/// <summary>
	/// Records the type and delegates display to UIManager by menu type. An unknown type only opens
	/// the window and records curtype.
	/// </summary>
	public void SetType(int type)
	{
		base.Show();
        InitCompent();
		
		curtype = type;
		switch(type)
		{
            case 1:
                UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UIINLAY);
                break;
            case 2:
                UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UICOMPOSE);
                break;
            case 3:
                UnitySingleton<UIManager>.Instance.ShowByType(MainMenuType.UITRANSFORM);
                break;
		}
	}
	

    /// <summary>
    /// Shows exactly one panel, ticks only its checkbox and hides the other two. An unknown type
    /// changes nothing beyond opening the window.
    /// </summary>
    public void ShowType(int type)
    {
        base.Show();
        InitCompent();

        switch (type)
        {
            case 1:
                uiinlay.Show();
                uicompose.Hide();
                uitransform.Hide();
				TransformCheck.isChecked = false;
				InlayCheck.isChecked = true;
				ComposeCheck.isChecked = false;
                break;
            case 2:
                uiinlay.Hide();
                uitransform.Hide();
                uicompose.Show();
				
				ComposeCheck.isChecked = true;
				TransformCheck.isChecked = false;
				InlayCheck.isChecked = false;

                break;
            case 3:
                uiinlay.Hide();
                uicompose.Hide();
                uitransform.Show();

                TransformCheck.isChecked = true;
                InlayCheck.isChecked = false;
				ComposeCheck.isChecked = false;
                break;
        }
        
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
        }
     
    }

    /// <summary>
    /// Compose and transform switch only when DataManager reports the function as open, while inlay
    /// always switches. CheckBtn runs in every case, so a refused click re-ticks the tab of the
    /// previous curtype.
    /// </summary>
    void _OnClick(string name)
    {
        switch (name)
        {
            case "Btn_Inlay":
                SetType(1);
                break;
            case "Btn_Compose":
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse((int)OPEN_FUNCTION.PEARL_COMPOSE))
                {
                    SetType(2);
                }
                break;
            case "Btn_Transform":
                if (UnitySingleton<DataManager>.Instance.FunctionCanUse((int)OPEN_FUNCTION.PEARL_TRANSFORM))
                {
                    SetType(3);
                }
                break;
            default:
                break;
        }

		CheckBtn();
    }


	/// <summary>
	/// Only sets the current tab to checked and never unticks the other two.
	/// </summary>
	void CheckBtn()
	{
		switch(curtype)
		{
            case 1:
                InlayCheck.isChecked = true;
                break;
            case 2:
                ComposeCheck.isChecked = true;
                break;
            case 3:
                TransformCheck.isChecked = true;
                break;
		}
	}
    /// <summary>
    /// ShowType runs first so the target panel is initialized and visible before it receives the
    /// goods.
    /// </summary>
    public void PutInGoods(Goods goods, int type)
    {
        ShowType(type);
		switch(type)
		{
            case 1:
                uiinlay.PutInGoods(goods);
                break;
            case 2:
                uicompose.PutInGoods(goods);
                break;
            case 3:
                uitransform.PutInGoods(goods);
                break;
        }
    }

    /// <summary>
    /// UITransform has no PutOutGoods, so its ClearInfo resets every slot instead.
    /// </summary>
    public void PutOutGoods(int type)
    {
		switch(type)
		{
            case 1:
                uiinlay.PutOutGoods();
                break;
            case 2:
                uicompose.PutOutGoods();
                break;
            case 3:
                uitransform.ClearInfo();
                break;
        }
    }
}
