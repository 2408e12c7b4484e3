/*
 * Defines the XML shape of per-map demon stage data, plus a window that shows one stage's briefing
 * with a countdown on its enter button. DemonRoot holds maps, and each map holds stage entries
 * with their drop lists; DemonShowInfo carries the map-level fields without the stages. Init fills
 * the labels, stars and drop icons from the DataManager entry for the current map and the given
 * index. FixedUpdate then ticks the countdown once a second. Either button, or the countdown
 * reaching zero, sends the choice to the server for the stored script and closes the window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Object = UnityEngine.Object;

[XmlRoot("Root")]
public class DemonRoot
{
    [XmlElement("Map")]
    public List<DemonMap> maps = new List<DemonMap>();
}

[XmlRoot("Map")]
public class DemonMap
{
    [XmlAttribute("MapID")]
    public int MapID;
    [XmlAttribute("BuffID")]
    public int BuffID;
    [XmlAttribute("MaxLv")]
    public int MaxLv;
    [XmlAttribute("GemBuff")]
    public int GemBuff;
    [XmlAttribute("GemNPC")]
    public int GemNPC;
    [XmlAttribute("NPC1")]
    public string NPC1 = string.Empty;
    [XmlAttribute("NPC2")]
    public string NPC2 = string.Empty;
    [XmlAttribute("NPC3")]
    public string NPC3 = string.Empty;

    [XmlElement("Demons")]
    public List<DemonInfo> DemonInfos = new List<DemonInfo>();
}

[XmlRoot("Demons")]
public class DemonInfo
{
    [XmlAttribute("Index")]
    public int Index;//序号
    [XmlAttribute("Title")]
    public int Title;//称号
    [XmlAttribute("Name")]
    public int Name;//章节名
    [XmlAttribute("Desc")]
    public int Desc;//引导描述
    [XmlAttribute("Star")]
    public int Star;//难度
    [XmlAttribute("Exp")]
    public float Exp;//经验(低于50级)
    [XmlAttribute("Exp1")]
    public float Exp1;//经验(高于50级)

    [XmlElement("DropGoods")]
    public List<DemonDropInfo> dropList = new List<DemonDropInfo>();
}

[XmlRoot("DropGoods")]
public class DemonDropInfo
{
    [XmlAttribute("ID")]
    public int ID;
    [XmlAttribute("Count")]
    public int Count;
}

public class DemonShowInfo
{
    public int BuffID;
    public int BuffMaxLv;
    public int GemBuff;
    public int GemNPC;
    public string NPC1 = string.Empty;
    public string NPC2 = string.Empty;
    public string NPC3 = string.Empty;
}


public class UIDemon : UIWindow
{
    private UILabel labTitle;
    private UILabel labName;
    private UILabel labDesc;
    private UILabel labBtn;
    private SpritLabel labExp;
    private UIDragControl uidc;
    /// <summary>
    /// Six star slots. A slot is enabled when its position is below the stage difficulty, so a Star
    /// above 6 just lights all six.
    /// </summary>
    private UISprite[] uiStars = new UISprite[6];
    private int star;
    /// <summary>
    /// Seconds left on the enter button countdown; FixedUpdate only counts while this is positive.
    /// </summary>
    private int nTime;
    private int script;
    private UIGrid Grid;
    private GameObject goods;
    private GameObject btnExit;
    private string strTime = string.Empty;
    /// <summary>
    /// Drop icons made by the last Init call. They are destroyed and rebuilt on each call so that
    /// repeated opens don't stack copies.
    /// </summary>
    private List<GameObject> dropobjs = new List<GameObject>();
    private bool bInit;
    /// <summary>
    /// Seconds built up since the last countdown tick.
    /// </summary>
    private float temptime;

    void InitComponent()
    {
        // Child lookups run once; later Init calls reuse the cached references.
        if (bInit) return;
        bInit = true;
        for (int i = 0; i < uiStars.Length; i++)
        {
            // Children are named Strat0 to Strat5 to match the array slots.
            uiStars[i] = transform.FindChild("Info/Strat" + i).GetComponent<UISprite>();
        }

        labTitle = transform.FindChild("Info/Title").GetComponent<UILabel>();
        labName = transform.FindChild("Info/Name").GetComponent<UILabel>();
        labDesc = transform.FindChild("Info/Desc").GetComponent<UILabel>();
        labExp = transform.FindChild("Info/SpritLabel").GetComponent<SpritLabel>();
        uidc = transform.FindChild("Info/GoodsPanel").GetComponent<UIDragControl>();
        Grid = transform.FindChild("Info/GoodsPanel/Grid").GetComponent<UIGrid>();
        // Template item that each drop entry clones.
        goods = Grid.transform.FindChild("GoodsItem").gameObject;
        labBtn = transform.FindChild("BtnEnter/label").GetComponent<UILabel>();
        // Base button text; SetTime appends the remaining seconds to it.
        strTime = UnitySingleton<DataManager>.Instance.GetString(labBtn.LanguageKeyID);

        btnExit = transform.FindChild("BtnExit").gameObject;
    }

	public void Init(int script, int index, int nTime) 
    {
        this.script = script;
        this.nTime = nTime;

        InitComponent();
        // Index 1 hides the exit button, leaving enter or the countdown as the only way out.
        if (index == 1)
        {
            btnExit.SetActive(false);
        }
        else
        {
            btnExit.SetActive(true);
        }

		DemonInfo di = UnitySingleton<DataManager>.Instance.GetDemonInfo((int)UnitySingleton<SceneManager>.Instance.CurMapID, index);
		if( di != null)
		{
			labTitle.text	= UnitySingleton<DataManager>.Instance.GetString(di.Title);
			labName.text	= UnitySingleton<DataManager>.Instance.GetString(di.Name);
			labDesc.text	= UnitySingleton<DataManager>.Instance.GetString(di.Desc);
            int lv = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().byLevel;
            // Shown experience is the level times the stage factor, truncated: level 45 with Exp
            // 2.5 shows 112. From level 50 Exp1 is used instead, and below 40 the label keeps its
            // earlier text.
            if (lv >= 40 && lv < 50)
            {
                labExp.SetText(string.Format(UnitySingleton<DataManager>.Instance.GetString(100593), (int)(lv * di.Exp)));
            }
            else if (lv >= 50)
            {
                labExp.SetText(string.Format(UnitySingleton<DataManager>.Instance.GetString(100593), (int)(lv * di.Exp1)));
            }
			star = di.Star;
			for(int i = 0; i< uiStars.Length; i++)
            {
				// Example: Star 3 lights slots 0, 1 and 2 and hides slots 3 to 5.
				if(i < di.Star)
                {
					uiStars[i].enabled= true;
				}
                else
                {
					uiStars[i].enabled = false;
				}
			}
			
			for(int i = 0; i< dropobjs.Count;i++)
			{
				Destroy(dropobjs[i]);
			}
			dropobjs.Clear();

			for(int i = 0; i< di.dropList.Count; i++)
			{
				// Each drop is shown with count 1, so its count label stays hidden whatever the
				// DropGoods Count says.
				GameObject tmp = (GameObject)Instantiate(goods);
				tmp.transform.parent = Grid.transform;
				tmp.transform.localPosition = new Vector3(0,0,-20);
				tmp.transform.localScale = Vector3.one;
				tmp.GetComponent<UIDemonGoods>().Init(di.dropList[i].ID,1);
				dropobjs.Add(tmp);
			}
			uidc.Init(di.dropList.Count,6,0);

			// Asks the grid to lay out the newly added children.
			Grid.repositionNow = true;
		}
        else
        {
            Helper.LogError("Not found this map:" + (int)UnitySingleton<SceneManager>.Instance.CurMapID + " .this index: " + index);
        }
        // Runs even when no stage was found, so the button text and countdown still appear.
        SetTime(nTime);

		Show();
	}

	public override void OnUIEvent (string name, EUIEvent _event)
	{
		switch (_event) {
		case EUIEvent.OnClick:	{
				_OnClick(name);
			}
			break;
		}
	}

	private void _OnClick(string _name)
	{
		switch(_name)
		{
		case "BtnExit":
			OnChoose(0);
			break;
		case "BtnEnter":
			OnChoose(1);
			break;
		}
	}

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

    //FixUpdate refresh 
    void FixedUpdate()
    {
		if(nTime >0)
		{
			// A tick fires on the first fixed step after more than one second has built up, and
			// then the counter restarts from zero.
			if(temptime>1f)
			{
				temptime = 0;
				OneSecond();
			}
			temptime += Time.fixedDeltaTime;
		}
    }

	void OneSecond()
	{
		nTime--;
		// Reaching zero counts as pressing enter. Afterward FixedUpdate stops ticking, because
		// nTime is no longer positive.
		if(nTime==0)
		{
			OnChoose(1);
		}
		SetTime(nTime);
	}

	void SetTime(int nTime)
	{				
		if(nTime>0)
		{
			labBtn.text = strTime +"(" + nTime.ToString() +")";
		}
		else
		{		
			labBtn.text = strTime;
		}
	}

	void OnChoose(int var)
	{
		// The value is 0 for exit and 1 for enter. It is sent with the script ID given to Init,
		// and the window hides right after sending.
		MSGC2S_SCRIPT_MSGBOX msg = new MSGC2S_SCRIPT_MSGBOX();
		msg.nReturn = var;
		msg.nScriptID = script;
		UnitySingleton<NetManager>.Instance.SendMsg(msg);

		Hide();
	}

	public override EUIType GetUIType ()
	{
		return EUIType.UIDEMON;
	}

}
