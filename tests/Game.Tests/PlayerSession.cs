/*
 * Drives one or two players' clients through their UI paths for the job tests. A session makes a
 * GameHost, sends it typed commands (click, input, tap) and polls widget labels until the expected
 * screen is up, and each helper assumes the screen the previous one left. SignIn creates Host, and
 * Until, Run and Show all go through it, so every later step needs SignIn to have run first.
 * Dispose kills a second player's process and resets the engine; OtherRole nests a throwaway
 * session to make roles for other accounts.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// A player's session through the host's typed commands: boot, sign in, pick the server, make a role,
// enter the world. The job tests of every area start from here.
public class PlayerSession : IDisposable
{
	public const string LoginPanel = "UIRoot/Camera/Anchor/Panel/LoginPanel";
	public const string Ui = "UIRoot/Camera/Anchor/Panel";
	public const string Hud = Ui + "/Anchor(TopLeft)/HeadUI";
	public const string Server = "1区 洛阳";

	public readonly StringWriter Output = new StringWriter();
	public GameHost Host;
	/// <summary>
	/// Six characters, 'a' and five from a random file name, so each session signs in as a new
	/// account.
	/// </summary>
	public readonly string Account = "a" + Path.GetRandomFileName().Substring(0, 5);

	public PlayerSession()
	{
		GameServerFixture.Start();
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "sanguo-tests-" + Guid.NewGuid().ToString("N"));
	}

	public void Dispose()
	{
		// Second is null unless SecondPlayer ran, and only a process still running is killed.
		if (Second != null && !Second.HasExited)
			Second.Kill();
		PublisherSdk.Account = null;
		EngineHost.Reset();
	}

	// a second player at once: the host program in a process of its own (the README's start) with the same persistent
	// folder, whose sign-in offers the server the role was made on; each button is clicked once its screen shows
	public System.Diagnostics.Process Second;
	/// <summary>
	/// Holds everything the second process prints, one newline before each line; it is written from
	/// the output-reading thread and read by SecondWhen, hence the lock.
	/// </summary>
	readonly System.Text.StringBuilder seen = new System.Text.StringBuilder();

	public void SecondPlayer(string account)
	{
		// Uses DOTNET_HOST_PATH when it is set, else the 'dotnet' command, to run Host.dll from
		// the tests' own output folder.
		System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
		psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		// The environment gives the second host the CDN mapping, the SDK account in the same
		// 'name|password' form as PublisherSdk.Account, and this session's persistent folder.
		psi.Environment["GAME_HOSTS"] = GameHost.CdnHost + "=127.0.0.1:" + GameServerFixture.CdnPort;
		psi.Environment["GAME_SDK_ACCOUNT"] = account + "|secret1";
		psi.Environment["GAME_PERSISTENT"] = EngineHost.PersistentDataPath;
		psi.RedirectStandardInput = psi.RedirectStandardOutput = true;
		Second = System.Diagnostics.Process.Start(psi);
		Second.OutputDataReceived += (o, e) => { lock (seen) seen.Append('\n').Append(e.Data); };
		Second.BeginOutputReadLine();
		// The steps wait in order: the login button, any server row's label, the role list naming
		// the account, and then the HUD name, whose empty command only waits.
		SecondWhen(LoginPanel + "/Login/Center/btn_FacebookLogin", "", "click " + LoginPanel + "/Login/Center/btn_FacebookLogin");
		SecondWhen(LoginPanel + "/ServerUI/Panel_MinServer/Grid/server0/Label", " label=", "click " + LoginPanel + "/ServerUI/Btn_EnterServer");
		SecondWhen(LoginPanel + "/EnterGameUI/Bottom/RoleName/label_name", " label=\"" + account, "click " + LoginPanel + "/Btn_EnterGame");
		SecondWhen(Hud + "/Label_Name", " label=\"" + account, "");
	}

	// types command at the second player's host once its screen (`show path`) shows the last part of path followed by shown
	public void SecondWhen(string path, string shown, string command, double seconds = 90)
	{
		// Only output printed after this call counts, so an earlier show of the same path cannot
		// satisfy the wait.
		int from;
		lock (seen)
			from = seen.Length;
		DateTime next = DateTime.Now;
		// For example, path '.../server0/Label' with shown ' label=' looks for '\nLabel label=' in
		// the output.
		shown = "\n" + path.Substring(path.LastIndexOf('/') + 1) + shown;
		// Polls through Host's WaitUntil, so Host must already exist; the show command is resent
		// at most once a second, each time after a 'wait 1'.
		Until(() =>
		{
			if (DateTime.Now >= next)
			{
				next = DateTime.Now.AddSeconds(1);
				Second.StandardInput.WriteLine("wait 1");
				Second.StandardInput.WriteLine("show " + path);
			}
			lock (seen)
				return seen.ToString(from, seen.Length - from).Contains(shown);
		}, seconds);
		// Until fails the test on timeout, so the command is sent only once the text has been
		// seen.
		Second.StandardInput.WriteLine(command);
	}

	public static string Label(string path)
	{
		// Null when the object is absent, so callers can compare the result straight against null
		// or a name.
		GameObject go = GameHost.Find(path);
		return go == null ? null : go.GetComponent<UILabel>().text.Replace('\u00a0', ' ');	// the names' no-break spaces read as spaces
	}

	public void Until(Func<bool> condition, double seconds = 30)
	{
		Assert.True(Host.WaitUntil(condition, seconds), Output.ToString());
	}

	public void Run(string command)
	{
		Host.Run(command);
	}

	public string Show(string path)
	{
		return Host.Show(path).Replace('\u00a0', ' ');
	}

	// boots and signs in through the SDK; the login server's list is up
	public void SignIn(string who)
	{
		Host = new GameHost(Output);
		Host.Start();
		Until(() => GameHost.Find(LoginPanel + "/Login/Center/btn_FacebookLogin") != null, 60);
		// The account is set only once the login screen is up, in 'name|password' form, before the
		// button is clicked.
		PublisherSdk.Account = who + "|secret1";
		Run("click " + LoginPanel + "/Login/Center/btn_FacebookLogin");
		Until(() => GameHost.Find(LoginPanel + "/ServerUI/Panel_MinServer/Grid/server0/Label") != null);
	}

	// picks the server by its name from the list of a zone group (0: the first) and enters it
	public void ChooseServer(string server, int group = 0)
	{
		if (group != 0)
			Run("click " + LoginPanel + "/ServerUI/Panel_MaxServer/Gread_Maxserver/BegServer" + group);
		string row = null;
		Until(() =>
		{
			// Only rows server0 to server3 are searched; a server further down the list is never
			// found and Until times out.
			for (int i = 0; i < 4 && row == null; i++)
				if (Label(LoginPanel + "/ServerUI/Panel_MinServer/Grid/server" + i + "/Label") == server)
					row = LoginPanel + "/ServerUI/Panel_MinServer/Grid/server" + i;
			return row != null;
		});
		Run("click " + row);
		Run("click " + LoginPanel + "/ServerUI/Btn_EnterServer");
	}

	// signs in, enters the server, then waits for the role screen: the creation screen, or the list showing the role
	public void SignInAndEnterServer(string who, string role = null, string server = Server, int group = 0)
	{
		SignIn(who);
		ChooseServer(server, group);
		// A null role means a new account, which lands on the creation screen whose server label
		// names the chosen server; otherwise the role list must name that role.
		if (role == null)
			Until(() => Label(LoginPanel + "/CreatRoleUI/TopRight/Server_Info/Label_Server") == server);
		else
			Until(() => Label(LoginPanel + "/EnterGameUI/Bottom/RoleName/label_name") == role);
	}

	public void CreateRole(string name, string profession = "Btn_Warrior")
	{
		Run("click " + LoginPanel + "/CreatRoleUI/Right/Check_Profession/" + profession);
		Run("input " + LoginPanel + "/CreatRoleUI/Bottom/Input_Name " + name);
		Run("click " + LoginPanel + "/CreatRoleUI/Btn_CreatRole");
	}

	public const string Track = Ui + "/Anchor(Left)/UITaskAndTeam/UIS/Panel/Grid";

	// the quest tracker's row of a quest ("group_quest" of a new common quest), once the map is up (its bandit stands):
	// the player walks to the quest's NPC, whose talk opens on arrival, or to the monsters it asks to fell
	public void GoTrack(string quest)
	{
		string row = Track + "/QuestTrackItem_00_" + quest + "_0";
		// Clicks only once both the tracker row and the DynamicObject/M_101002 object exist.
		Until(() => GameHost.Find(row) != null && GameHost.Find("DynamicObject/M_101002") != null);
		Run("click " + row);
	}

	// a finger on the world point (a shape or the ground) as the camera following the player shows it
	public void TapAt(Vector3 world)
	{
		// Waits until the camera sits more than 5 units above the main player, then projects the
		// world point to screen coordinates for the tap command.
		Until(() => Camera.main != null && Camera.main.transform.position.y > UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetPosition().y + 5f);	// following the player
		Vector3 at = Camera.main.WorldToScreenPoint(world);
		Run("tap " + at.x + " " + at.y);
	}

	public const string Chat = Ui + "/Anchor(Center)/UI_ChatMenu";
	public const string Calendar = Ui + "/Anchor(Center)/UINewActive";

	// the activity calendar from the HUD: the activity of that name chosen and joined
	public void JoinActivity(string name)
	{
		Run("click " + Ui + "/Anchor(TopRight)/Function/Btn_Active1");
		// The calendar rows Spr_Active00 to Spr_Active09 are matched by their NameLabel, for up to
		// 15 seconds.
		Run("click " + Row(Calendar + "/TwoPanel/Grid/Spr_Active", "/NameLabel", name, 15));
		Run("click " + Calendar + "/JoinActiveCheck");
	}

	// a line typed into the chat's GM console (I5: "//" and the line); with done: waits for it, then closes the chat
	public void Gm(string line, Func<bool> done = null)
	{
		Run("click " + Ui + "/Anchor(Bottom)/Chat/Btn_Chat");
		// Finding the input is not enough: it must also be active before text is typed.
		Until(() => GameHost.Find(Chat + "/Input") != null && GameHost.Find(Chat + "/Input").activeInHierarchy);
		Run("input " + Chat + "/Input //" + line);
		Run("click " + Chat + "/Btn_SendMess");
		// Without done the chat stays open, so the next Gm or click starts with the chat window
		// up.
		if (done == null)
			return;
		Until(done);
		if (GameHost.Find(Chat + "/Btn_Close") != null)
			Run("click " + Chat + "/Btn_Close");
	}

	// the newest line of the chat (the GM console answers there)
	public static string LastChatLine()
	{
		// Row 00 holds the newest line; an empty string when it is absent keeps Contains checks
		// from failing on null.
		return Label(Chat + "/ChatList/Tabel/00/Data") ?? "";
	}

	// waits for the chat row (of the newest ten) that reads text; gives its path
	public string ChatRow(string text)
	{
		return Row(Chat + "/ChatList/Tabel/", "/Data", text, 30);
	}

	// waits for the row of a list (rows: the path of rows 00 to 09 without the number) whose label reads text; its path
	string Row(string rows, string label, string text, double seconds)
	{
		string row = null;
		Until(() =>
		{
			// Row numbers are two digits, so row 3 is '03'; the first match from 00 upward wins.
			for (int i = 0; i < 10 && row == null; i++)
				if (Label(rows + i.ToString("00") + label) == text)
					row = rows + i.ToString("00");
			return row != null;
		}, seconds);
		return row;
	}

	// a new role of another account (a session of its own, offline afterwards), with that much EXP; a name of six
	// letters, the most a name holds (24 bytes of the client's UTF-32, as the server counts it); accid, id: its account and role
	public static string OtherRole(out uint accid, out uint id, int exp = 0)
	{
		// The nested session makes its own GameHost and persistent folder; disposing it resets the
		// engine, so the role is offline by the time its name is returned.
		using (PlayerSession q = new PlayerSession())
		{
			string name = "f" + Path.GetRandomFileName().Substring(0, 5);
			q.SignInAndEnterServer(q.Account);
			q.CreateRole(name);
			q.Until(() => Label(Hud + "/Label_Name") == name);
			// With EXP, the GM line counts as done once the newest chat line contains 'level'.
			if (exp > 0)
				q.Gm("addexp " + exp, () => LastChatLine().Contains("level"));
			// The ids are read while the nested session is still in the world, before Dispose
			// resets the engine.
			accid = UnitySingleton<GameApp>.Instance.Accid;
			id = UnitySingleton<PlayerManager>.Instance.GetMainUserID();
			return name;
		}
	}

	public static string OtherRole(int exp = 0)
	{
		uint accid, id;
		return OtherRole(out accid, out id, exp);
	}

	// a new account with a new warrior, in the world with the HUD up
	public PlayerSession EnterWorld()
	{
		SignInAndEnterServer(Account);
		CreateRole(Account);
		Until(() => Label(Hud + "/Label_Name") == Account);
		UntilSkillBar();
		return this;
	}

	// signs in again with the same role (of that name; else named as the account): its data and the map come anew
	public void EnterAgain(string role = null)
	{
		// The engine reset drops the current client state before a new host signs in again.
		EngineHost.Reset();
		SignInAndEnterServer(Account, role ?? Account);
		Run("click " + LoginPanel + "/Btn_EnterGame");
		Until(() => Label(Hud + "/Label_Name") == (role ?? Account));
		UntilSkillBar();
	}

	// the map is loaded when the server fills the skill bar (its tip "Skill set on the shortcut bar" would
	// otherwise replace the tip of the next click, on a busy machine)
	void UntilSkillBar()
	{
		Until(() => GameHost.Find(Ui + "/Anchor(BottomRight)/Skills/Item_Skill1/Sprit_Icon") != null);
	}

	// in the world with the starting sword on (from the bag): skills and fights need a weapon
	public PlayerSession EnterWithSword()
	{
		EnterWorld();
		return WearSword();
	}

	// the starting sword (the bag's first item) worn from the bag
	public PlayerSession WearSword()
	{
		Run("click " + Hud);
		Until(() => GameHost.Find(Ui + "/Anchor(Center)/UIMainMenu/UI_Package/Package_Box/Box_PackageItem0/Icon") != null);
		Run("click " + Ui + "/Anchor(Center)/UIMainMenu/UI_Package/Package_Box/Box_PackageItem0");
		Run("click " + Ui + "/Anchor(Center)/UI_GoodsTips/UIGoodsInfo/Bottom/Btn_2");
		// The sword counts as worn once equipment slot 10 of the main player is filled.
		Until(() => UnitySingleton<PlayerManager>.Instance.GetMainPlayer().GetEquipment(10) != null);
		return this;
	}
}
