// Stand-in for the publisher's Android SDK (Java, behind com.unity3d.player.UnityPlayer.currentActivity):
// sign-in and billing services are not rebuilt. It answers SDKManager's unityToSDK("method@args") calls
// through UnitySendMessage callbacks the way the SDK does. Billing always answers unpaid: only a test's
// own call may set Paid. Package version from a setting (GAME_PACKAGE_VERSION, "versionName.versionCode",
// default 1.0.0.1) that matches the shipped gameconfigure; the sign-in account from GAME_SDK_ACCOUNT
// ("account|password"), without which sign-in answers an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class PublisherSdk
{
	const string Receiver = "SDKManager";

	public static bool Paid;
	// the publisher's payment service telling the game server of a paid purchase: account, "server|cents|SKU|0"
	public static Action<string, string> Charged;

	// the web page or platform screen (customer support, promotions) the SDK last opened, and the push setting
	public static string Opened;
	static string push = "bad";

	// the account the player signs in with at the SDK's own sign-in screen ("account|password")
	public static string Account = Environment.GetEnvironmentVariable("GAME_SDK_ACCOUNT");

	// the player's Facebook friends who play the game, as the SDK's friends query answers them
	// ({"app_friends_info":[{"account_id":..,"nickname":..}]}); null: no answer (Facebook not linked).
	// A setting (GAME_SDK_FB_FRIENDS) gives it for a player's run
	public static string FacebookFriends = Environment.GetEnvironmentVariable("GAME_SDK_FB_FRIENDS");

	// the platform accounts linked to the signed-in account: "account|channel" (channel 1 Facebook, 2 Google)
	static readonly HashSet<string> linked = new HashSet<string>();

	public static void Register()
	{
		AndroidJavaStandIn.Register("com.unity3d.player.UnityPlayer", Activity);
		AndroidJavaStandIn.Register("android.content.Context", Activity);
		AndroidJavaStandIn.Register("android.content.pm.PackageInfo", Activity);
	}

	static object Activity(AndroidJavaObject self, string kind, string member, object[] args)
	{
		switch (member)
		{
			// Each read gives a new object, where UnityPlayer.currentActivity is one static
			// Activity.
			case "currentActivity": return new AndroidJavaObject("com.unity3d.player.UnityPlayer");
			case "getApplicationContext": return new AndroidJavaObject("android.content.Context");
			// Android's getPackageName gives the running app's package; this stub always answers
			// one fixed name.
			case "getPackageName": return "com.sanguo.client";
			// Android returns a PackageManager; this gives a Context object, which Register maps
			// to Activity as well.
			case "getPackageManager": return new AndroidJavaObject("android.content.Context");
			// Ignores the package name and flags Android takes, so any name finds this package
			// instead of throwing NameNotFoundException.
			case "getPackageInfo": return new AndroidJavaObject("android.content.pm.PackageInfo");
			case "versionName": return Version().Substring(0, Version().LastIndexOf('.'));
			case "versionCode": return int.Parse(Version().Substring(Version().LastIndexOf('.') + 1));
			case "unityToSDK": UnityToSDK((string)args[0]); return null;
			case "openWeb": Opened = (string)args[0]; return null;
		}
		return null;
	}

	static string Version()
	{
		string v = Environment.GetEnvironmentVariable("GAME_PACKAGE_VERSION");
		return string.IsNullOrEmpty(v) ? "1.0.0.1" : v;
	}

	static void UnityToSDK(string call)
	{
		int at = call.IndexOf('@');
		string method = at < 0 ? call : call.Substring(0, at);
		switch (method)
		{
			case "initSDK":
				Answer("AndroidCallback_Initiliazed", "1");
				break;
			case "QueryChannelStatus":
				Answer("AndroidCallback_QueryChannelStatus", ChannelStatus());
				break;
			case "changeAccount":	//links the platform's account (1 Facebook, 2 Google) to the signed-in one, then reports the channels
				if (!string.IsNullOrEmpty(Account))
					linked.Add(Account.Split('|')[0] + "|" + call.Substring(at + 1));
				Answer("AndroidCallback_QueryChannelStatus", ChannelStatus());
				break;
			case "isNetworkConnected":
				Answer("AndroidCallback_NetworkConnected", "1");
				break;
			case "login":
			case "gameLogin":
				if (string.IsNullOrEmpty(Account))
					Answer("AndroidCallback_login_error", "no sign-in service");
				else
					Answer("AndroidCallback_login", Account);
				break;
			case "logout":
				Answer("AndroidCallback_CloseToLogin", "1");
				break;
			case "HasPID":
				Answer("AndroidCallback_IsHaveUseID", "0");
				break;
			case "gameCustomerSupport":
			case "gameActivity":
			case "gameCoupon":
				Opened = call;
				break;
			case "gameGetPush":
				Answer("AndroidCallback_GetAndroidPushState", push == "good" ? "1" : "0");
				break;
			case "gamePushSet":
				push = call.Substring(at + 1);
				Answer("AndroidCallback_SetAndroidPushState", push);
				break;
			case "QuerySkuList":
				Answer("AndroidCallback_QuerySkuList", SkuList());
				break;
			case "gameFbFriends":
				if (FacebookFriends != null)
					Answer("SDKCallback_facebook_FriendsList", FacebookFriends);
				break;
			case "pay":
				if (Paid && Charged != null)
					Charged((Account ?? "").Split('|')[0], call.Substring(at + 1));
				if (Paid)
					Answer("Android_pay", "1|0");
				else
					Answer("Android_PayonError", "-1");
				break;
		}
	}

	static string ChannelStatus()
	{
		string who = (Account ?? "").Split('|')[0] + "|";
		return "{\"1\":\"" + (linked.Contains(who + "1") ? 1 : 0) + "\",\"2\":\"" + (linked.Contains(who + "2") ? 1 : 0) + "\"}";
	}

	// the store's price list of the game's products (the gem packs of its PayCost table), in US dollars
	static string SkuList()
	{
		string file = Path.Combine(Application.streamingAssetsPath, "Android", "xml_other_PayCost.unity3d");
		List<string> skus = new List<string>();
		if (File.Exists(file))
			foreach (Match m in Regex.Matches(File.ReadAllText(file), "StringID=\"([^\"]+)\"[^>]*costDollar=\"([^\"]+)\""))
				skus.Add("{\"dwItemId\":\"" + m.Groups[1].Value + "\",\"dwDispAmount\":\"US$" + decimal.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture).ToString("0.00", CultureInfo.InvariantCulture) + "\",\"dwCurrencyCd\":\"USD\"}");
		return "{\"status\":\"1\",\"skulist\":[" + string.Join(",", skus) + "]}";
	}

	static void Answer(string method, string arg)
	{
		EngineHost.UnitySendMessage(Receiver, method, arg);
	}
}
