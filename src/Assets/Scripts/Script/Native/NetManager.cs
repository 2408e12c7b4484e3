/*
 * Handles server-to-client game messages for NetManager. Each handler deserializes the CmdInfo
 * body with MySerializer into a typed message. It then finds the target through the PlayerManager,
 * MonsterManager or RoleManager singletons, applies the change, and refreshes UIManager. Server
 * x/z coordinates go through the current scene's GetRealVec before any world position is set. Drop
 * and NPC quest payloads are LZW-decoded into a DECODE_BUFLEN buffer, then read by
 * BinarySerializer. OnQuest sends quest messages to per-kind handlers, and each of those
 * deserializes its own message type from the same body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class NetManager : UnitySingleton<NetManager>, IManager
{
    /// <summary>
    /// Applies a batch of property updates, and only to player targets; other target types fall
    /// through the outer switch untouched. For each of msg.num entries it computes the change
    /// against the stored value before overwriting it, so a tip can show the difference. Tips are
    /// started as coroutines delayed by 0.4 seconds per entry index so they appear one after
    /// another: entries 0, 1 and 3 show at 0, 0.4 and 1.2 seconds.
    /// </summary>
    void OnPropertiesChanged(CmdInfo cmd)
    {
        MSGS2C_PROPERTIESCHANGED msg = MySerializer.Deserialize<MSGS2C_PROPERTIESCHANGED>(cmd.body);
        switch (msg.nTargType)
        {
            case (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                {
                    Player player = PlayerManager.Instance.GetPlayer((uint)msg.nTargetID);

                    for (int i = 0; i < msg.num; ++i)
                    {
                        // Each raw value is split by size: values above 1.0 are truncated into
                        // int_value and values up to 1.0 go to float_value. For example, 250.7
                        // gives int_value 250 with float_value 0, and 0.15 gives float_value 0.15
                        // with int_value 0. The integer tips read int_value and the percentage
                        // tips read float_value.
                        uint int_value = 0;
                        float float_value = 0.0f;
                        if (msg.data[i]._value > 1.0f)
                        {
                            int_value = (uint)msg.data[i]._value;
                        }
                        else
                        {
                            float_value = msg.data[i]._value;
                        }

                        switch ((PlayerUpdatePropType)msg.data[i].type)
                        {
                            // Current HP, MP and experience are stored with no change tip.
                            case PlayerUpdatePropType.PropCurHp:    //当前Hp
                                player.Hp = (uint)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropCurMp:    //当前Mp
                                player.wMp = (uint)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropCurEp:    //当前Ep
                                player.qwExp = (ulong)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropMaxHp:    //最大Hp
                                // The difference is taken before MaxHP is replaced. For example,
                                // an old 1000 and a new 1200 start a tip for +200. The new value
                                // is written to both MaxHP and BattleProperty.MaxHp.
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90699, (int)int_value - (int)player.MaxHP, 0.4f * i));
                                player.MaxHP = player.BattleProperty.MaxHp = (uint)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropMaxMp:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90700, (int)int_value - (int)player.BattleProperty.MaxMp, 0.4f * i));
                                player.BattleProperty.MaxMp = (uint)msg.data[i]._value;
                                break;
                            // PhyMinAtk and EleMaxAtk are stored silently, while PhyMaxAtk and
                            // EleMinAtk below also start a tip.
                            case PlayerUpdatePropType.PropPhyMinAtk:
                                player.BattleProperty.PhyMinAtk = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropPhyMaxAtk:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90693, (int)int_value - (int)player.BattleProperty.PhyMaxAtk, 0.4f * i));
                                player.BattleProperty.PhyMaxAtk = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropEleMaxAtk:
                                player.BattleProperty.EleMaxAtk = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropEleMinAtk:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90695, (int)int_value - (int)player.BattleProperty.EleMinAtk, 0.4f * i));
                                player.BattleProperty.EleMinAtk = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropBattleArmor:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90697, (int)int_value - (int)player.BattleProperty.Armor, 0.4f * i));
                                player.BattleProperty.Armor = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropResist:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90698, (int)int_value - (int)player.BattleProperty.Resist, 0.4f * i));
                                player.BattleProperty.Resist = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropHitValue:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90701, (int)int_value - (int)player.BattleProperty.HitValue, 0.4f * i));
                                player.BattleProperty.HitValue = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropDodgeValue:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90702, (int)int_value - (int)player.BattleProperty.DodgeValue, 0.4f * i));
                                player.BattleProperty.DodgeValue = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropTenValue:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90704, (int)int_value - (int)player.BattleProperty.TenValue, 0.4f * i));
                                player.BattleProperty.TenValue = (int)msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropPhyPen:
                                // Penetration, reduction and rebound use the float overload of
                                // ShowPropChange, which shows the difference as a rounded
                                // percentage rather than an integer.
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90705, (float_value - player.BattleProperty.PhyPen), 0.4f * i));
                                player.BattleProperty.PhyPen = msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropElePen:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90706, (float_value - player.BattleProperty.ElePen), 0.4f * i));
                                player.BattleProperty.ElePen = msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropPhyReduce:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90707, (float_value - player.BattleProperty.PhyReduce), 0.4f * i));
                                player.BattleProperty.PhyReduce = msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropEleReduce:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90708, (float_value - player.BattleProperty.EleReduce), 0.4f * i));
                                player.BattleProperty.EleReduce = msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropPhyRebound:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90709, (float_value - player.BattleProperty.PhyRebound), 0.4f * i));
                                player.BattleProperty.PhyRebound = msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropEleRebound:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90710, (float_value - player.BattleProperty.EleRebound), 0.4f * i));
                                player.BattleProperty.EleRebound = msg.data[i]._value;
                                break;
                            // CtPowerValue takes the raw float value, but its tip is worked out
                            // from the integer difference.
                            case PlayerUpdatePropType.PropCtPowerValue:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90711, (int)int_value - (int)player.BattleProperty.CtPowerValue, 0.4f * i));
                                player.BattleProperty.CtPowerValue = msg.data[i]._value;
                                break;
                            case PlayerUpdatePropType.PropCtValue:
                                StartCoroutine(ShowPropChange(msg.isShow == 1, 90703, (int)int_value - (int)player.BattleProperty.CtValue, 0.4f * i));
                                player.BattleProperty.CtValue = (int)msg.data[i]._value;
                                break;
                        }
                    }

                    // The character info panel is refreshed only when the updated player is the
                    // main user; its code is not shown here.
                    if (player.ID.Equals(PlayerManager.Instance.GetMainUserID()))
                    {
                        UIManager.Instance.UpChaterInfo();
                    }

                    // 至少要初始化过一次才会显示战力位置变化
                    if (player.OldAttackValue == 0)
                    {
                        // The first update only records the current PowerValue as the baseline, so
                        // no power change is shown until a second update arrives.
                        player.OldAttackValue = player.PowerValue;
                    }
                    else if (player.isMain && msg.isShow > 0)
                    {
                        // CurAttackValue is set and the UI is told about the change while
                        // OldAttackValue still holds the previous figure. Only after that does
                        // OldAttackValue move forward, so the next change is measured from this
                        // point.
                        player.CurAttackValue = player.PowerValue;
                        UIManager.Instance.SetAttackValueChange();
                        UIManager.Instance.ShowCurPower();
                        player.OldAttackValue = player.CurAttackValue;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows an integer stat change as a delayed tip. A zero change ends at once, and when IsShow
    /// is false nothing is shown either. Otherwise it waits dTime seconds, then passes the signed
    /// amount as the format argument of string strID.
    /// </summary>
    public IEnumerator ShowPropChange(bool IsShow, int strID, int valueChange, float dTime)
    {
        if (valueChange.Equals(0))
        {
            yield break;
        }

        if (IsShow)
        {
            yield return new WaitForSeconds(dTime);

            if (valueChange > 0)
            {
                // Gains get a green colour prefix and an explicit plus sign, so +200 is formatted
                // as "+200". Losses below use a red prefix and the number's own minus sign.
                UIManager.Instance.ShowTip(1000, "[00ff00]" + DataManager.Instance.GetString(strID, "+" + valueChange.ToString()));
            }
            else if (valueChange < 0)
            {
                UIManager.Instance.ShowTip(1000, "[ff0000]" + DataManager.Instance.GetString(strID, valueChange.ToString()));
            }
        }
    }

    /// <summary>
    /// Percentage version of the change tip. The change is multiplied by 100 and rounded with
    /// Mathf.Round, so 0.137 becomes "+14%". The zero check is done on the raw float, so a change
    /// of 0.004 still shows, and it rounds to "+0%".
    /// </summary>
    public IEnumerator ShowPropChange(bool IsShow, int strID, float valueChange, float dTime)
    {
        if (valueChange.Equals(0))
        {
            yield break;
        }

        if (IsShow)
        {
            yield return new WaitForSeconds(dTime);

            if (valueChange > 0)
            {
                UIManager.Instance.ShowTip(1000, "[00ff00]" + DataManager.Instance.GetString(strID, "+" + Mathf.Round(valueChange * 100.0f).ToString() + "%"));
            }
            else if (valueChange < 0)
            {
                UIManager.Instance.ShowTip(1000, "[ff0000]" + DataManager.Instance.GetString(strID, Mathf.Round(valueChange * 100.0f).ToString() + "%"));
            }
        }
    }

    /// <summary>
    /// Applies a skill result to any role kind looked up by type and id. An unknown role is
    /// ignored. HP and MP are set first, then the state data is applied.
    /// </summary>
    void OnSkillChange(CmdInfo cmd)
    {
        MSGS2C_SKILLCHANGE msg = MySerializer.Deserialize<MSGS2C_SKILLCHANGE>(cmd.body);
        Role role = RoleManager.Instance.GetRole((uint)msg.nTragType, (uint)msg.nTragetID);
        if (role == null) return;
        role.ChangeHp(msg.unHp);
        role.ChangeMp(msg.unMp);
        role.UpdateState(msg.data);
    }

    void OnMsgChangeState(CmdInfo cmd)
    {
        // Changes the state of whichever role the type and id pair names, and does nothing if that
        // role is absent.
        MSGS2C_CHANGESTATE msg = MySerializer.Deserialize<MSGS2C_CHANGESTATE>(cmd.body);
        Role role = RoleManager.Instance.GetRole((uint)msg.nTargetType, (uint)msg.nTargetID);
        if (null != role)
        {
            role.ChangeState(msg.nState);
        }
    }

    // 获得热键返回
    public void OnSetHotKey(CmdInfo cmd)
    {
        // Only a result of 1 is acted on; any other result leaves the hot keys unchanged and shows
        // nothing.
        MSGS2C_SETHOTKEY hotKeyBack = MySerializer.Deserialize<MSGS2C_SETHOTKEY>(cmd.body);
        if (hotKeyBack.cResult == 1)
        {
            // Indexes 0 to 4 are skill-bar slots. The key is stored on the main player, the bar
            // slot and every skill's equip state are refreshed, and a confirmation tip is shown.
            if (hotKeyBack.ucIndex < 5)//普通技能
            {
                PlayerManager.Instance.GetMainPlayer().SetHotKey(hotKeyBack.ucIndex, hotKeyBack.unKeyVal);
                UIManager.Instance.SetSkillItem((int)hotKeyBack.ucIndex, (Int32)hotKeyBack.unKeyVal);
                UIManager.Instance.UpdateAllSkillEquipState();
                UIManager.Instance.ShowTip(0, DataManager.Instance.GetString(110320));

            }
            else//辅助技能
            {
                // Other indexes are only stored, except the auto-potion and guard indexes, which
                // also update their own UI.
                PlayerManager.Instance.GetMainPlayer().SetHotKey(hotKeyBack.ucIndex, hotKeyBack.unKeyVal);
                if (hotKeyBack.ucIndex == (UInt32)HOTKEY_FUNTION_INDEX.HOTKEY_INDEX_POTION_AUTO)
                {
                    string text=DataManager.Instance.GetString(100206);
                    UIManager.Instance.ShowTip(0,text);
                    UIManager.Instance.SetDrug();
                }
                if (hotKeyBack.ucIndex == (UInt32)HOTKEY_FUNTION_INDEX.HOTKEY_INDEX_GUARD)
                {
                    UIManager.Instance.AtivateGuard();
                }
            }
        }
    }
    // 清除技能热键返回
    public void OnClearKey(CmdInfo cmd)
    {
        // On success the slot's value is reset to 0 on the main player. Indexes up to
        // HOTKEY_INDEX_SKILL5 also have their skill-bar icon cleared by passing -1.
        MSGS2C_CLEARHOTKEY clearHotkey = MySerializer.Deserialize<MSGS2C_CLEARHOTKEY>(cmd.body);
        if (clearHotkey.cResult == 1)
        {
            PlayerManager.Instance.GetMainPlayer().SetHotKey(clearHotkey.ucIndex, 0);
            if (clearHotkey.ucIndex <= (UInt32)HOTKEY_FUNTION_INDEX.HOTKEY_INDEX_SKILL5)//普通技能
            {
                UIManager.Instance.SetSkillItem((int)clearHotkey.ucIndex, -1);
            }
        }
    }

    // 玩家等级改变
    public void OnMsgPlayerLvUp(CmdInfo cmd)
    {
        // Level-ups for anyone other than the main user are ignored. For the main player it plays
        // the sound, applies the level data, updates the level extension point, and shows the
        // effect and the award button.
        MSGS2C_PLAYERLEVELUP msgLevelUp = MySerializer.Deserialize<MSGS2C_PLAYERLEVELUP>(cmd.body);
        if (PlayerManager.Instance.GetMainUserID() == msgLevelUp.nPlayerID)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("p_sound802");
            PlayerManager.Instance.GetMainPlayer().PlayerLvUp(msgLevelUp);
            PlayerManager.Instance.GetMainPlayer().UpFountion((int)PLAYER_EXTPOINT_TYPE.PLAYER_EXTPOINT_TYPE_LEVEL);
            UIManager.Instance.ShowLevelUpEffect();
            UIManager.Instance.LevelUpAwardShowBtn();
            Utility.Log.Debug("GameApp.gameShows.CommentOff" + GameApp.gameShows.CommentOff);
            // When the level change equals 10 and CommentOff is false, a review request and an
            // achievement message go to the Android side through SDKManager. Both messages depend
            // on CommentOff, not on AchievementOff.
            if (!GameApp.gameShows.CommentOff && msgLevelUp.ucChangeLevel == 10)
            {
                Utility.Log.Debug("GameApp.gameShows.CommentOff" + GameApp.gameShows.CommentOff);
                string[] args = new string[] { UnitySingleton<GameApp>.Instance.CurChoseServerId.ToString() };
                SDKManager.UnityToAndroid(U2SMESSAGE.gameReview.ToString(), SDKManager.Instance.arrToStr(args));
                string[] param = new string[] { "dragonus_step_10level" };
                SDKManager.UnityToAndroid(U2SMESSAGE.achievement.ToString(), SDKManager.Instance.arrToStr(param));
            }
            // A level change of 5 sends an achievement message, gated by AchievementOff.
            if (!GameApp.gameShows.AchievementOff && msgLevelUp.ucChangeLevel == 5)
            {
                string[] param = new string[] { "dragonus_step_5level" };
                SDKManager.UnityToAndroid(U2SMESSAGE.achievement.ToString(), SDKManager.Instance.arrToStr(param));
            }
        }
    }

    // 玩家复活
    public void OnMsgRoleRelive(CmdInfo cmd)
    {
        // Revival is handled only for players that are currently known. HP and MP from the message
        // are applied through Relive.
        MSGS2C_RELIVE msgRelive = MySerializer.Deserialize<MSGS2C_RELIVE>(cmd.body);
        if (msgRelive.nTargType == (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER)
        {
            if (null != PlayerManager.Instance.GetPlayer((uint)msgRelive.nTargetID))
            {
                PlayerManager.Instance.GetPlayer((uint)msgRelive.nTargetID).Relive((uint)msgRelive.nHP, (uint)msgRelive.nMP);
            }
        }
    }

    // 玩家得到经验
    public void OnMsgAddExp(CmdInfo cmd)
    {
        // Experience messages are always applied to the main player, whatever the message says.
        MSGS2C_ADDPLAYEREXP msgAddExp = MySerializer.Deserialize<MSGS2C_ADDPLAYEREXP>(cmd.body);
        PlayerManager.Instance.GetMainPlayer().AddExp(msgAddExp);
    }

    public void OnEnterScene(CmdInfo cmd)
    {
        // Hands the whole region-enter message to the scene manager, which loads the new scene.
        MSGS2C_RGNENTER rgnEnter = MySerializer.Deserialize<MSGS2C_RGNENTER>(cmd.body);
        UnitySingleton<SceneManager>.Instance.LoadScene(rgnEnter);
    }

    // 服务器强制的瞬间改变服务器的坐标
    public void OnFastMove(CmdInfo cmd)
    {
        // The server position is converted once, before the target is known. A player is placed on
        // the spot with SetPosition, while a monster is stopped at that spot through StopMove.
        // Other target types are ignored.
        MSGS2C_SETPOS setPos = MySerializer.Deserialize<MSGS2C_SETPOS>(cmd.body);
        Vector3 realPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(setPos.nPosX, setPos.nPosZ);
        switch (setPos.nTargType)
        {
            case (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                {
                    Player player = PlayerManager.Instance.GetPlayer((uint)setPos.nTargetID);
                    if (player != null)
                    {
                        player.SetPosition(realPos);
                    }
                }
                break;
            case (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER:
                {
                    Monster monster = MonsterManager.Instance.GetMonster((uint)setPos.nTargetID);
                    if (monster != null)
                    {
                        monster.StopMove(realPos);
                    }
                }
                break;
        }
    }

    //其他人物的Step
    public void OnOtherMoveStep(CmdInfo cmd)
    {
        // Starts a movement step from the start point to the destination for another entity.
        MSGS2C_MOVESTEP moveStep = MySerializer.Deserialize<MSGS2C_MOVESTEP>(cmd.body);
        switch (moveStep.nTargType)
        {
            case (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                {
                    Player player = PlayerManager.Instance.GetPlayer((uint)moveStep.nTargetID);
                    // Steps for the main player are skipped, so its position is never driven by
                    // this message. Monsters have no such exclusion.
                    if (player != null && player.ID != PlayerManager.Instance.GetMainUserID())
                    {
                        Vector3 des = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(moveStep.fDestX, moveStep.fDestZ);
                        Vector3 start = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(moveStep.fStartX, moveStep.fStartZ);
                        player.AutotoMoveByMsg(start, des);
                    }
                }
                break;
            case (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER:
                {
                    Monster monster = MonsterManager.Instance.GetMonster((uint)moveStep.nTargetID);
                    if (monster != null)
                    {
                        Vector3 des = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(moveStep.fDestX, moveStep.fDestZ);
                        Vector3 start = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(moveStep.fStartX, moveStep.fStartZ);
                        monster.AutotoMoveByMsg(start, des);
                    }
                }
                break;
        }
    }

    //设置移动速度
    public void OnSetSpeed(CmdInfo cmd)
    {
        // Sets the movement speed of a known player or monster; unknown targets and other types
        // are ignored.
        MSGS2C_SETSPEED setSpeed = MySerializer.Deserialize<MSGS2C_SETSPEED>(cmd.body);
        switch (setSpeed.nTragType)
        {
            case (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                {
                    Player player = PlayerManager.Instance.GetPlayer((uint)setSpeed.nTragetID);
                    if (player != null)
                    {
                        player.Speed = setSpeed.fSpeed;
                    }
                }
                break;
            case (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER:
                {
                    Monster monster = MonsterManager.Instance.GetMonster((uint)setSpeed.nTragetID);
                    if (monster != null)
                    {
                        monster.Speed = setSpeed.fSpeed;
                    }
                }
                break;
        }
    }

    //服务器预通知
    public void OnAddShapeAround(CmdInfo cmd)
    {
        // Rebuilds the surrounding-role list for msgshape.type. The list is cleared first, so the
        // message replaces it rather than adding to it.
        MSGS2C_ADDSHAPEINDEXARROUND msgshape = MySerializer.Deserialize<MSGS2C_ADDSHAPEINDEXARROUND>(cmd.body);
        MySingleton<RoleManager>.Instance.ClearRoleListByType(msgshape.type);
        for (int i = 0; i < msgshape.num; i++)
        {
            // The main player is skipped when it appears among nearby players, so it never enters
            // its own surroundings list. Every other entry is also added to the quest role list.
            if (msgshape.data[i].type == (uint)BaseObject.OBJECT_TYPE.NTYPE_PLAYER && msgshape.data[i].id == PlayerManager.Instance.GetMainUserID())
            {
                continue;
            }
            MySingleton<RoleManager>.Instance.AddInRoleListByType(msgshape.type, msgshape.data[i]);
            MySingleton<RoleManager>.Instance.AddInQuestRoleList(msgshape.data[i]);
        }
    }
    //加入形象view
    public void OnAddShape(CmdInfo cmd)
    {

        // Shape adds that arrive before the current scene reports bInit are dropped, not queued.
        if (!UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().bInit)
        {
            return;
        }

        MSGS2C_RGNADDSHAPE msgshape = MySerializer.Deserialize<MSGS2C_RGNADDSHAPE>(cmd.body);
        uint id = (uint)msgshape.nTargetID;

        // Item targets are drops. The drop is created, and the main player walks to pick it up
        // when bAutoFight is on and HotKey[10] equals 1. Item messages never reach the role code
        // below.
        if (msgshape.nTargType == (int)BaseObject.OBJECT_TYPE.NTYPE_ITEM)
        {
            //掉落物处理
            CreatDropGoods(msgshape);

            Vector2 vec = new Vector2(msgshape.pos_x, msgshape.pos_z);
            //设置自动拾取
            if (PlayerManager.Instance.GetMainPlayer().bAutoFight && PlayerManager.Instance.GetMainPlayer().HotKey[10] == 1)
            {
                PlayerManager.Instance.GetMainPlayer().PickGoods(vec);
            }
            return;
        }

        // DeserializeData runs before the switch, and the switch then calls GetPlayer and
        // GetMonster on the result without null checks. It has to leave a player or monster
        // registered under this id.
        DeserializeData(id, msgshape.data, msgshape.nTargType);
        switch (msgshape.nTargType)
        {
            case (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                PlayerManager.Instance.GetPlayer(id).ChangeState(msgshape.nstate);

                // In the ROOM_USAGE_ARENAPUBLIC scene type, a head UI is also set up for the added
                // player.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
                {
                    UnitySingleton<UIManager>.Instance.InitOtherHeadUI(PlayerManager.Instance.GetPlayer(id));
                }

                // When the current and destination points differ, the player is moved through
                // MoveByMsg with the message's direction. Otherwise it is placed at the current
                // point. In both cases the fly sprite is repositioned afterwards.
                if (msgshape.pos_x != msgshape.des_x || msgshape.pos_z != msgshape.des_z)
                {
                    Vector3 dest = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msgshape.pos_x, msgshape.pos_z);
                    PlayerManager.Instance.GetPlayer(id).MoveByMsg(msgshape.dir, dest);
                    PlayerManager.Instance.GetPlayer(id).SetFlySpritePos();
                }
                else
                {
                    Vector3 dest = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msgshape.pos_x, msgshape.pos_z);
                    PlayerManager.Instance.GetPlayer(id).SetPosition(dest);
                    PlayerManager.Instance.GetPlayer(id).SetFlySpritePos();
                }
                break;
            case (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER:
                MonsterManager.Instance.GetMonster(id).ChangeState(msgshape.nstate);
                // A monster that is moving walks from its current point to its destination. One
                // that is standing still is placed at its current point.
                if (msgshape.pos_x != msgshape.des_x || msgshape.pos_z != msgshape.des_z)
                {
                    Vector3 start = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msgshape.pos_x, msgshape.pos_z);
                    Vector3 dest = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msgshape.des_x, msgshape.des_z);
                    MonsterManager.Instance.GetMonster(id).AutotoMoveByMsg(start, dest);
                }
                else
                {
                    Vector3 dest = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msgshape.pos_x, msgshape.pos_z);
                    MonsterManager.Instance.GetMonster(id).SetPosition(dest);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds a ground drop from an add-shape message. The LZW-compressed data is decoded into a
    /// fresh buffer of DECODE_BUFLEN bytes. BinarySerializer reads the goods base info from the
    /// start of that buffer. GoodsManager receives the raw pos_x and pos_z, not a GetRealVec
    /// result.
    /// </summary>
    void CreatDropGoods(MSGS2C_RGNADDSHAPE msg)
    {
        LZW lzw = new LZW();
        byte[] decode = new byte[DECODE_BUFLEN];
        lzw.SetEncoderData(msg.data, (uint)msg.data.Length);
        int outlen = 0;
        lzw.lzw_decode(decode, DECODE_BUFLEN, out outlen);
        Goods goods = new Goods();
        BinarySerializer bs = new BinarySerializer(decode);
        goods.SetBaseInfo(bs);
        UnitySingleton<GoodsManager>.Instance.CreateDrop((uint)msg.nTargetID, msg.pos_x, msg.pos_z, goods);
    }

    //删除形象view
    public void OnDelShape(CmdInfo cmd)
    {
        // Removal goes through RoleManager with id first and type second, the reverse of the
        // GetRole argument order used elsewhere in this class.
        MSGS2C_RGNDELSHAPE msgshape = MySerializer.Deserialize<MSGS2C_RGNDELSHAPE>(cmd.body);
        MySingleton<RoleManager>.Instance.DeletRole((uint)msgshape.nTargetID, (uint)msgshape.nTargType);
    }

    public void OnForceMove(CmdInfo cmd)
    {
        // Moves a player or monster toward a server position. fDestY is passed as the second
        // GetRealVec coordinate, the one other handlers fill with z. Players also receive unTime;
        // monsters get only the position and the moveIM flag.
        MSGS2C_FORCEMOVE msgshape = MySerializer.Deserialize<MSGS2C_FORCEMOVE>(cmd.body);
        switch (msgshape.nTargType)
        {
            case (int)BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                {
                    Player player = PlayerManager.Instance.GetPlayer((uint)msgshape.nTargetID);
                    if (player != null)
                    {
                        Vector3 realPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msgshape.fDestX, msgshape.fDestY);
                        player.SetUpdatePos(realPos, msgshape.moveIM, msgshape.unTime);
                    }
                }
                break;
            case (int)BaseObject.OBJECT_TYPE.NTYPE_MONSTER:
                {
                    Monster monster = MonsterManager.Instance.GetMonster((uint)msgshape.nTargetID);
                    if (monster != null)
                    {
                        Vector3 realPos = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetRealVec(msgshape.fDestX, msgshape.fDestY);
                        monster.SetUpdatePos(realPos, msgshape.moveIM);
                    }
                }
                break;
            default:
                break;
        }
    }

    //接到npc任务包
    public void OnNpcQuestList(CmdInfo cmd)
    {
        // Replaces the NPC quest table from an LZW-compressed payload. Both npcList and
        // npcListIndex are cleared first, but only npcList is refilled here.
        MSGS2C_NPCLISTANSWER msgshape = MySerializer.Deserialize<MSGS2C_NPCLISTANSWER>(cmd.body);
        LZW lzw = new LZW();
        byte[] decode = new byte[DECODE_BUFLEN];
        lzw.SetEncoderData(msgshape.data, (uint)msgshape.data.Length);
        int outlen = 0;
        lzw.lzw_decode(decode, DECODE_BUFLEN, out outlen);

        BinarySerializer bs = new BinarySerializer(decode);
        UnitySingleton<QuestManager>.Instance.npcList.Clear();
        UnitySingleton<QuestManager>.Instance.npcListIndex.Clear();
        // Layout after decoding: an NPC count, then for each NPC its name, a count of quests to
        // accept and a count of quests to turn in. Each entry is a group id read by this code,
        // followed by the fields NpcQuestInfo.SetData reads. The read order must match the server
        // exactly, or every later field is misread.
        int num = bs.ReadInt();
        for (int i = 0; i < num; i++)
        {
            NpcQuestList npcQuestlist = new NpcQuestList();
            npcQuestlist.npcName = bs.ReadString();
            int nums = bs.ReadInt();
            npcQuestlist.questGetList = new List<NpcQuestInfo>();
            for (int j = 0; j < nums; j++)
            {
                int groupid = bs.ReadInt();
                NpcQuestInfo npcqustinfo = NpcQuestInfo.SetData(bs, npcQuestlist.npcName);
                npcqustinfo.groupID = groupid;
                npcQuestlist.questGetList.Add(npcqustinfo);
            }
            int nums2 = bs.ReadInt();
            npcQuestlist.questSendList = new List<NpcQuestInfo>();
            for (int j = 0; j < nums2; j++)
            {
                int groupid = bs.ReadInt();
                // The false argument marks turn-in entries, so SetData can read them differently
                // from entries to accept.
                NpcQuestInfo npcqustinfo = NpcQuestInfo.SetData(bs, npcQuestlist.npcName, false);
                npcqustinfo.groupID = groupid;
                npcQuestlist.questSendList.Add(npcqustinfo);
            }
            // Entries are keyed by NPC name.
            UnitySingleton<QuestManager>.Instance.npcList.Add(npcQuestlist.npcName, npcQuestlist);
        }
    }

    //接技能
    public void OnUseSill(CmdInfo cmd)
    {
        // Plays a skill cast on the caster player named by playerid. The skill level is narrowed
        // to a byte, so only the low 8 bits reach PlaySkill. There is no null check on the player.
        MSGS2C_FIREBASESKILL msg = MySerializer.Deserialize<MSGS2C_FIREBASESKILL>(cmd.body);
        PlayerManager.Instance.GetPlayer(msg.playerid).PlaySkill(msg.nSkillID, (byte)msg.nSkillLevel,
            msg.nTargetID, msg.nTargetType);
    }

    //死亡
    public void OnAtkDead(CmdInfo cmd)
    {
        MSGS2C_ATKDEAD msg = MySerializer.Deserialize<MSGS2C_ATKDEAD>(cmd.body);

        // HasRole is checked first so that GetRole is only called for a role that exists. A death
        // for an unknown role only logs a warning.
        if (MySingleton<RoleManager>.Instance.HasRole((uint)msg.nTargType, (uint)msg.nTargetID))
        {
            MySingleton<RoleManager>.Instance.GetRole((uint)msg.nTargType, (uint)msg.nTargetID).OnDeath();
        }
        else
        {
            Helper.LogWarning.Invoke("Not found this role death.");
        }
    }

    public void OnNotify(CmdInfo cmd)
    {
        // A notification with string id 0 and no parameters has nothing to show. It is logged as
        // an error with its notify type and dropped.
        MSGS2C_STRINGTABLEFORMATNOTIFY msg = MySerializer.Deserialize<MSGS2C_STRINGTABLEFORMATNOTIFY>(cmd.body);
        if (msg.stringid == 0 && String.IsNullOrEmpty(msg.parpms))
        {
            Helper.LogError.Invoke("服务器提示ID为0" + msg.notifyType);
            return;
        }
        // The parameters fill the string-table text. The notify type, string id and original
        // command are passed on so ShowTip can choose how to display it.
        string notityStr = UnitySingleton<DataManager>.Instance.GetString(msg.stringid, msg.parpms);
        UIManager.Instance.ShowTip((int)msg.notifyType, notityStr, msg.stringid, cmd);//飘字 
    }

    public void OnProgressBar(CmdInfo cmd)
    {
        // Shows a timed action for a player. Nothing happens when the duration is 0 or the player
        // is unknown.
        MSGS2C_PROGRESSBAR msg = MySerializer.Deserialize<MSGS2C_PROGRESSBAR>(cmd.body);
        Player obj = PlayerManager.Instance.GetPlayer(msg.nShapeID);
        if (msg.nLastTime != 0 && obj != null)
        {
            // Action 103 on the main player while the wing hot key is not 1 turns on bCameraMove
            // and lifts the touch limit. It also sends a set-hot-key request so the server sets
            // that key to 1.
            if (msg.nActionID == 103 && obj.isMain && obj.HotKey[(int)HOTKEY_FUNTION_INDEX.HOTKEY_INDEX_WING] != 1)
            {
                UnitySingleton<GameApp>.Instance.bCameraMove = true;
                UIManager.Instance.TouchLimit(false);
                MSGC2S_SETHOTKEY msghot = new MSGC2S_SETHOTKEY();
                msghot.ucIndex = (int)HOTKEY_FUNTION_INDEX.HOTKEY_INDEX_WING;
                msghot.unKeyVal = 1;
                UnitySingleton<NetManager>.Instance.GetGameNet().Send(MySerializer.Serialize(msghot));
            }
            obj.PlayAction(msg.nActionID);
            if (msg.nActionID == 103)
            {
                // Action 103 also starts the WingOpen coroutine on the player, whether or not that
                // player is the main one.
                StartCoroutine(obj.WingOpen(true));
            }
            if (obj.isMain)
            {
                // The duration arrives in milliseconds and is shown in seconds, so 2500 becomes a
                // 2.5-second bar. Only the main player gets a progress bar.
                UIManager.Instance.ShowProgressbar(msg.nLastTime / (float)1000, msg.nBarNameIndex, msg.nLoop);
            }
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then ends the player's current action and makes its
    /// weapon visible again.
    /// </summary>
    IEnumerator StopActionAfter(Player Obj, float time)
    {
        yield return new WaitForSeconds(time);
        Obj.StopAction();
        Obj.SetWeaponShow(true);
    }

    void OnRestore(CmdInfo cmd)
    {
        // Restores vitals for players only; other actor types are ignored.
        MSGS2C_RESTORE msgRestore = MySerializer.Deserialize<MSGS2C_RESTORE>(cmd.body);
        switch ((BaseObject.OBJECT_TYPE)(msgRestore.nActorType))
        {
            case BaseObject.OBJECT_TYPE.NTYPE_PLAYER:
                {
                    Player player = PlayerManager.Instance.GetPlayer((uint)msgRestore.nActorID);

                    if (null != player)
                    {
                        player.ChangeHp((uint)msgRestore.nCurHp);
                        player.ChangeMp((uint)msgRestore.nCurMp);

                        // Experience is taken from this message only for the main player and only
                        // when it is nonzero, and then the experience bar is refreshed.
                        if (player.IsMain && msgRestore.nCurEp != 0)
                        {
                            player.qwExp = (UInt64)msgRestore.nCurEp;
                            UnitySingleton<UIManager>.Instance.SetExpBar();
                        }
                    }
                }
                break;
        }

    }

    void OnUseGoods(CmdInfo cmd)
    {
        // Only a successful use by the main user starts a cooldown, recorded in the bag against
        // the goods index and the server's use time.
        MSGS2C_PLAYERUSEGOOD msgUseGoods = MySerializer.Deserialize<MSGS2C_PLAYERUSEGOOD>(cmd.body);

        if (msgUseGoods.cResult == (int)ItemOperateResult.RESULT_USE_SUCCESS &&
            msgUseGoods.nPlayerID == (int)PlayerManager.Instance.GetMainUserID())
        {
            // 改变包裹中cd状态
            PlayerManager.Instance.GetMainPlayer().AddNewGoodCD((int)msgUseGoods.unGoodIndex, msgUseGoods.qUseTime);
        }
    }

    public void OnQuest(CmdInfo cmd)
    {
        // Sends quest messages to handlers by msgtype. Each handler deserializes its own message
        // class from the same CmdInfo body. DEBATE messages are only logged, and unknown types are
        // ignored.
        MSGS2C_NEWROLEQUEST msg = MySerializer.Deserialize<MSGS2C_NEWROLEQUEST>(cmd.body);
        switch (msg.msgtype)
        {
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_DEBATE:
                {
                    Helper.Log.Invoke("以前的对话框消息不处理!");
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_NPCTALK:
                {
                    OnNPCTalk(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_DETAIL:
                {
                    OnDetail(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_ADD:
                {
                    OnAddQuset(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_COMPLETE:
                {
                    OnQuestComplete(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_REMOVE:
                {
                    OnQuestRemove(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_UPDATEVARIABLE:
                {
                    OnQuestUpdateVariable(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_SUBMITQUEST:
                {
                    OnSubmitQuest(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_FAILED:
                {
                    OnQusetFailed(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_ADDGROUP:
                {
                    OnQuestAddGroup(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_DELGROUP:
                {
                    OnQusetDelGroup(cmd);
                }
                break;
            case (int)QUESTMSGTYPE.QUESTMSGTYPE_GETDETAIL:
                {
                    OnQuestGetDetail(cmd);
                }
                break;
            default:
                {

                }
                break;
        }
    }

    //任务详情v2
    private void OnQuestGetDetail(CmdInfo cmd)
    {
        // The quest detail is read straight from msg.data without LZW decoding, and shown at once.
        // The quest object is not stored in QuestManager.
        MSGS2C_QUESTDETAIL_V2 msg = MySerializer.Deserialize<MSGS2C_QUESTDETAIL_V2>(cmd.body);
        Quest quest = new Quest((int)msg.groupID);
        BinarySerializer bs = new BinarySerializer(msg.data);
        quest.SetData(bs);
        UnitySingleton<UIManager>.Instance.ShowQuestDetail(quest);
        quest = null;
        bs = null;
    }

    private void OnQuestUpdateVariable(CmdInfo cmd)
    {
        // Updates a tracked quest variable held by QuestManager.
        MSGS2C_UPDATEQUESTVAR msg = MySerializer.Deserialize<MSGS2C_UPDATEQUESTVAR>(cmd.body);
        // 刷新任务中杀怪数量 
        QuestManager.Instance.UpdateQuestValue(msg);
    }

    private void OnQusetDelGroup(CmdInfo cmd)
    {
        // Removes a whole quest group by its group id.
        MSGS2C_GROUPSHELLOUT msg = MySerializer.Deserialize<MSGS2C_GROUPSHELLOUT>(cmd.body);
        QuestManager.Instance.DelQuestGroup((int)msg.nGroupID);
    }

    private void OnQuestRemove(CmdInfo cmd)
    {
        // Removes a single quest, identified by quest id within its group.
        MSGS2C_QUESTREMOVE msg = MySerializer.Deserialize<MSGS2C_QUESTREMOVE>(cmd.body);
        QuestManager.Instance.DelQuest((int)msg.nQuestID, (int)msg.nGroupID);
    }
    //提交任务成功任务
    private void OnSubmitQuest(CmdInfo cmd)
    {
        // Runs in a fixed order: QuestManager records the submission first, then the sound,
        // completion UI and track refresh follow. The guide trigger comes last, so it fires
        // against the updated quest state.
        MSGS2C_SHELLQUESTOUT msg = MySerializer.Deserialize<MSGS2C_SHELLQUESTOUT>(cmd.body);
        QuestManager.Instance.SubmitQuest((int)msg.nQuestID, (int)msg.nGroupID);
        UnitySingleton<SoundManager>.Instance.PlaySoundForce("p_sound801");//任务播放音效
        UIManager.Instance.ShowQusetComplete();
        UIManager.Instance.ShowQuestTrack();
        UIManager.Instance.OnGuide(GuideTriggerType.FinishTaskReally, (int)msg.nGroupID, (int)msg.nQuestID);
    }
}
