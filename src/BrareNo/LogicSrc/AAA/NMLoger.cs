/*
 * Collects one log record as string key/value pairs, filled by a series of recorder calls and read
 * back through Logs. Init must run first to empty the dictionary. Each key may be added only once
 * per record, because Dictionary.Add throws on a duplicate key. The static counters check pairing:
 * Init raises test1 and each Logs read raises test2, so an Init that finds them unequal reports an
 * error.
 */
using UnityEngine;
using Messenger_SP;
using System.Collections.Generic;

/// <summary>
/// Six-digit hexadecimal RRGGBB colour strings with no leading '#'.
/// </summary>
public class MyColor
{
    // 白色
	public const string MyWhite = "ffffff";
    // 绿色
	public const string MyGreen = "1eff00";
    // 蓝色
    public const string MyBlue = "0081ff";
    // 紫色
    public const string MyViolet = "a335ee";
    // 橙色
    public const string MyOrange = "ff8000";
    // 红色
    public const string MyRed = "ff0000";
    // 金色 
	public const string MyGod = "e5cc80";
}

public class NMLoger : MySingleton<NMLoger> {
	static int test1 = 0;
	static int test2 = 0;

		Dictionary<string,string> logs = new Dictionary<string, string>();


	public void Init()
	{
		if(test1 != test2) {
			Debug.LogError("有问题！赶快查！");
		}
		test1++;
		logs.Clear();
	}

	public Dictionary<string,string> Logs
	{
		get{
			test2++;
			return logs;
		}
	}
	
	public void Now()
	{
		logs.Add("Now",Helper.GetTime());
	}

	public void GetGem(int gem)
    {
		logs.Add("GetGem",gem.ToString());
	}

	public void UseGem(int gem)
    {
		logs.Add("UseGem",gem.ToString());
	}

	public void MyGem()
	{
		// With no main player the key is left out, so readers of the record cannot assume it is
		// present.
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("MyGem", PlayerManager.Instance.GetMainPlayer().pGem.ToString());
	}

	public void GetMoney(int gold)
	{
		// Stored under "GetGold", matching the key used by UseGold.
		logs.Add ("GetGold", gold.ToString ());
	}

	public void UseGold(int gold)
	{
		logs.Add ("UseGold", gold.ToString ());
	}

	public void MyMoney()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("MyMoney", PlayerManager.Instance.GetMainPlayer().pMoney.ToString());
	}

	public void MyLevel()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("Level", PlayerManager.Instance.GetMainPlayer().byLevel.ToString());
	}

	public void MySex()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("Sex", PlayerManager.Instance.GetMainPlayer().byGender.ToString());
	}


	public void MyOccupation()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("Occupation", PlayerManager.Instance.GetMainPlayer().byOccupation.ToString());
	}

	public void MyCamp()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("MyCamp", PlayerManager.Instance.GetMainPlayer().m_btCamp.ToString());
	}

	public void MyHonor()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("MyHonor", PlayerManager.Instance.GetMainPlayer().duelHonour.ToString());
	}
	
	public void MyStrength()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("MyStrength", PlayerManager.Instance.GetMainPlayer().PhyStrength.ToString());
	}
	
	public void MyExperience()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("MyExperience", PlayerManager.Instance.GetMainPlayer().LifeExp.ToString());
	}
	
	public void MyExploit()
	{
		if(PlayerManager.Instance.GetMainPlayer() != null)
			logs.Add("MyExploit", PlayerManager.Instance.GetMainPlayer().Exploit.ToString());
	}

	public void ServerName()
	{
		// Skipped when the server name is null or empty.
		if(!string.IsNullOrEmpty(GameApp.Instance.CurChoseServerName))
			logs.Add("ServerName", GameApp.Instance.CurChoseServerName);
	}


	/// <summary>
	/// Generic entries share the dictionary with the named recorders, so a key such as "Now" passed
	/// here clashes with Now in the same record.
	/// </summary>
	public void Add(string key, string val)
		{
				logs.Add (key, val);
		}

	public void Add(string key, int val)
	{
		logs.Add (key, val.ToString ());
	}

	public void ItemIdx(int idx)
	{
		logs.Add ("ItemIdx", idx.ToString ());
	}
}
