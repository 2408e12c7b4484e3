/*
 * Friend row for a present list: child widgets are looked up once on first use, then InitData
 * fills the head sprite, name and level from a FriendInfo and tags the row and its button with the
 * account id.
 */
using UnityEngine;

public class Item_Present : MonoBehaviour
{
	bool bInit = false;

    UITexture headTex;

	UISprite headSpr;

	UILabel nameLab;

	UILabel lvlLab;

	GameObject btnObj;

	void InitCompent()
	{
		if(bInit)
			return;
		bInit = true;
		headTex = transform.FindChild("headicon").GetComponent<UITexture>();
		headSpr = transform.FindChild("sprHead").GetComponent<UISprite>();
		nameLab = transform.FindChild("NameLabel").GetComponent<UILabel>();
		lvlLab = transform.FindChild("LvlLabel").GetComponent<UILabel>();
		btnObj = transform.FindChild("btn_Present").gameObject;
	}

	public void InitData(FriendInfo info)
	{
		InitCompent();
        headSpr.spriteName = MySingleton<Helper>.Instance.GetHeadIcon((byte)info.headid);
		nameLab.text = info.szName;
		lvlLab.text = "LV."+info.level;
		// Suffixing the account id makes names unique per row, e.g. accid 42 gives Item_Present42
		// and btn_Present42.
		name = "Item_Present" + info.accid;
		btnObj.name = "btn_Present" + info.accid;
	}

	public void Show()
	{
		InitCompent();
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
