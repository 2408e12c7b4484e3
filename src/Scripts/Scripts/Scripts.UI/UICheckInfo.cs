/*
 * Window for viewing a player's details, with tab buttons that switch between the role and mount
 * panels. The pet tab only shows a notice. Panels are looked up on the first Show, and every later
 * Show resets the window to the role tab. Hiding the window destroys the role panel's model.
 */
using UnityEngine;

public class UICheckInfo : UIWindow {
	private UIRoleInfo RolePanel;
	private UICheckPet PetPanel;
	private UICheckMount MountPanel;
	private UICheckbox RoleCheck;

	private bool bInit = false;
	//当前 界面 1 role 2 pet  3 mount 
	private int CurPanel = 1;
	private void InitCompent()
	{
		if(bInit)
		{
			CurPanel = 1;
			RoleCheck.isChecked = true;
			RolePanel.gameObject.SetActive(true);
			PetPanel.gameObject.SetActive(false);
			MountPanel.gameObject.SetActive(false);
			return ;
		}
		bInit = true;
		RolePanel = transform.FindChild("RolePanel").GetComponent<UIRoleInfo>();
		PetPanel = transform.FindChild("PetPanel").GetComponent<UICheckPet>();
		MountPanel = transform.FindChild("MountPanel").GetComponent<UICheckMount>();
		RoleCheck = transform.FindChild("Btn_Role").GetComponent<UICheckbox>();

	}
	public override void Show ()
	{
		InitCompent();
		gameObject.SetActive(true);
	}
	public override void Hide ()
	{
		RolePanel.DestroyModel();
		gameObject.SetActive(false);
	}
	override public void OnUIEvent(string name,EUIEvent envent)
	{
		switch(envent)
		{
		case EUIEvent.OnClick:
			_OnClick(name);
			break;
		}
	}
	private void _OnClick(string name)
	{

		switch(name)
		{
		case "Btn_Role":
			if(CurPanel != 1)
			{
				CurPanel = 1;
				PetPanel.Hide();
				RolePanel.Show();
				MountPanel.Hide();
			}
			break;
		case "Btn_Pet":
			// The pet tab never opens; it shows a notice and puts the role checkbox back.
			UIManager.Instance.ShowTip(0,DataManager.Instance.GetString(90344));
			RoleCheck.isChecked = true;
			break;
		case "Btn_Mount":
			if(CurPanel != 3)
			{
				CurPanel = 3;
				PetPanel.Hide();
				RolePanel.Hide();
				MountPanel.Show();
			}
			break;
		case "Btn_Close":
			Hide();
			break;
		}
	}
	//角色信息界面
	public void ShowRoleInfo(Player Role)
	{
		// Show runs first so the panels exist before the role data is passed in.
		Show();
		RolePanel.Show(Role);
	}
	public override EUIType GetUIType(){return EUIType.UICheckInfo; }
}
