/*
 * Turns server messages into changes on the client: each handler parses a command body into its
 * message type, looks up the target player or monster, and updates that object, the UI singletons
 * or the sound and effect managers. OnMsgBase and OnMsgNewMove read only a type byte and hand the
 * unchanged command to a specific handler, which parses the same body again as its own message
 * type. Targets of type 100 are looked up through PlayerManager and type 300 through
 * MonsterManager. Scene coordinates always go through the current scene's GetRealVec, and a target
 * that no longer exists is skipped without error.
 */
using UnityEngine;

public partial class NetManager : UnitySingleton<NetManager>, IManager
{
	private void OnMsgChangePro(CmdInfo cmd)
	{
		MSGS2C_SCRIPT_CHANGE_PRO msg = MySerializer.Deserialize<MSGS2C_SCRIPT_CHANGE_PRO>(cmd.body);
		// A target that cannot be found ends the handler at once, so the UI refresh calls at the
		// end of the method are skipped as well.
		Role role = RoleManager.Instance.GetRole((uint)msg.nTragType, (uint)msg.nTragetID);
		if (null == role)
		{
			return;
		}
		// Every case after MP casts the role to Player, so these property types expect the target
		// to be a Player; any other Role would throw InvalidCastException.
		switch ((NotifyProChangeType)msg.nProType)
		{
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_HP:
			role.ChangeHp((uint)msg.nProValue);
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_MP:
			role.ChangeMp((uint)msg.nProValue);
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GOLD:
		{
			// The gain is measured against the main player's current money, before pMoney is
			// overwritten below. For example, money 500 and a new value of 800 give 300, which is
			// shown; a new value of 400 gives -100, and nothing is shown and no sound plays.
			int gained = msg.nProValue - UnitySingleton<PlayerManager>.Instance.GetMainPlayer().pMoney;
			if (gained > 0)
			{
				role.ShowMoneyInfo(gained);
				// The coin sound plays only in the two room types listed here, and only when the
				// gain is positive.
				if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
				{
					UnitySingleton<SoundManager>.Instance.PlaySoundForce("p_sound805", false);
				}
			}
			((Player)role).pMoney = msg.nProValue;
			if (msg.nTragetID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(2);
			}
			if (((Player)role).IsMain)
			{
				SDKManager.Instance.NMLogGold(((Player)role).pMoney, msg.nProValue);
			}
			// Gold and gem both end by refreshing the express and mall money displays through
			// OnMoneyChange.
			this.OnMoneyChange();
			break;
		}
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_LILIAN:
			((Player)role).LifeExp = msg.nProValue;
			if (msg.nTragetID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(4);
			}
			if (((Player)role).IsMain)
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(4);
			}
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_GEM:
			// The gem log gets the old pGem and the new value because it runs before the
			// assignment below.
			if (((Player)role).IsMain)
			{
				SDKManager.Instance.NMLogGem(((Player)role).pGem, msg.nProValue);
			}
			((Player)role).pGem = msg.nProValue;
			this.OnMoneyChange();
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_WEIWANG:
			((Player)role).Prestige = msg.nProValue;
			if (msg.nTragetID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(5);
			}
			if (((Player)role).IsMain)
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().UpFountion(5);
			}
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_EXPLOIT:
			((Player)role).Exploit = msg.nProValue;
			UnitySingleton<UIManager>.Instance.GetUIPapkage().ChangeFeat();
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_STRENGTH:
			// As with gems, the old strength is read for the log before PhyStrength is replaced.
			if (((Player)role).IsMain)
			{
				SDKManager.Instance.NMLogStrength(((Player)role).PhyStrength, msg.nProValue);
			}
			((Player)role).PhyStrength = msg.nProValue;
			UnitySingleton<UIManager>.Instance.UpPowerShow();
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_RUNE:
			((Player)role).pRune = msg.nProValue;
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_HONOUR:
			((Player)role).duelHonour = msg.nProValue;
			((Player)role).ChangeTitle(0);
			((Player)role).SetProtectCarState();
			break;
		// This property type is accepted and only gets the shared UI refresh that follows the
		// switch.
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_FEAT:
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_MORALE:
			((Player)role).pMorale = msg.nProValue;
			UnitySingleton<UIManager>.Instance.UpdateMorale();
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_PREMORALE:
			((Player)role).pPremorale = msg.nProValue;
			break;
		case NotifyProChangeType.NOTIFY_PROP_CHANGE_TYPE_TOTALEXPLOIT:
			((Player)role).pTotalExploit = msg.nProValue;
			break;
		}
		// These two refreshes run for every property type, including ones with no case, whenever
		// the target was found.
		UnitySingleton<UIManager>.Instance.UpShowData();
		UnitySingleton<UIManager>.Instance.UpdateGoldAndGem();
	}

	/// <summary>
	/// Called after a gold or gem change so that the money shown in the express and mall views
	/// matches the new value.
	/// </summary>
	public void OnMoneyChange()
	{
		UnitySingleton<UIManager>.Instance.UpdateMoneyExpress();
		UnitySingleton<UIManager>.Instance.UpDateMallMoney();
	}

	/// <summary>
	/// A nonzero nTime is passed as the duration together with a true flag; zero means a default of
	/// 1000 with the flag false. Types 100 and 300 attach the effect to a player or monster, and
	/// any other type places it at the scene point built from nTx and nTz.
	/// </summary>
	private void OnPlayEffect(CmdInfo cmd)
	{
		MSGS2C_SCRIPT_EFFECT msg = MySerializer.Deserialize<MSGS2C_SCRIPT_EFFECT>(cmd.body);
		switch (msg.nTargetType)
		{
		case 100:
		{
			Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer(msg.nTargetID);
			if (player != null)
			{
				if (msg.nTime != 0u)
				{
					UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole((int)msg.nEffectID, player, msg.bindPos, msg.nTime, true, 1);
				}
				else
				{
					UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole((int)msg.nEffectID, player, msg.bindPos, 1000f, false, 1);
				}
			}
			break;
		}
		case 300:
		{
			Monster monster = UnitySingleton<MonsterManager>.Instance.GetMonster(msg.nTargetID);
			if (monster != null)
			{
				if (msg.nTime != 0u)
				{
					UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole((int)msg.nEffectID, monster, msg.bindPos, msg.nTime, true, 1);
				}
				else
				{
					UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole((int)msg.nEffectID, monster, msg.bindPos, 1000f, false, 1);
				}
			}
			break;
		}
		// No target lookup happens here, so a point effect plays even when the target type is
		// unknown.
		default:
		{
			Vector3 point = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.nTx, msg.nTz);
			if (msg.nTime != 0u)
			{
				UnitySingleton<EffectManager>.Instance.PlaySimplePoint((int)msg.nEffectID, point, msg.nTime, true);
			}
			else
			{
				UnitySingleton<EffectManager>.Instance.PlaySimplePoint((int)msg.nEffectID, point, 1000f, false);
			}
			break;
		}
		}
	}

	/// <summary>
	/// A monster that is not loaded on this client ignores the talk line.
	/// </summary>
	private void OnMonsterTalk(CmdInfo cmd)
	{
		MSGS2C_SCRIPT_MONSTER_TALK msg = MySerializer.Deserialize<MSGS2C_SCRIPT_MONSTER_TALK>(cmd.body);
		Monster monster = UnitySingleton<MonsterManager>.Instance.GetMonster(msg.nMonsterID);
		if (monster != null)
		{
			monster.OnTalk(msg.nContextIndex);
		}
	}

	/// <summary>
	/// Only the type byte is read here; each handler deserializes the full body as its own message
	/// type. Types with no case are dropped without logging.
	/// </summary>
	public void OnMsgNewMove(CmdInfo cmd)
	{
		switch (MySerializer.Deserialize<MSGS2C_NEWMOVE>(cmd.body).byType)
		{
		case 1:
			this.OnOtherMove(cmd);
			break;
		case 2:
			this.OnOtherStop(cmd);
			break;
		case 7:
			this.OnTelerort(cmd);
			break;
		case 8:
			this.OnBlockedDown(cmd);
			break;
		case 12:
			this.OnNewBlockedDown(cmd);
			break;
		}
	}

	/// <summary>
	/// The server's destination is raised half a unit on y before the main player is moved there.
	/// Auto-move and pathfinding are then stopped so that neither drives the player on after the
	/// correction.
	/// </summary>
	public void OnBlockedDown(CmdInfo cmd)
	{
		MSGS2C_LOGIC2CSHAPEBLOCKEDDOWN msg = MySerializer.Deserialize<MSGS2C_LOGIC2CSHAPEBLOCKEDDOWN>(cmd.body);
		Vector3 destPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.fDestX, msg.fDestZ);
		destPos.y += 0.5f;
		UnitySingleton<PlayerManager>.Instance.GetMainPlayer().MoveTo(destPos, false);
		UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopAutoMove();
		UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopFindWay();
	}

	/// <summary>
	/// Position type 0 makes the main player send its next position, and type 1 stops every local
	/// movement and tells the server the player stopped; other values do nothing.
	/// </summary>
	public void OnNewBlockedDown(CmdInfo cmd)
	{
		MSGS2C_LOGIC2CSHAPENEWBLOCKEDDOWN msg = MySerializer.Deserialize<MSGS2C_LOGIC2CSHAPENEWBLOCKEDDOWN>(cmd.body);
		if (msg.nPosType == 0)
		{
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SendNextPos();
		}
		else if (msg.nPosType == 1)
		{
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopAutoMove();
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopFindWay();
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SendStopMove();
		}
	}

	/// <summary>
	/// Only players are moved by this message, and the main player's own movement is never applied
	/// from it. Other players are driven by the move direction, starting from the converted start
	/// position.
	/// </summary>
	public void OnOtherMove(CmdInfo cmd)
	{
		MSGS2C_LOGIC2C_SHAPEMOVE msg = MySerializer.Deserialize<MSGS2C_LOGIC2C_SHAPEMOVE>(cmd.body);
		if (msg.nTargetType != 100)
		{
			return;
		}
		if (msg.nTargetID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
		{
			return;
		}
		Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)msg.nTargetID);
		if (player != null)
		{
			Vector3 startPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.fStartX, msg.fStartZ);
			player.MoveByMsg(msg.fMoveDir, startPos);
		}
	}

	/// <summary>
	/// Players stop at the converted end position through OtherSotpMove and monsters through
	/// StopMove; the main player is again left alone.
	/// </summary>
	public void OnOtherStop(CmdInfo cmd)
	{
		MSGS2C_LOGIC2C_SHAPEMOVE_STOP msg = MySerializer.Deserialize<MSGS2C_LOGIC2C_SHAPEMOVE_STOP>(cmd.body);
		if (msg.nTargetType == 100)
		{
			if (msg.nTargetID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
			{
				return;
			}
			Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)msg.nTargetID);
			if (player != null)
			{
				Vector3 endPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.fEndX, msg.fEndZ);
				player.OtherSotpMove(endPos);
			}
		}
		else if (msg.nTargetType == 300)
		{
			Monster monster = UnitySingleton<MonsterManager>.Instance.GetMonster((uint)msg.nTargetID);
			if (monster != null)
			{
				Vector3 endPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.fEndX, msg.fEndZ);
				monster.StopMove(endPos);
			}
		}
	}

	/// <summary>
	/// Unlike the move handlers, this one does act on the main player: auto-move is stopped first,
	/// then the player is placed at the destination.
	/// </summary>
	public void OnTelerort(CmdInfo cmd)
	{
		MSGS2C_LOGIC2C_SHAPE_TELEPORT msg = MySerializer.Deserialize<MSGS2C_LOGIC2C_SHAPE_TELEPORT>(cmd.body);
		if (msg.nType == 100)
		{
			if (msg.nID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().StopAutoMove();
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetPosition(UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.fDestX, msg.fDestZ));
				// In this scene type a teleport of the main player also calls the pool manager's
				// scene-change handling.
				if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_GODCEMETERY)
				{
					UnitySingleton<PoolManager>.Instance.OnChangeScene();
				}
			}
			else
			{
				Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)msg.nID);
				if (player != null)
				{
					player.SetPosition(UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.fDestX, msg.fDestZ));
				}
			}
		}
		else if (msg.nType == 300)
		{
			Monster monster = UnitySingleton<MonsterManager>.Instance.GetMonster((uint)msg.nID);
			if (monster != null)
			{
				monster.SetPosition(UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msg.fDestX, msg.fDestZ));
			}
		}
	}

	/// <summary>
	/// Routes general server messages by type byte to their handlers, passing the whole command so
	/// each can parse it as its own type. Type 0 is the one case handed only the raw body.
	/// </summary>
	public void OnMsgBase(CmdInfo cmd)
	{
		MSGS2C_BASEMSG msg = MySerializer.Deserialize<MSGS2C_BASEMSG>(cmd.body);
		switch (msg.byType)
		{
		case 0:
			this.OnPlayerData(cmd.body);
			break;
		case 3:
			this.OnEnterScene(cmd);
			break;
		case 4:
			this.OnAddShape(cmd);
			break;
		case 5:
			this.OnDelShape(cmd);
			break;
		case 10:
			this.OnRoleChangeDir(cmd);
			break;
		case 11:
			this.OnFastMove(cmd);
			break;
		case 12:
			this.OnForceMove(cmd);
			break;
		case 13:
			this.OnOtherMoveStep(cmd);
			break;
		case 14:
			this.OnMsgChangeState(cmd);
			break;
		// Type 15 is received and deliberately does nothing; unmatched types fall to the default
		// and only log their value.
		case 15:
			break;
		case 16:
			this.OnAtkDead(cmd);
			break;
		case 17:
			this.OnMsgRoleRelive(cmd);
			break;
		case 19:
			this.OnChangeModel(cmd);
			break;
		case 20:
			this.OnRestore(cmd);
			break;
		case 22:
			this.OnMsgAddExp(cmd);
			break;
		case 23:
			this.OnMsgPlayerLvUp(cmd);
			break;
		case 35:
			this.OnAddSkill(cmd);
			break;
		case 38:
			this.OnChangeEquipment(cmd);
			break;
		case 46:
			this.OnSetHotKey(cmd);
			break;
		case 47:
			this.OnClearKey(cmd);
			break;
		case 57:
			// Before the NPC quest list is applied, the quest manager's other data is cleared, and
			// the quest tracker is shown afterwards, so this order must stay.
			UnitySingleton<QuestManager>.Instance.ClearOtherData();
			this.OnNpcQuestList(cmd);
			UnitySingleton<UIManager>.Instance.ShowQuestTrack();
			break;
		case 60:
			this.OnSetSpeed(cmd);
			break;
		case 68:
			this.OnOpenShop(cmd);
			break;
		case 79:
			this.OnSkillChange(cmd);
			break;
		case 83:
			this.OnBuffAdd(cmd);
			break;
		case 84:
			this.OnBuffDel(cmd);
			break;
		case 85:
			this.OnBuffTimeout(cmd);
			break;
		case 100:
			this.OnUseGoods(cmd);
			break;
		case 101:
			this.OnRetBuy(cmd);
			break;
		case 108:
			this.OnOpenMall(cmd);
			break;
		case 117:
			this.OnCutDown(cmd);
			break;
		case 118:
			this.OnAddShapeAround(cmd);
			break;
		case 122:
			this.OnEarupPacket(cmd);
			break;
		case 141:
			this.OnClearSkillCD(cmd);
			break;
		case 163:
			this.OnScriptDataUpdate(cmd);
			break;
		case 166:
			this.OnUseSill(cmd);
			break;
		case 170:
			this.OnOpenNpc(cmd);
			break;
		case 172:
			this.OnNotify(cmd);
			break;
		case 173:
			this.OnTalk(cmd);
			break;
		case 178:
			this.OnProgressBar(cmd);
			break;
		case 179:
			this.OnPropertiesChanged(cmd);
			break;
		case 180:
			this.OnRetSell(cmd);
			break;
		case 181:
			this.OnPlayAction(cmd);
			break;
		case 182:
			this.OnBlackScreen(cmd);
			break;
		case 183:
			this.OnPlayAEffect(cmd);
			break;
		default:
			Helper.Log("未处理OnMsgBase, mBase.byType:" + msg.byType);
			break;
		}
	}

	/// <summary>
	/// While the guide is showing and AutoOpenNPC is off, the NPC id becomes the next guide step.
	/// Otherwise the client touches the NPC at once and marks the click as automatic.
	/// </summary>
	private void OnOpenNpc(CmdInfo cmd)
	{
		MSGS2C_RETOUCHQUESTNPC msg = MySerializer.Deserialize<MSGS2C_RETOUCHQUESTNPC>(cmd.body);
		if (UnitySingleton<UIManager>.Instance.IsShowGuide && !UnitySingleton<UIManager>.Instance.AutoOpenNPC)
		{
			UnitySingleton<UIManager>.Instance.SetNextGuide(msg.npcID);
		}
		else
		{
			this.SendTouchNPC(msg.npcID);
			UnitySingleton<UIManager>.Instance.IsAutoClick = true;
		}
	}

	/// <summary>
	/// Helper.GetDir turns the server direction value into the rotation applied to the player or
	/// monster; other target types are ignored.
	/// </summary>
	private void OnRoleChangeDir(CmdInfo cmd)
	{
		MSGS2C_CHANGEDIR msg = MySerializer.Deserialize<MSGS2C_CHANGEDIR>(cmd.body);
		if (msg.nTargType == 100)
		{
			Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)msg.nTargetID);
			if (player != null)
			{
				player.SetLocalRotation(Helper.GetDir(msg.nDir));
			}
		}
		else if (msg.nTargType == 300)
		{
			Monster monster = UnitySingleton<MonsterManager>.Instance.GetMonster((uint)msg.nTargetID);
			if (monster != null)
			{
				monster.SetLocalRotation(Helper.GetDir(msg.nDir));
			}
		}
	}

	private void OnChangeModel(CmdInfo cmd)
	{
		MSGS2C_CHANGEMODEL msg = MySerializer.Deserialize<MSGS2C_CHANGEMODEL>(cmd.body);
		// Action value 1 means the new model is set up standing; any other value passes false.
		bool stand = false;
		if (msg.ucHumanAction == 1)
		{
			stand = true;
		}
		else
		{
			stand = false;
		}
		if (msg.nTargType == 100)
		{
			Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)msg.nTargetID);
			if (player != null)
			{
				// A player is changed only when the model id differs, so a repeated message does
				// nothing. A monster is updated every time.
				if (player.GraphicsID != msg.nModelID)
				{
					player.GraphicsID = msg.nModelID;
					if (msg.nModelID != 0)
					{
						player.ChangeModelByMsg(msg.nModelID, stand);
					}
					else
					{
						// Model id 0 takes the same change call but also calls CheckIsAlive on the
						// player afterwards.
						player.ChangeModelByMsg(msg.nModelID, stand);
						player.CheckIsAlive();
					}
				}
			}
		}
		else if (msg.nTargType == 300)
		{
			Monster monster = UnitySingleton<MonsterManager>.Instance.GetMonster((uint)msg.nTargetID);
			if (monster != null)
			{
				monster.GraphicsID = msg.nModelID;
				if (msg.nModelID != 0)
				{
					monster.ChangeModelByMsg(msg.nModelID, stand);
				}
				else
				{
					monster.ChangeModelByMsg(msg.nModelID, stand);
				}
			}
		}
	}

	/// <summary>
	/// Only state 1 clears the sell UI; any other state leaves it as it is.
	/// </summary>
	private void OnRetSell(CmdInfo cmd)
	{
		MSGS2C_SHOPSELLRET msg = MySerializer.Deserialize<MSGS2C_SHOPSELLRET>(cmd.body);
		if (msg.nState == 1)
		{
			UnitySingleton<UIManager>.Instance.SellClear();
		}
	}

	/// <summary>
	/// Updates the remaining buy count of one goods index in the open shop UI.
	/// </summary>
	private void OnRetBuy(CmdInfo cmd)
	{
		MSGS2C_GOODSCANBUYNUMCHANGE msg = MySerializer.Deserialize<MSGS2C_GOODSCANBUYNUMCHANGE>(cmd.body);
		UnitySingleton<UIManager>.Instance.RefreshGoodsNum(msg.unGoodIndex, msg.nGoodsCanBuyNum);
	}

	/// <summary>
	/// Both branches show the shop; a nonzero NPC id also opens the menu UI.
	/// </summary>
	private void OnOpenShop(CmdInfo cmd)
	{
		MSGS2C_SHOPOPEN msg = MySerializer.Deserialize<MSGS2C_SHOPOPEN>(cmd.body);
		if (msg.nNpcID == 0)
		{
			UnitySingleton<UIManager>.Instance.ShowShopUI(msg);
		}
		else
		{
			UnitySingleton<UIManager>.Instance.ShowShopUI(msg);
			UnitySingleton<UIManager>.Instance.OpenMenUI();
		}
	}

	private void OnOpenMall(CmdInfo cmd)
	{
		MSGS2C_INCREMENTSHOPOPEN msg = MySerializer.Deserialize<MSGS2C_INCREMENTSHOPOPEN>(cmd.body);
		UnitySingleton<UIManager>.Instance.ShowUIMall(msg);
	}

	private void OnClearSkillCD(CmdInfo cmd)
	{
		MSGS2C_CLEARSKILLCOOLDOWN msg = MySerializer.Deserialize<MSGS2C_CLEARSKILLCOOLDOWN>(cmd.body);
		UnitySingleton<UIManager>.Instance.ClearSkillCD(msg.nSkillID);
	}

	/// <summary>
	/// The sound plays before the type is checked, so it plays for every packet of this kind,
	/// including types with no branch.
	/// </summary>
	private void OnEarupPacket(CmdInfo cmd)
	{
		UnitySingleton<SoundManager>.Instance.PlaySoundForce("u_sound508", false);
		MSGS2C_CLEARUPPACKET msg = MySerializer.Deserialize<MSGS2C_CLEARUPPACKET>(cmd.body);
		if (msg.type == 1)
		{
			// For type 1 the data is a count followed by that many pairs of goods id and new
			// position byte. C# evaluates arguments left to right, so each uint is read before its
			// byte.
			BinarySerializer reader = new BinarySerializer(msg.data);
			int count = reader.ReadInt();
			for (int i = 0; i < count; i++)
			{
				UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeGoodsPos(reader.ReadUInt(), reader.ReadByte());
			}
			// The package is sorted and the UI refreshed only once, after all moves are applied.
			UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SortPackage();
			UnitySingleton<UIManager>.Instance.GetUIPapkage().UpDateInfo();
		}
		else if (msg.type == 9)
		{
			UnitySingleton<UIManager>.Instance.StorageMsg(cmd);
		}
		else if (msg.type == 17)
		{
			UnitySingleton<UIManager>.Instance.ShowTemplePack(cmd);
		}
	}

	/// <summary>
	/// The main player's own equipment changes are ignored here; only other players' visible gear
	/// is updated.
	/// </summary>
	private void OnChangeEquipment(CmdInfo cmd)
	{
		MSGS2C_CHANGEPLAYEREQ msg = MySerializer.Deserialize<MSGS2C_CHANGEPLAYEREQ>(cmd.body);
		if (msg.nPlayerID == UnitySingleton<PlayerManager>.Instance.GetMainUserID())
		{
			return;
		}
		Player player = UnitySingleton<PlayerManager>.Instance.GetPlayer((uint)msg.nPlayerID);
		if (player != null)
		{
			if (msg.ucMount == 1)
			{
				// Mounting shows the item only when ChangeEuqipQuick returns true. Unmounting
				// empties the slot with index 0, level 0 and no data, then hides the item.
				if (player.ChangeEuqipQuick(msg.nPos, msg.nGoodIndex, msg.nGoodLevel, msg.data))
				{
					player.ChangeEquipmentShow(msg.nGoodIndex, true);
				}
			}
			else
			{
				player.ChangeEuqipQuick(msg.nPos, 0, 0, null);
				player.ChangeEquipmentShow(msg.nGoodIndex, false);
			}
		}
	}

	private void OnCutDown(CmdInfo cmd)
	{
		MSGS2C_SHOWREGIONRECOUNTDIALOG msg = MySerializer.Deserialize<MSGS2C_SHOWREGIONRECOUNTDIALOG>(cmd.body);
		// The internal id picks the UI target; ids with no case, such as 2018 and 2019, which fall
		// between the listed ranges, go to the generic countdown with the whole command.
		switch (msg.internalid)
		{
		case 10:
		case 11:
		case 12:
			UnitySingleton<UIManager>.Instance.GodsMessage(msg);
			break;
		case 1000:
			UnitySingleton<UIManager>.Instance.ShowRoomInfo((int)msg.timeleft);
			break;
		case 2000:
		case 2001:
		case 2002:
		case 2003:
		case 2004:
		case 2005:
		case 2006:
		case 2007:
			// This range passes its own id on, so a single UI method can tell the eight variants
			// apart.
			UnitySingleton<UIManager>.Instance.OnChange((int)msg.internalid, (int)msg.timeleft);
			break;
		case 2008:
			UnitySingleton<UIManager>.Instance.ShowCamWarTime(msg.timeleft);
			break;
		case 2009:
			UnitySingleton<UIManager>.Instance.GetMonsterNum(msg.timeleft);
			break;
		case 2010:
		case 2011:
		case 2012:
		case 2013:
		case 2014:
		case 2015:
		case 2016:
		case 2017:
		case 2020:
		case 2021:
		case 2022:
		case 2023:
		case 2024:
		case 2025:
		case 2026:
		case 2027:
		case 2028:
		case 2029:
			// These ids also pass the string id along with the time left to SetRoomData.
			UnitySingleton<UIManager>.Instance.SetRoomData((int)msg.internalid, (int)msg.stringid, (int)msg.timeleft);
			break;
		default:
			UnitySingleton<UIManager>.Instance.ShowCutDown(msg, cmd);
			break;
		}
	}

	/// <summary>
	/// Without a main player the update is dropped, since the value is stored on that player.
	/// </summary>
	private void OnScriptDataUpdate(CmdInfo cmd)
	{
		if (UnitySingleton<PlayerManager>.Instance.GetMainPlayer() == null)
		{
			return;
		}
		MSGS2C_UPDATESCRIPTVAR msg = MySerializer.Deserialize<MSGS2C_UPDATESCRIPTVAR>(cmd.body);
		// The variable is stored on the main player before any UI reaction, so every name, listed
		// or not, is kept. Values of the parsed cases must be integer text, because int.Parse
		// throws FormatException otherwise.
		UnitySingleton<PlayerManager>.Instance.GetMainPlayer().ChangeDataValue(msg.szVarName, msg.szValue);
		string szVarName = msg.szVarName;
		switch (szVarName)
		{
		case "LevelArenaBuyCount_Day":
			UnitySingleton<UIManager>.Instance.ChangeCount(int.Parse(msg.szValue));
			break;
		case "ExpressUseCount_Day":
		// These counters are only stored by ChangeDataValue and cause no UI update.
		case "ExpressBuyCount_Day":
		case "ExpressRobberyCount_Day":
			break;
		case "tianti_reward_count_day":
			// Only a value of 1 marks this reward as taken: its button at index 0 is hidden and
			// the reward count and exercise view refresh.
			if (int.Parse(msg.szValue) == 1)
			{
				UnitySingleton<UIManager>.Instance.BtnShow(0, false);
				UnitySingleton<UIManager>.Instance.ShowRewardNum();
				UnitySingleton<UIManager>.Instance.ShowExercise(1);
			}
			break;
		case "honour_reward_count_day":
			if (int.Parse(msg.szValue) == 1)
			{
				UnitySingleton<UIManager>.Instance.BtnShow(1, false);
				UnitySingleton<UIManager>.Instance.ShowRewardNum();
				UnitySingleton<UIManager>.Instance.ShowExercise(1);
			}
			break;
		case "title_reward_count_day":
			// Zero hides the timer and any positive value hides button 2 and shows it; a negative
			// value does neither.
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.bShowTime(false);
			}
			if (int.Parse(msg.szValue) > 0)
			{
				UnitySingleton<UIManager>.Instance.BtnShow(2, false);
				UnitySingleton<UIManager>.Instance.bShowTime(true);
				UnitySingleton<UIManager>.Instance.ShowRewardNum();
				UnitySingleton<UIManager>.Instance.ShowExercise(1);
			}
			break;
		case "month_card":
			if (int.Parse(msg.szValue) == 1)
			{
				UnitySingleton<UIManager>.Instance.BtnShow(3, false);
				UnitySingleton<UIManager>.Instance.ShowRewardNum();
				UnitySingleton<UIManager>.Instance.ShowExercise(1);
			}
			break;
		case "FamilyPrayCount_Free_Day":
		case "FamilyPrayCount_Vip1_Day":
		case "FamilyPrayCount_Vip3_Day":
			UnitySingleton<UIManager>.Instance.UpdateTradeDeedForGod();
			break;
		case "day_entercount_room_2702":
			UnitySingleton<UIManager>.Instance.ChangeNum_(int.Parse(msg.szValue));
			break;
		case "GemToGoldCount_Day":
			UnitySingleton<UIManager>.Instance.ChangeNum(int.Parse(msg.szValue));
			break;
		case "EVIP_1":
			// Each EVIP_n triggers VipRewardGet(n) only when its value is 0, for example EVIP_3
			// with value 0 calls VipRewardGet(3).
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(1);
			}
			break;
		case "EVIP_2":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(2);
			}
			break;
		case "EVIP_3":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(3);
			}
			break;
		case "EVIP_4":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(4);
			}
			break;
		case "EVIP_5":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(5);
			}
			break;
		case "EVIP_6":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(6);
			}
			break;
		case "EVIP_7":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(7);
			}
			break;
		case "EVIP_8":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(8);
			}
			break;
		case "EVIP_9":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(9);
			}
			break;
		case "EVIP_10":
			if (int.Parse(msg.szValue) == 0)
			{
				UnitySingleton<UIManager>.Instance.VipRewardGet(10);
			}
			break;
		case "GemAltarCount":
			UnitySingleton<UIManager>.Instance.ChangeDaimonNum(int.Parse(msg.szValue));
			break;
		case "leaderwar_reward":
			// Any nonzero value shows the boss result as true, and zero as false.
			if (int.Parse(msg.szValue) != 0)
			{
				UnitySingleton<UIManager>.Instance.ShowBossResult(true);
			}
			else
			{
				UnitySingleton<UIManager>.Instance.ShowBossResult(false);
			}
			break;
		case "ghbs1":
			// The three ghbs variables share one UI method, and the trailing number selects which
			// count is updated.
			UnitySingleton<UIManager>.Instance.ChangeBossNum(int.Parse(msg.szValue), 1);
			break;
		case "ghbs2":
			UnitySingleton<UIManager>.Instance.ChangeBossNum(int.Parse(msg.szValue), 2);
			break;
		case "ghbs3":
			UnitySingleton<UIManager>.Instance.ChangeBossNum(int.Parse(msg.szValue), 3);
			break;
		case "GetFirstRechargeReward":
			// The reward state is stored before the first-charge view is shown, so the view uses
			// the new state.
			UnitySingleton<UIManager>.Instance.ChangeRewardState(int.Parse(msg.szValue));
			UnitySingleton<UIManager>.Instance.ShowFirstCharge();
			break;
		case "RechargeCount":
			UnitySingleton<UIManager>.Instance.ShowFirstCharge();
			break;
		case "OnlineRewardID":
			// The id or time is stored first, then the online reward view is redrawn with it.
			UnitySingleton<UIManager>.Instance.ChangeId(int.Parse(msg.szValue));
			UnitySingleton<UIManager>.Instance.ShowOnlineReward();
			break;
		case "OnlineRewardTime":
			UnitySingleton<UIManager>.Instance.ChangeTime(int.Parse(msg.szValue));
			UnitySingleton<UIManager>.Instance.ShowOnlineReward();
			break;
		case "NewMonthSignFlag_DAY":
		// Both sign-in variables only refresh the sign button state; their values are not parsed.
		case "MonthSign_ExtraCount":
			UnitySingleton<UIManager>.Instance.UpdateSignBtnState();
			break;
		}
	}
}
