/*
 * Models a player or monster in the scene on top of ShapObject, holding HP, MP, buffs,
 * action-limit flags and skill state, and turning server events into animation, effects, sound and
 * HUD text. Casting has two halves. First, UseSkill or UseAutoSkill checks weapon, mana, limits,
 * target, camp and range, then walks toward a distant target and returns false, or sends a use
 * message. Second, the server's answer arrives through PlaySkill, which resolves the target and
 * calls playSkill. playSkill locks casting, and UpdateSkillWait releases the lock once
 * SkillWaitTime runs out.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Role : ShapObject
{
    /// <summary>
    /// Added in Init with AddComponent; UpdateAnimaton reads its real movement and EDeath stops it,
    /// so Init has to run before either of them.
    /// </summary>
    protected MoveController moveController;
    /// <summary>
    /// Set only through SetMainPlayer. Many branches test it: mana tips, shakes, HUD colors,
    /// stop-move messages and which range checks run.
    /// </summary>
    public bool isMain = false;                         //是否是主角

    /// <summary>
    /// Which entry of a multi-action skill plays next; -1 means the next playSkill increments it to
    /// 0. PlaySkill resets it for non-normal skills, and UpdateNormalCambom resets it when the
    /// combo window runs out.
    /// </summary>
    private int skillindex = -1;
    /// <summary>
    /// Cleared by playSkill and set again only by UpdateSkillWait; while it is false, SendUseSkill
    /// drops every request.
    /// </summary>
    private bool canUseSkill = true;
    /// <summary>
    /// Seconds left in the normal-attack combo window: PlaySkill sets it to 2 and
    /// UpdateNormalCambom counts it down.
    /// </summary>
    private float normalContinueAttactTime = 0;

    /// <summary>
    /// UseSkill refuses player targets by this mode: always in mode 0, for a same or zero camp in
    /// mode 1, and for no or the same trade in mode 4. SendSkillAttaks adds players only in mode 1.
    /// </summary>
    public byte bAttackModel = 0;                       //攻击模式0-4
    public bool bAttackState = false;                   //按住攻击中

    /// <summary>
    /// Starts false and changes only through SetIsAlive, which EDeath calls with false. While it is
    /// false, playSkill skips effects and actions and OnHurt skips the hurt animation.
    /// </summary>
    private bool isAlive = false;                       //生死只管ShapObject，无法区分status

    public byte byGender;                               //性别
    /// <summary>
    /// ChangeHp writes it with UI refresh; the Hp setter and reHpMax write it without any refresh.
    /// </summary>
    protected System.UInt32 wHp = 0;
    protected System.UInt32 maxHp = 0;
    protected System.UInt32 maxMp = 0;

    public byte byLevel = 0;                            //玩家等级
    /// <summary>
    /// Mana compared with a skill's cost by both EnableToUseSkill overloads; ChangeMp writes it
    /// with UI refresh, reMpMax without.
    /// </summary>
    public System.UInt32 wMp = 0;
    #region attributes
    public FightBaseProperty BattleProperty = new FightBaseProperty();
    #endregion
    public Vector3 FightDir = Vector3.zero;

    public byte m_btCountry = 0;                        // 国家[玩家有效]
    public byte m_btCamp = 0;							// 阵营 [玩家有效]

    /// <summary>
    /// ChangeState compares this old value with the new state to find transitions, so it is
    /// assigned only at the end of that method.
    /// </summary>
    private RoleState rState = RoleState.STATE_STAND;  // 角色状态

    /// <summary>
    /// BuffAdd keeps at most one entry per ID, updating a duplicate in place instead of adding it.
    /// </summary>
    public List<BasicBuff> BuffList = new List<BasicBuff>();    //Buff
    /// <summary>
    /// True after UseSkill or UseAutoSkill starts walking toward a target that is out of range;
    /// only while it is true does UpdateAnimaton keep driving the move blend during a cast.
    /// </summary>
    protected bool bSkillMove = false;                  //技能位移
    /// <summary>
    /// Set by playSkill; EndSkill clears it only when the ending ID matches, so an end for another
    /// skill leaves it alone.
    /// </summary>
    protected int curSkillID = 0;                       //当前角色在进行的技能动作，
	protected Role SkillTarget;			                //当前释放技能的目标
    protected float SkillRange;				            //施法距离
    /// <summary>
    /// Copied from the target's local position when walking starts and used as the move end point;
    /// later target movement doesn't change it.
    /// </summary>
    protected Vector3 SkillTargetPos;		            //技能释放位置的备份
    /// <summary>
    /// Holds the skill waiting for the walk to finish; UseAutoSkill sets it back to 0 when it
    /// sends.
    /// </summary>
    protected int curWantSkillID = 0;                   //请求使用的技能，
    protected int curSkillAction = 0;                   //使用种类

    /// <summary>
    /// Set to true by UseAutoSkill, then overwritten with the AutoPlay argument by each playSkill.
    /// </summary>
    protected bool skillAutoPlay = false;
    public bool bSkillFindWay = false;

    /// <summary>
    /// Action-limit flags, filled straight from server bytes by UpdateState or rebuilt from the
    /// buff list by UpdateBuffBasic. UseSkill refuses while the skill limit is set, and
    /// playSkillInColosseum waits on it.
    /// </summary>
    public LimitStateFlag LimitState = new LimitStateFlag();

    /// <summary>
    /// Effect index that ChangeState destroys when the role leaves the sitting state; -1 until
    /// something assigns it.
    /// </summary>
    public int mxEffectIndex = -1;
	#region skillShow
	/// <summary>
	/// Skill effect indices registered by AddToEffectList; DestroyEffect destroys and clears them,
	/// and ClearNullEffect drops those whose effect is gone.
	/// </summary>
	private List<int> effectIndex = new List<int>();
    /// <summary>
    /// Together with curPlayerSkillIndex it lets playSkillInColosseum hold one pending play at a
    /// time: a second call before sindex advances finds the two equal and stops.
    /// </summary>
    protected int sindex = 0;
	#endregion
	#region atk
	protected bool bAttack;								//是否处于攻击状态
    protected int curPlayerSkillIndex = -1;
    public bool bAutoMove = false;
    /// <summary>
    /// SkillWaitLoop, SkillWaitTime and bSkillWait form the cast countdown that playSkill sets and
    /// UpdateSkillWait consumes. SkillWaitTime is in seconds, and a looping action is stopped when
    /// it ends.
    /// </summary>
    private bool SkillWaitLoop;
    private float SkillWaitTime;
    private bool bSkillWait;
    /// <summary>
    /// True while the role is gathering; ChangeState sets and clears it on the gathering
    /// transitions.
    /// </summary>
    public bool bGuagiing;
    #endregion

    public override void Init(System.UInt32 id, OBJECT_TYPE type)
    {
        // AddComponent attaches a new MoveController on every call and the field keeps the latest
        // one; its Init hands it this role.
        base.Init(id, type);

        moveController = gameObject.AddComponent<MoveController>();
        moveController.Init(this);
    }

    public void SetMainPlayer()
    {
        isMain = true;
    }

    public bool IsMain { get { return isMain; } }
    public bool IsAlive { get { return isAlive; } }

    #region Inurance
    /// <summary>
    /// Plain access to wHp; unlike ChangeHp it refreshes no bar and shows no recovery text.
    /// </summary>
    public System.UInt32 Hp
    {
        get { return wHp; }
        set { wHp = value; }
    }

    public System.UInt32 MaxHP
    {
        get { return maxHp; }
        set { maxHp = value; }
    }

    public System.UInt32 MaxMP
    {
        get { return maxMp; }
        set { maxMp = value; }
    }

    /// <summary>
    /// Read only, so the value changes only through ChangeState and its transition handling always
    /// runs.
    /// </summary>
    public RoleState RState
    {
        get { return rState; }
    }
    #endregion

    public void SetAttack(bool b)
    {
        // While this is true, UpdateAnimaton returns at once; playSkill sets it and
        // UpdateSkillWait clears it when the cast time ends.
        bAttack = b;
    }

    protected override void UpdateAnimaton()
    {
        // Checks run in order and the first match wins. Unfinished init or attacking, then casting
        // without skill movement, then the main player while DataManager's bNomalSkill is on, all
        // leave the animator untouched.
        if (bInitEnd == false || bAttack == true)
        {
            //初始化没完成不执行播放动作
            return;
        }

        if (bSkillDo && bSkillMove == false)
        {
            //施法中不执行播放动作
            return;
        }

        if(UnitySingleton<DataManager>.Instance.bNomalSkill == true && isMain == true)
        {
            return;
        }

        // Automatic movement forces the full move blend of 1, whatever the actual speed.
        if(bAutoMove)
        {
            animator.SetMove(1f);
            return;
        }

        // Otherwise the blend is the length of the real movement; for example, a move of (0.3, 0,
        // 0.4) gives 0.5.
        animator.SetMove(moveController.GetRealMove().magnitude);
    }

    public Vector3 GetStartPos()
    {
        // Y comes from the current scene info at the stored X and Z, not from the transform.
        float y = UnitySingleton<SceneManager>.Instance.GetCurSceneInfo().GetY(new Vector3(m_fPosX, 0, m_fPosZ));
        Vector3 position = new Vector3(m_fPosX, y, m_fPosZ);

        return position;
    }

    //主角检测
    bool EnableToUseSkill(SkillOne sInfo, int lv)
    {

        //蓝量检查
        int myMp = sInfo.skilllvSet.skill_lv[lv - 1].sConst.constMP.MValue;
        // lv is 1-based: the cost is read from skill_lv[lv - 1], so lv 1 reads entry 0. A cost of
        // 30 against 20 mana shows tip 110288 and refuses; an equal cost passes.
        if (myMp > wMp)
        {
            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(110288));
            return false;
        }

        return true;
    }

    public bool EnableToUseSkill(int cMp)
    {
        // Same mana test as the private overload, but with a given cost and no tip; a cost equal
        // to current mana passes.
        if(cMp > wMp)
        {
            return false;
        }

        return true;
    }

    //播放技能
    //动作判断
    public void AddToEffectList(int index)
    {
        // Stored so DestroyEffect can remove the effect later.
        effectIndex.Add(index);
    }

    public void AddBuffEffectIndex(int buffID, int EIndex)
    {
        // Hands the effect index to the first buff with a matching ID.
        for (int a = 0; a < BuffList.Count; a++)
        {
            if (BuffList[a].ID == buffID)
            {
                BuffList[a].AddBuffEffectIndex(EIndex);
                return;
            }
        }

        // When no buff has that ID, the effect is destroyed at once so it doesn't keep running
        // without an owner.
        UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(EIndex);
    }

    /// <summary>
    ///  走到目标技能范围
    /// </summary>
    public bool UseAutoSkill(int SkillID, int self,Role rol)
    {
        // Returns true only when the skill is sent. Every cast to Player assumes this role is a
        // Player. Only SkillType 0 checks range, using the first level's RangeMax; other types go
        // straight to sending.
        SkillOne sinfo = UnitySingleton<DataManager>.Instance.GetSkillByID(SkillID);

        if (sinfo == null)
        {
            return false;
        }

        if (this == null)
        {
            return false;
        }

        if (rol == null)
        {
            return false;
        }

        // Auto play and the target are stored before any range check, so both stay set even when
        // the method later returns false.
        skillAutoPlay = true;

        SkillTarget = rol;

        if (sinfo.SkillType == 0)
        {
            // Example: RangeMax 3 becomes 2.9 after the offset below, so a target 3.0 away counts
            // as out of range.
            SkillRange = sinfo.skilllvSet.skill_lv[0].RangeMax;

            if (SkillRange >= 0.1)
            {
                //作偏移防止浮点数问题
                SkillRange -= 0.1f;
            }

            float fDistance = Vector3.Distance(SkillTarget.transform.localPosition, this.transform.localPosition);

            //这里走到相应的范围
            if (fDistance > SkillRange)
            {
                // Out of range, with occupation other than 1: a DestType 2 skill is refused, and
                // any other skill falls through and is sent from where the role stands.
                if (((Player)this).byOccupation != 1)
                {
                    if (sinfo.DestType == 2)
                    {
                        return false;
                    }
                }
                else
                {
                    // Occupation 1 walks instead: it stores the wanted skill and target position,
                    // sets bSkillMove and returns false. The main player uses SetAMoveEndPoint,
                    // others AutotoMoveByMsg from their current position.
                    curWantSkillID = SkillID;
                    SkillTargetPos = SkillTarget.transform.localPosition;
                    bSkillMove = true;
                    if (isMain)
                    {
                        ((Player)this).SetAMoveEndPoint(SkillTargetPos);
                    }
                    else
                    {
                        ((Player)this).AutotoMoveByMsg(transform.localPosition, SkillTargetPos);
                    }
                    return false;
                }
            }
        }

        // In range, or no range check: the pending skill is cleared and the use message goes out
        // with the self flag.
        curWantSkillID = 0;
        SendSkyFloorSkill(SkillID, self);
        return true;
    }

    private void SendSkyFloorSkill(int sID, int self)
    {
        // Fills the skill ID and self flag, serializes the message and sends it on the game
        // connection.
        MSGC2S_LARENA_BASESKILLUSE msg = new MSGC2S_LARENA_BASESKILLUSE();
        msg.nSkillID = sID;
        msg.nSelf = self;
        byte[] bMsg = MySerializer.Serialize(msg);
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(bMsg);
    }

    public bool UseSkill(int SkillID, int lv)
    {

        // For the main player, an empty equipment slot 10 shows tip 100137 and refuses the skill.
        if (IsMain)
        {
            if (((Player)this).GetEquipment(10) == null)
            {
                UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100137));
                return false;
            }
        }

        SkillOne sinfo = UnitySingleton<DataManager>.Instance.GetSkillByID(SkillID);

        if (sinfo == null)
        {
            return false;
        }

        // The mana check may show a tip; after it, a set skill limit in LimitState refuses without
        // one.
        if (!EnableToUseSkill(sinfo, lv))
        {
            return false;
        }

        if (LimitState.GetSkillLimit())
        {
            return false;
        }

        // Target and range checks apply only to players; other types go straight to sending.
        if (Type == OBJECT_TYPE.NTYPE_PLAYER)
        {
            Player p = (Player)this;
            float fIncDistance = 0;
            bool needrole = sinfo.bNeedSelect;

            // Auto fight needs a target for every skill except SkillType 3.
            if (p.bAutoFight == true && sinfo.SkillType != 3)
            {
                needrole = true;
            }

            if (needrole == true || p.bAutoFight == true)
            {
                // With nothing selected, AutoSelect is tried once and the skill is refused if it
                // still finds nothing.
                if (UnitySingleton<UIManager>.Instance.SelectObject == null)
                {
                    UnitySingleton<UIManager>.Instance.AutoSelect();
                    if (UnitySingleton<UIManager>.Instance.SelectObject == null)
                    {
                        return false;
                    }
                }

                // Monster target with m_MonsterType 1: missing base data refuses the skill. If
                // Helper.ComperCamp is true for the two camps, or CanBeAttacked is 1, a new target
                // is chosen. Any other nonzero type is also reselected.
                if (UnitySingleton<UIManager>.Instance.SelectObject.Type == OBJECT_TYPE.NTYPE_MONSTER)
                {
                    if (((Monster)(UnitySingleton<UIManager>.Instance.SelectObject)).m_MonsterType == 1)
                    {
                        MonsterBase mb = UnitySingleton<DataManager>.Instance.GetMonster(UnitySingleton<UIManager>.Instance.SelectObject.OrgName);
                        if (mb == null)
                        {
                            return false;
                        }
                        if (Helper.ComperCamp(((Monster)(UnitySingleton<UIManager>.Instance.SelectObject)).m_btCamp, m_btCamp) == true || mb.baseProperty.CanBeAttacked == 1)
                        {
                            UnitySingleton<UIManager>.Instance.AutoSelect();
                            if (UnitySingleton<UIManager>.Instance.SelectObject == null)
                            {
                                return false;
                            }
                        }
                    }
                    else if (((Monster)(UnitySingleton<UIManager>.Instance.SelectObject)).m_MonsterType != 0)
                    {
                        UnitySingleton<UIManager>.Instance.AutoSelect();
                        if (UnitySingleton<UIManager>.Instance.SelectObject == null)
                        {
                            return false;
                        }
                    }

                    // FarFight from the monster's base data widens the range. For example,
                    // RangeMax 4 plus FarFight 2 gives 6, which is 5.9 after the offset below. A
                    // reselection that picked a non-monster is refused by the type test here.
                    System.UInt32 skParam = 0;
                    if (UnitySingleton<UIManager>.Instance.SelectObject is Monster)
                    {
                        if (UnitySingleton<DataManager>.Instance.GetMonster(((Monster)(UnitySingleton<UIManager>.Instance.SelectObject)).OrgName) != null)
                        {
                            skParam = UnitySingleton<DataManager>.Instance.GetMonster(((Monster)(UnitySingleton<UIManager>.Instance.SelectObject)).OrgName).baseProperty.FarFight;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    if (skParam > 0)
                    {
                        fIncDistance = skParam;
                    }
                }
                else if(UnitySingleton<UIManager>.Instance.SelectObject.Type == OBJECT_TYPE.NTYPE_PLAYER)
                {

                    // Player target: auto fight reselects first, and the target must be known to
                    // PlayerManager.
                    if(p.bAutoFight)
                    {
                        UnitySingleton<UIManager>.Instance.AutoSelect();
                        if (UnitySingleton<UIManager>.Instance.SelectObject == null)
                        {
                            return false;
                        }
                    }

                    if (UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<UIManager>.Instance.SelectObject.ID) == null)
                    {
                        return false;
                    }
                    SCENETYPE st = UnitySingleton<SceneManager>.Instance.CurSceneType;

                    byte myCamp = UnitySingleton<PlayerManager>.Instance.GetMainPlayer().m_btCamp;
                    byte otherCamp = UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<UIManager>.Instance.SelectObject.ID).m_btCamp;

                    // Outside ROOM_USAGE_ARENAPUBLIC the target is refused with tip 130020 in
                    // these cases: mode 0; mode 1 with matching camps or a target camp of 0; mode
                    // 4 with a target trade ID of 0 or equal to the main player's; or a target
                    // level of 15 or lower. Example: mode 1 with both camps 2 is refused.
                    if (st != SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
                    {
                        if (bAttackModel == 0
                            || (bAttackModel == 1 && (otherCamp == myCamp || otherCamp == 0))
                            || (bAttackModel == 4 && (UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<UIManager>.Instance.SelectObject.ID).myTrade.tradeID == 0 ||
                            UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<UIManager>.Instance.SelectObject.ID).myTrade.tradeID == UnitySingleton<PlayerManager>.Instance.GetMainPlayer().myTrade.tradeID))
                            || UnitySingleton<PlayerManager>.Instance.GetPlayer(UnitySingleton<UIManager>.Instance.SelectObject.ID).byLevel <= 15)
                        {
                            UnitySingleton<UIManager>.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(130020));
                            return false;
                        }
                    }
                }

                // The selection is cast to Role, so from here on it has to be a role.
                SkillTarget = (Role)UnitySingleton<UIManager>.Instance.SelectObject;

                // Only the main player with a required target walks into range; every other case
                // sends regardless of distance.
                if (IsMain && needrole == true)
                {
                    SkillRange = sinfo.skilllvSet.skill_lv[lv - 1].RangeMax + fIncDistance;

                    if (SkillRange >= 0.1)
                    {
                        //作偏移防止浮点数问题
                        SkillRange -= 0.1f;
                    }

                    float fDistance = Vector3.Distance(SkillTarget.transform.localPosition, this.transform.localPosition);

                    if (fDistance > SkillRange)
                    {
                        // Out of range: DestType 2 is refused outright. Other skills store the
                        // wish and walk, using SetAMoveEndPoint while InFightShow is set and
                        // SetMoveEndPoint otherwise.
                        if (sinfo.DestType == 2)
                        {
                            return false;
                        }

                        curWantSkillID = SkillID;
                        SkillTargetPos = SkillTarget.transform.localPosition;
                        bSkillMove = true;
                        if (UnitySingleton<SceneManager>.Instance.InFightShow)
                        {
                            ((Player)this).SetAMoveEndPoint(SkillTargetPos);
                        }
                        else
                        {
                            ((Player)this).SetMoveEndPoint(SkillTargetPos);
                        }
                        return false;
                    }
                }
            }

            // A skill that forbids movement stops automatic movement locally and reports the stop
            // to the server before the use message goes out.
            if (sinfo.CanMove == false && bAutoMove == true)
            {
                ((Player)this).StopAutoMove();
                SendStopMovToServer();
            }
        }



        //使用技能
        SendUseSkill(SkillID, UnitySingleton<UIManager>.Instance.SelectObject, sinfo.bNeedSelect);
        // True means the request reached SendUseSkill, which can still drop it while a cast is
        // running; the target passed there is the UI selection, not SkillTarget.
        return true;
    }

    public void SendStopMovToServer()
    {
        // Only the main player sends, and never while InFightShow is set; the message carries the
        // world X and Z and the current map ID.
        if (UnitySingleton<SceneManager>.Instance.InFightShow || isMain == false)
        {
            return;
        }

        MSGC2S_C2LOGIC_SHAPEMOVE_STOP msg = new MSGC2S_C2LOGIC_SHAPEMOVE_STOP();
        msg.fEndX = gameObject.transform.position.x;
        msg.fEndZ = gameObject.transform.position.z;
        msg.regionid = UnitySingleton<SceneManager>.Instance.CurMapID;
        //合数据成字节流		
        byte[] bMsg = MySerializer.Serialize(msg);
        //发送给服务器
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(bMsg);
    }

    /// <summary>
    /// Plays a skill the server reports. In express and level arena scenes the play is flagged as
    /// client-driven, and roles other than the main player record the skill's use time in
    /// DataManager.
    /// </summary>
    public void PlaySkill(int skillID, int lv, int targetID, int targetType)
    {
        SkillOne sInfo = UnitySingleton<DataManager>.Instance.GetSkillByID(skillID);

        bool bClientPlay = false;
        if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS
            || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
        {
            bClientPlay = true;

            if(isMain == false)
            {
                UnitySingleton<DataManager>.Instance.SetFightSkillUseTime(skillID);
            }

        }

        if (Type == OBJECT_TYPE.NTYPE_PLAYER)
        {
            Player p = (Player)this;
            // A player's normal skill opens a 2-second combo window; any other skill restarts the
            // combo at the first action.
            if (p.nomalSkillID == skillID)
            {
                normalContinueAttactTime = 2;
            }
            else
            {
                skillindex = -1;
            }

            // When the main player casts a skill with a ShakeType, the main player's
            // SetShakeByType runs with that type and delay.
            if (IsMain && sInfo.ShakeType != 0)
            {
                UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetShakeByType(sInfo.ShakeType, sInfo.ShakeDelayTime);
            }
        }
        // A skill needing a target is dropped when RoleManager has no such role. One that doesn't
        // need a target plays with null, which playSkill turns into the role itself.
        if(sInfo.bNeedSelect == true)
        {
            if (MySingleton<RoleManager>.Instance.HasRole((uint)targetType, (uint)targetID) == false)
            {
                //找不到目标
                return;
            }
            else
            {
                playSkill(sInfo, lv, this, MySingleton<RoleManager>.Instance.GetRole((uint)targetType, (uint)targetID), bClientPlay);
            }
        }
        else
        {
            //找不到目标
            if (MySingleton<RoleManager>.Instance.HasRole((uint)targetType, (uint)targetID) == false)
            {
                playSkill(sInfo, lv, this, null, bClientPlay);
            }
            else
            {
                playSkill(sInfo, lv, this, MySingleton<RoleManager>.Instance.GetRole((uint)targetType, (uint)targetID), bClientPlay);
            }
        }
    }

    public void SendUseSkill(int SkillID, BaseObject role, bool needrole)
    {
        

        // Requests are dropped while a cast runs or until UpdateSkillWait sets canUseSkill again.
        if (bSkillDo || !canUseSkill)
        {
            return;
        }

        if (isMain)
        {
            // Clears DataManager's PlayerWantUse when it holds this very skill.
            if (SkillID == UnitySingleton<DataManager>.Instance.PlayerWantUse)
            {
                UnitySingleton<DataManager>.Instance.PlayerWantUse = 0;
            }

            if (needrole && UnitySingleton<UIManager>.Instance.SelectObject != null)
            {
                // Manual casting on a selected target stores it as the normal-attack target by
                // display name, and turns bNomalSkill on only for non-player targets.
                if (((Player)this).bAutoFight == false && UnitySingleton<DataManager>.Instance.bNomalSkill == false)
                {
                    if (role.Type != OBJECT_TYPE.NTYPE_PLAYER)
                    {
                        UnitySingleton<DataManager>.Instance.bNomalSkill = true;
                    }
                    UnitySingleton<DataManager>.Instance.objNormalTarget = role.DisName;
                }
                
            }
        }
        MSGC2S_USESKILL msg = new MSGC2S_USESKILL();
        // A required but missing target sends nothing.
        if (null == role && needrole)
        {
            return;
        }
        msg.nSkillID = SkillID;
        // The cast position is the exact world X and Z, while target coordinates are cut to
        // integers, so a target at X 12.7 is sent as 12.
        msg.fCastPosX = gameObject.transform.position.x;
        msg.fCastPosZ = gameObject.transform.position.z;
        if (needrole)
        {
            msg.nTargetID = (Int32)role.ID;
            msg.nTargetType = (Int32)role.Type;
            msg.nTargetX = (Int32)role.transform.position.x;
            msg.nTargetY = (Int32)role.transform.position.z;
        }
        else
        {
            // Without a target, the role's own stored position is sent as the target point.
            msg.nTargetX = (int)m_fPosX;
            msg.nTargetY = (int)m_fPosZ;
        }
        //合数据成字节流		
        byte[] bMsg = MySerializer.Serialize(msg);
        //发送给服务器
        UnitySingleton<NetManager>.Instance.GetGameNet().Send(bMsg);
    }

    public void DestroyEffect()
    {
        // Destroys skill effects only; buff effects belong to the BasicBuff objects.
        for (int a = 0; a < effectIndex.Count; a++)
        {
            UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex[a]);
        }

        effectIndex.Clear();

        // If the UI has this role selected, the selection is cancelled too.
        if (UnitySingleton<UIManager>.Instance.SelectObject != null && UnitySingleton<UIManager>.Instance.SelectObject.gameObject == gameObject)
        {
            UnitySingleton<UIManager>.Instance.CancelSelectObject();
        }

    }

    public void ClearNullEffect()
    {
        // The a-- after RemoveAt keeps the next entry from being skipped: with [5, 7, 9] and 7
        // gone, a drops back to 0 and the next pass checks 9, now at index 1.
        for (int a = 0; a < effectIndex.Count; a++)
        {
            if (UnitySingleton<EffectManager>.Instance.EffectIsNull(effectIndex[a]))
            {
                effectIndex.RemoveAt(a);
                a--;
            }
        }
    }

    Transform GetBindTrans(Role target, int bindPos)
    {
        return target.GetBindPos(bindPos);
    }

    public void EndSkill(int skillID)
    {
        // Only the current skill ends; an end for any other ID is ignored.
        if (skillID == curSkillID)
        {
            curSkillID = 0;
            curSkillAction = 0;
        }
    }

    #region PlaySkill
    void playSkill(SkillOne skillInfo, int lv, Role User, Role AttackTransform)
    {
        // Shorthand for playback with auto play off.
        playSkill(skillInfo, lv, User, AttackTransform, false);
    }


    /// <summary>
    /// Waits 0.75 s, then builds a target list only for DestType 13 skills, using positions as they
    /// stand after the wait. The list goes to the server as one client-skill message.
    /// </summary>
    IEnumerator SendSkillAttaks(int sID, Skill_Lv skillInfo, Role AttackTransform)
    {
        yield return new WaitForSeconds(0.75f);
        
        if (skillInfo.DestType == 13) // 自定义服务器计算范围
        {
            MSGC2LOGIC_CLIENTSKILL clientSkillMsg = new MSGC2LOGIC_CLIENTSKILL();
            clientSkillMsg.skillid = sID;
            // Angle is the full cone, so half of it is allowed on each side of forward; for
            // example, Angle 90 admits targets up to 45 degrees off.
            float atkAngle = (float)skillInfo.Angle / 2;
            int maxAtk = skillInfo.TargetNum;
            int AtkNum = 0;
            List<SkillTargetSend> skillTargets = new List<SkillTargetSend>();

            // The explicit target comes first and counts toward TargetNum; playSkill passes the
            // role itself when there is no target.
            if (AttackTransform != null)
            {
                SkillTargetSend tar = new SkillTargetSend();
                tar.id = AttackTransform.ID;
                tar.type = (Int16)AttackTransform.Type;
                skillTargets.Add(tar);
                AtkNum++;
            }
            float curAngle = 0;
            List<Monster> monster = UnitySingleton<MonsterManager>.Instance.GetAllMonster();
            float skillMaxR = skillInfo.RangeMax;
            for (int i = 0; i < monster.Count; ++i)
            {
                if (AttackTransform.ID == monster[i].ID)
                {
                    continue;
                }
                // Only monsters with m_MonsterType 0 count; distance must be strictly below
                // RangeMax, and the angle at most half the cone.
                if (monster[i].m_MonsterType != 0)
                {
                    continue;
                }

                if (Vector3.Distance(monster[i].transform.position, this.transform.position) < skillMaxR)
                {
                    curAngle = Vector3.Angle(monster[i].transform.position - this.transform.position, this.transform.forward);
                    if (curAngle <= atkAngle)
                    {
                        // The cap is checked before adding, so the list never exceeds TargetNum;
                        // for example, TargetNum 3 with an explicit target admits at most two
                        // more.
                        if (AtkNum >= maxAtk)
                        {
                            break;
                        }

                        SkillTargetSend tars = new SkillTargetSend();
                        tars.id = monster[i].ID;
                        tars.type = (Int16)monster[i].Type;
                        skillTargets.Add(tars);
                        AtkNum++;
                    }
                }
            }
            monster = null;

            List<Player> players = UnitySingleton<PlayerManager>.Instance.GetAllPlayer();
            // Players join only in attack mode 1 or while bAttackState is set, and only if the
            // monsters left room under the cap.
            if (bAttackModel == 1 || bAttackState == true)
            {
                if (AtkNum < maxAtk)
                {
                    for (int i = 0; i < players.Count; ++i)
                    {
                        if (AttackTransform.ID == players[i].ID)
                        {
                            continue;
                        }

                        if (Vector3.Distance(players[i].transform.position, this.transform.position) < skillMaxR)
                        {
                            curAngle = Vector3.Angle(players[i].transform.position - this.transform.position, this.transform.forward);
                            if (curAngle <= atkAngle)
                            {
                                if (AtkNum >= maxAtk)
                                {
                                    break;
                                }

                                SkillTargetSend tars = new SkillTargetSend();
                                tars.id = players[i].ID;
                                tars.type = (Int16)players[i].Type;
                                skillTargets.Add(tars);
                                AtkNum++;
                            }
                        }
                    }
                }
            }

            players = null;

            // num and the array length both equal AtkNum, which matches skillTargets.Count.
            clientSkillMsg.num = AtkNum;
            clientSkillMsg.skillT = new SkillTargetSend[AtkNum];
            for (int i = 0; i < skillTargets.Count; ++i)
            {
                clientSkillMsg.skillT[i] = skillTargets[i];
            }
            //合数据成字节流		
            byte[] bMsg = MySerializer.Serialize(clientSkillMsg);
            //发送给服务器
            UnitySingleton<NetManager>.Instance.GetGameNet().Send(bMsg);
        }
    }

    IEnumerator playSkillInColosseum(SkillOne skillInfo, int lv, Role User, Role AttackTransform, bool AutoPlay)
    {
        // One pending play at a time: a call made while sindex hasn't advanced ends at once.
        if (curPlayerSkillIndex != sindex)
        {
            curPlayerSkillIndex = sindex;
        }
        else
        {
            yield break;
        }


        // Waits a frame at a time while either the skill or the attack limit is set.
        while (LimitState.GetSkillLimit() == true || LimitState.GetAttackLimit() == true)
        {
            yield return 1;
        }



        playSkill(skillInfo, lv, User, AttackTransform, AutoPlay);
        // Advancing sindex lets the next call through.
        sindex++;
    }

    void playSkill(SkillOne skillInfo, int lv, Role User, Role AttackRole, bool AutoPlay)
    {
        // A skill that needs a target and has none plays nothing.
        if (null == AttackRole && skillInfo.bNeedSelect)
        {
            return;
        }

        // 增加个人声音
        if (byGender == 2)
        {
            // Gender 2 uses Sound1 and all others Sound; the same rule picks effect sounds below.
            UnitySingleton<SoundManager>.Instance.PlaySoundForce(skillInfo.Sound1);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySoundForce(skillInfo.Sound);
        }

        //增加怪物音效
        if (!LocalSetting.SysSetting.CloseMusic && Type == OBJECT_TYPE.NTYPE_MONSTER)
        {
            // Monsters add their own attack sound from base data unless music is closed or no
            // sound is set.
            MonsterBase mobj = UnitySingleton<DataManager>.Instance.GetMonster(OrgName);

            if (mobj != null && !string.IsNullOrEmpty(mobj.baseProperty.AtkSound))
            {
                UnitySingleton<SoundManager>.Instance.PlaySoundForce(mobj.baseProperty.AtkSound);
            }
        }

        float skillplaytime = skillInfo.SkillLastTime;
        // From here the role counts as casting: canUseSkill, bSkillDo and bSkillWait stay locked
        // until UpdateSkillWait releases them.
        canUseSkill = false;

        this.skillAutoPlay = AutoPlay;

        bSkillDo = true;
        bSkillWait = true;
        bSkillFindWay = false;


        if (skillInfo.CanMove == false && isMain == true)
        {
            // The main player stops moving at once for skills that forbid movement.
            SendStopMovToServer();
        }

        curSkillCanMove = skillInfo.CanMove;
        curSkillID = skillInfo.SKILL_ID;

        // The facing direction is flattened to X and Z and normalized; a zero result, with the
        // target on the same spot, leaves rotation unchanged.
        FightDir = Vector3.zero;

        if (skillInfo.bNeedSelect == true || AttackRole != null)
        {
            FightDir = AttackRole.transform.position - this.transform.position;
            FightDir = new Vector3(FightDir.x, 0, FightDir.z);
            FightDir = FightDir.normalized;
            if (FightDir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(FightDir);
            }
        }
        else
        {
            // With no target the role becomes its own target, so effects aimed at the other side
            // bind to itself and SendSkillAttaks starts its list with itself.
            AttackRole = this;
        }

        // Picks this level's play entry with RIndex 1. If several match, the last one wins; if
        // none match, a fresh SkillPlayInfo is used. lv is 1-based.
        SkillPlayInfo spinfo = new SkillPlayInfo();
		for( int a = 0; a < skillInfo.skilllvSet.skill_lv[lv-1].skillState.skillPlay.Count; a++)
		{
			if( skillInfo.skilllvSet.skill_lv[lv-1].skillState.skillPlay[a].RIndex == 1 )
			{
				spinfo = skillInfo.skilllvSet.skill_lv[lv-1].skillState.skillPlay[a];
			}
		}

        // Hit detection is sent only by the main player or for auto play.
        if (isMain || AutoPlay)
            StartCoroutine(SendSkillAttaks(skillInfo.SKILL_ID, skillInfo.skilllvSet.skill_lv[lv - 1], AttackRole));

        int actionindex = 0;

        //播放技能特效		
        if (isAlive)
        {
            // Effects and actions play only for a living role; the wait time below is set either
            // way.
            string EffectSound = string.Empty;

            for (int b = 0; b < spinfo.skillEffects.skillEffectInfos.Count; b++)
            {

                SkillEffectInfo einfo = spinfo.skillEffects.skillEffectInfos[b];

                //对方自己的特效不在此处挂在
                if (!(!LocalSetting.SysSetting.HideOtherEffect && bShowModel))
                {
                    // Effects are filtered when other effects are hidden or the model isn't shown.
                    // Roles other than the main player then get none, except in
                    // ROOM_USAGE_ARENAPUBLIC, ROOM_USAGE_LEVELARENA and ROOM_USAGE_EXPRESS scenes.
                    if (!UnitySingleton<PlayerManager>.Instance.IsMainPlayer(ID) && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_ARENAPUBLIC
                        && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEVELARENA
                        && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_EXPRESS)
                    {
                        //如果是对方的特效就跳过，

                        continue;
                    }
                }


                if (einfo.TargetType == 2)
                {
                    if (null == AttackRole)
                    {
                        continue;
                    }
                }

                // TargetType 1 binds to the caster's BindPos, and any other type to the target's
                // BindPosOther; parentRole follows the same choice.
                Transform parentTransform = einfo.TargetType == 1 ? GetBindTrans(User, einfo.BindPos) : GetBindTrans(AttackRole, einfo.BindPosOther);

                Role parentRole = einfo.TargetType == 1 ? User : AttackRole;

                if (byGender == 2)
                {
                    EffectSound = einfo.Sound1;
                }
                else
                {
                    EffectSound = einfo.Sound;
                }

                // EType picks the effect form: 1 plays at a fixed point with the caster's
                // rotation; 2 launches from the caster along FightDir with Speed and MaxDistance;
                // 3 attaches to the bind transform and its role; 4 runs from the caster's own bind
                // point to the chosen one. Other values play nothing.
                switch (einfo.EType)
                {
                    case 1:
                        {
                            //局部地面
                            StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(einfo.EffectID, parentTransform.position, einfo.LastTime, einfo.bLoop, User.transform.localRotation, EffectSound, einfo.DelayTime, einfo.Scale));
                        }
                        break;
                    case 2:
                        {
                            //飞行
                            StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(einfo.EffectID, User.transform, FightDir, einfo.LastTime, einfo.bLoop, einfo.Speed, einfo.MaxDistance, AttackRole.transform.localRotation, EffectSound,
                                einfo.DelayTime, einfo.Scale));
                        }
                        break;
                    case 3:
                        {
                            //绑定
                            StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(einfo.EffectID, parentTransform, einfo.LastTime, einfo.bLoop, AttackRole.transform.localRotation, EffectSound,
                                einfo.DelayTime, parentRole, 1, 0, einfo.Scale));
                        }
                        break;
                    case 4://拼接
                        {
                            StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(einfo.EffectID, GetBindPos(einfo.BindPos), parentTransform, einfo.LastTime, einfo.bLoop, einfo.Speed, einfo.MaxDistance, transform.localRotation, EffectSound,
                                einfo.DelayTime, einfo.Scale));
                        }
                        break;
                }
            }

            //播放动作部分
            if (spinfo.skillActions.skillAction.Count > 1)
            {
                // Only skills with several actions cycle: with three actions, skillindex goes 0,
                // 1, 2 and then wraps to 0, and a negative value also restarts at 0.
                skillindex++;
                if (skillindex >= spinfo.skillActions.skillAction.Count || skillindex < 0)
                {
                    skillindex = 0;
                }

                actionindex = skillindex;

                // Occupation 1 players, when main or while InFightShow is set, add an effect whose
                // ID is 59 plus the combo index. It is delayed 0.35, 0.2 or 0.5 s for indexes 0, 1
                // and 2, and not delayed for any other index.
                if (this is Player && ((Player)this).byOccupation == 1)
                {
                    if (isMain || UnitySingleton<SceneManager>.Instance.InFightShow)
                    {
                        float delayT = 0;

                        if (skillindex == 0)
                        {
                            delayT = 0.35f;
                        }
                        if (skillindex == 1)
                        {
                            delayT = 0.2f;
                        }
                        if (skillindex == 2)
                        {
                            delayT = 0.5f;
                        }
                        StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(59 + skillindex, transform.position, 2, false, User.transform.localRotation, string.Empty, delayT, 1));

                    }
                }
            }


            // From here on, UpdateAnimaton leaves the animator to the skill action.
            SetAttack(true);

            if (spinfo.skillActions.skillAction.Count > 0)
            {

                // A looping action is held for the skill's play time; otherwise it plays once.
                if (spinfo.skillActions.skillAction[actionindex].Loop)
                {
                    if (animator != null)
                        animator.SetAttack(spinfo.skillActions.skillAction[actionindex].ActionID, skillplaytime);
                }
                else
                {
                    if (animator != null)
                        animator.SetAttack(spinfo.skillActions.skillAction[actionindex].ActionID);
                }
            }
        }

        // Set even for a dead role, so the cast lock still releases after the skill time.
        SkillWaitTime = skillplaytime;

        if (spinfo.skillActions.skillAction.Count > 0)
        {
            // With a single action, actionindex stays 0.
            SkillWaitLoop = spinfo.skillActions.skillAction[actionindex].Loop;
        }
    }

	public void PlaySkillClient( int skillID, int lv, Role target ) {
		SkillOne sInfo = UnitySingleton<DataManager>.Instance.GetSkillByID(skillID);
		// Local playback with auto play on, so hit detection also runs for roles other than the
		// main player.
		playSkill( sInfo, lv, this, target, true );
	}

    public void UpdateSkillWait()
    {
        // Each call subtracts the frame time, and the wait ends once 0.01 s or less is left; for
        // example, 0.5 s at about 0.0167 s per frame takes about 30 calls.
        if (bSkillWait)
        {
            if (SkillWaitTime > 0.01f)
            {
                SkillWaitTime -= Time.deltaTime;
            }
            else
            {
                bSkillWait = false;
                bSkillDo = false;
                // In express and level arena scenes the lock is always released, and a player
                // picks its next skill through UseSkillRandom.
                if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS
                    || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
                {
                    bSkillFindWay = false;
                    if (SkillWaitLoop)
                    {
                        animator.StopAction();
                    }
                    canUseSkill = true;
                    SetAttack(false);

                    curSkillAction = 0;


                    if (this is Player)
                        ((Player)this).UseSkillRandom();
                }
                else
                {
                    // Elsewhere the release happens only while canUseSkill is still false.
                    if (canUseSkill == false)
                    {
                        bSkillFindWay = false;
                        if (SkillWaitLoop)
                        {
                            animator.StopAction();
                        }
                        canUseSkill = true;
                        SetAttack(false);

                        curSkillAction = 0;
                    }

                }
            }
        }
    }

    void SkillInColosseum(SkillOne skillInfo, int lv, float sLastT, Role AttackTransform, bool AutoPlay,
        float skillPlayTime, SkillAction skillAct)
    {
        //震慑技能
        if (skillInfo.SKILL_ID == 10004)
        {
            // Skill 10004 waits one extra second, and when more than 1.5 away it moves the player
            // to 1.1 short of the target on the flattened line. Example: with self at the origin
            // and the target at (5, 0, 0), the point is (3.9, y, 0).
            float distance = Vector3.Distance(AttackTransform.transform.position, this.transform.position);
            SkillWaitTime = skillInfo.SkillLastTime + 1;

            if (distance > 1.5f)
            {
                Vector3 direction = AttackTransform.transform.position - this.transform.position;
                direction = new Vector3(direction.x, 0, direction.z);

                direction = AttackTransform.transform.position - direction.normalized * 1.1f;
                ((Player)this).SetUpdatePos(new Vector3(direction.x, transform.position.y, direction.z), 0, 500);
            }
        }
        else
        {
            // Other skills wait 0.1 s past their time.
            SkillWaitTime = skillInfo.SkillLastTime + 0.1f;
        }


        if (isAlive)
        {
            SkillHurtInfo hurtinfo = skillInfo.skilllvSet.skill_lv[lv - 1].skillState.skillHurtInfo;
        }
        else
        {
            Helper.LogError(transform.name + "  is Dead");
        }

    }

    #endregion
    #region AI

    #region Activity
    //角色技能连招的逻辑检测
    protected void UpdateNormalCambom()
    {
        // Runs down the combo window; at 0.01 s or less, the next multi-action skill restarts at
        // its first action.
        normalContinueAttactTime -= Time.deltaTime;
        if (normalContinueAttactTime <= 0.01f)
        {
            skillindex = -1;
        }
    }
    #endregion

    #endregion

    #region 角色公共事件-监听服务器信息
    public IEnumerator OnHurt(System.UInt32 hurtHp, System.UInt32 curHp, byte bDodge, byte ct, byte harmabsorb, System.UInt32 delay)
    {
        // delay is whole seconds: any value above 0 waits that long, and 0 applies the hit at
        // once.
        if (delay >= 0.01f)
        {
            yield return new WaitForSeconds(delay);
        }

        if (curHp < 0)
        {
            curHp = 0;
        }
        // HP is set before any text, so bars, warnings and the selected-target HP update through
        // ChangeHp.
        ChangeHp(curHp);

        // 受击音效

        if (curHp > 1 && !LocalSetting.SysSetting.CloseMusic && bDodge != 1 && Type == OBJECT_TYPE.NTYPE_MONSTER)
        {
            // A hurt sound plays only for monsters still above 1 HP, when not dodged, with music
            // on and a sound set.
            MonsterBase mobj = UnitySingleton<DataManager>.Instance.GetMonster(OrgName);

            if (mobj != null && !string.IsNullOrEmpty(mobj.baseProperty.HurtSound))
            {
                UnitySingleton<SoundManager>.Instance.PlaySoundForce(mobj.baseProperty.HurtSound);
            }

        }

        //伤害文字显示
        ShowHUDType showT = ShowHUDType.TOPLEFT;
        // Damage text goes bottom-left for the main player and top-right for others; reflect and
        // dodge texts move the main player's to top-left.
        if (IsMain)
        {
            showT = ShowHUDType.BOTTOMLEFT;
        }
        else
        {
            showT = ShowHUDType.TOPRIGHT;
        }


        if (bDodge == 0)
        {
            if (harmabsorb == 0)
            {
                // Living monsters play the hurt animation unless they are casting.
                if (Type == OBJECT_TYPE.NTYPE_MONSTER && isAlive)
                {
                    //受击动作
                    if (!bSkillDo && animator != null)
                    {
                        animator.SetHurt();
                    }

                }

                // ct 0 is a normal hit, red on the main player and white on others. Any other ct
                // puts string 110020 before the amount, and on other roles it also shakes the main
                // player.
                if (ct == 0)
                {
                    //正常文字
                    if (isMain)
                    {
                        hurtText.Add("-" + hurtHp.ToString(), Color.red, 0.0f, showT);
                    }
                    else
                    {
                        hurtText.Add("-" + hurtHp.ToString(), Color.white, 0.0f, showT);
                    }
                }
                else
                {
                    //暴击文字
                    if (isMain)
                    {
                        hurtText.Add("[ffffff]" + UnitySingleton<DataManager>.Instance.GetString(110020) + "[-] -" + hurtHp.ToString(), Color.white, 0.0f, showT);
                    }
                    else
                    {
                        hurtText.Add("[ffffff]" + UnitySingleton<DataManager>.Instance.GetString(110020) + "[-] -" + hurtHp.ToString(), Color.yellow, 0.0f, showT);
                        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().SetShake(-0.2f, 0.2f, 0.05f, -1, EShakeType.SHAKE_X);

                    }
                }
            }
            else
            {
                //被反弹显示
                if (IsMain)
                {
                    showT = ShowHUDType.TOPLEFT;
                }
                // A nonzero harmabsorb shows string 110030 instead of an amount.
                hurtText.Add(UnitySingleton<DataManager>.Instance.GetString(110030), Color.white, 0.0f, showT);
            }

        }
        else
        {
            //闪避显示
            if (IsMain)
            {
                showT = ShowHUDType.TOPLEFT;
            }
            // A dodged hit shows string 110008 and no amount.
            hurtText.Add(UnitySingleton<DataManager>.Instance.GetString(110008), Color.white, 0.0f, showT);
        }
    }

    //HpMp为回复值,showcolor为显示颜色
    public void ShowRecoverInfo(int HpMp, Color showcolor)
    {
        // Nothing is shown for zero or negative amounts, or before the HUD text exists.
        if (HpMp <= 0 || hurtText == null)
        {
            return;
        }

        string showInfo = "+" + HpMp.ToString();

        //回血，回魔统一显示在左上角
        hurtText.Add(showInfo, showcolor, 0.0f, ShowHUDType.TOPLEFT);
    }

    public void ShowMoneyInfo(int money)
    {
        if (hurtText != null)
        {
            // The text is string 100057 wrapped in bracket color tags, followed by a plus and the
            // amount; money 50 ends in +50.
            string showInfo = "[ffffff]" + UnitySingleton<DataManager>.Instance.GetString(100057) + "[-]" + "+" + money;
            hurtText.Add(showInfo, Color.yellow, 0.0f, ShowHUDType.TOPLEFT);
        }
    }

    public void ShowExploitInfo(System.UInt32 exploit, int type)
    {
        if (hurtText != null)
        {
            string showInfo = string.Empty;
            // Type 1 picks string 100263 and any other type 100264, each followed by the amount.
            if (type == 1)
            {
                showInfo = UnitySingleton<DataManager>.Instance.GetString(100263) + exploit;
            }
            else
            {
                showInfo = UnitySingleton<DataManager>.Instance.GetString(100264) + exploit;
            }

            hurtText.Add(showInfo, Color.yellow, 0.0f, ShowHUDType.TOPLEFT);
        }
    }

    public void OnTalk(int strid)
    {
        string text = UnitySingleton<DataManager>.Instance.GetString(strid);
        // An empty string shows nothing, but the talk text is moved to (0, 120, 0) either way.
        if (!text.Equals(""))
        {
            talkText.Add(text, new Color(1.0f, 0.3568f, 0, 1.0f), 3.0f, ShowHUDType.CENTER);
        }

        talkText.transform.localPosition = new Vector3(0, 120, 0);
    }

    public void OnDeath()
    {
        // HP goes to 0 through ChangeHp, so bars and the selected-target HP update first.
        ChangeHp(0);

        //death音效
        if (!LocalSetting.SysSetting.CloseMusic && Type == OBJECT_TYPE.NTYPE_MONSTER)
        {
            MonsterBase mobj = UnitySingleton<DataManager>.Instance.GetMonster(OrgName);

            if (mobj != null && !string.IsNullOrEmpty(mobj.baseProperty.DeathSound))
            {
                UnitySingleton<SoundManager>.Instance.PlaySoundForce(mobj.baseProperty.DeathSound);
            }
        }

        // If this role is the UI selection, normal attack is switched off and the selection is
        // cancelled.
        if (UnitySingleton<UIManager>.Instance.SelectObject != null && ID == UnitySingleton<UIManager>.Instance.SelectObject.ID)
        {

            if (UnitySingleton<DataManager>.Instance.bNomalSkill == true)
            {
                UnitySingleton<DataManager>.Instance.bNomalSkill = false;
            }

            UnitySingleton<UIManager>.Instance.CancelSelectObject();
        }

        StartCoroutine(EDeath()); 
    }

    IEnumerator EDeath()
    {
        // The role is marked dead and stops at once; the death animation plays only if it has a
        // model.
        SetIsAlive(false);
        moveController.StopMove();
        if (HasModel)
            animator.SetDeath();

        // 如果是角色主角 播放主角声音
        if (isMain)
        {
            // The main player's death sound depends on gender, 2 or any other.
            if (byGender == 2)
            {
                UnitySingleton<SoundManager>.Instance.PlaySoundForce("p_sound807");
            }
            else
            {
                UnitySingleton<SoundManager>.Instance.PlaySoundForce("p_sound806");
            }
        }

        // Only monsters are removed: buffs and HUD clear after 1 s, GoDown starts after 2 s, and
        // RoleManager deletes the role after 3 s. Players stay in place.
        if (Type == OBJECT_TYPE.NTYPE_MONSTER)
        {
            yield return new WaitForSeconds(1.0f);

            ClearBuff();
            ClearHUD();
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(GoDown());
            yield return new WaitForSeconds(1.0f);
            MySingleton<RoleManager>.Instance.DeletRole(ID, (uint)Type);
        }
    }

    public void SetIsAlive(bool alive)
    {
        isAlive = alive;
    }

    
    public void Death()
    {
        // Clears skill effects and buffs without touching isAlive.
        DestroyEffect();
        ClearBuff();
    }

    public void CheckIsAlive() //角色数据是否异常
    {
        // wHp is unsigned, so this fires only at exactly 0, and never for the main player.
        if (isMain == false && wHp <= 0)
        {
            OnDeath();
        }
    }

    //角色显隐处理
    private void SetHide(bool bHide)
    {
        // Toggles the main renderer, both hand bind points (only when both exist) and a wing
        // renderer at a fixed bone path; the layer and head UI follow.
        if (MainModel != null)
        {
            SkinnedMeshRenderer smr = MainModel.GetComponent<SkinnedMeshRenderer>();
            if (smr != null)
                smr.enabled = !bHide;

            smr = null;

			if( BindLeftHand != null && BindRightHand != null )
			{
            	BindLeftHand.gameObject.SetActive(!bHide);
            	BindRightHand.gameObject.SetActive(!bHide);
			}

            Transform wing = MainModel.transform.Find("BodyRig/Hips/Spine/Chest/Wing");
            if (wing != null)
            {
                smr = wing.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
                if (smr != null)
                {
                    smr.enabled = !bHide;
                }
            }
        }

        if (bHide)
        {
            // The layer is HidePlayer when hidden and Player when shown.
            gameObject.layer = LayerMask.NameToLayer("HidePlayer");
            if (HasHeadUI && HUDInfo != null)
            {
                HUDInfo.Hide();
            }
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("Player");
            if (HasHeadUI && HUDInfo != null)
            {
                HUDInfo.Show();
            }
        }
    }

    //角色状态改变
    public void ChangeState(int state)
    {
        // 如果状态为隐身状态
        if(rState != RoleState.STATE_HIDE && state == (int)RoleState.STATE_HIDE)
        {
            // Hide and show run only on a change into or out of STATE_HIDE, so repeating the same
            // state does nothing.
            SetHide(true);
        }
        else if(rState == RoleState.STATE_HIDE && state != (int)RoleState.STATE_HIDE)
        {
            SetHide(false);
        }

        // Monsters only switch the warn animation: on for STATE_BATTLE, off for anything else.
        if (Type == OBJECT_TYPE.NTYPE_MONSTER)
        {
            if (animator != null)
            {
                if (state == (int)RoleState.STATE_BATTLE)
                {
                    //设置战斗状态动作
                    animator.SetWarn(true);
                }
                else
                {
                    animator.SetWarn(false);
                }
            }
        }
        else if (Type == OBJECT_TYPE.NTYPE_PLAYER)
        {
            //从打坐转换其他动作，设置相关修炼标志
            if (rState == RoleState.STATE_SITDOWN)
            {
                // Leaving sit-down runs before entering it. A sit-down call while already sitting
                // therefore tears down and rebuilds the practice UI, weapon, effect and animation.
                if (isMain)
                {
                    UnitySingleton<UIManager>.Instance.OpenUIPractice(false);
                }

                ((Player)this).SetWeaponShow(true);
                //修炼特效删除
                UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(mxEffectIndex);

                //加载修炼打坐动作
                if (animator != null)
                    animator.EndPractice();

                SetNameHight(-1);
            }

            //到打坐动作
            if (state == (int)RoleState.STATE_SITDOWN)
            {
                if (animator != null)
                    animator.StartPractice();
                ((Player)this).SetWeaponShow(false);

                // The sitting effect plays only when other effects aren't hidden.
                if (!LocalSetting.SysSetting.HideOtherEffect)
                {
                    UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole(70, this, 3, -1, true, 4);
                }


                if (isMain)
                {
                    UnitySingleton<UIManager>.Instance.OpenUIPractice(true);
                }
                SetNameHight(2);
            }

            //到采集状态
            if (rState != RoleState.STATE_GUAGE && state == (int)RoleState.STATE_GUAGE)
            {
                // Entering gathering hides the weapon and stops movement unless bAutoFly is on.
                bGuagiing = true;
                ((Player)this).SetWeaponShow(false);
                if (!((Player)this).bAutoFly)
                {
                    ((Player)this).StopAutoMove();
                    ((Player)this).StopMove();
                }
            }
            else if (rState == RoleState.STATE_GUAGE && state != (int)RoleState.STATE_GUAGE)
            {
                // Leaving gathering hides the main player's progress bar and resets bAutoFly. The
                // animator then resets, flying stops and the weapon shows again.
                bGuagiing = false;
                if (((Player)this).IsMain)
                {
                    UnitySingleton<UIManager>.Instance.HideProgressbar();
                    ((Player)this).bAutoFly = false;
                }
                if (((Player)this).animator)
                    ((Player)this).animator.SetDefault();

                ((Player)this).StopFly();


                ((Player)this).SetWeaponShow(true);
            }

            // Players then switch the warn animation the same way as monsters.
            if (animator != null)
            {
                if (state == (int)RoleState.STATE_BATTLE)
                {
                    //设置战斗状态动作
                    animator.SetWarn(true);
                }
                else
                {
                    animator.SetWarn(false);
                }
            }
        }

        // Stored last, because every check above compares against the previous state.
        rState = (RoleState)state;

    }

    #region 角色属性

    public float curHpBarValue()
    {
        // Returns 0 for types other than player and monster, or when either HP value is 0;
        // otherwise current over max, so 250 of 1000 gives 0.25.
        float fBarLen = 0;

        if (Type == OBJECT_TYPE.NTYPE_PLAYER || Type == OBJECT_TYPE.NTYPE_MONSTER)
        {
			if( maxHp <= 0 || wHp <= 0 )
				return 0;
            fBarLen = (float)wHp / (float)maxHp;
        }

        return fBarLen;
    }


    #endregion

    #region 角色状态、BUFF管理
    //状态BUFF管理
    void UpdateBuffCount()
    {
        // The buff count UI refreshes only in the main scene.
        if (UnitySingleton<UIManager>.Instance.IsMainScene)
        {
            UnitySingleton<UIManager>.Instance.uiMainController.UpdateBuffCount();
        }
    }

    void UpdateBuffBasic()
    {
        // All six flags are cleared, then every limit listed by any buff's level is set to 1, so
        // the result is the union over all buffs; SHAPE_SC_NONE always stays 0.
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_NONE, 0);

        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_MOVE_FORBID, 0);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_ATTACK_FORBID, 0);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_SKILL_FORBID, 0);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_USEITEM_FORBID, 0);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_HIDE_FORBID, 0);



        for (int a = 0; a < BuffList.Count; a++)
        {
            BuffLevel blev = UnitySingleton<DataManager>.Instance.GetBuffData(BuffList[a].ID).GetLevel(BuffList[a].Level);

            for (int s = 0; s < blev.control.Count; s++)
            {
                switch (blev.control[s].ActionLimits)
                {
                    case ESHAPE_STATE_LIMIT.SHAPE_SC_ATTACK_FORBID:
                        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_ATTACK_FORBID, 1);
                        break;
                    case ESHAPE_STATE_LIMIT.SHAPE_SC_HIDE_FORBID:
                        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_HIDE_FORBID, 1);
                        break;
                    case ESHAPE_STATE_LIMIT.SHAPE_SC_MOVE_FORBID:
                        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_MOVE_FORBID, 1);
                        break;
                    case ESHAPE_STATE_LIMIT.SHAPE_SC_SKILL_FORBID:
                        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_SKILL_FORBID, 1);
                        break;
                    case ESHAPE_STATE_LIMIT.SHAPE_SC_USEITEM_FORBID:
                        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_USEITEM_FORBID, 1);
                        break;
                };
            }
        }
    }

    public void BuffAdd(BasicBuff buff)
    {
        // An ID already present updates the existing entry and keeps its effects; a new buff is
        // appended and plays its effect if the model is loaded.
        System.Boolean isUpdate = false;
        lock (BuffList)
        {
            for (int a = 0; a < BuffList.Count; a++)
            {
                if (BuffList[a].ID == buff.ID)
                {
                    BuffList[a].Update(buff);
                    isUpdate = true;
                    break;
                }
            }
        }

        if (!isUpdate)
        {
            BuffList.Add(buff);

            if (HasModel)
                buff.PlayEffect(this);
        }

        // The count UI refreshes in both cases.
        UpdateBuffCount();
    }

    public void BuffDel(int id)
    {
        lock (BuffList)
        {
            //首先查找这个Buff
            for (int a = 0; a < BuffList.Count; a++)
            {
                // Only the first match is removed, after its effects are destroyed.
                if (BuffList[a].ID == id)
                {
                    BuffList[a].DestroyEffect();
                    //找到了就删除这个buff返回
                    BuffList.RemoveAt(a);
                    UpdateBuffCount();
                    return;
                }
            }

            //运行到这里说明没有找到这个buff
            Helper.LogError(string.Format("Not found this buff:{0} in player:{1}.", id, DisName));
            // A missing ID is logged, and the count still refreshes.
            UpdateBuffCount();
        }
    }

    protected void ShowBuffEffect()  // 展示先前的Buff
    {
        lock (BuffList)
        {
            for (int a = 0; a < BuffList.Count; a++)
            {
                // PlayEffect destroys a buff's old effects first, so replaying doesn't stack them.
                BuffList[a].PlayEffect(this);
            }
        }
    }

    public void BuffTimeout()
    {
    }

    protected override void UpdateBuffList()
    {
        lock (BuffList)
        {
            for (int a = 0; a < BuffList.Count; a++)
            {
                // Time is counted in truncated milliseconds, so a 0.0166 s frame removes 16.
                // Clamping at 0 keeps the unsigned value from wrapping; 10 ms left with 16 to
                // remove gives 0.
                if (BuffList[a].RemainderTime <= ((UInt64)(1000 * Time.deltaTime)))
                {
                    BuffList[a].RemainderTime = 0;
                }
                else
                {
                    BuffList[a].RemainderTime -= ((UInt64)(1000 * Time.deltaTime));
                }

                if (BuffList[a].RemainderTime == 0)
                {
                    // Expired buffs are removed and the limit flags rebuilt here only in express
                    // and level arena scenes; elsewhere they stay at 0 until BuffDel is called.
                    if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS
                        || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
                    {
                        BuffDel(BuffList[a].ID);
                        UpdateBuffBasic();
                    }
                }
            }
        }
    }

    protected void ClearBuff()
    {
        // Destroys every buff effect, empties the list and refreshes the count; the limit flags
        // aren't changed.
        for (int a = 0; a < BuffList.Count; a++)
        {
            BuffList[a].DestroyEffect();
        }

        BuffList.Clear();
        UpdateBuffCount();
    }

    #endregion

    #endregion

    #region FightProperty

    public void PlayAction(int actionid)
    {
        // With no animator nothing plays; a played action sets the animator state to Other.
        if (animator == null)
            return;

        animator.PlayLoop(actionid);
        animator.SetCurState(AnimatorState.Other);
    }

    public void PlayAction(int actionid, bool bLoop, float time)
    {
        if (animator == null)
            return;
        // With bLoop the action is held for time; otherwise it plays once.
        if (bLoop)
        {
            animator.PlayLoop(actionid, time);
        }
        else
        {
            animator.Play(actionid);
        }
        animator.SetCurState(AnimatorState.Other);
    }

    public void ChangeHp(System.UInt32 hp)
    {
        // Unchanged HP does nothing at all, so there is no bar refresh and no warning.
        if (hp == wHp)
            return;

        if ((hp - wHp) > 0 && IsMain)
        {
            ShowRecoverInfo((Int32)(hp - wHp), Color.green);
        }

        wHp = hp;
        if (IsMain)
        {
            UnitySingleton<UIManager>.Instance.UpdateHpBar();
            ((Player)this).ChekcHpMp();

            // DeathspShow(true) runs at 10 percent or less while HP is above 0. Example: with
            // maxHp 1000, HP 100 shows it and HP 0 hides it.
            if ((1.0f * wHp / maxHp) <= 0.1f && wHp > 0)
            {
                UnitySingleton<UIManager>.Instance.DeathspShow(true);
            }
            else
            {
                UnitySingleton<UIManager>.Instance.DeathspShow(false);
            }
        }
        else if (UnitySingleton<SceneManager>.Instance.InFightShow
            || UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
        {
            // Other roles refresh the opponent HP display only while InFightShow is set or in
            // ROOM_USAGE_ARENAPUBLIC.
            UnitySingleton<UIManager>.Instance.UpdateOtherHp();
        }

        if (UnitySingleton<UIManager>.Instance.SelectObject != null && ID == UnitySingleton<UIManager>.Instance.SelectObject.ID)
        {
            // The selected target's top HP refreshes, and at 0 HP normal attack is switched off.
            UnitySingleton<UIManager>.Instance.UpdateTopHp();
            if (wHp <= 0)
            {
                UnitySingleton<DataManager>.Instance.bNomalSkill = false;
            }
        }
    }

    public void reHpMax()
    {
        // Fills HP with no UI refresh and no recovery text.
        wHp = maxHp;
    }

    public void reMpMax()
    {
        // Fills mana the same way, with no refresh.
        wMp = maxMp;
    }

    public void ChangeMp(System.UInt32 mp)
    {
        // Follows the same pattern as ChangeHp; the main player also refreshes all skill item
        // icons after a mana change.
        if (mp == wMp)
            return;

        if ((mp - wMp) > 0 && isMain)
        {
            ShowRecoverInfo((Int32)(mp - wMp), new Color(0.0f, 0.44f, 0.87f));
        }

        wMp = mp;

        if (IsMain)
        {
            UnitySingleton<UIManager>.Instance.UpdateMpBar();

            UnitySingleton<UIManager>.Instance.UpdataAllSkillItemIcon();
            ((Player)this).ChekcHpMp();
        }
        else if (UnitySingleton<SceneManager>.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
        {
            // Other roles refresh mana only in ROOM_USAGE_ARENAPUBLIC.
            UnitySingleton<UIManager>.Instance.UpdateOTherMp();
        }

    }

    public void UpdateState(byte[] data)
    {
        // Needs at least six bytes, read in order: none, move, attack, skill, use item, hide.
        // Extra bytes are ignored; shorter data logs an error and changes nothing.
        if (data.Length < 6)
        {
            Helper.LogError("Limit state data is error.");
            return;
        }

        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_NONE, data[0]);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_MOVE_FORBID, data[1]);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_ATTACK_FORBID, data[2]);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_SKILL_FORBID, data[3]);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_USEITEM_FORBID, data[4]);
        LimitState.SetState(ESHAPE_STATE_LIMIT.SHAPE_SC_HIDE_FORBID, data[5]);
    }

    public void ChangeLevel(int level)
    {
        // lastLevel keeps the old value so that every level crossed gets a guide call.
        int lastLevel = byLevel;
        byLevel = (byte)level;
        if (isMain)
        {
            // Level-up effect and UI updates run only for the main player.
            UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole(2004, this, 3, 100f, false, 1);
            UnitySingleton<UIManager>.Instance.SetExpBar();
            UnitySingleton<UIManager>.Instance.setCharacterLv(byLevel);

            UnitySingleton<UIManager>.Instance.ShowRewardNum();

			// Quest tracking shows from level 15 up.
			if (byLevel >= 15)
            {
                UnitySingleton<UIManager>.Instance.ShowQuestTrack();
            }


            // Example: going from 10 to 13 calls OnGuide for 11, 12 and 13; a lower new level
            // calls nothing.
            for (int a = lastLevel + 1; a <= byLevel; a++)
            {
                UnitySingleton<UIManager>.Instance.OnGuide(a);
            }
        }
    }

    protected void ClearHUD()
    {
        // Expects all three HUD objects to exist.
        hurtText.ClearAll();
        HUDInfo.Clear();
        talkText.ClearAll();

    }
    #endregion
    
}
