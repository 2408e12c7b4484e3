/*
 * Fills one row of the temple rank list from a TempleRankInfo and lets the player ask for another
 * player's role info. Show lazily caches the child widgets, colours the local player's row yellow
 * and hides its view button there. It also keeps the row's PlayerID, so a later BtnShow event in
 * OnUIEvent sends that ID to NetManager.CheckRoleInfo.
 */
using UnityEngine;

public class Item_DuelRank : UIController
{
    private bool bInit;
    private UISprite sprRank ;
    private UISprite sprCamp;
    private UILabel  labRank;
    private UILabel  labName;
    private UILabel  labHonour;
    private UILabel  labFightPower;
    private uint    playerID;
    private GameObject objLook;

    void InitCompent()
    {
        if(bInit)
        {
            return;
        }
        bInit = true;
        sprRank = transform.FindChild("sprRank").GetComponent<UISprite>();
        sprCamp = transform.FindChild("sprCamp").GetComponent<UISprite>();
        labRank = transform.FindChild("labRank").GetComponent<UILabel>();
        labName = transform.FindChild("labName").GetComponent<UILabel>();
        labHonour = transform.FindChild("labHonorValue").GetComponent<UILabel>();
        labFightPower = transform.FindChild("labPowerValue").GetComponent<UILabel>();
        objLook =  transform.FindChild("BtnShow").gameObject;
    }

    public void Show(TempleRankInfo info)
    {
        InitCompent();
        gameObject.SetActive(true);
        // Reset on every call because the row object is reused for different entries; the default
        // branch below refills the text when needed.
        labRank.text = string.Empty;
        sprRank.enabled = true;

        // The local player's own row gets no view button and yellow text; every other row gets the
        // button and white text.
        if(info.PlayerID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
        {
            objLook.SetActive(false);
            labRank.color = Color.yellow;
            labHonour.color = Color.yellow;
            labName.color = Color.yellow;
            labFightPower.color = Color.yellow;
        }
        else
        {
            objLook.SetActive(true);
            labRank.color = Color.white;
            labHonour.color = Color.white;
            labName.color = Color.white;
            labFightPower.color = Color.white;
        }
        // Ranks 1 to 3 show a medal sprite with empty text; any other rank hides the sprite and
        // prints the number, so rank 7 shows "7".
        switch(info.rank)
        {
            case 1:
                sprRank.spriteName = "Icon_0139";
                break;
            case 2:
                sprRank.spriteName = "Icon_0140";
                break;
            case 3:
                sprRank.spriteName = "Icon_0141";
                break;
            default:
                sprRank.enabled = false;
                labRank.text = info.rank.ToString();
                break;
        }
        labName.text = info.playerName;
        labHonour.text = info.honour.ToString();
        labFightPower.text = info.fightPower.ToString();
        // Kept for the BtnShow handler, which always refers to the entry most recently passed to
        // Show.
        playerID = info.PlayerID;

        // Camp 0 means no camp icon; a positive camp takes its icon from Helper.
        if(info.bCamp >0)
        {
            sprCamp.enabled = true;
            sprCamp.spriteName =  MySingleton<Helper>.Instance.GetCampIcon(info.bCamp);
        }
        else
        {
            sprCamp.enabled = false;
        }
    }

    public override void OnUIEvent(string name,EUIEvent envent)
    {
        switch(name)
        {
            case "BtnShow":
                UnitySingleton<NetManager>.Instance.CheckRoleInfo(playerID);
                break;
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
