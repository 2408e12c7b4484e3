/*
 * Ride window that switches between a level-up panel and an illusion panel through checkbox tabs.
 * showtype tracks the panel on screen, with -1 for none. ShowByType ignores repeated requests and
 * acts only while the window is shown. Locked functions set the checkbox back to the current tab.
 * InitCompent also hands the ride collider object to UIManager and hides it.
 */
using UnityEngine;
using Com.Game.Module;
using Com.Game.Data;

namespace Com.Game.UI
{
    public class UIRide : UIWindow
    {
        bool bInit = false;
        /// <summary>
        /// -1 means no panel chosen; Hide resets it so the next ShowByType is not skipped as a
        /// repeat.
        /// </summary>
        int showtype = -1;
        UIRideLevelUp uiRideL = null;
        UICheckbox checkUp = null;
        UICheckbox checkIllusion=null;
        UIRideIllusion uiRideIllusion = null;
        void InitCompent()
        {
            if (bInit) return;
            bInit = true;
            uiRideL = this.transform.FindChild("UIRideLevelUp").GetComponent<UIRideLevelUp>();
            checkUp = this.transform.FindChild("CheckBtn/CheckUp").GetComponent<UICheckbox>();
            uiRideIllusion = this.transform.FindChild("UI_Illusion").GetComponent<UIRideIllusion>();
            // The collider is stored on UIManager, so other code can reach it, and it starts
            // hidden.
            UnitySingleton<UIManager>.Instance.objRideCollider = this.transform.FindChild("RideCollider").gameObject;
            checkIllusion = this.transform.FindChild("CheckBtn/CheckIllusion").GetComponent<UICheckbox>();
            UnitySingleton<UIManager>.Instance.objRideCollider.SetActive(false);
        }
        
        /// <summary>
        /// Only types 0 and 1 switch panels; any other value is stored in showtype without changing
        /// what is shown.
        /// </summary>
        void ShowByType(int type)
        {
            if (!showWindow) return; 

            if (showtype == type) return;

            showtype = type;

            switch (showtype)
            { 
                case 0:
                    uiRideIllusion.Hide();
                    uiRideL.Show();
                    break;
                case 1:
                    uiRideL.Hide();
                    checkIllusion.isChecked = true;
                    uiRideIllusion.Show();    
                break;
            }
        }
        public void ChangeExp()
        {
            uiRideL.ExpChange();
        }

        /// <summary>
        /// Shows the window and resolves components without choosing a panel, unlike Show.
        /// </summary>
        public void ShowIllusion()
        {
            base.Show();
            InitCompent();
        }
        public override void Show()
        {
            base.Show();            
            InitCompent();
            ShowByType(0);
            if(UnitySingleton<UIManager>.Instance.objRideCollider != null)
            UnitySingleton<UIManager>.Instance.objRideCollider.gameObject.SetActive(false);
            checkUp.isChecked = true;
        }
        /// <summary>
        /// Hides both panels so the next Show starts from the level-up panel.
        /// </summary>
        public override void Hide()
        {
            showtype = -1;
            uiRideL.Hide();
            uiRideIllusion.Hide();
            base.Hide();
        }

        /// <summary>
        /// Re-checks the tab for the panel on screen, undoing a click on a tab whose function is
        /// unavailable.
        /// </summary>
        void showCurCheck()
        {
            switch (showtype)
            { 
                case 0:
                    checkUp.isChecked = true;
                    break;
                case 1:
                    checkIllusion.isChecked = true;
                    break;
            }
        }
        public void UpdateIllusion()
        {
            uiRideIllusion.UpdateIllusion();
        }
        /// <summary>
        /// Opens the illusion panel directly for an unlock and sets showtype itself, bypassing
        /// ShowByType's shown-window and repeat checks.
        /// </summary>
        public void IllusionUnLock(uint unlockID)
        {
            InitCompent();
            uiRideL.Hide();
            showtype = 1;
            checkIllusion.isChecked = true;
            if (UnitySingleton<UIManager>.Instance.objRideCollider != null)
                UnitySingleton<UIManager>.Instance.objRideCollider.gameObject.SetActive(false);
            uiRideIllusion.IllusionUnLock(unlockID);
        }

        public override void OnUIEvent(string name, EUIEvent envent)
        {
            switch (name)
            { 
                case "CheckUp":
                    ShowByType(0);
                            break;
                case "CheckChangeSoul":
                    // Function IDs 30 and 29 gate these tabs; when a function cannot be used, the
                    // current tab is checked again.
                    if (UnitySingleton<DataManager>.Instance.FunctionCanUse(30))
                        ShowByType(2);
                    else
                        showCurCheck(); 
                    break;
                case "CheckIllusion":
                    if (UnitySingleton<DataManager>.Instance.FunctionCanUse(29))
                         ShowByType(1);
                    else
                        showCurCheck();
                    break;
            }
        }

    }
}
