/*
 * Displays one member slot of a duel team in one of five states: a given member, the local player,
 * an empty slot, a locked slot, or a cycling random head icon. Every display method except
 * EndRandomShow first runs Initcompent, which looks up the child widgets once and caches them.
 * Every display state clears bRandshowIcon except ShowRandom, which sets it. While it is set,
 * FixedUpdate keeps swapping the head icon until another state or EndRandomShow turns it off.
 */
using UnityEngine;

public class Item_DuelMember : MonoBehaviour
{
    private bool    bInit;
    private GameObject objLock;
    private GameObject objInfo;
    private UILabel    labName;
    private UISlicedSprite sprHead;
    private UISlicedSprite sprCamp;
    private bool        bRandshowIcon;
    /// <summary>
    /// Countdown in seconds until the next random head swap; ShowRandom sets it to 0.5 and
    /// FixedUpdate resets it to 0.2 after each swap.
    /// </summary>
    private float CheckTime =0.3f;

    private void Initcompent()
    {
        // Guard so the child lookups run only once; later calls reuse the cached references.
        if(bInit)
        {
            return;
        }
        bInit = true;
        objInfo = transform.FindChild("Info").gameObject;
        objLock = transform.FindChild("Lock").gameObject;
        labName =  objInfo.transform.FindChild("Label_Name").GetComponent<UILabel>();
        sprHead = objInfo.transform.FindChild("Sprit_Head").GetComponent<UISlicedSprite>();
        sprCamp = objInfo.transform.FindChild("Sprit_Camp").GetComponent<UISlicedSprite>();
    }

    public void ShowMember(DuelTeamMember mem,bool bShowName)
    {
        Initcompent();
        bRandshowIcon = false;
        bRandshowIcon = false;
        objLock.SetActive(false);
        objInfo.SetActive(true);
        // When names are hidden the slot shows the placeholder instead of the member's name, but
        // the head and camp icons are still shown.
        if (bShowName)
            labName.text = mem.szUserName;
        else
            labName.text = "???";
        sprHead.gameObject.SetActive(true);
        sprHead.spriteName =  MySingleton<Helper>.Instance.GetHeadIcon(mem.headid);
        // Camp 0 hides the camp icon; any other value takes its icon from Helper.
        if(mem.camp == 0)
        {
            sprCamp.gameObject.SetActive(false);
        }
        else
        {
            sprCamp.gameObject.SetActive(true);
            sprCamp.spriteName = MySingleton<Helper>.Instance.GetCampIcon(mem.camp);
        }
    }
    //显示自己
    public void ShowMain()
    {
        Initcompent();
        objLock.SetActive(false);
        objInfo.SetActive(true);
        Player player = UnitySingleton<PlayerManager>.Instance.GetMainPlayer();
        labName.text = player.DisName;
        sprHead.spriteName =  MySingleton<Helper>.Instance.GetHeadIcon(player.byHead);
        sprHead.gameObject.SetActive(true);
        bRandshowIcon = false;
        if(player.m_btCamp == 0)
        {
            sprCamp.gameObject.SetActive(false);
        }
        else
        {
            sprCamp.gameObject.SetActive(true);
            sprCamp.spriteName = MySingleton<Helper>.Instance.GetCampIcon(player.m_btCamp);
        }
    }

    public void ShowEmpty()
    {
        Initcompent();
        objLock.SetActive(false);
        objInfo.SetActive(true);
        labName.text = "???";
		bRandshowIcon = false;
        sprHead.gameObject.SetActive(false);
        sprCamp.gameObject.SetActive(false);
    }

    public void ShowLock()
    {
        Initcompent();
		bRandshowIcon = false;
        objLock.SetActive(true);
        objInfo.SetActive(false);
    }

    public void ShowRandom()
    {
        // Set before the setup so FixedUpdate starts cycling; the first random icon is drawn at
        // once by SetHeadIcon and the next one after 0.5 seconds.
        bRandshowIcon = true;   
        Initcompent();
        sprHead.gameObject.SetActive(true);
        SetHeadIcon();        
        CheckTime = 0.5f;
    }

    public void EndRandomShow()
    {
        // Uses the cached widgets without calling Initcompent, so one of the display methods must
        // have run on this slot before.
        bRandshowIcon = false;
        labName.text = "???";
        sprHead.gameObject.SetActive(false);
    }
    
    void FixedUpdate()
    {
        if (bRandshowIcon)
        {
            // Timeline after ShowRandom: 0.5 seconds to the first swap, then a new random head
            // every 0.2 seconds for as long as the flag stays set.
            if (CheckTime <= 0)
            {
                SetHeadIcon();
                CheckTime = 0.2f;
            }
            else
            {
                CheckTime -= Time.deltaTime;
            }
        }

    }

    private void SetHeadIcon()
    {
        // Random.Range with int arguments excludes the upper bound, so male is 1 or 2 and the head
        // id falls in 0–2 or 100–102.
        byte male = (byte)Random.Range(1, 3);
        byte headid = 0;
        if (male == 1)
        {
            headid = (byte)Random.Range(0, 3);
        }
        else
        {
            headid = (byte)Random.Range(100, 103);
        }
        sprHead.spriteName = MySingleton<Helper>.Instance.GetHeadIcon(headid); 
    }
}
