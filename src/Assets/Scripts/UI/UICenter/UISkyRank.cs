/*
 * Displays the ranking list in up to 20 rows. InitSkyRank shows the window, writes the player's
 * own rank, fills rows in message order without sorting and hides the unused rows. The rows are
 * bound once by InitCompent, which Show calls.
 */
using UnityEngine;

public class UISkyRank : UIWindow
{
    bool bShow = false;
    UILabel RankLabel;
    UIGrid grid;
    bool binit = false;

    public struct CheckInfo
    {
        public uint Playerid;
        public UICheckbox Checkbox;
        public UILabel NameLabel;
        public UILabel LevelLabel;
        public UILabel AtackLabel;
        public UILabel RankingLabel;
        public UISlicedSprite SexICon;
        public UISlicedSprite QIcon;
    }
    /// <summary>
    /// Twenty rows bound to children CheckBox0..CheckBox19, which are 0-based, unlike the 1-based
    /// names in UICenter.
    /// </summary>
    CheckInfo[] PlayerInfo = new CheckInfo[20];

    /// <summary>
    /// Binds each row's widgets once, unticks its checkbox and hides it until data arrives.
    /// </summary>
    void InitCompent()
    {
        if (binit)
        {
            return;
        }
        binit = true;
        RankLabel = transform.FindChild("Label_Rank").GetComponent<UILabel>();
        grid = transform.FindChild("Panel_Sky/Grid").GetComponent<UIGrid>();
        for (int i = 0; i < 20; ++i)
        {
            PlayerInfo[i].Playerid = 0;
            PlayerInfo[i].Checkbox = grid.transform.FindChild("CheckBox" + i.ToString()).GetComponent<UICheckbox>();
            PlayerInfo[i].NameLabel = PlayerInfo[i].Checkbox.transform.FindChild("NameLabel").GetComponent<UILabel>();
            PlayerInfo[i].LevelLabel = PlayerInfo[i].Checkbox.transform.FindChild("LevelLabel").GetComponent<UILabel>();
            PlayerInfo[i].AtackLabel = PlayerInfo[i].Checkbox.transform.FindChild("AtackLabel").GetComponent<UILabel>();
            PlayerInfo[i].RankingLabel = PlayerInfo[i].Checkbox.transform.FindChild("RankLabel").GetComponent<UILabel>();
            PlayerInfo[i].SexICon = PlayerInfo[i].Checkbox.transform.FindChild("SexIcon").GetComponent<UISlicedSprite>();
            PlayerInfo[i].QIcon = PlayerInfo[i].Checkbox.transform.FindChild("QIcon").GetComponent<UISlicedSprite>();
            PlayerInfo[i].Checkbox.isChecked = false;
            PlayerInfo[i].Checkbox.gameObject.SetActive(false);
        }
    }
    public override void Show()
    {
        InitCompent();
        bShow = true;
        base.Show();
    }
    public override void Hide()
    {
        bShow = false;
        base.Hide();
    }
    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                this.Onclick(name);
                break;
            case EUIEvent.OnDoubleClick:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Show sets bShow before the check, so this guard passes after Show unless bShow is cleared
    /// during base.Show. nRanksNum must be at most 20, and msg.data must hold at least nRanksNum
    /// entries.
    /// </summary>
    public void InitSkyRank(MSGS2C_LEVELARENA_PLAYER_LIST msg)
    {
        Show();
        if (!bShow)
        {
            return;
        }
        RankLabel.text = msg.nSelfRank.ToString();
        for (int i = 0; i < msg.nRanksNum; ++i)
        {
            PlayerInfo[i].Checkbox.gameObject.SetActive(true);

            PlayerInfo[i].Playerid = msg.data[i].nPlayerID;
            PlayerInfo[i].NameLabel.text = msg.data[i].sPlayerName;
            PlayerInfo[i].AtackLabel.text = msg.data[i].nFightPower.ToString();
            PlayerInfo[i].LevelLabel.text = "LV." + msg.data[i].nLevel.ToString();
            PlayerInfo[i].RankingLabel.text = msg.data[i].nRank.ToString();
            // Sprite names are built by concatenation. For example, Occ 2 gives "Icon_0002" and
            // sex 1 gives "Icon_0015".
            PlayerInfo[i].QIcon.spriteName = "Icon_000" + msg.data[i].Occ.ToString();
            PlayerInfo[i].SexICon.spriteName = "Icon_00" + (14 + msg.data[i].sex).ToString();
        }
        // Hides rows left over from an earlier, longer list.
        if (msg.nRanksNum < 20)
        {
            for (int i = (int)msg.nRanksNum; i < 20; ++i)
            {
                PlayerInfo[i].Checkbox.gameObject.SetActive(false);
            }
        }
    }

    void Onclick(string name)
    {
        switch (name)
        {
            case "btn_SkyClose":
                Hide();
                break;
            default:
                break;
        }
    }
}
