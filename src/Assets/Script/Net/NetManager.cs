/*
 * Owns the login and game connections and turns queued server messages into client state and UI.
 * Received CmdInfo objects are added through EnqueueMsg under a lock. FixedUpdate drains them into
 * OnMessage, which switches on Cmd and then on Param, and handlers deserialize the body and call
 * into DataManager, UIManager, GameApp and the role managers. A second queue holds messages set
 * aside with SetTempMsg and replays them one per frame after OnEnterFight. The same loop runs a
 * heartbeat timeout, Update polls device reachability for a one-shot failure tip, and the re*
 * fields carry reconnect state. Init must run before any queue or connection call, since it
 * creates both.
 */
using network;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class NetManager : UnitySingleton<NetManager>, IManager
{
    public string reIp = string.Empty;
    public ushort reSport = 0;
    /// <summary>
    /// OnOffline and OnLoginFailed compare reConnetNum against this limit. With the default 1, the
    /// first offline call starts one ReConnetTest (count becomes 1), and the next one shows tip
    /// 110328 instead.
    /// </summary>
    public int reConnetMaxNum = 1;
    /// <summary>
    /// Set by ReConnetTest. It changes the paths taken by OnLoginFailed, GetUserInfo and
    /// OnServerList so that they resume the session instead of showing the normal login screens.
    /// </summary>
    public bool bReConnet = false;
    /// <summary>
    /// This class only increments it, in ReConnetTest, before the reconnect coroutine starts.
    /// </summary>
    public int reConnetNum = 0;
    public int reType = 0;
    public string reName = string.Empty;
    public string rePassword = string.Empty;
    /// <summary>
    /// Countdown that starts once SetSendState sets bsend. Update reloads it to 2 and clears bsend
    /// when it drops below zero.
    /// </summary>
    private float sendTime = 2f;
    /// <summary>
    /// Seconds until Update next checks reachability. It is reloaded to 3 after each check that
    /// finds some network, and by CheckAgain.
    /// </summary>
    public float m_nettimer = 3f;
    /// <summary>
    /// Seconds of fixed-step time without SetHeartbeat or StartHeartbeat before DoHeartbeat reports
    /// the player offline.
    /// </summary>
    private new const float _HeartbeatTime = 120;
    /// <summary>
    /// 512 * 1024 = 524288 bytes.
    /// </summary>
    private const int DECODE_BUFLEN = 512 * 1024;

    /// <summary>
    /// Accumulates Time.fixedDeltaTime only while bHeartbeat is true.
    /// </summary>
    private float HeartbeatTime = 0f;
    private bool bHeartbeat = false;

    private string pstrIP;
    /// <summary>
    /// True from SetSendState until the 2 second countdown in Update runs out.
    /// </summary>
    private bool bsend;
    /// <summary>
    /// Once true, Update stops polling reachability until CheckAgain clears it, so a failure tip is
    /// shown only once per arming.
    /// </summary>
    public bool m_showfailtip;
    /// <summary>
    /// Reachability cast to int. Init captures it as the baseline, and Update compares against it
    /// to detect a change of network type.
    /// </summary>
    public int m_netstatus;


    #region GameNet LoginNet

    private GameNet gameNet;
    private LoginNet loginNet;

    /// <summary>
    /// Filled by EnqueueMsg and drained by DequeueMsg, both under lock(this).
    /// </summary>
    private Queue<CmdInfo> MsgQueue;
    /// <summary>
    /// Not locked. It is filled by SetTempMsg and replayed by DoTempMsg.
    /// </summary>
    private Queue<CmdInfo> TempMsgQueue;
    #endregion

    /// <summary>
    /// Rebuilt by GetUserInfo with only the character slots whose CharID is above zero.
    /// </summary>
    public List<SelectUserInfo> UserList = new List<SelectUserInfo>();
    /// <summary>
    /// InvokeRepeating finds the method by its name string, so the string must match SendPING. The
    /// first ping goes out after 0.1 s, then one every 2 s.
    /// </summary>
    public void StartShowDelayTime()
    {
        InvokeRepeating("SendPING", 0.1f, 2f);
    }
    public void EndShowDelay()
    {
        // Cancels by the same name string, stopping the repeated pings.
        CancelInvoke("SendPING");
    }

    /// <summary>
    /// Closes only the login connection; the game connection and the heartbeat are left as they
    /// are.
    /// </summary>
    public void QuitLogin()
    {
        if (loginNet != null)
        {
            loginNet.Quit();
        }
    }
    //发送延迟
    void SendPING()
    {
        // Stamps the ping with the current server time. When the game connection is not connected,
        // the ping is skipped, so nothing is sent while offline.
        stPingTimeTimerUserCmd Msg = new stPingTimeTimerUserCmd();
        Msg.dwTime = UnitySingleton<GameApp>.Instance.ServerTime;
        if (GetGameNet().IsConnect())
            GetGameNet().Send(MySerializer.Serialize(Msg));
    }

    /// <summary>
    /// Only Monster objects are reported, and only when their quest type is 0. A nonzero quest type
    /// is logged, and any other object or null is ignored.
    /// </summary>
    public void TouchNPC(BaseObject obj)
    {
        if (obj != null)
        {
            if (obj is Monster)
            {                 
                if (UnitySingleton<DataManager>.Instance.GetMonsterQuestType(obj.OrgName) == 0)
                {
                    SendTouchNPC(obj.ID);
                }
                else
                {
                    Helper.Log("this monster [" + obj.OrgName + "] NewQuestNpc NotEquals 0.");                    
                }                
            }
        }
    }

    /// <summary>
    /// Sends straight to the game connection; unlike SendPING, it does not check IsConnect first.
    /// </summary>
    public void SendTouchNPC(uint id)
    {
        MSGC2S_TOUCHNPC msg = new MSGC2S_TOUCHNPC();
        msg.nNpcID = id;
        GetGameNet().Send(MySerializer.Serialize(msg));
    }

    /// <summary>
    /// Logs an error when Init has not run, but still returns the null value to the caller.
    /// </summary>
    public GameNet GetGameNet()
    {
        if (gameNet == null)
        {
            Helper.LogError("gameNet is null !!! ");            
        }
        return gameNet;
    }

    public LoginNet GetLoginNet()
    {
        if (loginNet == null)
        {
            Helper.LogError("loginNet is null !!! ");            
        }
        return loginNet;
    }

    /// <summary>
    /// Ends the heartbeat as well as both connections, so a deliberately closed session does not
    /// trip DoHeartbeat into calling OnOffline later.
    /// </summary>
    public void Quit()
    {
        if (gameNet != null)
        {
            gameNet.Quit();
        }
        if (loginNet != null)
        {
            loginNet.Quit();
        }
        EndHeartbeat();
    }

    /// <summary>
    /// Creates fresh connection objects and queues, replacing any previous ones together with their
    /// contents. It also records the current reachability as Update's baseline. It always returns
    /// true.
    /// </summary>
    public bool Init()
    {
        gameNet = new GameNet();
        loginNet = new LoginNet();

        MsgQueue = new Queue<CmdInfo>();
        TempMsgQueue = new Queue<CmdInfo>();
        m_netstatus = (int)Application.internetReachability;

        return true;
    }

    /// <summary>
    /// Messages are handled before the timeout test, so any SetHeartbeat made while handling
    /// messages in this step counts before the elapsed time is compared.
    /// </summary>
    void FixedUpdate()
    {
        DoMessage();
        DoHeartbeat();
    }

    /// <summary>
    /// Empties only the main queue; messages held in TempMsgQueue stay.
    /// </summary>
    public void ClearAllMessage()
    {
        MsgQueue.Clear();
    }

    /// <summary>
    /// Runs until the queue is empty, so a message enqueued during the loop is also handled in this
    /// same step.
    /// </summary>
    void DoMessage()
    {
        while (MsgQueue.Count > 0)
        {
            OnMessage(DequeueMsg());
        }
    }

    /// <summary>
    /// Starts the replay of messages held by SetTempMsg; see DoTempMsg.
    /// </summary>
    public void OnEnterFight()
    {
        StartCoroutine(DoTempMsg());
    }

    /// <summary>
    /// Time grows only while the heartbeat is on. After more than 120 s without a reset, it calls
    /// OnOffline once, then EndHeartbeat turns the check off until StartHeartbeat runs again.
    /// </summary>
    void DoHeartbeat()
    {
        if (!bHeartbeat)
            return;

        HeartbeatTime += Time.fixedDeltaTime;
        if (HeartbeatTime > _HeartbeatTime)
        {
            OnOffline();
            EndHeartbeat();
        }
    }

    /// <summary>
    /// Does nothing while the net error UI is flagged as shown. If retries are used up, it shows
    /// tip 110328. If a movie must play, it only marks bMovieOffLine. Otherwise it starts a
    /// reconnect, closes the practice UI and sets bShowNetError, so further calls do nothing until
    /// that flag is cleared. Example: reConnetMaxNum 1 and reConnetNum 0 leads to a reconnect
    /// attempt.
    /// </summary>
    public void OnOffline()
    {
        if (!UnitySingleton<UIManager>.Instance.bShowNetError)
        {
            if (UnitySingleton<NetManager>.Instance.reConnetNum >= UnitySingleton<NetManager>.Instance.reConnetMaxNum)
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 110328);
            }
            else
            {
                if (UnitySingleton<GameApp>.Instance.NeedPlayMovie)
                {
                    UnitySingleton<GameApp>.Instance.bMovieOffLine = true;
                }
                else
                {
                    UnitySingleton<NetManager>.Instance.ReConnetTest();
                    UnitySingleton<UIManager>.Instance.OpenUIPractice(false);
                    UnitySingleton<UIManager>.Instance.bShowNetError = true;
                }
            }
        }
    }

    /// <summary>
    /// Resets elapsed time without turning the check on or off; a sign of server life should call
    /// this.
    /// </summary>
    public void SetHeartbeat()
    {
        HeartbeatTime = 0;
    }

    /// <summary>
    /// Starting resets elapsed time, so time that passed while the check was off never counts.
    /// </summary>
    public void StartHeartbeat()
    {
        HeartbeatTime = 0;
        bHeartbeat = true;
    }

    public void EndHeartbeat()
    {
        HeartbeatTime = 0;
        bHeartbeat = false;
    }

    /// <summary>
    /// yield return 1 waits one frame between messages, so held messages are spread over frames,
    /// and messages added during the replay are also played.
    /// </summary>
    IEnumerator DoTempMsg()
    {
        while (TempMsgQueue.Count > 0)
        {
            OnMessage(GetTempMsg());
            Helper.Log("on message when loading scene.");
            yield return 1;
        }
    }

    /// <summary>
    /// Time.deltaTime is scaled time, so both countdowns slow down or stop with Time.timeScale.
    /// </summary>
    void Update()
    {
        if (bsend)
        {
            sendTime -= Time.deltaTime;
        }
        // Example: SetSendState at time t makes GetSendState return true until about t + 2 s, then
        // false with sendTime reloaded to 2.
        if (sendTime < 0)
        {
            sendTime = 2.0f;
            bsend = false;
        }
        if (!m_showfailtip)
        {
            // The timer only counts down in the else branch. If it is below zero while UIManager
            // does not exist yet, it stays below zero, and the check runs on the first frame
            // UIManager exists.
            if (m_nettimer < 0 && UnitySingleton<UIManager>.Instance != null)
            {
                Utility.Log.Debug("NotReachable  --------- NetManager:");
                // No network shows the preloading tip and stops polling without reloading the
                // timer.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 1, LanguageUtility.Instance.GetPreLoadingLanguage(5));
                    m_showfailtip = true;
                }
                else
                {
                    // A change of network type, for example Wi-Fi to carrier data, also shows a
                    // tip. It stores the new type, so the same change is not reported twice.
                    if (m_netstatus != (int)Application.internetReachability)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 1, UnitySingleton<DataManager>.Instance.GetString(901625));
                        m_showfailtip = true;
                        m_netstatus = (int)Application.internetReachability;
                    }                 
                    // Reloaded even after a tip, but polling stays off until CheckAgain because
                    // m_showfailtip is now set.
                    m_nettimer = 3f;
                }          
            }
            else
            {
                m_nettimer -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Re-arms polling, with the next reachability check about 3 s later.
    /// </summary>
    public void CheckAgain()
    {
        m_nettimer = 3f;
        m_showfailtip = false;
    }

    private void OnApplicationFocus()
    {
        // Runs on every focus event. It shows the tip whenever there is no network, even if
        // m_showfailtip is already set, and then suppresses Update's polling.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 1, LanguageUtility.Instance.GetPreLoadingLanguage(5));
            m_showfailtip = true;
        }
    }

    public void SetSendState()
    {
        bsend = true;
    }
    /// <summary>
    /// True for about 2 s after SetSendState, per the countdown in Update.
    /// </summary>
    public bool GetSendState()
    {
        return bsend;
    }
    /// <summary>
    /// The flag and the count are set before Quit, so handlers of the login messages that follow
    /// already see reconnect mode. Quit then closes both connections and stops the heartbeat before
    /// the wait UI shows and ReConnetToLoginServer begins.
    /// </summary>
    public void ReConnetTest()
    {
        bReConnet = true;
        reConnetNum++;
        UnitySingleton<UIManager>.Instance.HideAll();
        UnitySingleton<NetManager>.Instance.Quit();
        UnitySingleton<UIManager>.Instance.ShowServerWait(true);
        StartCoroutine(ReConnetToLoginServer());
    }

    //获取所有数据
    public CmdInfo DequeueMsg()
    {
        // Queue<T>.Dequeue throws InvalidOperationException on an empty queue, which is why
        // DoMessage checks Count first.
        lock (this)
            return MsgQueue.Dequeue();
    }
    /// <summary>
    /// Locking on this instance pairs with DequeueMsg, so an enqueue from another thread cannot
    /// interleave with a dequeue.
    /// </summary>
    public void EnqueueMsg(CmdInfo msg)
    {
        lock (this)
            MsgQueue.Enqueue(msg);
    }

    /// <summary>
    /// No lock here, unlike the main queue. GetTempMsg throws on empty, so DoTempMsg checks Count
    /// before each call.
    /// </summary>
    public void SetTempMsg(CmdInfo cmd)
    {
        TempMsgQueue.Enqueue(cmd);
    }

    CmdInfo GetTempMsg()
    {
        return TempMsgQueue.Dequeue();
    }

    //收到消息
    public void OnMessage(CmdInfo msg)
    {
        // A null message is ignored, and Cmd values without a case below are dropped without any
        // log.
        if (msg == null)
        {
            return;
        }

        {
            switch (msg.Cmd)
            {
                case 104://登陆服务器
                    OnLoginMessage(msg);
                    break;
                //登陆网关
                case 20:
                    OnLogicToClient(msg);
                    break;
                //角色选择界面
                case 24:
                    OnSelectUserCMD(msg);
                    break;
                case 59:
                    OnRankMessage(msg);
                    break;
                case (byte)CMD.CMD_FEEDBACK:
                    OnFeedBackMsg(msg);
                    break;
                case (byte)CMD.CMD_RECHARGE:
                    OnRecharge(msg);
                    break;
            }
        }
    }

    void OnRecharge(CmdInfo cmd)
    {
        // The same body is read twice: first as stUserRecharge, only to get byParam, then by the
        // chosen handler as its full message type. A byParam with no case is ignored.
        stUserRecharge kmd = MySerializer.Deserialize<stUserRecharge>(cmd.body);
        switch (kmd.byParam)
        {
            case (byte)UserReChargeParam.UR_REQUEST_RECHARGE_PARAM:
                GetRechargeOrder(cmd);
                break;
            case (byte)UserReChargeParam.UR_RECHARGE_STATECHANGE_PARAM:
                OnRechargeStateChange(cmd);
                break;
        }
    }

    private void GetRechargeOrder(CmdInfo cmd)
    {
        stUserRechargeAddOrderResult kmd = MySerializer.Deserialize<stUserRechargeAddOrderResult>(cmd.body);
        // Stores the platform from the order result, then shows the wait UI in mode 2.
        UnitySingleton<DataManager>.Instance.rechargePlatForm = kmd.platForm;
        MoneyPayInfo pinfo = UnitySingleton<DataManager>.Instance.GetMoneyPayItem((int)kmd.moneyID);
        UnitySingleton<UIManager>.Instance.ShowServerWait(true, 2);
    }

    private void OnRechargeStateChange(CmdInfo cmd)
    {
        // Hides the wait UI, then removes the stored order record by the orderID the server
        // returned.
        stUserRechargeState kmd = MySerializer.Deserialize<stUserRechargeState>(cmd.body);
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        //充值成功
        TestLog.Log("del older " + kmd.orderID);
        //成功后删除订单号
        UnitySingleton<DataManager>.Instance.DelRechargeInfo(kmd.orderID);
        TestLog.Log("del older success");
    }

    //技能消息
    void OnSkillUseMSG(CmdInfo cmd)
    {
        // Dispatches on the skill message subtype; subtypes with no case are ignored.
        MSGS2C_SKILL kmd = MySerializer.Deserialize<MSGS2C_SKILL>(cmd.body);
        switch (kmd.msgtype)
        {
            case (byte)SKILLMSG.CS_SKILLOK:
                OnSkillUsed(cmd);
                break;

            case (byte)SKILLMSG.CS_SKILLATKKILL:
                OnMsgSkillDead(cmd);
                break;

            case (byte)SKILLMSG.CS_SKILLATKHURT:
                OnMsgSkillHurt(cmd);
                break;

            case (byte)SKILLMSG.CS_SKILLEND:
                OnMsgSkillEnd(cmd);
                break;

            case (byte)SKILLMSG.CS_SKILLLEARN:
                OnMsgSkillLearn(cmd);
                break;
        }

    }

    void OnMsgSkillLearn(CmdInfo cmd)
    {
        MSGS2C_LEARN_SKILL kmd = MySerializer.Deserialize<MSGS2C_LEARN_SKILL>(cmd.body);
        // Stores the new level first, so UpdateSkillShow reads the updated value.
        UnitySingleton<DataManager>.Instance.UpdateMainPlayerSkill(kmd.nSkillID, kmd.nNewLevel);
        UnitySingleton<UIManager>.Instance.UpdateSkillShow(kmd.nSkillID);
    }

    void OnMsgSkillEnd(CmdInfo cmd)
    {
        MSGS2C_SKILLEND kmd = MySerializer.Deserialize<MSGS2C_SKILLEND>(cmd.body);
        // The caster is looked up by its type and id. If it is not present locally, the end of the
        // skill is ignored.
        Role role = MySingleton<RoleManager>.Instance.GetRole((uint)kmd.nCasterType, kmd.nCasterID);
        if (role != null)
        {
            role.EndSkill((int)kmd.nSkillID);
        }
    }

    void OnMsgSkillHurt(CmdInfo cmd)
    {
        MSGS2C_SKILLHURTRESULT kmd = MySerializer.Deserialize<MSGS2C_SKILLHURTRESULT>(cmd.body);
        Role role = MySingleton<RoleManager>.Instance.GetRole((uint)kmd.nTargetType, kmd.nTargetID);
        Role casterRole = MySingleton<RoleManager>.Instance.GetRole((uint)kmd.nCasterType, kmd.nCasterID);
        // Nothing happens unless both the target and the caster are present locally.
        if (role == null)
        {
            return;
        }
        if (casterRole == null)
        {
            return;
        }

        //自动选择技能伤害来源的怪物(pvp时战斗对象未定)
        if (role.IsMain)
        {
            // In scene types other than ROOM_USAGE_LEVELARENA and ROOM_USAGE_EXPRESS, when the
            // main player is hit and nothing is selected, the attacker becomes the selection.
            if (UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_LEVELARENA
             && UnitySingleton<SceneManager>.Instance.CurSceneType != SCENETYPE.ROOM_USAGE_EXPRESS)
            {
                if (UnitySingleton<UIManager>.Instance.SelectObject == null && !casterRole.isMain)
                {
                    UnitySingleton<UIManager>.Instance.OnSelectObj(casterRole);
                }
            }
        }

        // Hurt numbers are applied only when the main player is the caster or the target; fights
        // between other roles get no OnHurt coroutine.
        if (casterRole.isMain || role.isMain)
        {
            StartCoroutine(role.OnHurt((uint)kmd.nHpHurt, kmd.nFinalHP, kmd.ucDodge, kmd.ucCt, kmd.ucHarmabsorb, kmd.unDelayTime));
        }

        // Outside the fight show, effects are skipped if the target's model is hidden, or if the
        // setting hides others' effects and neither role is the main player. During the fight
        // show, effects always play.
        if (!UnitySingleton<SceneManager>.Instance.InFightShow)
        {
            if (!role.bShowModel)
            {
                return;
            }
            if (LocalSetting.SysSetting.HideOtherEffect)
            {
                if (!role.isMain && !casterRole.isMain)
                {
                    return;
                }
            }
        }
        //技能被攻击特效
        SkillOne skillEffect = UnitySingleton<DataManager>.Instance.GetSkillByID((int)kmd.nSkillID);
        // A dodged hit (ucDodge not zero) or an unknown skill plays no effect. An EffectID of 0
        // also ends here.
        if (skillEffect != null && kmd.ucDodge == 0)
        {
            if (skillEffect.behitEffect != null)
            {
                if (skillEffect.behitEffect.EffectID == 0)
                {
                    return;
                }

                string sound = string.Empty;
                // byGender 2 selects Sound1, and any other value selects Sound.
                if (role.byGender == 2)
                {
                    sound = skillEffect.behitEffect.Sound1;
                }
                else
                {
                    sound = skillEffect.behitEffect.Sound;
                }

                int bindeffectPos = 0;

                // EffectType 4 plays an effect that travels from the caster's transform to the
                // target's transform, using Speed and MaxDistance. Every other type is bound to
                // the target at its BindPos.
                if (skillEffect.behitEffect.EType == 4)//子弹类型
                {
                    if (role != null && casterRole != null)
                    {                     
                        StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(skillEffect.behitEffect.EffectID, casterRole.transform,role.transform, skillEffect.behitEffect.LastTime, skillEffect.behitEffect.bLoop, skillEffect.behitEffect.Speed, skillEffect.behitEffect.MaxDistance, Quaternion.identity, sound, skillEffect.behitEffect.LastTime, skillEffect.behitEffect.Scale));
                        role = null;
                        casterRole = null;
                    }


                }
                else
                {
                    if (role != null)
                    {                     
                        StartCoroutine(UnitySingleton<EffectManager>.Instance.PlayerEffect(skillEffect.behitEffect.EffectID, role.GetBindPos(skillEffect.behitEffect.BindPos), skillEffect.behitEffect.LastTime, skillEffect.behitEffect.bLoop, Quaternion.identity, sound, skillEffect.behitEffect.DelayTime, role, 1, 0, skillEffect.behitEffect.Scale));
                        // bindeffectPos is always 0 at this point, so 0 is what gets added to the
                        // role's effect list.
                        role.AddToEffectList(bindeffectPos);
                        role = null;
                        casterRole = null;
                    }


                }

            }
        }

        skillEffect = null;
        role = null;
        casterRole = null;

    }

    void OnMsgSkillDead(CmdInfo cmd)
    {
        MSGS2C_SKILLATKDEAD kmd = MySerializer.Deserialize<MSGS2C_SKILLATKDEAD>(cmd.body);
        // Passes the target's type and id to RoleManager.Death; the message carries nothing else
        // used here.
        MySingleton<RoleManager>.Instance.Death((int)kmd.nTargetType, kmd.nTargetID);
        kmd = null;
    }

    void OnSkillMsg(CmdInfo cmd)
    {
        MSGC2S_SKILL kmd = MySerializer.Deserialize<MSGC2S_SKILL>(cmd.body);
        // Only subtype 35 is handled; every other byType is ignored.
        byte msgType = kmd.byType;
        switch (msgType)
        {
            case 35:
                OnAddSkill(cmd);
                break;
            default:
                break;
        }
    }


    void OnAddSkill(CmdInfo cmd)
    {
        MSGS2C_PLAYERADDSKILL kmd = MySerializer.Deserialize<MSGS2C_PLAYERADDSKILL>(cmd.body);
        // The skill is always added to the main player, whatever the level.
        UnitySingleton<PlayerManager>.Instance.GetMainPlayer().AddSkillInfo(kmd.nSkillID, kmd.nSkillLevel, kmd.nSkillCD);

        //新学习到的技能显示
        if (kmd.nSkillLevel == 1)
        {
            if (kmd.nSkillID != UnitySingleton<DataManager>.Instance.SkillPointInfo[0].LS &&
                kmd.nSkillID != UnitySingleton<DataManager>.Instance.SkillPointInfo[0].ZS &&
                kmd.nSkillID != UnitySingleton<DataManager>.Instance.SkillPointInfo[0].FS)
            {
                UnitySingleton<DataManager>.Instance.SkillNewLearn.Add(kmd.nSkillID);
                UnitySingleton<UIManager>.Instance.ShowLearnSkill(kmd.nSkillID);
            }

        }
    }

    void OnSkillUsed(CmdInfo cmd)
    {
        MSGS2C_BEGINSKILL kmd = MySerializer.Deserialize<MSGS2C_BEGINSKILL>(cmd.body);
        // Caster type 300 is looked up as a monster and 100 as a player. Any other type, or a
        // caster not present locally, is ignored.
        if (kmd.nCasterType == 300)
        {
            Monster obj = UnitySingleton<MonsterManager>.Instance.GetMonster(kmd.nCasterID);
            if (null != obj)
            {
                obj.PlaySkill(kmd.nSkillID, kmd.nSkillLevel, (int)kmd.nTargetID, (int)kmd.nTargetType);
            }
        }
        else if (kmd.nCasterType == 100)
        {
            Player obj = UnitySingleton<PlayerManager>.Instance.GetPlayer(kmd.nCasterID);
            if (obj != null)
            {
                obj.PlaySkill(kmd.nSkillID, kmd.nSkillLevel, (int)kmd.nTargetID, (int)kmd.nTargetType);

                // Only the main player's own casts of skills whose SkillOcc is not 0 update the
                // stored use time and then the skill timer UI, in that order.
                if ((kmd.nCasterID == UnitySingleton<PlayerManager>.Instance.GetMainUserID()) && (UnitySingleton<DataManager>.Instance.GetSkillByID(kmd.nSkillID).SkillOcc != 0))
                {
                    UnitySingleton<DataManager>.Instance.UpdateSkillUseTime(kmd.nSkillUseTime, kmd.nSkillID);
                    UnitySingleton<UIManager>.Instance.SetSkillTime(kmd.nSkillID);
                }
            }
        }          
    }

    //DO AFTER CONNECT LOGIN SERVER
    public void OnLoginMessage(CmdInfo cmd)
    {
        // Param values not listed below are ignored.
        switch (cmd.Param)
        {
            //GateWay OK
            case 24:
                OnGatewayOk(cmd);
                break;
            //Login Error
            case 3:
                OnLoginFailed(cmd);
                break;
            //Login OK
            case 4:
                OnLoginOK(cmd);
                break;
            //Return User Local IP
            case 16:
                OnReturnClientIP(cmd);
                break;
            case 31:
                OnServerList(cmd);
                break;
            case 33:
                OnServerinfo(cmd);
                break;
            case 34:
                OnShowUserInfo(cmd);
                break;
            case 38:
                OnRegister(cmd);
                break;
            default:
                break;
        }
    }

    void OnGatewayOk(CmdInfo cmd)
    {
        Helper.Log("OnGatewayOk");

        LoginGatewayOK ko = MySerializer.Deserialize<LoginGatewayOK>(cmd.body);
        // Marks the game connection as not logged in, then echoes the same gateway message back
        // without CRC before the offsets are set.
        gameNet.SetHasLogin(false);

        gameNet.SendNoCRC(MySerializer.Serialize(ko));

        // BitConverter.ToUInt32 reads four bytes of key starting at keyOffset, in the machine's
        // byte order. It throws if fewer than four bytes remain from that offset.
        uint msg_offset = System.BitConverter.ToUInt32(ko.key, (int)ko.keyOffset);
        //通知ConnectManager
        gameNet.SetGatewayInitOK(msg_offset, ko.msgOffset);        
    }

    void OnLoginOK(CmdInfo cmd)
    {        
        Helper.Log("OnLoginOK");
    }

    void OnLoginFailed(CmdInfo cmd)
    {
        ServerReturnLoginFailedCmd msg = MySerializer.Deserialize<ServerReturnLoginFailedCmd>(cmd.body);
        Helper.Log("登录失败,原因: " + (LOGIN_RETURN)msg.byReturnCode);
        // The wait UI is hidden first, whatever the failure code.
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        // In reconnect mode, used-up retries show tip 110328 and stop. Any code other than
        // gateway-unavailable shows tip 100136 and stops. Gateway-unavailable falls through to the
        // switch, which shows tip 110325.
        if (bReConnet)
        {
            if (reConnetNum >= UnitySingleton<NetManager>.Instance.reConnetMaxNum)
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 110328);
                return;
            }
            else if(msg.byReturnCode != (byte)LOGIN_RETURN.LOGIN_RETURN_GATEWAYNOTAVAILABLE)
            {
                UnitySingleton<UIManager>.Instance.CreateTip(true, 100136);
                return;
            }
        }

        // Outside reconnect mode, each code maps to one tip id. Codes without a case show nothing.
        switch ((LOGIN_RETURN)msg.byReturnCode)
        {
            case LOGIN_RETURN.LOGIN_RETURN_UNKNOWN:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90007);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_VERSIONERROR:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90008);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_DB:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90009);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_CHANGEPASSWORD:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90010);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_IDINUSE:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90011);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_IDINCLOSE:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90012);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_USERMAX:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90013);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_ACCOUNTEXIST:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90014);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_CHARNAMEREPEAT:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90016);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_USERDATANOEXIST:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90017);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_USERNAMEREPEAT:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90018);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_TIMEOUT:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90019);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_LOCK:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90020);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_WAITACTIVE:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90021);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_PASSWORDERROR:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90022);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_FORBID_LOGIN:
                UnitySingleton<UIManager>.Instance.CreateTip(true, 90023);
                break;
            case LOGIN_RETURN.LOGIN_RETURN_ROLECRATE_CLOSE:
                // Role creation closed also returns to login UI type 1 and closes the game
                // connection before showing its tip.
                UnitySingleton<UIManager>.Instance.ShowLoginUIByType(1);
                gameNet.Quit();
                UnitySingleton<UIManager>.Instance.CreateTip(true, 110074);
                break;
            //connect  gateway error
            case LOGIN_RETURN.LOGIN_RETURN_GATEWAYNOTAVAILABLE:
                if (bReConnet)
                {                 
                    UnitySingleton<UIManager>.Instance.CreateTip(true, 110325);
                }
                else
                {
                    // Outside reconnect mode, the tip depends on the current show type: 1 gets tip
                    // 100022, 0 gets tip 100385 with false as the first argument, and any other
                    // type gets no tip.
                    if (UnitySingleton<UIManager>.Instance.GetCurShowType() == 1)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(true, 100022);
                    }
                    else if (UnitySingleton<UIManager>.Instance.GetCurShowType() == 0)
                    {
                        UnitySingleton<UIManager>.Instance.CreateTip(false, 100385);
                    }
                }            
                break;
        }
    }

    public void OnSelectUserCMD(CmdInfo cmd)
    {
        // Param 1 carries the character list, 6 a name check result, 15 a login step, 18 a queue
        // position and 22 a rename request. Any other Param is ignored.
        switch (cmd.Param)
        {
            case 1:
                {
                    GetUserInfo(cmd.body);
                    break;
                }
            case 6:
                {
                    CheckNameSelectUserCmd msg = MySerializer.Deserialize<CheckNameSelectUserCmd>(cmd.body);
                    // Error code 0 goes on to create the role with the returned id. Codes 1, 2 and
                    // 10 show a tip and hide the wait UI. Any other code does neither, so the wait
                    // UI stays.
                    switch ((uint)msg.err_code)
                    {
                        case 0:
                            {
                                UnitySingleton<UIManager>.Instance.CreateRoleToServer(msg.id);
                                break;
                            }
                        //名字 重复
                        case 1:
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(true, 90016);
                                UnitySingleton<UIManager>.Instance.ShowServerWait(false);
                                break;
                            }
                        //名字包含关键字
                        case 2:
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(true, 90026);
                                UnitySingleton<UIManager>.Instance.ShowServerWait(false);
                                break;
                            }
                        case 10:
                            {
                                UnitySingleton<UIManager>.Instance.CreateTip(true, 100453);
                                UnitySingleton<UIManager>.Instance.ShowServerWait(false);
                                break;
                            }
                        default:                            
                            break;
                    }
                    
                    break;
                }
            case 15:
                {
                    OnLoginStep(cmd.body);
                    break;
                }
            case 18:
                {
                    OnRankList(cmd);
                    break;
                }
            case 22:
                {
                    OnChangeName(cmd.body);
                    break;
                }
                
        }
    }

    private void OnChangeName(byte[] data)
    {
        SelectChangeName msg = MySerializer.Deserialize<SelectChangeName>(data);
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        // Hides the wait UI, then opens the rename view for the id the server returned.
        UnitySingleton<UIManager>.Instance.ShowChangeName(msg.id);
    }

    public void OnRankList(CmdInfo cmd)
    {
        SendRankListWaiting msg = MySerializer.Deserialize<SendRankListWaiting>(cmd.body);
        // Shows the login queue position from msg.rank and hides the wait UI.
        UnitySingleton<UIManager>.Instance.ShowEnqueueNum((uint)msg.rank);
        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
    }

    public void OnLoginStep(byte[] data)
    {
        LoginStepSelectUserCmd msg = MySerializer.Deserialize<LoginStepSelectUserCmd>(data);
        LoginStep step = (LoginStep)(msg.step);

        switch (step)
        {
            case LoginStep.LOGIN_DONE:
                break;
        }
    }

    public int TradeWarCount = 1;//竞技场网络重复

    public void GetUserInfo(byte[] msg)
    {
        UserInfoUserCmd stUserInfo = MySerializer.Deserialize<UserInfoUserCmd>(msg);
        //封装一个选择角色类
        SelectUserInfo charInfo = null;

        //默认取第一个角色
        uint id = 0;
        // The saved K_LASTUSERID has the form "serverId_charId". Each of the three slots is
        // matched against it, and every slot with CharID above 0 is added to UserList.
        UserList.Clear();
        string lastUserId = LocalSetting.GetString("K_LASTUSERID");
        bool bFirstGo = false;

        UnitySingleton<SceneManager>.Instance.ClearLoadingState();

        for (int i = 0; i < 3; i++)
        {
            //检测上次登录记录
            if (!bFirstGo)
            {
                // Without a saved value, the first slot with a character is chosen and saved.
                // Example: current server 7 and slots [1003, 1005, 0] choose 1003 and save
                // "7_1003".
                if (string.IsNullOrEmpty(lastUserId))
                {
                    if (stUserInfo.charInfo[i].CharID > 0)
                    {
                        id = stUserInfo.charInfo[i].CharID;
                        charInfo = stUserInfo.charInfo[i];
                        //新纪录角色id
                        LocalSetting.SetString("K_LASTUSERID", UnitySingleton<GameApp>.Instance.CurChoseServerId + "_" + id.ToString());
                        bFirstGo = true;
                    }
                }
                else
                {
                    // Split('_')[1] throws IndexOutOfRangeException if the saved value has no
                    // underscore. With "7_1005" on server 7, slot 1 matches and 1005 is chosen.
                    string lastIDandService = lastUserId.Split('_')[1];
                    string lastServerID = lastUserId.Split('_')[0];

                    if (lastIDandService.Equals(stUserInfo.charInfo[i].CharID.ToString()) && lastServerID.Equals(UnitySingleton<GameApp>.Instance.CurChoseServerId.ToString()))
                    {
                        id = stUserInfo.charInfo[i].CharID;
                        charInfo = stUserInfo.charInfo[i];
                        bFirstGo = true;
                    }
                }                
            }

            if (stUserInfo.charInfo[i].CharID > 0 )
            {
                UserList.Add(stUserInfo.charInfo[i]);
            }

        }

        //上次非正常退出,最后登录未找到对应角色
        if (!string.IsNullOrEmpty(lastUserId) && id == 0)
        {
            for (int j = 0; j < 3; j++)
            {
                if (stUserInfo.charInfo[j].CharID > 0)
                {
                    id = stUserInfo.charInfo[j].CharID;
                    charInfo = stUserInfo.charInfo[j];
                    //新纪录角色id
                    LocalSetting.SetString("K_LASTUSERID", UnitySingleton<GameApp>.Instance.CurChoseServerId + "_" + id.ToString());
                    break;
                }
            }
        }

        if (id > 0 )
        {
            // Right after role creation, the chosen character's guide record is reset to an empty
            // string before InitGuide reads it.
            if (isNewRole)
            {
                LocalSetting.SetString(charInfo.CharName + "K_GO" + UnitySingleton<GameApp>.Instance.CurChoseServerId, string.Empty);
            }

            // A normal login sets the selection, enters the game and loads the guide record. A
            // reconnect skips all three and calls reConnetEnterGame instead.
            if (!bReConnet)
            {
                UnitySingleton<PlayerManager>.Instance.SetSelectUserInfo(charInfo);
                UnitySingleton<UIManager>.Instance.EnterGame();
                UnitySingleton<DataManager>.Instance.InitGuide(LocalSetting.GetString(charInfo.CharName + "K_GO" + UnitySingleton<GameApp>.Instance.CurChoseServerId));
            }
            else
            {
                reConnetEnterGame();
            }
        }
        else
        {
            // With no character in any slot, role creation opens, and isNewRole stays true until
            // the next select-server request.
            isNewRole = true;
            UnitySingleton<UIManager>.Instance.CreateRole();
        }
    }

    private void OnCheckName(CmdInfo cmd)
    {
        CheckNameSelectUserCmd msgcheck = MySerializer.Deserialize<CheckNameSelectUserCmd>(cmd.body);
    }
    public void OnReturnClientIP(CmdInfo cmd)
    {
        ReturnClientIP msg = MySerializer.Deserialize<ReturnClientIP>(cmd.body);
        // The client IP is stored before the login request is sent.
        pstrIP = msg.pstrIP;
        Helper.Log("ClientIP:" + msg.pstrIP);

        //快速登录时重新获取登录ＩＤ
        if (!UnitySingleton<GameApp>.Instance.bFastLogin)
        {
            SendLoginMsg(UnitySingleton<GameApp>.Instance.UserID, UnitySingleton<GameApp>.Instance.PassWord);
        }
        else
        {
            stUserQuickLoginInLoginCmd quickMsg = new stUserQuickLoginInLoginCmd();
            quickMsg.mac = Helper.GetMac64Bytes();
            UnitySingleton<GameApp>.Instance.UserID = Helper.GetMacStr();
            UnitySingleton<GameApp>.Instance.PassWord = string.Empty;
            loginNet.SendNoCRC(MySerializer.Serialize(quickMsg));
        }
    }

    public void OnServerList(CmdInfo cmd)
    {
        // The account id is stored and the old server list is cleared before the new entries are
        // added.
        LoginReturnServerListCmd msg = MySerializer.Deserialize<LoginReturnServerListCmd>(cmd.body);
        UnitySingleton<GameApp>.Instance.Accid = msg.accid;
        UnitySingleton<GameApp>.Instance.ServerList.Clear();


        int gameType = 0;

        RKeyList sKey = new RKeyList();
        //读取用户默认区
        if (SDKManager.NoPlatform() || SDKManager.IsDuoKulatform())
        {
            sKey = LocalSetting.GetUserInfo(UnitySingleton<GameApp>.Instance.CurUseAcc);
        }
        else
        {
            sKey = LocalSetting.GetSDKKey(UnitySingleton<GameApp>.Instance.UserID);
        }

        UnitySingleton<UIManager>.Instance.ShowServerWait(false);
        UnitySingleton<UIManager>.Instance.AddLoginKey(true);

        // Only the first msg.num entries are read, and entries whose gametype differs from
        // GameApp.GameType are skipped entirely. An entry matching both the saved ServerID and
        // MaxServerID becomes the current choice.
        for (int i = 0; i < (int)msg.num; i++)
        {

            if ((int)GameApp.GameType != msg.data[i].gametype)
            {
                continue;
            }
            UnitySingleton<GameApp>.Instance.AddServer(msg.data[i]);
            if (sKey != null)
            {
                if (msg.data[i].zoneid == sKey.ServerID && msg.data[i].zoneindex == sKey.MaxServerID)
                {
                    gameType = msg.data[i].gametype;
                    UnitySingleton<GameApp>.Instance.SetChoseServerInfo(sKey.ServerID, msg.data[i].state, gameType, msg.data[i].szName);
                    UnitySingleton<GameApp>.Instance.CurChoseMaxServerID = msg.data[i].zoneindex;
                    UnitySingleton<GameApp>.Instance.CurChoseServerId = msg.data[i].zoneid;
                }
            }

        }

        if (!bReConnet)
        {
            //本地登录，并且没有上次注册记录，则选择最新区
            if (UnitySingleton<GameApp>.Instance.CurLoginType == 1 && SDKManager.NoPlatform())
            {
                if (sKey == null)
                {
                    UnitySingleton<UIManager>.Instance.ShowRecommendServer();
                }
                else
                {
                    SelectServerQuestCmd selectReq = new SelectServerQuestCmd();
                    selectReq.accid = UnitySingleton<GameApp>.Instance.Accid;
                    selectReq.gametype = gameType;
                    selectReq.zoneid = sKey.ServerID;
                    selectReq.zoneindex = sKey.MaxServerID;
                    selectReq.nettype = UnitySingleton<GameApp>.Instance.NteType;
                    SendSelectServerQuestCmd(selectReq);
                    UnitySingleton<UIManager>.Instance.ShowServerWait(true);
                }
            }
            else
            {
                UnitySingleton<UIManager>.Instance.ShowServer();
            }
        }
        else
        {
            // In reconnect mode, no server list UI is shown and the connection to the game server
            // resumes at once.
            ReConnetToGameServer();
        }

    }

    /// <summary>
    /// Set by GetUserInfo when no character exists and cleared by every select-server request.
    /// GetUserInfo also reads it to reset the guide record of the first character found.
    /// </summary>
    public bool isNewRole = false;
    public void SendSelectServerQuestCmd(SelectServerQuestCmd msg)
    {
        isNewRole = false;
        // Goes out on the login connection without CRC; isNewRole is cleared first.
        GetLoginNet().SendNoCRC(MySerializer.Serialize(msg));
    }

    public void OnServerinfo(CmdInfo cmd)
    {
        Helper.Log("进入游戏.....");
        ReturnLoginOKCmd msg = MySerializer.Deserialize<ReturnLoginOKCmd>(cmd.body);
        // The user id and temporary login id are stored before the Login coroutine starts, which
        // then connects to the returned IP and port.
        UnitySingleton<GameApp>.Instance.dwUserId = msg.dwUserID;
        UnitySingleton<GameApp>.Instance.loginTempID = msg.loginTempID;
        Helper.Log("dwUserId" + msg.dwUserID + "==loginTempID: " + msg.loginTempID);
        StartCoroutine(Login(msg.pstrIP, msg.wdPort));
    }
}
