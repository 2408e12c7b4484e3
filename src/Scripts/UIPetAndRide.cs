/*
 * Hosts a two-tab window that swaps between the ride panel and the pet panel, with ride as the
 * default tab. The pet tab button is hidden when the game configuration sets PetOff, and the
 * function check stops the pet tab from opening when the feature is not available. The ride
 * helpers forward only while the window is visible, and they call InitCompent first so that the
 * child references exist.
 */
using Com.Game.UI;
using Cmd;

public class UIPetAndRide : UIWindow
{
	private bool bInit;

	private UICheckbox checkRide;

	private UICheckbox checkPet;

	private UIRide uiRide;

	private UIPet uiPet;

	/// <summary>
	/// 1 means the ride tab and 2 means the pet tab.
	/// </summary>
	private int showType = 1;

	private void InitCompent()
	{
		if (!bInit)
		{
			bInit = true;
			uiRide = base.transform.FindChild("UI_Ride").GetComponent<UIRide>();
			uiPet = base.transform.FindChild("UI_Pet").GetComponent<UIPet>();
			checkRide = base.transform.FindChild("CheckBox_Ride_Pet/Btn_Ride").GetComponent<UICheckbox>();
			checkPet = base.transform.FindChild("CheckBox_Ride_Pet/Btn_Pet").GetComponent<UICheckbox>();
		}
	}

	public override void Show()
	{
		// A Show call on a window that is already visible is ignored, so the current tab is kept.
		if (!base.showWindow)
		{
			InitCompent();
			base.Show();
			showType = 1;
			checkRide.isChecked = true;
			uiRide.Show();
			if (!UnitySingleton<GameApp>.Instance.Gameconfigure.gameShowInfo.PetOff)
			{
				checkPet.gameObject.SetActive(value: true);
			}
			else
			{
				checkPet.gameObject.SetActive(value: false);
			}
		}
	}

	public override void OnUIEvent(string name, EUIEvent envent)
	{
		switch (name)
		{
		case "Btn_Pet":
			// If function 12 is not usable, the tab stays on ride and the checkbox is set back to
			// ride.
			if (UnitySingleton<DataManager>.Instance.FunctionCanUse(12))
			{
				if (showType != 2)
				{
					showType = 2;
					uiRide.Hide();
					uiPet.Show();
					checkPet.isChecked = true;
				}
			}
			else
			{
				checkRide.isChecked = true;
			}
			break;
		case "Btn_Ride":
			if (showType != 1)
			{
				showType = 1;
				uiPet.Hide();
				uiRide.Show();
				checkRide.isChecked = true;
				// The pet panel's tab switch opened the package list, so it is closed on the way
				// back to ride.
				UnitySingleton<UIManager>.Instance.HidePackage();
			}
			break;
		}
	}

	public override void Hide()
	{
		if (base.showWindow)
		{
			uiRide.Hide();
			uiPet.Hide();
			base.Hide();
		}
	}

	public void ShowRide()
	{
		if (base.showWindow)
		{
			InitCompent();
			uiRide.Show();
		}
	}

	public void ShowRideIllusion()
	{
		if (!base.showWindow)
		{
			InitCompent();
			base.Show();
			showType = 1;
			uiRide.ShowIllusion();
			checkRide.isChecked = true;
		}
	}

	public void UpdateIllusion()
	{
		if (base.showWindow)
		{
			InitCompent();
			uiRide.UpdateIllusion();
		}
	}

	public void IllusionUnlock(uint unlockID)
	{
		if (base.showWindow)
		{
			InitCompent();
			uiRide.IllusionUnLock(unlockID);
		}
	}

	public void WingExpChange()
	{
		if (base.showWindow)
		{
			InitCompent();
			uiRide.ChangeExp();
		}
	}

	/// <summary>
	/// Returns null until InitCompent has run.
	/// </summary>
	public UIPet GetUIPet()
	{
		if (uiPet != null)
		{
			return uiPet;
		}
		return null;
	}
}
