/*
 * Fills one goods slot (icon, coloured name, count and quality frame) from GoodsManager data,
 * looked up either by index or by name, and opens the goods tips when the slot is clicked. Both
 * Init overloads share the same display steps, and child references are cached on first use.
 */
using UnityEngine;

public class UIDemonGoods : MonoBehaviour
{
	GoodsData goods;
	bool bInit;
	UISlicedSprite Icon;
	UISlicedSprite Level;
	UILabel NameLabel;
	UILabel Numlabel;

	void InitCompent()
	{
		if(bInit)
			return;
		bInit = true;

		Icon = transform.FindChild("Icon").GetComponent<UISlicedSprite>();
		Level = transform.FindChild("Level").GetComponent<UISlicedSprite>();
		NameLabel = transform.FindChild("nameLabel").GetComponent<UILabel>();
		Numlabel = transform.FindChild("NumLabel").GetComponent<UILabel>();
	}

	public void Init(int goodsindex, int num)
	{
		InitCompent();

		gameObject.SetActive(true);
		// The object's name also appears in the click handler's error log, so the slot can be
		// identified there.
		name = "goods_" + goodsindex;

		goods = UnitySingleton<GoodsManager>.Instance.GetGoods(goodsindex);
		if (goods != null)
		{
			Icon.spriteName = goods.IconName;
			NameLabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(goods.Quality) + UnitySingleton<DataManager>.Instance.GetString(goods.TextName) + "[-]";
			// A count of 1 or less hides the number, so a single item shows no count.
			if(num > 1)
			{
				Numlabel.gameObject.SetActive(true);
				Numlabel.text = num.ToString();
			}
			else
				Numlabel.gameObject.SetActive(false);

			//设置品质
			if (goods.Quality > 1)
			{
				// Quality 1 and below show no frame; higher qualities get a level icon from
				// GoodsManager.
				Level.gameObject.SetActive(true);
				Level.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
			}
			else
				Level.gameObject.SetActive(false);
		}
	}

	public void Init(string origName, int num)
	{
		InitCompent();
		goods = UnitySingleton<GoodsManager>.Instance.GetGoods(origName);
		gameObject.SetActive(true);
		// When the lookup fails, goods is left null, so a later click only logs an error.
		if (goods != null)
		{
			int goodsindex = goods.GoodIndex;
			name = "goods_" + goodsindex;

			Icon.spriteName = goods.IconName;
			NameLabel.text = UnitySingleton<DataManager>.Instance.GetNameColor(goods.Quality) + UnitySingleton<DataManager>.Instance.GetString(goods.TextName) + "[-]";
			if(num> 1)
			{
				Numlabel.gameObject.SetActive(true);
				Numlabel.text = num.ToString();
			}
			else
				Numlabel.gameObject.SetActive(false);

			//设置品质
			if (goods.Quality > 1)
			{
				Level.gameObject.SetActive(true);
				Level.spriteName = UnitySingleton<GoodsManager>.Instance.GetLevelIconName(goods.Quality);
			}
			else
				Level.gameObject.SetActive(false);
		}
	}


	void OnClick()
	{
		if (goods != null)
		{
			UnitySingleton<UIManager>.Instance.ShowGoodsTips(goods, ShowType.SHOW_OTHER);
		}
		else
		{
			Helper.LogError("Not found this goods: " + name);
		}
	}
}
