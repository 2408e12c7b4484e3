/*
 * Shows the player's current level-up gift pack and a preview of the next one. Show finds the
 * widgets once, then fills them from the award id the main player reports and its table entry, and
 * hides the window when no id is positive. The open button uses one matching goods from the
 * player's bag, hides the window and, half a second later, asks UIManager to check the next pack's
 * button. The icons open goods tips.
 */
using UnityEngine;

public class UILevelUpAward : UIWindow
{
	private bool bInit = false;
    private UISprite libaoIcon;
    private UISprite nextlibaoIcon;
    private UILabel openlabel;
    private UILabel nextopenlabel;
	private UILabel nextawardname;
	private GameObject nextIcon;
	private int itemid;
    private int nextitemid;

    void InitCompent()
    {
        if (!bInit)
        {
            libaoIcon = transform.FindChild("Icon/libaoIcon").GetComponent<UISprite>();
            nextIcon = transform.FindChild("nextIcon").gameObject;
            nextlibaoIcon = nextIcon.transform.FindChild("nextlibaoIcon").GetComponent<UISprite>();
            openlabel = transform.FindChild("openlabel").GetComponent<UILabel>();
            nextopenlabel = transform.FindChild("nextopenlabel").GetComponent<UILabel>();
            nextawardname = transform.FindChild("nextIcon/nextawardname").GetComponent<UILabel>();
        }
        bInit = true;
    }
	
    private void UpateData()
    {
            // Runs only when UIManager allows the award. Otherwise the widgets keep their last
            // contents.
            if (UIManager.Instance.CheckOpenLevelUpAward())
            {
                itemid = PlayerManager.Instance.GetMainPlayer().GetLevelUpAwardData();
                if (itemid > 0)
                {
                    LevelUpAwardItem cfg = DataManager.Instance.GetAwardItemById(itemid);
                    if (cfg != null)
                    {
						libaoIcon.spriteName = cfg.Icon;
						string str = string.Empty;
						str = DataManager.Instance.GetString(108112);
						// ItemName and NextItemName hold string-table ids as text. They are parsed
						// for GetString, and int.Parse throws on non-numeric text.
						string name = DataManager.Instance.GetString(int.Parse(cfg.ItemName));
						// String 108112 formats the pack name, 108113 formats the next open level
						// and 108114 is shown as is when there is no next pack.
						openlabel.text = string.Format(str,name);
						if (cfg.NextId > 0)
						{
							// Kept so the next-icon click is handled only while a further pack
							// exists.
							nextitemid = cfg.NextId;
							string nextName = DataManager.Instance.GetString(int.Parse(cfg.NextItemName));
							nextawardname.text = "[a335ff]" + nextName + "[-]";
							str = DataManager.Instance.GetString(108113);					
							nextlibaoIcon.spriteName = cfg.NextIcon;
							nextopenlabel.text = string.Format(str,cfg.NextOpenLevel.ToString());
							nextIcon.SetActive(true);
						}
						else
						{
							nextIcon.SetActive(false);
							str = DataManager.Instance.GetString(108114);
							nextopenlabel.text = str;
						}
                    }
                    cfg = null;
                }
                else
                {
                    Hide();
                }
            }

    }


    #region UI事件监听

    public override void OnUIEvent(string name, EUIEvent envent)
    {
        switch (envent)
        {
            case EUIEvent.OnClick:
                _OnClick(name);
                break;
            default:
                break;
        }
    }


    private void _OnClick(string name)
    {
        switch (name)
        {
            case "btn_open":
                {
                    //领取奖励 //打开界面  使用物品item
                    if (itemid > 0)
                    {
                        // Maps the award id to goods data, then finds that goods in the player's
                        // bag by name. One is used only if the player holds it.
                        GoodsData data = GoodsManager.Instance.GetGoods(itemid);
                        Goods goods = PlayerManager.Instance.GetMainPlayer().GetGoods(data.GoodsName);
                        if (goods != null)
                        {
                            PlayerManager.Instance.GetMainPlayer().UseGoods(goods, 1, true);
                        }
                        goods = null;
                        data = null;
                    }
					
					Hide();
					
					//自动检测 是否有下一档礼包
					Invoke("CheckShowBtn", 0.5f);
                }
                break;

            case "btn_close":
                {
                    Hide();
                }
                break;
            case "Icon":
                {
                    if (itemid > 0)
                    {
                        GoodsData data = GoodsManager.Instance.GetGoods(itemid);
                        if (data != null)
                        {
                            UIManager.Instance.ShowGoodsTips(data, ShowType.SHOW_OTHER);
                        }
                        data = null;
                    }
                }
                break;
			case "nextIcon":
			{//点击显示下档物品 
				// Needs both ids positive, then shows tips for goods id itemid + 1.
				if (itemid > 0 && nextitemid > 0)
				{
					GoodsData data = GoodsManager.Instance.GetGoods(itemid + 1);
					if (data != null)
					{
						UIManager.Instance.ShowGoodsTips(data, ShowType.SHOW_OTHER);
					}
					data = null;
				}
			}
			break;
            default:
                break;
        }
    }

    #endregion
	
	private void CheckShowBtn()
	{
		UIManager.Instance.LevelUpAwardShowBtn();
	}

    #region 接口

    public override void Show()
    {
        // Order matters: the widgets must be found before UpateData writes to them.
        InitCompent();
        UpateData();
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public override EUIType GetUIType()
    {
        return EUIType.UILevelUpAward;
    }
    #endregion 接口
}
