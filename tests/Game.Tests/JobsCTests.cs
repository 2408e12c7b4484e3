using System;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs of area C: world, HUD, movement and combat.
[Collection("engine")]
public class JobsCTests : IDisposable
{
	const string LoginPanel = PlayerSession.LoginPanel;
	const string Ui = PlayerSession.Ui;
	const string Hud = PlayerSession.Hud;
	const string Map = Ui + "/Anchor(Center)/UIMap/CurMap";

	readonly PlayerSession p = new PlayerSession();

	public void Dispose()
	{
		p.Dispose();
	}

	static Player Me
	{
		get { return UnitySingleton<PlayerManager>.Instance.GetMainPlayer(); }
	}

	// the area map's own position label, "X:5 Y:5"
	string OpenMapPos()
	{
		p.Run("click " + Ui + "/Anchor(TopRight)/MapUI");
		p.Until(() => PlayerSession.Label(Map + "/Label_Pos") != null);
		return PlayerSession.Label(Map + "/Label_Pos");
	}

	// C4 (and the moves of C2): the area map lists the village chief; choosing him walks the player there
	// step by step (MSGC2S_MOVESTEP), the map's position label follows, and the server keeps where the
	// player stopped: signing in again puts him there
	[Fact]
	public void C4_AutoPathToAnNpcFromTheMap()
	{
		p.EnterWorld();
		Assert.Equal("X:5 Y:5", OpenMapPos());
		Assert.Contains("Village Chief", p.Show(Map + "/PanelList/Table"));
		p.Run("click " + Map + "/PanelList/Table/NPC_0VillageChief");
		p.Until(() => Me.bAutoMove);
		p.Until(() => !Me.bAutoMove && PlayerSession.Label(Map + "/Label_Pos") != "X:5 Y:5");
		string there = PlayerSession.Label(Map + "/Label_Pos");
		Assert.True(Me.GetPosition().z > 20f, there);

		EngineHost.Reset();
		p.SignInAndEnterServer(p.Account, p.Account);
		p.Run("click " + LoginPanel + "/Btn_EnterGame");
		p.Until(() => PlayerSession.Label(Hud + "/Label_Name") == p.Account);
		Assert.Equal(there, OpenMapPos());
	}

	// C5: once the map is loaded, the monsters the server names around the player stand in the world
	[Fact]
	public void C5_MonstersAroundAppear()
	{
		p.EnterWorld();
		p.Until(() =>
		{
			foreach (Transform shape in GameHost.Find("DynamicObject").transform)
				if (shape.name.StartsWith("M_"))
					return true;
			return false;
		});
	}
}
