/*
 * Fills one row of the daimon exchange list with its icon, quality-colored name, property text and
 * rune price. It also switches the exchange button and price color between two looks. The getters
 * read straight from the DaimonItem or from the DataManager entry its Index selects.
 */
using UnityEngine;

public class UIExchangeItem : UIWindow
{
	private bool bInit;

	private UISlicedSprite daimonSpr;

	private UISlicedSprite btnSpr;

	private UILabel nameLable;

	private UILabel propertyLable;

	private UILabel runeNumLable;

	/// <summary>
	/// SetExchangeInfo calls this; ShowGrag and ShowWhite need it to have run first, because btnSpr
	/// and runeNumLable stay null before then.
	/// </summary>
	private void InitCompent()
	{
		if (!bInit)
		{
			daimonSpr = base.transform.FindChild("Magic_Icon").GetComponent<UISlicedSprite>();
			nameLable = base.transform.FindChild("Name").GetComponent<UILabel>();
			propertyLable = base.transform.FindChild("Property").GetComponent<UILabel>();
			runeNumLable = base.transform.FindChild("NeedSign").GetComponent<UILabel>();
			btnSpr = base.transform.FindChild("Btn_Exchange/Background").GetComponent<UISlicedSprite>();
			bInit = true;
		}
	}

	public void SetExchangeInfo(DaimonItem daimonitem)
	{
		InitCompent();
		DaimonInfo daimonInfoByIndex = UnitySingleton<DataManager>.Instance.GetDaimonInfoByIndex(daimonitem.Index);
		daimonSpr.spriteName = daimonInfoByIndex.GetIconNameShow(1);
		// The name is wrapped in the color prefix for its quality and closed with the NGUI "[-]"
		// color end.
		nameLable.text = UnitySingleton<DataManager>.Instance.GetNameColor(GetDaimonQuality(daimonitem)) + UnitySingleton<DataManager>.Instance.GetString(daimonInfoByIndex.TextNameIndex) + "[-]";
		propertyLable.text = daimonInfoByIndex.GetPropShow(1);
		runeNumLable.text = UnitySingleton<DataManager>.Instance.GetString(160019) + daimonitem.Price + UnitySingleton<DataManager>.Instance.GetString(160020);
	}

	public int GetRuneNum(DaimonItem daimonitem)
	{
		return daimonitem.Price;
	}

	public string GetDaimonName(DaimonItem daimonitem)
	{
		return UnitySingleton<DataManager>.Instance.GetString(UnitySingleton<DataManager>.Instance.GetDaimonInfoByIndex(daimonitem.Index).TextNameIndex);
	}

	public byte GetDaimonQuality(DaimonItem daimonitem)
	{
		// Data quality plus one, cast to byte.
		return (byte)(UnitySingleton<DataManager>.Instance.GetDaimonInfoByIndex(daimonitem.Index).Quality + 1);
	}

	public int GetExchangeIndex(DaimonItem daimonitem)
	{
		return daimonitem.Index;
	}

	/// <summary>
	/// Passes true as the third SetBtnSprite argument and turns the price red; ShowWhite restores
	/// both.
	/// </summary>
	public void ShowGrag()
	{
		Helper.SetBtnSprite(btnSpr, EBTN_TYPE.BTN_GREEN, true);
		runeNumLable.color = Color.red;
	}

	public void ShowWhite()
	{
		Helper.SetBtnSprite(btnSpr, EBTN_TYPE.BTN_GREEN);
		runeNumLable.color = Color.white;
	}
}
