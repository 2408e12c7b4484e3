using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Linq;

#region 数据结构
public partial class Player : Role
{
    public struct TragetQuest
    {
        public string TragetName;
        public string LastTragetName;
        public uint TragetMapID;
        public Vector3 TragetPos;
        public int TragetNum;

        public int CurQuestGroupID;
        public int CurQuestID;
        public uint TragetID;

        public TragetQuest(string name,string lastname, uint id, Vector3 pos, int num,uint tragetid,int groupid,int questid)
        {
            TragetName = name;
            LastTragetName = lastname;
            TragetMapID = id;
            TragetPos = pos;
            TragetNum = num;
            CurQuestGroupID = groupid;
            CurQuestID = questid;
            TragetID = tragetid;
        }
    }

    public struct CDGoods
    {
        public int InType;              //商品类型 负数表示单品
        public UInt64 UseTime;          //使用时间
    }
    public int pMoney;			//金钱
    public int pRune;				//符石
    public int LifeExp;			//历练
    public int pGem;				//元宝
    public int Prestige;			//声望
    public int Exploit;			//功勋
    public int PhyStrength;		//体力
    public int pFeat;				//军功
    public int pMorale;			//阵营加成
    public int pPremorale;		//阵营加成
    public int pTotalExploit;				//总功勋
    public int m_nContinuousNewSign;
    public int m_BiaoCheID;		//如果是拉镖玩家，镖车的ID
    public byte UnlockDaimonNum;		//可穿戴契灵个数
    public byte CurAltarID;			//祭坛的阶段（用来判断祭坛是否需要断档）
    public byte MaxDaimonCellNum;
    public byte CurDaimonCellNum;
    public byte NextNeedLevel;
    public bool bMiniMapFinWay;		//小地图正在寻找
    public int nowWantSkill;			//人物所有技能里面正准备使用的技能,比如这个技能还在CD中,等CD过后使用,PS:仅限鼠标
    private bool bCanAutoMove;			//是否能自动寻路(用于虚拟摇杆)
    public bool IsFindWay;			//是否正在寻路
    public bool bAutoFly;				//自动寻路中飞行状态(仅为寻路中,其他时间关掉)
    public int MaxPackegItem;			//背包上限
    public int nUnlockRemainTime;		//解除格子剩余时间
    public UInt64 qwExp; 				//总的经验值，通过当前等级计算出当前
    public Byte byOccupation;			//职业
    public Byte byHead;
    public Byte byConstellation;		//星座
    public Byte byStature = 100; 				//中间值0.8-1.2 
    public uint[] HotKey = new uint[32];
    public int VipLevel
    {
        get
        {
            int templist = DataManager.Instance.Vipcongige.VipList.Count;
            int tempvip = 0;
            for (int k = templist - 1; k >= 0; k--)
            {
                if (m_Vip >= DataManager.Instance.Vipcongige.VipList[k].CostMoney)
                {
                    tempvip = k + 1;
                    break;
                }
            }
            return tempvip;
        }
    }
    public int m_Vip;
    public int PowerValue;
    public int CrystalTeam;    //0全不满足，1满足两行，2满足两行和对角，3全满足
    public UInt32 m_WingLv;			//翅膀
    public UInt32 m_nWingsExp;
    public Byte m_nWingsState;		//翅膀打开状态
    public int m_nWingsIllusionState;	//当前翅膀幻化的ID
    private Transform tranWingPos = null;
    public bool isWingOpenState = false;			//翅膀是否正在动作中
    public List<PetData> pets = new List<PetData>();    //玩家所有宠物
    public UInt32[] curUsePet = new UInt32[5];          //当前使用的宠物ID组
    public PetShowData petShowData = new PetShowData();     //当前展示的宠物
    public int petCurPackageNum;           //宠物背包当前格子上限
    public int CurEngery;                  //当前精力
    public int CurTired;                   //当前疲劳
    private CameraController cameraController = null;       //镜头组件
    public UInt32 TitleID;
    public int SitTime;                        //挂机等经验的总时长
    public int SitExp;                         //挂机有的经验
    public int SitLifeExp;                     //挂机获得的修为
    public byte socialSex;
    public byte socialAge;
    public byte socialConstellation;
    public string socialName = string.Empty;                  //名称
    public string socialAddress = string.Empty;             //籍贯
    public string socialWX = string.Empty;                  //微信
    public string socialQQ = string.Empty;                  //QQ
    public string socialSina = string.Empty;                //微博
    private float offsetRotationY = 0f;                      //获取镜头的视野范围（当前只获取Y轴的旋转，用于客户端控制角色移动方向）
    private bool bInit = false;
    private float PlayerFaceDir = 0f;
    private bool bMove = false;
    [HideInInspector]
    public NavMeshPath path;
    public int duelHonour;                         //功勋
    public int duelWinNum;
    public int duelFailNum;
    public int duelContineWinNum;
    public List<DuelRecod> duelFightRecord = new List<DuelRecod>();		//战斗记录
    public List<TempleRewardRecord> templeRecord = new List<TempleRewardRecord>();		//祭庙奖励记录
    public UInt32 FightFoeID;							//战斗对手ID
    public MyTradeInfo myTrade = new MyTradeInfo();
    public TragetQuest tragetquest = new TragetQuest();
    public AUTOSTATE AutoState = AUTOSTATE.AUTO_NULL;
    public List<UInt32> SelectWay = new List<UInt32>();
    public List<Goods> PackegGoods = new List<Goods>();			//背包物品列表
    public Dictionary<int, Goods> PlayerEquipment = new Dictionary<int, Goods>();	//身上装备信息列表
    public Equipment EquipQuick = new Equipment();
    public Dictionary<int, Dictionary<int, TagPlayerAchieves>> playerAchieves = new Dictionary<int, Dictionary<int, TagPlayerAchieves>>();
    private Dictionary<string, string> ScriptData = new Dictionary<string, string>();
    #endregion
    #region 私有属性

    #region 数据结构
    private List<CDGoods> GoodsCDList = new List<CDGoods>();
    private List<CDGoods> TypeGoodsCDList = new List<CDGoods>();   //单品CD列表
    #endregion

    #region 寻路相关
    private int tempPoint = -1;                                   //自动寻路记录上一个点，防止贴墙重置

    private float skillMovejudge = 0.1f;                                 //技能跟随

    private float NomalAttck = 0.1f;                                     //普攻判断计时器

    public int nomalSkillID = -1;                               //当前人物的普攻ID(用于判断当前武器)
    private float nomalSkillRange = -1f;                         //普攻范围
    #endregion
    //主角最后一次动作

    private Vector3 Olddir = Vector3.zero;                       //控制最后一次方向

    private Vector3 endPoint = Vector3.zero;                    //自动寻路最后一步
    private Vector3 curAutoDir = Vector3.zero;                  //自动寻路当前移动方向
    private Vector3 curAutoPoint = Vector3.zero;                //自动寻路当前寻找点

    private Vector3 OtherPlayerMoveDir = Vector3.zero;          //用于限制客户端不进行光滑移动处理
    private bool bEndMove = true;                               //移动最后一步
    private float fspeed = 6f;
    private Vector3 vdir = Vector3.zero;
    private Vector3 tempPos = Vector3.zero;                     //CG移动坐标

    private float uppostime = 0.5f;
    private Vector3 refcity = Vector3.zero;                     //平滑移动需要
    #region 自动战斗
    private string strAutoinfo = string.Empty;                  //通用自动提示
    private float bshowtime = 60f;                              //一分钟提示一次
    private float fAutousegoodstime = 0.5f;                     //使用药品检测间隔
    #endregion

    //临时变量
    private Vector3 v = Vector3.zero;
    #endregion

    //挂机用到的变量
    #region 挂机的变量
    [HideInInspector]
    public int nextPoint = 0;                           //下一个有效(非跳)的PATH点
    private bool bMoveByMsg = false;                    //客户端自主控制其他角色移动

    private bool bRotation = false;
    private bool bAction = false;

    private bool bUpdatePos = false;                    //客户端控制角色移动中闪现

    private bool bFindMap = false;                      //是否走到地图就可以了

    public UInt64 TreasureGoodsCreateID = 0;
    #endregion

    #region 

    public List<byte> UpList = new List<byte>();

    public bool bAddWeapen = false;

    #endregion
    public int OldAttackValue;
    public int CurAttackValue;

    #region AI自动战斗
    #region 全局工具
    public bool bAutoFight;
    #endregion
    #region AI攻击
    private int UseIndex = 0;
    private float skilltime = 0f;
    #endregion
    #region 自动吃药
    private bool bshowAutoinfo = false;            //进入战斗检索第一次药是否使用
    public bool bAutoUseGoods = false;             //检测自动使用状态中
    public bool bAutoPickGoods = false;            //检测是否在捡取物品
    #endregion
    #endregion
    #region  竞技场相关
    private bool InCamera = false;
    private int AreanRandomID = 0;
    #endregion

    #region 坐骑

    private Vector3 effectpos = Vector3.zero;
    private bool bAeffect = false;

    public List<Daimon> MyDaimonList = new List<Daimon>();

    public bool PetIsLeader(UInt32 pID)
    {
        if (curUsePet[0] == pID && pID != 0)
        {
            return true;
        }
        return false;
    }

    public bool PetIsInTeam(UInt32 pID)
    {
        if (pID == 0)
        {
            return false;
        }
        for (int i = 0; i < 5; i++)
        {
            if (pID == curUsePet[i])
            {
                return true;
            }
        }
        return false;
    }
    public void DeserializePet(byte[] data)
    {
        pets.Clear();
        for (int i = 0; i < 5; i++)
        {
            curUsePet[i] = 0;
        }
        BinarySerializer bin = new BinarySerializer(data);
        curUsePet[0] = bin.ReadUInt();
        curUsePet[1] = bin.ReadUInt();
        curUsePet[2] = bin.ReadUInt();
        curUsePet[3] = bin.ReadUInt();
        curUsePet[4] = bin.ReadUInt();
        petCurPackageNum = bin.ReadInt();
        CurEngery = bin.ReadInt();
        CurTired = bin.ReadInt();
        int petnum = bin.ReadInt();
        for (int i = 0; i < petnum; i++)
        {
            PetData pdata = new PetData();
            pdata.ID = bin.ReadUInt();
            if (pdata.ID <= 0)
            {
                continue;
            }
            pdata.Index = bin.ReadUInt();
            pdata.NameIndex = bin.ReadInt();
            pdata.PetShowName = bin.ReadString();
            pdata.ModelID = bin.ReadInt();
            pdata.fScale = bin.ReadFloat();
            pdata.IconID = bin.ReadInt();
            pdata.Quality = bin.ReadInt();
            pdata.startRank = bin.ReadInt();
            pdata.element = bin.ReadInt();
            pdata.petType = bin.ReadInt();
            pdata.level = bin.ReadByte();
            pdata.maxLevel = bin.ReadByte();
            pdata.CurExp = bin.ReadUInt();
            pdata.CurMaxExp = bin.ReadUInt();
            pdata.Hp = bin.ReadUInt();
            pdata.AddHp = bin.ReadUInt();
            pdata.Mp = bin.ReadUInt();
            pdata.AddMp = bin.ReadUInt();
            pdata.PhyMinAttack = bin.ReadInt();
            pdata.PhyMinAddAttack = bin.ReadInt();
            pdata.PhyMaxAttack = bin.ReadInt();
            pdata.PhyMaxAddAttack = bin.ReadInt();
            pdata.EleMinAttack = bin.ReadInt();
            pdata.EleMinAddAttack = bin.ReadInt();
            pdata.EleMaxAttack = bin.ReadInt();
            pdata.EleMaxAddAttack = bin.ReadInt();
            pdata.PhyDefense = bin.ReadInt();
            pdata.PhyAddDefense = bin.ReadInt();
            pdata.EleDefense = bin.ReadInt();
            pdata.EleAddDefense = bin.ReadInt();
            pdata.CtValue = bin.ReadInt();
            pdata.CtAddValue = bin.ReadInt();
            pdata.HitValue = bin.ReadInt();
            pdata.HitAddValue = bin.ReadInt();
            pdata.DodgeValue = bin.ReadInt();
            pdata.DodgeAddValue = bin.ReadInt();
            pdata.TenValue = bin.ReadInt();
            pdata.TenAddValue = bin.ReadInt();
            pdata.curEnergy = bin.ReadInt();
            pets.Add(pdata);
        }
    }

    Dictionary<UInt32, List<UInt32>> PetSkillBook = new Dictionary<UInt32, List<UInt32>>();//宠物技能书数据
    #region 宠物技能书

    public void DeserializePetSkillBook(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        UInt32 count = bin.ReadUInt();
        for (UInt32 i = 0; i < count; i++)
        {
            UInt32 skillID = bin.ReadUInt();
            UInt32 skilllevelcount = bin.ReadUInt();
            List<UInt32> levellist = new List<UInt32>();
            for (UInt32 j = 0; j < skilllevelcount; j++)
            {
                levellist.Add(bin.ReadUInt());
            }
            PetSkillBook[skillID] = levellist;
        }
        bin = null;
    }

    public bool PetSkillIsLearned(UInt32 SkillID, UInt32 Level)
    {
        if (PetSkillBook.ContainsKey(SkillID))
        {
            if (PetSkillBook[SkillID].Contains(Level))
            {
                return true;
            }
            return false;
        }
        return false;
    }
    #endregion
    #region  宠物技能
    public void DeserializePetSkill(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int tempcount = bin.ReadInt();
        for (int i = 0; i < tempcount; i++)
        {
            UInt32 petid = bin.ReadUInt();
            UInt32 skillcount = bin.ReadUInt();
            OnePetSkillInfo info = new OnePetSkillInfo();
            for (UInt32 j = 0; j < skillcount; j++)
            {
                PlayersPetSkill skillinfo = new PlayersPetSkill();
                skillinfo.SkillID = bin.ReadUInt();
                skillinfo.SkillLevel = bin.ReadUInt();
                skillinfo.SkillType = bin.ReadUInt();
                info.skills.Add(skillinfo);
            }
            DataManager.Instance.playerPetSkillList[petid] = info;
        }
        bin = null;
    }
    #endregion

    public void DeserializePetShow(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        petShowData.PetID = bin.ReadUInt();
        if (petShowData.PetID > 0)
        {
            petShowData.NameIndex = bin.ReadInt();
            petShowData.PetShowName = bin.ReadString();
            petShowData.ModelID = bin.ReadInt();
            petShowData.fScale = bin.ReadFloat();
            petShowData.Quanity = bin.ReadInt();
            petShowData.Star = bin.ReadInt();
        }
        else
        {
            petShowData.PetID = 0;
        }
        bin = null;
    }

    public void UpdatePetShow(MSGS2C_SHOWNEWPET pet)
    {
        bool bequip = false;
        if (petShowData.PetID != 0 && (pet.nPetID != petShowData.PetID || pet.modelid != petShowData.ModelID))
        {
            PetManager.Instance.DelPet(petShowData.PetID);
        }
        else
        {
            if (pet.fCubage == petShowData.fScale && pet.modelid == petShowData.ModelID)
            {
                bequip = true;
            }
        }
        petShowData.PetID = pet.nPetID;
        petShowData.fScale = pet.fCubage;
        petShowData.ModelID = pet.modelid;
        petShowData.NameIndex = pet.nShowNameIndex;
        petShowData.PetShowName = pet.szName;
        petShowData.Quanity = pet.quality;
        petShowData.Star = pet.rank;
        if (petShowData.PetID != 0 && HasModel && bequip)
        {
            PetManager.Instance.UpdatePet(petShowData.PetID, this);
        }
        else if (petShowData.PetID != 0 && HasModel && gameObject.activeSelf)
        {
            PetManager.Instance.CreatePet(petShowData.PetID, this);
        }
    }


    public PetShowData GEtPetShowData()
    {
        return petShowData;
    }

    public void ShowPet()
    {
        if (petShowData.PetID != 0)
        {
            PetManager.Instance.CreatePet(petShowData.PetID, this);
        }
    }

    public void HidePet()
    {
        if (petShowData.PetID != 0)
        {
            PetManager.Instance.DelPet(petShowData.PetID);
        }
    }

    public PetData GetPetData(UInt32 petID)
    {
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].ID == petID)
            {
                return pets[i];
            }
        }
        return null;
    }

    public void AddPet(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        PetData pdata = new PetData();
        pdata.ID = bin.ReadUInt();
        pdata.Index = bin.ReadUInt();
        pdata.NameIndex = bin.ReadInt();
        pdata.PetShowName = bin.ReadString();
        pdata.ModelID = bin.ReadInt();
        pdata.fScale = bin.ReadFloat();
        pdata.IconID = bin.ReadInt();
        pdata.Quality = bin.ReadInt();
        pdata.startRank = bin.ReadInt();
        pdata.element = bin.ReadInt();
        pdata.petType = bin.ReadInt();
        pdata.level = bin.ReadByte();
        pdata.maxLevel = bin.ReadByte();
        pdata.CurExp = bin.ReadUInt();
        pdata.CurMaxExp = bin.ReadUInt();
        pdata.Hp = bin.ReadUInt();
        pdata.AddHp = bin.ReadUInt();
        pdata.Mp = bin.ReadUInt();
        pdata.AddMp = bin.ReadUInt();
        pdata.PhyMinAttack = bin.ReadInt();
        pdata.PhyMinAddAttack = bin.ReadInt();
        pdata.PhyMaxAttack = bin.ReadInt();
        pdata.PhyMaxAddAttack = bin.ReadInt();
        pdata.EleMinAttack = bin.ReadInt();
        pdata.EleMinAddAttack = bin.ReadInt();
        pdata.EleMaxAttack = bin.ReadInt();
        pdata.EleMaxAddAttack = bin.ReadInt();
        pdata.PhyDefense = bin.ReadInt();
        pdata.PhyAddDefense = bin.ReadInt();
        pdata.EleDefense = bin.ReadInt();
        pdata.EleAddDefense = bin.ReadInt();
        pdata.CtValue = bin.ReadInt();
        pdata.CtAddValue = bin.ReadInt();
        pdata.HitValue = bin.ReadInt();
        pdata.HitAddValue = bin.ReadInt();
        pdata.DodgeValue = bin.ReadInt();
        pdata.DodgeAddValue = bin.ReadInt();
        pdata.TenValue = bin.ReadInt();
        pdata.TenAddValue = bin.ReadInt();
        pdata.curEnergy = bin.ReadInt();
        pets.Add(pdata);
        UIManager.Instance.GetUIPapkage().ChangePetNum(pdata, 1);
        bin = null;
    }

    public void DeletPet(UInt32 petid)
    {
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].ID == petid)
            {
                pets.RemoveAt(i);
                break;
            }
        }
    }
    public void ReshPet(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        PetData pdata = new PetData();
        pdata.ID = bin.ReadUInt();
        pdata.Index = bin.ReadUInt();
        pdata.NameIndex = bin.ReadInt();
        pdata.PetShowName = bin.ReadString();
        pdata.ModelID = bin.ReadInt();
        pdata.fScale = bin.ReadFloat();
        pdata.IconID = bin.ReadInt();
        pdata.Quality = bin.ReadInt();
        pdata.startRank = bin.ReadInt();
        pdata.element = bin.ReadInt();
        pdata.petType = bin.ReadInt();
        pdata.level = bin.ReadByte();
        pdata.maxLevel = bin.ReadByte();
        pdata.CurExp = bin.ReadUInt();
        pdata.CurMaxExp = bin.ReadUInt();
        pdata.Hp = bin.ReadUInt();
        pdata.AddHp = bin.ReadUInt();
        pdata.Mp = bin.ReadUInt();
        pdata.AddMp = bin.ReadUInt();
        pdata.PhyMinAttack = bin.ReadInt();
        pdata.PhyMinAddAttack = bin.ReadInt();
        pdata.PhyMaxAttack = bin.ReadInt();
        pdata.PhyMaxAddAttack = bin.ReadInt();
        pdata.EleMinAttack = bin.ReadInt();
        pdata.EleMinAddAttack = bin.ReadInt();
        pdata.EleMaxAttack = bin.ReadInt();
        pdata.EleMaxAddAttack = bin.ReadInt();
        pdata.PhyDefense = bin.ReadInt();
        pdata.PhyAddDefense = bin.ReadInt();
        pdata.EleDefense = bin.ReadInt();
        pdata.EleAddDefense = bin.ReadInt();
        pdata.CtValue = bin.ReadInt();
        pdata.CtAddValue = bin.ReadInt();
        pdata.HitValue = bin.ReadInt();
        pdata.HitAddValue = bin.ReadInt();
        pdata.DodgeValue = bin.ReadInt();
        pdata.DodgeAddValue = bin.ReadInt();
        pdata.TenValue = bin.ReadInt();
        pdata.TenAddValue = bin.ReadInt();
        pdata.curEnergy = bin.ReadInt();
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].ID == pdata.ID)
            {
                pets[i] = pdata;
                break;
            }
        }
        bin = null;
    }

    public bool GetCurElementPet(int elementType, int num)
    {
        int tempnum = 0;
        for (int i = 0; i < curUsePet.Length; i++)
        {
            if (curUsePet[i] != 0)
            {
                if (GetPetData(curUsePet[i]).element == elementType)
                {
                    tempnum++;
                }
            }
        }
        if (tempnum >= num)
        {
            return true;
        }
        return false;
    }

    public int PetSort(PetData a, PetData b)
    {
        if (a.Quality < b.Quality) //宠物品质
        {
            return -1;
        }
        else if (a.Quality == b.Quality)
        {
            if (a.startRank < b.startRank) //宠物星星
            {
                return -1;
            }
            else if (a.startRank == b.startRank)
            {
                if (a.level < b.level) //宠物等级
                {
                    return -1;
                }
                else
                    return 1;
            }
        }
        return 1;
    }

    public Dictionary<int, int> playerActives = new Dictionary<int, int>();
    public Dictionary<int, int> playerActivesMap = new Dictionary<int, int>();	//副本活跃计算状态索引：副本ID，类型(0可奖励,1已奖励)

    public int GetActivesStep(int id)
    {
        if (playerActivesMap.ContainsKey(id))
        {
            return playerActivesMap[id];
        }
        else
            return -1;//表示活动未完成
    }
    #endregion
    #region 装备区域
    /// <summary>
    /// 更新自己交易所需要数据
    /// </summary>
    /// <param name="trades"></param>
    public void UpdateMyTrade(TradeMemberInfo trades)
    {
        myTrade.tradeID = trades.charid;
        myTrade.szFamilyJob = trades.byJob;
        myTrade.familylevel = (uint)trades.level;
    }
    /// <summary>
    /// 背包是否已经满了
    /// </summary>
    /// <returns></returns>
    public bool PackegIsFull(int type)
    {
        if (type == 1)
        {
            if (PackegGoods.Count == MaxPackegItem)
            {
                return true;
            }
            return false;
        }
        else if (type == 2)
        {
            if (pets.Count == petCurPackageNum)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// 添加一个背包物品
    /// </summary>
    /// <param name="obj"></param>
    public void AddPackegGoods(Goods obj)
    {
        int tempPos = GetGoodsPos(obj.ID);
        if (tempPos != -1)
        {
            PackegGoods[tempPos].Amount = obj.Amount;
            UIManager.Instance.ChangeGoods(obj, 1);
        }
        else
        {
            PackegGoods.Add(obj);
            UIManager.Instance.ChangeGoods(obj, 3);
        }
    }
    #region 特殊地图处理复活
    /// <summary>
    /// 指定血量后复活
    /// </summary>
    /// <param name="hp"></param>
    public void Relive(UInt32 hp, UInt32 mp)
    {
        ChangeHp(hp);
        ChangeMp(mp);
        SetIsAlive(true);
        EffectManager.Instance.PlaySimpleOnRole(2000, this, 3, 10.0f);
        if (animator != null)
        {
            animator.SetAlive();
        }
        if (isMain)
        {
            SoundManager.Instance.PlaySoundForce("p_sound808");
            UIManager.Instance.CloseDeathTip();
        }
    }
    #endregion

    /// <summary>
    /// 更换物品所在物品栏
    /// </summary>
    /// <param name="goodsid"></param>
    /// <param name="pos"></param>
    public void ChangeGoodsPos(UInt32 goodsid, int pos)
    {
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (PackegGoods[i].ID == goodsid)
            {
                PackegGoods[i].PackegPos = pos;
                break;
            }
        }
    }
    /// <summary>
    /// 是否有升级礼包
    /// </summary>
    /// <returns></returns>
    public int GetLevelUpAwardData()
    {
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            GoodsData goodsdata = GoodsManager.Instance.GetGoods(PackegGoods[i].OrgName);
            if (goodsdata == null)
            {
                continue;
            }
            int startindex = DataManager.Instance.OtherSettingInfo.LevelUpItemAreaInfo.StartIndex;
            int endindex = DataManager.Instance.OtherSettingInfo.LevelUpItemAreaInfo.EndIndex;
            if (goodsdata.GoodIndex >= startindex && goodsdata.GoodIndex <= endindex)
            {
                return goodsdata.GoodIndex;
            }
            goodsdata = null;
        }
        return 0;
    }
    /// <summary>
    /// 排个序吧
    /// </summary>
    public void SortPackage()
    {
        PackegGoods.Sort(ComperPackegPos);
    }
    /// <summary>
    /// 序列化背包信息
    /// </summary>
    /// <param name="data"></param>
    public void DeserializePackeg(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        MaxPackegItem = bin.ReadInt();
        nUnlockRemainTime = bin.ReadInt();
        if (nUnlockRemainTime <= (int)(GameApp.Instance.ServerTime / 1000))
        {
            nUnlockRemainTime = 0;
        }
        PackegGoods.Clear();
        int num = bin.ReadInt();
        for (int i = 0; i < num; i++)
        {
            Goods tempobj = new Goods();
            tempobj.PackegPos = bin.ReadInt();
            tempobj.SetBaseInfo(bin);
            AddPackegGoods(tempobj);
            tempobj = null;
        }
        bin = null;
        PackegGoods.Sort(ComperPackegPos);
    }
    int ComperPackegPos(Goods a, Goods b)
    {
        return a.PackegPos < b.PackegPos ? -1 : 1;
    }
    /// <summary>
    /// 删除一个物品
    /// </summary>
    /// <param name="goodsid"></param>
    public void DeletePackegGoods(UInt32 goodsid)
    {
        int tempPos = GetGoodsPos(goodsid);       //查找物品位置
        if (tempPos != -1)
        {
            UIManager.Instance.ChangeGoods(PackegGoods[tempPos], 2);
            PackegGoods.RemoveAt(tempPos);
        }
    }
    /// <summary>
    /// 修改物品数量
    /// </summary>
    /// <param name="goodsid"></param>
    /// <param name="num"></param>
    public void ChangeGoodsNum(UInt32 goodsid, int num)
    {
        int tempPos = GetGoodsPos(goodsid);       //查找物品位置
        if (tempPos != -1)
        {
            PackegGoods[tempPos].Amount = num;
            UIManager.Instance.ChangeGoods(PackegGoods[tempPos], 1);
        }
    }
    /// <summary>
    /// 获取物品在列表中的位置
    /// </summary>
    /// <param name="goodsid"></param>
    /// <returns></returns>
    public int GetGoodsPos(UInt32 goodsid)
    {
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (goodsid.Equals(PackegGoods[i].ID))
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// 获取物品
    /// </summary>
    /// <param name="goodsid"></param>
    /// <returns></returns>
    public Goods GetGoods(UInt32 goodsid)
    {
        int temp = GetGoodsPos(goodsid);
        if (temp != -1)
        {

            return PackegGoods[temp];
        }
        return null;
    }
    /// <summary>
    /// 名字查找物品在背包中的位置
    /// </summary>
    /// <param name="orgname"></param>
    /// <returns></returns>
    public Goods GetGoods(string orgname)
    {
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (orgname.Equals(PackegGoods[i].OrgName))
            {
                return PackegGoods[i];
            }
        }
        return null;
    }
    public bool UseGoodsByCreateID(UInt64 createid)
    {
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (createid.Equals(PackegGoods[i].m_CreateID))
            {
                UseGoods(PackegGoods[i], 1, false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取宠物在向量组内的位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetPetPosByIndex(int index)
    {
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].Index == index)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// 获取相同物品的总数量
    /// </summary>
    /// <param name="orgname"></param>
    /// <returns></returns>
    public int GetSameGoodsNum(string orgname)
    {
        int tempnum = 0;
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (orgname.Equals(PackegGoods[i].OrgName))
            {
                tempnum += PackegGoods[i].Amount;
            }
        }
        return tempnum;
    }
    /// <summary>
    /// 获取一个确定物品
    /// </summary>
    /// <param name="orgname"></param>
    /// <returns></returns>
    public int GetGoodsNumbers(string orgname)
    {
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (orgname.Equals(PackegGoods[i].OrgName))
            {
                return PackegGoods[i].Amount;
            }
        }
        return 0;
    }
    /// <summary>
    /// 通过指定ID获取物品名字
    /// </summary>
    /// <param name="goodsid">物品的ID</param>
    /// <returns>物品名字</returns>
    public string GetGoodsOrgName(int goodsid)
    {
        string orgname = string.Empty;
        if (GetPlayerGoods(goodsid) != null)
        {
            orgname = GetPlayerGoods(goodsid).OrgName;
        }
        return orgname;
    }
    /// <summary>
    /// 根据所在背包位置获取物品
    /// </summary>
    /// <param name="packegpos">物品所在位置</param>
    /// <returns></returns>
    public Goods GetGoods(int packegpos)
    {
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (packegpos.Equals(PackegGoods[i].PackegPos))
            {
                return PackegGoods[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据装备类型获取指定装备存在的位置
    /// </summary>
    /// <param name="type">被查询的类型</param>
    /// <returns>可以装备物品的存放位置</returns>
    public int GetFirstTypeGoods(int type)
    {
        foreach (Goods temp in PackegGoods)
        {
            if (GoodsManager.Instance.GetGoods(temp.OrgName).EquipType == type)
            {
                return temp.PackegPos;
            }
        }
        Helper.LogError("not found this type in packeg " + type);
        return -1;                                          //包裹中不存在此装备
    }

    /// <summary>
    /// 判断装备是否好用
    /// </summary>
    /// <param name="goods"></param>
    /// <returns></returns>
    public bool BetterGoods(Goods goods)
    {
        bool bBetter = false;

        if (null != goods)
        {
            GoodsData gData = GoodsManager.Instance.GetGoods(goods.OrgName);
            if (null != gData)
            {
                //对于神兵而言
                if (gData.EquipType == ((uint)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON) && gData.OccLimit != byOccupation)
                {
                    return false;
                }
                if (gData.LevelLimit > byLevel)
                {
                    return false;
                }
                if (gData.Type == (int)GOODS_TYPE.GOODS_TYPE_EQUIPMENT)
                {
                    Goods tempeData = GetEquipment((int)gData.EquipType);
                    if (tempeData == null)
                    {
                        if (goods.GetAttackValue() > 0)
                        {
                            bBetter = true;
                        }
                        else
                        {
                            bBetter = false;
                        }
                    }
                    else
                    {
                        if (GoodsManager.Instance.ComperGoodsAttack(goods, tempeData) == 1)
                        {
                            bBetter = true;
                        }
                    }
                }
            }
        }

        return bBetter;
    }

    /// <summary>
    /// 装备物品到装备栏
    /// </summary>
    /// <param name="pos">装备的位置</param>
    /// <param name="item">装备的的信息</param>
    public void AddEquipment(int pos, Goods item)
    {
        if (!PlayerEquipment.ContainsKey(pos))
        {
            PlayerEquipment.Add(pos, item);
        }
        else
        {
            PlayerEquipment[pos] = item;
        }
    }

    public void AddEquipment(int pos, Goods item, bool bDeserialize)
    {
        if (!PlayerEquipment.ContainsKey(pos))
        {
            PlayerEquipment.Add(pos, item);
        }
        else
        {
            PlayerEquipment[pos] = item;
        }
    }

    public bool bEquipOnEquipment()
    {
        if (PlayerEquipment.Count == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// 根据ID查询是否已装备
    /// </summary>
    /// <param name="goodsid"></param>
    /// <returns></returns>
    public bool BInEquip(UInt32 goodsid)
    {
        foreach (Goods temp in PlayerEquipment.Values)
        {
            if (temp.ID == goodsid)
            {
                return true;
            }
        }
        return false;
    }

    public Goods GetEquipment(int pos)
    {
        if (PlayerEquipment.Count == 0)
        {
            return null;
        }

        if (PlayerEquipment.ContainsKey(pos))
        {
            string a = PlayerEquipment[pos].OrgName;
            Goods b = PlayerEquipment[pos];
            if (b == null)
            {
                Helper.LogWarning("===PlayerEquipment[pos]==null ====" + a);
            }
            return PlayerEquipment[pos];
        }
        return null;
    }

    public void DeleteEquip(int pos)
    {
        if (PlayerEquipment.ContainsKey(pos))
        {
            UIManager.Instance.ChangeGoods(PlayerEquipment[pos], 2);
            PlayerEquipment.Remove(pos);
        }
        else
        {
            Helper.LogWarning("卸载装备出错 " + pos);
        }
    }
    /// <summary>
    /// 检索身体上装备是否有指定ID的物品
    /// </summary>
    /// <param name="goodsid"></param>
    /// <returns></returns>
    public Goods GetEquipmentByID(UInt32 goodsid)
    {
        foreach (Goods temp in PlayerEquipment.Values)
        {
            if (temp.ID == goodsid)
            {
                return temp;
            }
        }
        return null;
    }

    public void DeserializeEquipment(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int temp = bin.ReadInt();
        PlayerEquipment.Clear();
        for (int i = 0; i < temp; i++)
        {
            int epos = bin.ReadInt();
            Goods temobj = new Goods();
            temobj.SetBaseInfo(bin);
            AddEquipment(epos, temobj, true);
            temobj = null;
        }
        bin = null;
    }
    #endregion
    #region 换装

    private int oldequipmentindex;

    public void ChangeEquipmentShow(int goodsIndex, bool OnOrOff)
    {
        if (!bShowModel)
        {
            oldequipmentindex = goodsIndex;
        }
        else
        {
            oldequipmentindex = 0;
        }
        if (GraphicsID == 0 || (UseHumAction && GraphicsID != 0))
        {
            if (HasModel && bShowModel)
            {
                if (GraphicsID == 0)
                {
                    EquipAssetsManager.Instance.ChangeEquip(MainModel, GetCurEquip(), new PlayerDisplay(byGender, byOccupation, byHead, byStature, byConstellation));
                }
                if (GoodsManager.Instance.GetGoods(goodsIndex).EquipType == (int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON && HasModel && bShowModel)
                {
                    if (OnOrOff)
                    {
                        animator.ChangeAnimator(byOccupation, byGender, goodsIndex);//换动作
                    }
                    else
                    {
                        animator.ChangeAnimator(byOccupation, byGender, -1);//换动作
                    }
                }
            }
        }
    }

    public void ShowModelShowEuqip()
    {
        if (EquipQuick.CharEuipID[(int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON] != 0)
        {
            ChangeEquipmentShow(EquipQuick.CharEuipID[(int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON], true);
        }
        else
        {
            if (oldequipmentindex != 0)
            {
                ChangeEquipmentShow(oldequipmentindex, false);
            }
        }
    }

    /// <summary>
    /// 换上一个装备
    /// </summary>
    /// <param name="msg"></param>
    public void ChangeEquipment(MSGS2C_EQUIP msg)
    {
        Goods packgequip = GetGoods((uint)msg.nEquipID);//包裹中的装备信息

        GoodsData gData = GoodsManager.Instance.GetGoods(packgequip.OrgName);
        if (gData != null)
        {
            if (gData.EquipType == (int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON)
            {
                SoundManager.Instance.PlaySoundForce("u_sound509");
            }
            else if (gData.EquipType >= (int)GOODS_EQUIPTYPE.GOODS_EQUIP_HEAD && gData.EquipType <= (int)GOODS_EQUIPTYPE.GOODS_EQUIP_BELT)
            {
                SoundManager.Instance.PlaySoundForce("u_sound504");
            }
            else if (gData.EquipType >= (int)GOODS_EQUIPTYPE.GOODS_EQUIP_NECKLACE && gData.EquipType <= (int)GOODS_EQUIPTYPE.GOODS_EQUIP_RIGHTRING)
            {
                SoundManager.Instance.PlaySoundForce("u_sound510");
            }
        }
        if (msg.nStatus == (int)EQUIPNEW.EQUIPNEW_REPLACE)
        {
            Goods bodyequip = GetEquipment(msg.nEquipPosType);//身上装备
            if (bodyequip != null && packgequip != null)
            {
                bodyequip.PackegPos = msg.nAddBackPackPosIndex;
                DeleteEquip(msg.nEquipPosType);
                AddEquipment(msg.nEquipPosType, packgequip);
                UIManager.Instance.EquipEquipment(msg.nEquipPosType);
                DeletePackegGoods((uint)msg.nEquipID);
                AddPackegGoods(bodyequip);
            }
        }
        else if (msg.nStatus == (int)EQUIPNEW.EQUIPNEW_NULLWEAR)
        {
            AddEquipment(msg.nEquipPosType, packgequip);
            DeletePackegGoods((uint)msg.nEquipID);
            UIManager.Instance.EquipEquipment(msg.nEquipPosType);
        }
        ChangeEquipmentShow(GoodsManager.Instance.GetGoods(packgequip.OrgName).GoodIndex, true);
        packgequip = null;
    }
    public void OnEquip(Goods goods)
    {
        GoodsData goodsdata = GoodsManager.Instance.GetGoods(goods.OrgName);
        if (goodsdata != null)
        {
            AddEquipment((int)goodsdata.EquipType, goods);
            ChangeEquipmentShow(goodsdata.GoodIndex, true);
        }
    }
    /// <summary>
    /// 卸载一个装备
    /// </summary>
    /// <param name="msg"></param>
    public void UnEquip(MSGS2C_UNEQUIP msg)
    {
        Goods item = GetEquipment(msg.nPos);
        if (item != null && item.ID.Equals((uint)msg.nID))
        {
            if (msg.nBackPackIndex != -1)
            {
                item.PackegPos = msg.nBackPackIndex;
                DeleteEquip(msg.nPos);
                UIManager.Instance.EquipEquipment(msg.nPos);
                AddPackegGoods(item);
                ChangeEquipmentShow(GoodsManager.Instance.GetGoods(item.OrgName).GoodIndex, false);
                item = null;
            }
            else
            {
                DeleteEquip(msg.nPos);
                UIManager.Instance.EquipEquipment(msg.nPos);
                ChangeEquipmentShow(GoodsManager.Instance.GetGoods(item.OrgName).GoodIndex, false);
                item = null;
            }
        }
    }

    /// <summary>
    /// 显示或者隐藏武器
    /// </summary>
    public void SetWeaponShow(bool bShow)
    {
        Transform weaponTran = null;
        if (MainModel != null)
        {
            if (byOccupation == 2)
            {
                weaponTran = MainModel.transform.Find("BodyRig/Hips/Spine/Chest/L_Shoulder/L_Upper_Arm/L_Lower_Arm/L_Hand/L_Weapon");
            }
            else
            {
                weaponTran = MainModel.transform.Find("BodyRig/Hips/Spine/Chest/R_Shoulder/R_Upper_Arm/R_Lower_Arm/R_Hand/R_Weapon");
            }
            if (weaponTran != null)
            {
                weaponTran.gameObject.SetActive(bShow);
            }
        }
    }
    #endregion
    #region 获取实体装备信息
    public Goods GetPlayerGoods(int goodsid)
    {
        int pos = 0;
        return GetPlayerGoods(goodsid, out pos);
    }

    public bool SkillIsEquip(uint sID)
    {
        for (int i = 0; i < 5; i++)
        {
            if (HotKey[i] == sID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 通过ID找到装备装备道具
    /// </summary>
    /// <param name="goodsid"></param>
    /// <param name="pos">1表示存在于包裹</param>
    /// <returns></returns>
    public Goods GetPlayerGoods(int goodsid, out int pos)
    {
        pos = 0;
        Goods goods = null;
        goods = GetGoods((uint)goodsid);
        if (goods != null)
        {
            pos = 1;
            return goods;
        }
        for (int i = 0; i < (int)GOODS_EQUIPTYPE.GOODS_EQUIP_MAX; i++)
        {
            Goods tempgoods = GetEquipment(i);
            if (tempgoods != null)
            {
                if (tempgoods.ID == goodsid)
                {
                    pos = 2;
                    return tempgoods;
                }
            }
        }
        return null;
    }
    #endregion

    #region 处理快速装备数据
    public void DeserializeEquipQuick(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        DeserializeEquipQuick(bin);
        bin = null;
    }
    public void DeserializeEquipQuick(BinarySerializer bin)
    {
        int count = bin.ReadInt();
        for (int i = 0; i < count; i++)
        {
            UInt32 getpos = bin.ReadUInt();
            EquipQuick.CharEuipID[getpos] = bin.ReadInt();
            EquipQuick.CharQuipLevel[getpos] = bin.ReadInt();
            EquipQuick.RefineLevel[getpos] = bin.ReadInt();
            EquipQuick.InlayHole1[getpos] = bin.ReadInt();
            EquipQuick.InlayHole2[getpos] = bin.ReadInt();
            EquipQuick.InlayHole3[getpos] = bin.ReadInt();
            EquipQuick.InlayHole4[getpos] = bin.ReadInt();
            EquipQuick.InlayHole5[getpos] = bin.ReadInt();
        }
    }

    public bool ChangeEuqipQuick(int pos, int index, int level, byte[] data)
    {
        bool showbgchange = false;
        int oldrefine = EquipQuick.GetRefineEffect((EQUIPMENT_COLUMN)(pos));
        int oldinlay = EquipQuick.GetInlayEffect((EQUIPMENT_COLUMN)(pos));
        if (EquipQuick.CharEuipID[pos] != index)
        {
            showbgchange = true;
        }
        EquipQuick.CharEuipID[pos] = index;
        EquipQuick.CharQuipLevel[pos] = level;
        if (data != null)
        {
            BinarySerializer bin = new BinarySerializer(data);
            EquipQuick.RefineLevel[pos] = bin.ReadInt();
            EquipQuick.InlayHole1[pos] = bin.ReadInt();
            EquipQuick.InlayHole2[pos] = bin.ReadInt();
            EquipQuick.InlayHole3[pos] = bin.ReadInt();
            EquipQuick.InlayHole4[pos] = bin.ReadInt();
            EquipQuick.InlayHole5[pos] = bin.ReadInt();
            bin = null;
        }
        else
        {
            EquipQuick.RefineLevel[pos] = 0;
            EquipQuick.InlayHole1[pos] = 0;
            EquipQuick.InlayHole2[pos] = 0;
            EquipQuick.InlayHole3[pos] = 0;
            EquipQuick.InlayHole4[pos] = 0;
            EquipQuick.InlayHole5[pos] = 0;
        }
        if (!showbgchange)
        {
            if (pos == (int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON)
            {
                if (oldrefine != EquipQuick.GetRefineEffect((EQUIPMENT_COLUMN)(pos)) || oldinlay != EquipQuick.GetInlayEffect((EQUIPMENT_COLUMN)(pos)))
                {
                    showbgchange = true;
                }
            }
        }
        return showbgchange;
    }
    #endregion
    #region 处理脚本数据
    public void AddScripData(string key, string strvalue)
    {
        if (!ScriptData.ContainsKey(key))
        {
            ScriptData.Add(key, strvalue);
            if (key == "PLAYER_FIRST_RECHARGE")
            {
                int temp = 0;
                int.TryParse(strvalue, out temp);
                SetFlySprite(temp);
            }
        }
        else
        {
            ChangeDataValue(key, strvalue);
        }
    }

    public void ChangeDataValue(string key, string strvalue)
    {
        if (ScriptData.ContainsKey(key))
        {
            ScriptData[key] = strvalue;
            if (key == "PLAYER_FIRST_RECHARGE")
            {
                int temp = 0;
                int.TryParse(strvalue, out temp);
                SetFlySprite(temp);
            }
        }
        else
        {
            AddScripData(key, strvalue);
        }
        UIManager.Instance.UpdateNumExpress();
        GameCenterOD(key, strvalue);
    }

    public void GameCenterOD(string key, string strvalue)
    {
#if UNITY_IOS
        {
            if (key == CONST_SCRIPT_KEY.KEY_PCARD_BASE_EXP_DAYS)
            {
                UnitySingleton<IOSGameCenter>.Instance.SubmitGCAchivement(key, strvalue, null);
            }
            else if (key == CONST_SCRIPT_KEY.KEY_PCARD_TOTAL_EXP_DAYS)
            {
                UnitySingleton<IOSGameCenter>.Instance.SubmitGCAchivement(key, strvalue, null);
            }
        }
#endif
    }

    public string GetScriptDataValue(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return string.Empty;
        }
        if (ScriptData.ContainsKey(key))
        {
            return ScriptData[key];
        }
        return string.Empty;
    }

    public int GetIntData(string key)
    {
        string temp = GetScriptDataValue(key);
        int value = 0;
        if (Int32.TryParse(temp, out value))
        {
            return value;
        }
        return 0;
    }
    #endregion
    #region 物品CD 物品使用
    public void DeserializeGoodsCDListData(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        for (int i = 0; i < num; i++)
        {
            CDGoods addCDGood = new CDGoods();
            addCDGood.InType = bin.ReadInt();
            addCDGood.UseTime = bin.ReadULong();
            AddGoodsCD(addCDGood);
        }
    }

    private void AddGoodsCD(CDGoods addcd)
    {
        for (int i = 0; i < GoodsCDList.Count; i++)
        {
            if (GoodsCDList[i].InType == addcd.InType)
            {
                GoodsCDList.RemoveAt(i);
                break;
            }
        }
        GoodsCDList.Add(addcd);
    }

    public void DeserializeTypeGoodsCDListData(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        for (int i = 0; i < num; i++)
        {
            CDGoods addCDGood = new CDGoods();
            addCDGood.InType = bin.ReadInt();
            addCDGood.UseTime = bin.ReadULong();
            AddTypeGoodsCD(addCDGood);
        }
    }

    private void AddTypeGoodsCD(CDGoods addcd)
    {
        for (int i = 0; i < TypeGoodsCDList.Count; i++)
        {
            if (TypeGoodsCDList[i].InType == addcd.InType)
            {
                TypeGoodsCDList.RemoveAt(i);
                break;
            }
        }
        TypeGoodsCDList.Add(addcd);
    }

    public void DeleteGoodsCD(Goods goods)
    {
        GoodsData baseData = GoodsManager.Instance.GetGoods(goods.OrgName);
        for (int i = 0; i < GoodsCDList.Count; i++)
        {
            if (GoodsCDList[i].InType == baseData.GoodIndex)
            {
                GoodsCDList.RemoveAt(i);
                return;
            }
        }
        int temptype = goods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_COOLDOWN);
        if (temptype == 0)
        {
            return;
        }
        for (int i = 0; i < TypeGoodsCDList.Count; i++)
        {
            if (TypeGoodsCDList[i].InType == temptype)
            {
                TypeGoodsCDList.RemoveAt(i);
                return;
            }
        }
    }

    public int GetGoodsCD(Goods goods)
    {
        int sysTime = 0;
        int totalTime = goods.GetAddValue(EGOODS_ADDON_PRO.EGAP_COOLDOWN);
        if (totalTime == 0)
        {
            return sysTime;
        }
        GoodsData baseData = GoodsManager.Instance.GetGoods(goods.OrgName);
        for (int i = 0; i < GoodsCDList.Count; i++)
        {
            if (GoodsCDList[i].InType == baseData.GoodIndex)
            {
                sysTime = totalTime - (((int)(GameApp.Instance.ServerTime - GoodsCDList[i].UseTime))) / 1000;
                if (sysTime <= 0 || GameApp.Instance.ServerTime < GoodsCDList[i].UseTime)
                {
                    GoodsCDList.RemoveAt(i);
                    return 0;
                }
                else
                {
                    return sysTime;
                }
            }
        }
        int temptype = goods.GetAddValue2(EGOODS_ADDON_PRO.EGAP_COOLDOWN);
        if (temptype == 0)
        {
            return sysTime;
        }
        for (int i = 0; i < TypeGoodsCDList.Count; i++)
        {
            if (TypeGoodsCDList[i].InType == temptype)
            {
                sysTime = totalTime - (((int)(GameApp.Instance.ServerTime - TypeGoodsCDList[i].UseTime))) / 1000;
                if (sysTime <= 0)
                {
                    TypeGoodsCDList.RemoveAt(i);
                    return 0;
                }
                else
                {
                    return sysTime;
                }
            }
        }
        return sysTime;
    }

    public void AddNewGoodCD(int goodsindex, UInt64 usetime)
    {
        GoodsData godata = GoodsManager.Instance.GetGoods(goodsindex);
        if (godata == null)
        {
            return;
        }
        if (godata.GetAddon(EGOODS_ADDON_PRO.EGAP_COOLDOWN) == null)
        {
            return;
        }
        CDGoods addCDGood = new CDGoods();
        if (godata.GetAddValue2(EGOODS_ADDON_PRO.EGAP_COOLDOWN) == 0)
        {
            addCDGood.InType = goodsindex;
            addCDGood.UseTime = usetime;
            AddGoodsCD(addCDGood);
            UIManager.Instance.AddCDTime(1, godata.GoodsName, usetime);
        }
        else
        {
            addCDGood.InType = godata.GetAddValue2(EGOODS_ADDON_PRO.EGAP_COOLDOWN);
            addCDGood.UseTime = usetime;
            AddTypeGoodsCD(addCDGood);
            UIManager.Instance.AddCDTime(2, godata.GetAddValue2(EGOODS_ADDON_PRO.EGAP_COOLDOWN).ToString(), usetime);
        }
    }
    #endregion
    #region 处理主角信息
    /// <summary>
    /// 解析生物档片段信息初始化一个角色信息
    /// </summary>
    /// <param name="data">序列化后的数据</param>
    public void SetBaseInfo(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        Type = (OBJECT_TYPE)bin.ReadInt();                                        //生物类型
        ID = bin.ReadUInt();                                                      //角色ID
        GraphicsID = bin.ReadInt();                                               //模型ID
        OrgName = bin.ReadString();                                                 //名称
        DisName = OrgName;
        m_lMapID = bin.ReadInt();                                                 //地图ID
        m_lRegionID = bin.ReadInt();                                              //场景ID
        m_fPosX = bin.ReadFloat();                                                  //坐标X
        m_fPosZ = bin.ReadFloat();                                                  //坐标Z
        m_lDir = bin.ReadFloat();                                                   //面向
        m_nPos = bin.ReadInt();                                                   //坐标ID
        m_fSpeed = bin.ReadFloat();                                                 //速度
        m_wState = bin.ReadShort();                                                 //状态
        m_wAction = bin.ReadShort();                                                //动作
        byLevel = bin.ReadByte();                                                   //级别
        qwExp = bin.ReadULong();                                                    //经验
        byOccupation = bin.ReadByte();                                              //职业
        byGender = bin.ReadByte();                                                  //性别
        wHp = bin.ReadUInt();
        wMp = bin.ReadUInt();
        m_btCountry = bin.ReadByte();

        for (int i = 0; i < 32; i++)
        {
            SetHotKey(i, bin.ReadUInt());
        }
        maxHp = bin.ReadUInt();
        maxMp = bin.ReadUInt();
        m_btCamp = bin.ReadByte();
        byHead = bin.ReadByte();
        byStature = bin.ReadByte();
        byConstellation = bin.ReadByte();
        m_Vip = bin.ReadInt();
        int tempaction = bin.ReadByte();
        duelHonour = bin.ReadInt();
        PowerValue = bin.ReadInt();
        if (tempaction == 1)
        {
            UseHumAction = true;
        }
        else { UseHumAction = false; }
        data = null;
        bin = null;
        if (!IsFindWay)
        {
            AutoState = AUTOSTATE.AUTO_NULL;
        }
        bAutoFight = false;
        nomalSkillID = MySingleton<Helper>.Instance.GetPlayerNormalSkillID(byOccupation);
        HotKey[5] = (uint)nomalSkillID;
        if (byOccupation == 1)
        {
            HotKey[5] = (uint)nomalSkillID;
        }
        nomalSkillRange = UnitySingleton<DataManager>.Instance.GetSkillByID(nomalSkillID).skilllvSet.skill_lv[0].RangeMax;
    }

    public void DeserializePlayerArrayproperty(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        pMoney = bin.ReadInt();
        LifeExp = bin.ReadInt();
        Prestige = bin.ReadInt();
        pGem = bin.ReadInt();
        SitTime = bin.ReadInt();
        SitExp = bin.ReadInt();
        SitLifeExp = bin.ReadInt();
        Exploit = bin.ReadInt();
        duelHonour = bin.ReadInt();
        duelWinNum = bin.ReadInt();
        duelFailNum = bin.ReadInt();
        duelContineWinNum = bin.ReadInt();
        PhyStrength = bin.ReadInt();
        pRune = bin.ReadInt();
        pFeat = bin.ReadInt();
        pMorale = bin.ReadInt();
        pPremorale = bin.ReadInt();
        pTotalExploit = bin.ReadInt();
    }

    public void DeserializeScriptData(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        for (int i = 0; i < num; i++)
        {
            string key = bin.ReadString();
            string strvalue = bin.ReadString();
            AddScripData(key, strvalue);
        }
    }

    public void SetProtectCarState()
    {
        if (HasHeadUI)
        {
            UpDateHeadInfo();
        }
    }

    public void DeserializePKData(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        bAttackModel = bin.ReadByte();
    }

    public void SetHotKey(int kPos, UInt32 keyValue)
    {
        if (kPos > 31)
        {
            return;
        }
        HotKey[kPos] = keyValue;
    }

    public bool SkillCanLevelUp(Skill_Lv sLv)
    {
        if (sLv.GoodsCost != string.Empty)
        {
            if (sLv.LevelLimit <= byLevel && sLv.MoneyCost <= pMoney && sLv.LilianCost <= LifeExp)
            {
                if (GetGoods(sLv.GoodsCost) != null)
                {
                    return true;
                }
            }
        }
        else
        {
            if (sLv.LevelLimit <= byLevel && sLv.MoneyCost <= pMoney && sLv.LilianCost <= LifeExp)
            {
                return true;
            }
        }
        return false;
    }
    public void SetFightBaseInfo(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        maxHp = BattleProperty.MaxHp = bin.ReadUInt();
        BattleProperty.MaxMp = bin.ReadUInt();
        BattleProperty.PhyMinAtk = bin.ReadInt();
        BattleProperty.PhyMaxAtk = bin.ReadInt();
        BattleProperty.EleMinAtk = bin.ReadInt();
        BattleProperty.EleMaxAtk = bin.ReadInt();
        BattleProperty.Armor = bin.ReadInt();
        BattleProperty.Resist = bin.ReadInt();
        BattleProperty.HitValue = bin.ReadInt();
        BattleProperty.DodgeValue = bin.ReadInt();
        BattleProperty.CtValue = bin.ReadInt();
        BattleProperty.TenValue = bin.ReadInt();
        BattleProperty.PhyPen = bin.ReadFloat();
        BattleProperty.ElePen = bin.ReadFloat();
        BattleProperty.PhyReduce = bin.ReadFloat();
        BattleProperty.EleReduce = bin.ReadFloat();
        BattleProperty.PhyRebound = bin.ReadFloat();
        BattleProperty.EleRebound = bin.ReadFloat();
        BattleProperty.CtPowerValue = bin.ReadFloat();
        data = null;
        bin = null;
        OldAttackValue = PowerValue;
    }
    #endregion
    #region 翅膀
    public void DeserializeRide(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        m_WingLv = bin.ReadUInt();
        m_nWingsExp = bin.ReadUInt();
        m_nWingsState = bin.ReadByte();
        m_nWingsIllusionState = bin.ReadInt();
        bin = null;
    }

    /// <summary>
    /// 收起翅膀
    /// </summary>
    public void StopFly()
    {
        if (!HasModel)
        {
            return;
        }
        if (isWingOpenState || m_nWingsState == 0)
        {
            isWingOpenState = false;
            if (MainModel == null)
            {
                Helper.LogError("mainModel is Null");
                return;
            }
            tranWingPos = MainModel.transform.Find("BodyRig/Hips/Spine/Chest/Wing");
            if (tranWingPos == null)
            {
                return;
            }
            if (tranWingPos.childCount > 0)
            {
                for (int i = 0; i < tranWingPos.childCount; i++)
                {
                    PoolManager.Instance.BackPool(tranWingPos.GetChild(0).name, tranWingPos.GetChild(0).gameObject);
                }
            }
            animator.ShowWingWait = false;
            animator.SetWingShow(null, false, false, string.Empty);
        }
    }

    /// <summary>
    /// 展开翅膀
    /// </summary>
    /// <param name="bStart"></param>
    /// <returns></returns>
    public IEnumerator WingOpen(bool bStart)
    {
        GameObject wingobj = null;
        if (MainModel == null)
        {
            Helper.LogError("mainModel is Null");
            yield break;
        }
        tranWingPos = MainModel.transform.Find("BodyRig/Hips/Spine/Chest/Wing");
        if (tranWingPos.childCount > 0)
        {
            for (int i = 0; i < tranWingPos.childCount; i++)
            {
                PoolManager.Instance.BackPool(tranWingPos.GetChild(0).name, tranWingPos.GetChild(0).gameObject);
            }
        }
        string strMod = string.Empty;
        string strWingAName = string.Empty;
        float wingscale = 1f;
        if (m_nWingsIllusionState == 0)
        {
            WingInfo winfo = DataManager.Instance.wingInfos[(int)m_WingLv - 1];
            strMod = DataManager.Instance.GetModelName(winfo.ModleID);
            strWingAName = winfo.AnimationName;
            wingscale = winfo.wScale;
        }
        else if (DataManager.Instance.GetWingIllusion((uint)m_nWingsIllusionState) != null)
        {
            strMod = DataManager.Instance.GetModelName(DataManager.Instance.GetWingIllusion((uint)m_nWingsIllusionState).ModelID);
            strWingAName = DataManager.Instance.GetWingIllusion((uint)m_nWingsIllusionState).AnimationName;
        }
        else
        {
            Helper.LogError("Illusion ID is Error");
        }
        if (!PoolManager.Instance.HasThisPool(strMod))
        {
            yield return StartCoroutine(PoolManager.Instance.CreatePoolUse(strMod, strMod, AssetType.Monster, 1, true));
        }
        if (!PoolManager.Instance.HasThisPool(strMod))
        {
            Debug.LogError("Not have this pool : " + strMod);
            yield break;
        }
        isWingOpenState = true;
        wingobj = PoolManager.Instance.GetPool(strMod).GetObject();
        wingobj.transform.parent = tranWingPos;
        wingobj.transform.localScale = Vector3.one * wingscale;
        wingobj.transform.localPosition = Vector3.zero;
        wingobj.transform.localRotation = Quaternion.identity;
        wingobj.name = strMod;
        wingobj.SetActive(true);
        animator.SetWingShow(wingobj.transform, true, bStart, strWingAName);
    }

    public float curMpBarValue()
    {
        if (BattleProperty.MaxMp <= 0 || wMp <= 0)
        {
            return 0f;
        }
        return (float)wMp / (float)BattleProperty.MaxMp;
    }

    /// <summary>
    /// 切换翅膀状态
    /// </summary>
    /// <param name="Fly"></param>
    public void ChangeWingState(byte Fly)
    {
        isWingOpenState = false;
        m_nWingsState = Fly;
        if (Fly == 0)
        {
            animator.ShowWingWait = false;
            StopFly();
            if (isMain)
            {
                UIManager.Instance.ChangeFlyBg(false);
                UIManager.Instance.ChangePosAutoLabel(2);
                int speedup = (int)(4200f * GetWingUPBase());
                if (speedup > 1)
                {
                    hurtText.Add(DataManager.Instance.GetString(110308, speedup.ToString()), Color.white, 0f, ShowHUDType.BOTTOMLEFT);
                }
            }
        }
        else
        {
            if (isMain)
            {
                animator.ShowWingWait = false;
                bAutoFly = false;
                SoundManager.Instance.StopSound("p_sound811");
                UIManager.Instance.ChangeFlyBg(true);
                UIManager.Instance.ChangePosAutoLabel(1);
                int speedup = (int)(4200f * GetWingUPBase());
                if (speedup > 1)
                {
                    hurtText.Add(DataManager.Instance.GetString(110307, speedup.ToString()), Color.white, 0f, ShowHUDType.TOPLEFT);
                }
            }
            EffectManager.Instance.PlaySimpleOnRole(2011, this, 1, 10.0f);
        }
        SetNameHight(m_nWingsState);
    }

    private float GetWingUPBase()
    {
        if (m_WingLv == 0)
        {
            return 0f;
        }
        WingInfo winfo = DataManager.Instance.wingInfos[(int)m_WingLv - 1];
        float upbase = 0f;
        for (int i = 0; i < winfo.proptys.Count; i++)
        {
            if (winfo.proptys[i].AddonPro == EGOODS_ADDON_PRO.EGAP_WING_SPEED_VALUE_ADD)
            {
                upbase = winfo.proptys[i].Value / 100f;
                break;
            }
        }
        return upbase;
    }

    public void ChangeWingLv(uint lv)
    {
        int oldmodel = 0;
        if (lv > 1)
        {
            oldmodel = DataManager.Instance.wingInfos[(int)m_WingLv - 1].ModleID;
        }
        m_WingLv = lv;
        if (isMain)
        {
            int newmodel = DataManager.Instance.wingInfos[(int)m_WingLv - 1].ModleID;
            if (oldmodel != newmodel && m_nWingsState == (byte)WINGSNEW.WINGSNEW_OPEN)
            {
                MSGC2S_CHANGEWINGSTATE newMsg = new MSGC2S_CHANGEWINGSTATE();
                NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(newMsg));
            }
            else if (m_nWingsState == (byte)WINGSNEW.WINGSNEW_OPEN && tranWingPos.childCount > 0)
            {
                for (int i = 0; i < tranWingPos.childCount; i++)
                {
                    tranWingPos.GetChild(0).localScale = Vector3.one * DataManager.Instance.wingInfos[(int)m_WingLv - 1].wScale;
                }
            }
        }
    }

    #endregion
    #region 创建角色使用

    public void DeserializeSocialInfo(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        socialName = bin.ReadString();     //名称
        socialSex = bin.ReadByte();
        socialAge = bin.ReadByte();
        socialAddress = bin.ReadString();  //籍贯
        socialConstellation = bin.ReadByte();
        socialWX = bin.ReadString();       //微信
        socialQQ = bin.ReadString();       //QQ
        socialSina = bin.ReadString();     //微博
        bin = null;
    }

    public void DeserializeTempleRecord(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        templeRecord.Clear();
        for (int i = 0; i < num; i++)
        {
            TempleRewardRecord one = new TempleRewardRecord();
            one.index = bin.ReadInt();
            one.count = bin.ReadInt();
            templeRecord.Add(one);
        }
        bin = null;
    }

    public void AddTempleRecord(int index, int count)
    {
        TempleRewardRecord one = new TempleRewardRecord();
        one.index = index;
        one.count = count;
        templeRecord.Add(one);
    }

    /// <summary>
    /// 序列化玩家成就系统数据
    /// </summary>
    /// <param name="data"></param>
    public void DeserializeAchievement(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        playerAchieves.Clear();
        for (int i = 0; i < num; i++)
        {
            int nScriptIdx = bin.ReadInt();
            int num2 = bin.ReadInt();
            for (int j = 0; j < num2; j++)
            {
                TagPlayerAchieves tagPlayerAchieve = new TagPlayerAchieves();
                int nIdx = bin.ReadInt();
                int nReward = bin.ReadInt();
                tagPlayerAchieve.nReward = nReward;
                if (playerAchieves.ContainsKey(nScriptIdx))
                {
                    playerAchieves[nScriptIdx][nIdx] = tagPlayerAchieve;
                }
                else
                {
                    playerAchieves[nScriptIdx] = new Dictionary<int, TagPlayerAchieves>();
                    playerAchieves[nScriptIdx][nIdx] = tagPlayerAchieve;
                }
            }
        }
        bin = null;
    }

    public void DeserializeActives(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        playerActives.Clear();
        for (int i = 0; i < num; i++)
        {
            int nScriptIdx = bin.ReadInt();
            int nStep = bin.ReadInt();
            if (!playerActives.ContainsKey(nScriptIdx))
            {
                playerActives.Add(nScriptIdx, nStep);
            }
        }
        bin = null;
    }

    public void DeserializeActivesMap(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        playerActivesMap.Clear();
        for (int i = 0; i < num; i++)
        {
            int nScriptIdx = bin.ReadInt();
            int nStep = bin.ReadInt();
            if (!playerActivesMap.ContainsKey(nScriptIdx))
            {
                playerActivesMap.Add(nScriptIdx, nStep);
            }
        }
        bin = null;
    }

    /// <summary>
    /// 切换玩家翅膀幻化形态
    /// </summary>
    /// <param name="index"></param>
    public void SetWingIllusion(int index)
    {
        m_nWingsIllusionState = index;
    }

    public void DeserializeRideIllusion(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int max = bin.ReadInt();
        for (int i = 0; i < max; i++)
        {
            RideIllusionInfo rideIllusionInfo = new RideIllusionInfo();
            rideIllusionInfo.illusionID = bin.ReadUInt();
            rideIllusionInfo.renewID = bin.ReadInt();
            rideIllusionInfo.LastSecond = bin.ReadUInt();
            DataManager.Instance.mainIllusionIndex[rideIllusionInfo.illusionID] = rideIllusionInfo;
        }
    }
    /// <summary>
    /// 通知更新活跃度达到状态
    /// </summary>
    /// <param name="scriptIdx"></param>
    public void UpdateActiveReach(int scriptIdx)
    {
        if (GetActive(scriptIdx))
        {
            playerActives[scriptIdx] = 0;	//0表示可点击奖励
            UIManager.Instance.UpdateActive(scriptIdx, 0);
        }
    }
    /// <summary>
    /// 通知更新活跃度已达成状态
    /// </summary>
    /// <param name="scriptIdx"></param>
    public void UpdateActiveReward(int scriptIdx)
    {
        if (GetActive(scriptIdx))
        {
            playerActives[scriptIdx] = 1;	//1表示已点击奖励
            UIManager.Instance.UpdateActive(scriptIdx, 1);
        }
    }
    /// <summary>
    /// 通知更新副本活跃度完成状态
    /// </summary>
    /// <param name="scriptIdx"></param>
    public void UpdateActiveStageReach(int scriptIdx)
    {
        if (GetActiveStage(scriptIdx))
        {
            playerActivesMap[scriptIdx] = 0;
        }
    }

    public void UpdateActiveStageReward(int scriptIdx)
    {
        if (GetActiveStage(scriptIdx))
        {
            playerActivesMap[scriptIdx] = 1;
        }
    }
    /// <summary>
    /// 通知更新成就达到状态
    /// </summary>
    /// <param name="msg"></param>
    public void UpdateAchievementReach(MSGS2C_ACHIEVEMENT_REACH msg)
    {
        int scriptIdx = msg.nScriptIdx;
        int nIdx = msg.nIdx;
        int type = 0;
        int stringID = 0;
        if (DataManager.Instance.GetAchieves(scriptIdx, nIdx) != null)
        {
            type = DataManager.Instance.achieves[scriptIdx][nIdx].type;
            AchievementQueue achievementQueue = DataManager.Instance.GetMyAchievement(type, scriptIdx, nIdx);
            if (achievementQueue != null)
            {
                stringID = (int)DataManager.Instance.myAchievement[type][scriptIdx][nIdx].StringID;
                if (achievementQueue.Identifier != string.Empty)
                {
                    Debug.LogError(achievementQueue.Identifier + ":" + 100);
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }
        if (getPlayerAchieves(scriptIdx, nIdx) != null)
        {
            playerAchieves[scriptIdx][nIdx].nReward = 0;	//0表示可点击奖励
            UIManager.Instance.ShowReach(2,
                UnitySingleton<DataManager>.Instance.GetString(stringID));
            UIManager.Instance.ShowRewardNum();
        }
    }
    /// <summary>
    /// 通知更新成就已完成状态
    /// </summary>
    /// <param name="msg"></param>
    public void UpdateAchievementReward(MSGS2C_ACHIEVEMENT_REWARD msg)
    {
        int scriptIdx = msg.nScriptIdx;
        int nIdx = msg.nIdx;
        int type = 0;
        if (DataManager.Instance.GetAchieves(scriptIdx, nIdx) != null)
        {
            type = DataManager.Instance.achieves[scriptIdx][nIdx].type;
        }
        else
        {
            return;
        }
        if (getPlayerAchieves(scriptIdx, nIdx) != null)
        {
            playerAchieves[scriptIdx][nIdx].nReward = 1;	//1表示已点击奖励
            UIManager.Instance.UpdateAchievement(scriptIdx, nIdx);
            UIManager.Instance.ShowRewardNum();
            UIManager.Instance.ShowExercise(type);
        }
    }

    public void UpdateAchievementCDkey(MSGS2C_ACHIEVEMENT_CDKEY msg)
    {
        int errorid = msg.nErrorID;
        UIManager.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(errorid));
    }

    public bool GetActive(int nScriptIdx)
    {
        if (playerActives.ContainsKey(nScriptIdx))
        {
            return true;
        }
        playerActives.Add(nScriptIdx, -1);
        return true;
    }

    public bool GetActiveStage(int nScriptIdx)
    {
        if (playerActivesMap.ContainsKey(nScriptIdx))
        {
            return true;
        }
        playerActivesMap.Add(nScriptIdx, -1);
        return true;
    }

    public TagPlayerAchieves getPlayerAchieves(int nScriptIdx, int nIdx)
    {
        if (playerAchieves.ContainsKey(nScriptIdx))
        {
            if (!playerAchieves[nScriptIdx].ContainsKey(nIdx))
            {
                playerAchieves[nScriptIdx][nIdx] = new TagPlayerAchieves();
            }
        }
        else
        {
            TagPlayerAchieves achieve = new TagPlayerAchieves();
            Dictionary<int, TagPlayerAchieves> achievements = new Dictionary<int, TagPlayerAchieves>();
            achievements.Add(nIdx, achieve);
            playerAchieves.Add(nScriptIdx, achievements);
        }
        return playerAchieves[nScriptIdx][nIdx];
    }
    #endregion
    #region 军衔系统修改
    /// <summary>
    /// 解析天狼穴战斗记录
    /// </summary>
    /// <param name="data"></param>
    public void DeserializeDuelMiliaryExploits(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int totalNum = bin.ReadInt();
        duelFightRecord.Clear();
        for (int i = 0; i < totalNum; i++)
        {
            DuelRecod temprecord = new DuelRecod();
            temprecord.strName = bin.ReadString();
            temprecord.ucResult = bin.ReadByte();
            duelFightRecord.Add(temprecord);
        }
        bin = null;
    }
    #endregion

    public void SetSocialInfo(MSGS2C_RELTAION_SYNC SocialInfo)
    {
        myTrade.szFamilyName = SocialInfo.szFamilyName;
        myTrade.szFamilyJob = SocialInfo.szFamilyJob;
        myTrade.szFamilyAlias = SocialInfo.szFamilyAlias;
        myTrade.tradeID = SocialInfo.familyID;
        myTrade.familylevel = SocialInfo.familylevel;
        myTrade.CityJob = SocialInfo.CityJob;
        if (HasHeadUI)
        {
            UpDateHeadInfo();
        }
    }

    public void SetSocialInfo(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        myTrade.szFamilyName = bin.ReadString();
        myTrade.szFamilyJob = bin.ReadByte();
        myTrade.szFamilyAlias = bin.ReadString();
        myTrade.tradeID = bin.ReadUInt();
        myTrade.familylevel = bin.ReadUInt();
        myTrade.CityJob = bin.ReadByte();
        bin = null;
    }

    public void SetSkillInfo(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        for (int i = 0; i < num; i++)
        {
            SkillInfo addSkill = new SkillInfo();
            addSkill.SkillID = bin.ReadInt();
            addSkill.SkillLv = bin.ReadInt();
            addSkill.SkillCoolDownTime = bin.ReadInt();
            addSkill.SkillLastTime = bin.ReadULong();
            DataManager.Instance.AddSkillInfo(addSkill);
        }
        bin = null;
        data = null;
    }

    private void Start()
    {
        if (GameApp.Instance.IsTest)
        {
            Init(1);
        }
    }
    #region 基本数据处理

    /// <summary>
    /// 初始化一个玩家
    /// </summary>
    /// <param name="id"></param>
    public void Init(uint id)
    {
        bInit = true;
        base.Init(id, OBJECT_TYPE.NTYPE_PLAYER);
        path = new NavMeshPath();
    }

    /// <summary>
    /// 单独控制主角方向设置
    /// </summary>
    public void InitCameraController()
    {
        if (!isMain)
        {
            return;
        }
        cameraController = GetComponent<CameraController>();
        if (cameraController == null)
        {
            cameraController = gameObject.AddComponent<CameraController>();
        }
        if (SceneManager.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_EXPRESS || SceneManager.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_LEVELARENA)
        {
            cameraController.SetCamerInArean();
        }
        else
        {
            cameraController.Init(this);
        }
        offsetRotationY = SceneManager.Instance.GetMapRotationY();
    }

    public void SetShake(float x1, float x2, float time, float delay, EShakeType sType)
    {
        if (cameraController != null)
        {
            cameraController.SetShake(x1, x2, time, delay, sType);
        }
    }

    public CameraController GetGameraController()
    {
        return cameraController;
    }

    /// <summary>
    /// 显示角色
    /// </summary>
    /// <param name="x"></param>
    /// <param name="z"></param>
    public void Show(float x, float z)
    {
        SetActive(true);
        gameObject.SetActive(true);
        hideModeHead(true);
        if (petShowData.PetID != 0)
        {
            PetManager.Instance.CreatePet(petShowData.PetID, this);
        }
        InitCameraController();
        SetCurPos(x, z);
        SetFlySpritePos();
        if (wHp >= 1)
        {
            if (animator != null)
            {
                animator.SetAlive();
            }
            SetIsAlive(true);
        }
        if (m_nWingsState == (byte)WINGSNEW.WINGSNEW_OPEN)
        {
            StartCoroutine(WingOpen(false));
        }
        ShowBuffEffect();
    }

    IEnumerator _SetDefault()
    {
        yield return new WaitForSeconds(0.5f);
        if (animator != null)
        {
            animator.SetDefault();
        }
    }

    public void ClearAutoInfo()
    {
        bAutoMove = false;
        bAutoFight = false;
    }
    public void ClearAnimation()
    {
        bSkillDo = false;
        bSkillMove = false;
        skillAutoPlay = false;
        if (null != animator)
        {
            animator.ClearToScene();
            animator.SetMove(false);
        }
        SetAttack(false);
        ClearAutoInfo();
    }

    public void DeletCamer()
    {
        CameraController ca = GetComponent<CameraController>();
        if (ca != null)
        {
            Destroy(ca);
        }
    }

    public void OnChangeScene()
    {
        ClearAnimation();
        SetActive(false);
        DeletCamer();
        if (NetManager.Instance.bReConnet)
        {
            return;
        }
        hideModeHead(false);
    }

    public void Death()
    {
        if (HasModel)
        {
            PlayerManager.Instance.DelModel();
        }
        else if (HasHeadUI)
        {
            PlayerManager.Instance.DelHeadUI();
        }
        if (petShowData.PetID != 0)
        {
            PetManager.Instance.DelPet(petShowData.PetID);
        }
        SetFlySprite(0);
        base.Death();
        ResValue();
        if (GetBCreatiing())
        {
            Destroy(gameObject, 1.0f);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// 重置初始化变量(场景切换时调用)
    /// </summary>
    public void ResValue()
    {
        bUpdatePos = false;
        bMoveByMsg = false;
        bAutoMove = false;
        existMainModel = false;
        Utility.Log.Error("MainModel: {ResValue}");
        MainModel = null;
        if (null != moveController)
        {
            moveController.StopMove();
        }
        OtherPlayerMoveDir = Vector3.zero;
        endPoint = Vector3.zero;
        TreasureGoodsCreateID = 0;
    }
    #endregion
    #region A寻路寻怪逻辑
    private void UpdateMove()
    {
        if (!isMain || !IsAlive || animator.ShowWingWait)
        {
            return;
        }
        Vector3 clientDir = MoveControl();
        if (bSkillDo && !curSkillCanMove)
        {
            clientDir = Vector3.zero;
        }
        if (bAutoMove && !skillAutoPlay && !SceneManager.Instance.InFightShow && !LimitState.GetMoveLimit())
        {
            if (!bAutoFly && !bSkillFindWay)
            {
                if (!curAutoPoint.Equals(Vector3.zero))
                {
                    if (tempPoint != nextPoint)
                    {
                        tempPoint = nextPoint;
                        MSGC2S_MOVESTEP serverMoveMsg = new MSGC2S_MOVESTEP();
                        serverMoveMsg.cRun = 1;
                        serverMoveMsg.fStartX = transform.position.x;
                        serverMoveMsg.fStartZ = transform.position.z;
                        serverMoveMsg.fDestX = curAutoPoint.x;
                        serverMoveMsg.fDestZ = curAutoPoint.z;
                        serverMoveMsg.regionid = SceneManager.Instance.CurMapID;
                        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(serverMoveMsg));
                    }
                    bool arrive = moveController.MoveTo(curAutoPoint);
                    if (arrive)
                    {
                        nextPoint++;
                        NextPoint();
                        if (curAutoPoint.Equals(endPoint))
                        {
                            StopAutoMove();
                            bMoveByMsg = false;
                        }
                    }
                }
                else
                {
                    StopAutoMove();
                }
            }
        }
        else if (bAutoMove && SceneManager.Instance.InFightShow)
        {
            bool arrive = moveController.MoveTo(curAutoPoint);
            if (arrive)
            {
                nextPoint++;
                NextPoint();
                if (curAutoPoint.Equals(endPoint))
                {
                    StopAutoMove();
                }
            }
        }
        else
        {
            if (GameApp.Instance.bCanControllerCamera)
            {
                offsetRotationY = cameraController.rotationY;
            }
            Quaternion offsetRotation = Quaternion.Euler(0, offsetRotationY, 0);
            clientDir = offsetRotation * clientDir;
            moveController.MoveBy(clientDir);
            if (!clientDir.Equals(Vector3.zero) && !bUpdatePos)
            {
                Vector3 inpDir = clientDir.normalized;
                if ((!bMove && (!bSkillDo || (bSkillDo && curSkillCanMove))))
                {
                    MSGC2S_C2LOGIC_SHAPEMOVE moveMsg = new MSGC2S_C2LOGIC_SHAPEMOVE();
                    moveMsg.fStartX = transform.position.x;
                    moveMsg.fStartZ = transform.position.z;
                    moveMsg.fMoveDir = Helper.GetRadian(inpDir.normalized.x, inpDir.normalized.z);
                    moveMsg.fFaceDir = moveMsg.fMoveDir;
                    moveMsg.gametime = GameApp.Instance.ServerTime;
                    moveMsg.nMoveType = (byte)CONST_MOVE.MOVE_MOVE;
                    moveMsg.regionid = SceneManager.Instance.CurMapID;
                    PlayerFaceDir = moveMsg.fMoveDir;
                    bMove = true;
                    NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(moveMsg));
                    if (moveMsg.fStartX < 0 || moveMsg.fStartZ < 0)
                    {
                        Helper.LogError("Start point is error!");
                    }
                }
                else if (bMove || (bSkillDo && curSkillCanMove))
                {
                    if (Mathf.Abs(PlayerFaceDir - Helper.GetRadian(inpDir.normalized.x, inpDir.normalized.z)) > 0.1f)
                    {
                        MSGC2S_C2LOGIC_SHAPEMOVE faceMsg = new MSGC2S_C2LOGIC_SHAPEMOVE();
                        faceMsg.fStartX = transform.position.x;
                        faceMsg.fStartZ = transform.position.z;
                        faceMsg.fMoveDir = Helper.GetRadian(inpDir.normalized.x, inpDir.normalized.z);
                        faceMsg.fFaceDir = faceMsg.fMoveDir;
                        faceMsg.gametime = GameApp.Instance.ServerTime;
                        faceMsg.nMoveType = (byte)CONST_MOVE.MOVE_MOVE;
                        faceMsg.regionid = SceneManager.Instance.CurMapID;
                        PlayerFaceDir = faceMsg.fMoveDir;
                        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(faceMsg));
                        if (faceMsg.fStartX < 0 || faceMsg.fStartZ < 0)
                        {
                            Helper.LogError("Start point is error!");
                        }
                    }
                }
            }
            else if (bMove)//处理连续停止问题
            {
                SendStopMove();
            }
        }

    }
    public void SendNextPos()
    {
        MSGC2S_MOVESTEP serverMoveMsg = new MSGC2S_MOVESTEP();
        serverMoveMsg.cRun = 1;
        serverMoveMsg.fStartX = transform.position.x;
        serverMoveMsg.fStartZ = transform.position.z;
        serverMoveMsg.fDestX = curAutoPoint.x;
        serverMoveMsg.fDestZ = curAutoPoint.z;
        serverMoveMsg.regionid = SceneManager.Instance.CurMapID;
        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(serverMoveMsg));
    }

    public void SendStopMove()
    {
        if (SceneManager.Instance.InFightShow || !isMain)
        {
            return;
        }
        MSGC2S_C2LOGIC_SHAPEMOVE_STOP movemsg = new MSGC2S_C2LOGIC_SHAPEMOVE_STOP();
        movemsg.fEndX = transform.position.x;
        movemsg.fEndZ = transform.position.z;
        movemsg.regionid = SceneManager.Instance.CurMapID;
        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(movemsg));
        bMove = false;
    }


    private void UpdateSkillMove()
    {
        if (bSkillMove)
        {
            if (skillMovejudge <= 0)
            {
                skillMovejudge = 0.1f;
                if (null == SkillTarget || !SkillTarget.IsAlive)
                {
                    bSkillMove = false;
                    if (!SceneManager.Instance.InFightShow)
                    {
                        SkillTarget = null;
                    }
                    StopAutoMove();
                    return;
                }
                if (Vector3.Distance(SkillTarget.transform.localPosition, transform.localPosition) <= SkillRange ||
                Vector3.Distance(transform.localPosition, SkillTargetPos) <= 0.05f)
                {
                    StopAutoMove();
                    bSkillMove = false;
                    if (!skillAutoPlay)
                    {
                        if (curWantSkillID == 0)
                        {
                            bSkillMove = false;
                            SkillTarget = null;
                            return;
                        }
                        UseSkill(curWantSkillID, DataManager.Instance.GetMainPlayerSkill(curWantSkillID).SkillLv);
                    }
                    else
                    {
                        if (IsMain)
                        {
                            UseAutoSkill(curWantSkillID, 1, SkillTarget);
                        }
                        else
                        {
                            UseAutoSkill(curWantSkillID, 0, SkillTarget);
                        }
                        if (!SceneManager.Instance.InFightShow)
                        {
                            SkillTarget = null;
                        }
                    }
                }
            }
            else
            {
                skillMovejudge -= Time.deltaTime;
            }
        }
    }
    public void AddSkillInfo(int sID, int sLv, int sCD)
    {
        SkillInfo addSkill = new SkillInfo();
        addSkill.SkillID = sID;
        addSkill.SkillLv = sLv;
        addSkill.SkillCoolDownTime = sCD;
        DataManager.Instance.AddSkillInfo(addSkill);
    }
    public void PlayerLvUp(MSGS2C_PLAYERLEVELUP upMsg)
    {
        qwExp = upMsg.unExp;
        maxHp = BattleProperty.MaxHp = upMsg.usBaseMaxHp;
        BattleProperty.MaxMp = upMsg.usBaseMaxMp;
        ChangeLevel(upMsg.ucChangeLevel);
        OldAttackValue = PowerValue;
    }

    public void AddExp(MSGS2C_ADDPLAYEREXP aExp)
    {
        qwExp = aExp.unExp;
        UIManager.Instance.SetExpBar();
    }

    public UInt64 GetNextLvNeedExp()
    {
        int nextLv = byLevel + 1;
        if (nextLv >= DataManager.Instance.RolelV.Count)
        {
            nextLv = DataManager.Instance.RolelV.Count;
            return 0;
        }
        if (!DataManager.Instance.RolelV.ContainsKey(nextLv))
        {
            Helper.LogError("LV is Error ____ " + nextLv);
        }
        return DataManager.Instance.RolelV[nextLv] - DataManager.Instance.RolelV[byLevel];
    }

    public UInt64 GetCurExp()
    {
        if (qwExp > DataManager.Instance.RolelV[byLevel])
        {
            return qwExp - DataManager.Instance.RolelV[byLevel];
        }
        return 0;
    }

    /// <summary>
    /// 更新状态
    /// </summary>
    private void FixedUpdate()
    {
        if (!bActive || !bInit)
        {
            return;
        }
        UpdatePos();
        UpdateMove();
        UpdateSkillWait();
        OtherMove();
        if (Time.frameCount % 100 == 0)
        {
            ClearNullEffect();
        }
        if (Time.frameCount % 20 == 0)
        {
            UseSkillRandom();
        }
        UpdateSkillMove();
        if (transform.position.y < 0)
        {
            transform.position = SceneManager.Instance.GetCurSceneInfo().GetRealVec(transform.position.x, transform.position.z);
        }
        FindRloe();
        AutoFightAI();
        UseNomalAttck();
        UpdateNormalCambom();
        if (bAeffect)
        {
            transform.Translate(Vector3.up * Time.deltaTime * -10);
        }
        if (transform.position.y < effectpos.y + 0.2f && bAeffect)
        {
            StopFly();
            UIManager.Instance.ChangeFlyBg(false);
            moveController.enabled = true;
            bAeffect = false;
        }
        if (DataManager.Instance.bShowDrugTip)
        {
            if (bshowtime > 0)
            {
                bshowtime -= Time.fixedDeltaTime;
                if (bshowtime < 0)
                {
                    UIManager.Instance.ShowAutoFightInfo(string.Empty);
                    bshowtime = 0;
                }
            }
        }
    }

    public void SetNormalAttackTime()
    {
        NomalAttck = 0.1f;
    }
    private void UseNomalAttck()
    {
        if (!isMain)
        {
            return;
        }
        if (!IsAlive || bSkillDo || !DataManager.Instance.bNomalSkill || null == UIManager.Instance.SelectObject || bAutoFight)
        {
            return;
        }
        if (DataManager.Instance.objNormalTarget != UIManager.Instance.SelectObject.DisName)
        {
            DataManager.Instance.objNormalTarget = string.Empty;
            DataManager.Instance.bNomalSkill = false;
            return;
        }
        if (DataManager.Instance.PlayerWantUse != 0)
        {
            UseSkill(DataManager.Instance.PlayerWantUse, DataManager.Instance.GetMainPlayerSkill(DataManager.Instance.PlayerWantUse).SkillLv);
            return;
        }
        if (nomalSkillID == 0)
        {
            nomalSkillID = MySingleton<Helper>.Instance.GetPlayerNormalSkillID(byOccupation);
            nomalSkillRange = UnitySingleton<DataManager>.Instance.GetSkillByID(nomalSkillID).skilllvSet.skill_lv[0].RangeMax;
        }
        NomalAttck -= Time.deltaTime;
        if (NomalAttck <= 0)
        {
            NomalAttck = 0.2f;
            if (UIManager.Instance.SelectObject == null)
            {
                return;
            }
            if (UIManager.Instance.SelectObject.Type == OBJECT_TYPE.NTYPE_MONSTER)
            {
                MonsterBase mbase = DataManager.Instance.GetMonster(UIManager.Instance.SelectObject.OrgName);
                if (mbase == null)
                {
                    return;
                }
                if (mbase.baseProperty.CanBeAttacked == 1)
                {//不可被选中目标
                    return;
                }
                if (((Monster)UIManager.Instance.SelectObject).m_MonsterType == 0 ||
                    (((Monster)UIManager.Instance.SelectObject).m_MonsterType == 1 && !Helper.ComperCamp(m_btCamp, ((Monster)UIManager.Instance.SelectObject).m_btCamp)))
                {
                    if (Vector3.Distance(UIManager.Instance.SelectObject.transform.localPosition, transform.localPosition) <= nomalSkillRange)
                    {
                        if (!UseSkill(nomalSkillID, 1))
                        {
                            DataManager.Instance.bNomalSkill = false;
                        }
                    }
                    else
                    {
                        DataManager.Instance.bNomalSkill = false;
                    }
                }
            }
        }
    }

    private void FindRloe()
    {
        if (IsFindWay && bAutoMove && !bSkillMove)
        {
            Vector2 temppos = new Vector2(transform.localPosition.x, transform.localPosition.z);
            Vector2 tragetpos = new Vector2(tragetquest.TragetPos.x, tragetquest.TragetPos.z);
            if (Vector2.Distance(temppos, tragetpos) < 2 && SceneManager.Instance.CurMapID == tragetquest.TragetMapID)
            {
                StopAutoMove();
            }
        }
    }
    #region 移动相关
    /// <summary>
    /// 进行移动操作
    /// </summary>
    private Vector3 MoveControl()
    {
        if (LimitState.GetMoveLimit() || UIManager.Instance.IsShowGuide || !DataManager.Instance.CanTouchMove)
        {//如果玩家被限制住无法移动了直接返回0坐标
            return Vector3.zero;
        }
        Vector3 InputDir = Vector3.zero;
        if (SceneManager.Instance.InFightShow || bUpdatePos || !IsAlive)
        {//战斗演示中或则玩家正在传送中直接返回
            return Vector3.zero;
        }
        InputDir = UIManager.Instance.GetMoveDir();          //获取虚拟摇杆移动方向
        if (!InputDir.Equals(Vector3.zero))
        {
            bCanAutoMove = false;
            if (bAutoMove || bAutoFight)
            {
                StopAutoMove();
                SetAutoFight(false);
            }
            DataManager.Instance.bNomalSkill = false;
            bSkillMove = false;
            curWantSkillID = 0;
            curSkillAction = 0;
            if (IsFindWay)
            {
                StopFindWay();
            }
        }
        else
        {
            bCanAutoMove = true;
        }
        if (Vector3.Angle(Olddir, InputDir) < 10.0f)
        {//换方向后角色响应有间隔，防止来回抖动
            return Olddir;
        }
        Olddir = InputDir;
        return InputDir;
    }

    private Vector3 GetControlDir()
    {
        Vector3 InputDir = Vector3.zero;
        InputDir = UIManager.Instance.GetMoveDir();
        return InputDir;
    }

    /// <summary>
    /// 自动寻路目标设置
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool SetMoveEndPoint(UnityEngine.Vector2 v)
    {
        return SetMoveEndPoint(SceneManager.Instance.GetCurSceneInfo().GetRealVec(v.x, v.y));
    }

    /// <summary>
    /// 自动寻路
    /// </summary>
    /// <param name="v"></param>
    public bool SetMoveEndPoint(UnityEngine.Vector3 v)
    {
        if (!bCanAutoMove)
        {
            return false;
        }
        UnityEngine.Vector2 CurPoint = new UnityEngine.Vector2(transform.position.x, transform.position.z);
        UnityEngine.Vector2 EndPoint = new UnityEngine.Vector2(v.x, v.z);
        if (Vector2.Distance(EndPoint, CurPoint) < 1.5f || LimitState.GetMoveLimit() || ((bSkillDo && !curSkillCanMove && !IsFindWay && !bAutoPickGoods) || bUpdatePos))
        {
            bMiniMapFinWay = false;
            StopAutoMove();
            return false;
        }
        if (bAutoMove)
        {
            StopAutoMove();
        }
        bool findpath = NavMesh.CalculatePath(transform.position, v, 255, path);
        if (findpath)
        {
            if (Vector2.Distance(EndPoint, CurPoint) > 20 && GraphicsID == 0 && m_BiaoCheID == 0)
            {
                AutoFly();
            }
            if (bSkillDo && !curSkillCanMove && IsFindWay)
            {
                bSkillFindWay = true;
            }
            DataManager.Instance.bNomalSkill = false;
            if (RState == RoleState.STATE_GUAGE)
            {
                StopAction();
            }
            tempPoint = -1;
            bAutoMove = true;
            endPoint = SceneManager.Instance.GetCurSceneInfo().GetRealVec(EndPoint.x, EndPoint.y);
            nextPoint = 0;
            if (bMiniMapFinWay || (IsFindWay && !bAutoFight))
            {
                AutoState = AUTOSTATE.AUTO_FINDWAY;
                UIManager.Instance.SetShowAutoState(true);
            }
        }
        else
        {
            bMiniMapFinWay = false;
            StopFindWay();
            Helper.LogError("Can not move to this point: " + v);
        }
        NextPoint();
        return findpath;
    }

    public void AutoFly()
    {
        if (m_WingLv > 0 && m_nWingsState != (byte)WINGSNEW.WINGSNEW_OPEN && !bAutoFly)
        {
            if (bAutoMove)
            {
                SendStopMovToServer();
                if (!bAutoFight)
                {
                    AutoState = AUTOSTATE.AUTO_NULL;
                    UIManager.Instance.SetShowAutoState(false);
                }
            }
            moveController.StopMove();
            bAutoPickGoods = false;
            MSGC2S_CHANGEWINGSTATE newMsg = new MSGC2S_CHANGEWINGSTATE();
            NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(newMsg));
            bAutoFly = true;
        }
    }

    /// <summary>
    /// 是否走到一个有效点上
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool GetLastAutoMovePoint(out Vector3 point)
    {
        if (bAutoMove)
        {
            if (path.corners.Length > 0)
            {
                point = path.corners[path.corners.Length - 1];
                return true;
            }
            point = Vector3.zero;
            return false;
        }
        point = Vector3.zero;
        return false;
    }
    public bool SetAMoveEndPoint(UnityEngine.Vector3 v)
    {
        UnityEngine.Vector2 CurPoint = new UnityEngine.Vector2(transform.position.x, transform.position.z);
        UnityEngine.Vector2 EndPoint = new UnityEngine.Vector2(v.x, v.z);
        if (Vector2.Distance(EndPoint, CurPoint) < 0.5f)
        {
            StopAutoMove();
            return false;
        }
        bool findpath = NavMesh.CalculatePath(transform.position, v, 255, path);
        if (findpath)
        {
            tempPoint = -1;
            bAutoMove = true;
            endPoint = SceneManager.Instance.GetCurSceneInfo().GetRealVec(EndPoint.x, EndPoint.y);
            nextPoint = 0;
        }
        else
        {
            Helper.LogError("Can not move to this point: " + v);
        }
        NextPoint();
        return findpath;
    }
    /// <summary>
    /// 停止移动
    /// </summary>
    public void StopAutoMove()
    {
        if (bAutoMove)
        {
            SendStopMovToServer();
            if (!bAutoFight)
            {
                AutoState = AUTOSTATE.AUTO_NULL;
                UIManager.Instance.SetShowAutoState(false);
            }
        }
        tempPoint = -1;
        bAutoMove = false;
        bAutoFly = false;
        bSkillFindWay = false;
        nextPoint = 0;
        endPoint = Vector3.zero;
        path.ClearCorners();
        curAutoPoint = Vector3.zero;
        moveController.StopMove();
        if (IsFindWay)
        {
            StartCoroutine(CheckTraget());
        }
        bAutoPickGoods = false;
    }

    public void StopMove()
    {
        bAutoMove = false;
        moveController.StopMove();
        bAutoPickGoods = false;
        PlayerFaceDir = 0;
        bMove = false;
    }
    public IEnumerator CheckTraget()
    {
        if (IsFindWay)
        {
            //根据当前位置处理任务 到达目的地有对话
            if (bFindMap && SceneManager.Instance.CurMapID == tragetquest.TragetMapID)
            {
                StopFindWay();
                yield break;
            }
            Vector2 playerpos = new Vector2(transform.position.x, transform.position.z);

            Vector2 tragetpos = new Vector2(tragetquest.TragetPos.x, tragetquest.TragetPos.z);
            if (SceneManager.Instance.CurMapID.Equals(tragetquest.TragetMapID) && Vector2.Distance(playerpos, tragetpos) <= 3.0f)
            {
                if (tragetquest.TragetName.Equals("宝藏"))
                {
                    StopFindWay();
                    if (TreasureGoodsCreateID != 0)
                    {
                        UseGoodsByCreateID(TreasureGoodsCreateID);
                    }
                }
                else
                {
                    MonsterBase mb = DataManager.Instance.GetMonster(tragetquest.TragetName);
                    if (mb != null)
                    {
                        yield return new WaitForSeconds(0.1f);
                        switch (mb.NPCType)
                        {
                            case (byte)MONSTERTYPE.MONSTER_VALUE://怪物
                                if (tragetquest.TragetNum != 0)
                                {
                                    StopWayAndAutoFight();
                                }
                                break;
                            case (byte)MONSTERTYPE.NPC_VALUE://NPC
                                if (!Helper.ComperCamp(MonsterManager.Instance.GetAroundMonsterCamp(tragetquest.TragetName), m_btCamp))
                                {
                                    if (tragetquest.TragetNum != 0)
                                    {
                                        StopWayAndAutoFight();
                                    }
                                }
                                else
                                {
                                    Monster npc = null;
                                    int temp = 0;
                                    while (temp < 15)
                                    {
                                        npc = MonsterManager.Instance.GetMonster(tragetquest.TragetName, 1);
                                        if (UIManager.Instance.IsShowGuide)
                                        {
                                            if (npc != null)
                                            {
                                                break;
                                            }
                                            yield return new WaitForSeconds(0.15f);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                        temp++;
                                    }
                                    UIManager.Instance.OnSelectObject(npc);
                                    MonsterManager.Instance.ClearOldId();
                                    npc = null;
                                    StopFindWay();
                                }
                                break;
                            case (byte)MONSTERTYPE.GATHER_VALUE://采集物
                                if (tragetquest.TragetNum != 0 && !bGuagiing)
                                {
                                    Monster obj = null;
                                    if (tragetquest.TragetID != 0)
                                    {
                                        obj = MonsterManager.Instance.GetMonster(tragetquest.TragetID);
                                    }
                                    else
                                    {
                                        obj = MonsterManager.Instance.GetMonster(tragetquest.TragetName, 3);
                                    }
                                    if (obj != null)
                                    {
                                        tragetquest.TragetPos = SceneManager.Instance.GetCurSceneInfo().GetRealVec(obj.transform.position.x, obj.transform.position.z);
                                        tragetquest.TragetPos.y = transform.position.y;
                                        tragetquest.TragetID = obj.ID;
                                        if (Vector3.Distance(transform.position, tragetquest.TragetPos) <= 3)
                                        {
                                            NetManager.Instance.TouchNPC(obj);
                                            tragetquest.TragetID = 0;
                                        }
                                        else
                                        {
                                            SetMoveEndPoint(tragetquest.TragetPos);
                                        }
                                    }
                                    obj = null;
                                }
                                break;
                        }
                    }
                }
            }
            UIManager.Instance.OnGuide(GuideTriggerType.TaskEndPoint, tragetquest.CurQuestGroupID, tragetquest.CurQuestID);
        }
    }


    private void StopWayAndAutoFight()
    {
        if (!bAutoFight)
        {
            if (!UIManager.Instance.IsShowGuide || (UIManager.Instance.IsShowGuide && UIManager.Instance.AutoUseSkill))
            {
                StopFindWay();
                SetAutoFight(true);
            }
        }
    }

    /// <summary>
    /// 持续寻找目标NPC
    /// </summary>
    /// <returns></returns>
    public IEnumerator FindNextRole()
    {
        yield return new WaitForSeconds(1.0f);
        Monster obj = MonsterManager.Instance.GetMonster(tragetquest.TragetName, 3);
        if (obj != null)
        {
            tragetquest.TragetPos = SceneManager.Instance.GetCurSceneInfo().GetRealVec(obj.transform.position.x, obj.transform.position.z);
            tragetquest.TragetPos.y = transform.position.y;
            tragetquest.TragetID = obj.ID;
            if (Vector3.Distance(transform.position, tragetquest.TragetPos) < 0.1f)
            {
                NetManager.Instance.TouchNPC(obj);
                tragetquest.TragetID = 0;
            }
            else
            {
                SetMoveEndPoint(tragetquest.TragetPos);
            }
        }
    }

    /// <summary>
    /// 与指定任务相同
    /// </summary>
    /// <param name="groupid"></param>
    /// <param name="questid"></param>
    /// <returns></returns>
    public bool IsSameQuest(int groupid, int questid)
    {
        if (tragetquest.CurQuestGroupID.Equals(groupid) && tragetquest.CurQuestID.Equals(questid))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 计算下一个点
    /// </summary>
    private void NextPoint()
    {
        if (bAutoMove)
        {
            if (path.corners.Length > nextPoint + 1)
            {
                curAutoPoint = path.corners[nextPoint + 1];
            }
            else
            {
                curAutoPoint = endPoint;
            }
        }
        curAutoDir = Vector3.zero;
    }

    /// <summary>
    /// 根据服务器方向移动
    /// </summary>
    /// <param name="moverdir"></param>
    /// <param name="startpos"></param>
    public void MoveByMsg(float moverdir, Vector3 startpos)
    {
        OtherSotpMove();
        bUpdatePos = false;
        Vector2 server = new Vector2(startpos.x, startpos.z);
        Vector2 client = new Vector2(transform.position.x, transform.position.z);
        if (Vector2.Distance(server, client) > 0.1f)
        {
            transform.position = startpos;
        }
        OtherPlayerMoveDir = Helper.GetDir(moverdir);
        bMoveByMsg = true;
    }
    /// <summary>
    /// 根据服务器协议坐标进行状态切换
    /// </summary>
    private void OtherMove()
    {
        if (!SceneManager.Instance.InFightShow)
        {
            if (isMain || !bMoveByMsg)
            {
                return;
            }
        }
        if (!IsAlive || bUpdatePos)
        {
            return;
        }
        if (bAutoMove)
        {
            bool arrive = moveController.MoveTo(endPoint);
            if (arrive)
            {
                moveController.StopMove();
                bAutoMove = false;
                bMoveByMsg = false;
                endPoint = Vector3.zero;
            }
        }
        else
        {
            moveController.MoveBy(OtherPlayerMoveDir);
            if (!bEndMove && moveController.MoveTo(endPoint))
            {
                bEndMove = true;
                endPoint = Vector3.zero;
                moveController.StopMove();
                OtherPlayerMoveDir = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// 根据服务器传回的坐标判断是否已经停止移动,防止客户端和服务器停止后坐标不一致的情况
    /// </summary>
    /// <param name="endpos"></param>
    public void OtherSotpMove(Vector3 endpos)
    {
        if (bUpdatePos)
        {
            return;
        }
        if (Vector3.Distance(transform.position, endpos) > 0.1f)
        {
            moveController.StopMove();
            bMoveByMsg = false;
            bEndMove = true;
            bAutoMove = false;
            SetPosition(endpos);
        }
        else
        {
            moveController.StopMove();
            bMoveByMsg = false;
            bEndMove = true;
            bAutoMove = false;
        }
    }

    public void OtherSotpMove()
    {
        moveController.StopMove();
        bMoveByMsg = false;
        bEndMove = true;
        bAutoMove = false;
        endPoint = Vector3.zero;
    }

    /// <summary>
    /// 根据服务器方向自动移动
    /// </summary>
    /// <param name="Startpos"></param>
    /// <param name="tragetpos"></param>
    public void AutotoMoveByMsg(Vector3 Startpos, Vector3 tragetpos)
    {
        bUpdatePos = false;
        Vector2 server = new Vector2(Startpos.x, Startpos.z);
        Vector2 client = new Vector2(transform.position.x, transform.position.z);
        if (Vector2.Distance(server, client) > 0.1f)
        {
            transform.position = Startpos;
        }
        bMoveByMsg = true;
        bAutoMove = true;
        endPoint = tragetpos;
    }

    /// <summary>
    /// 传送地图 
    /// </summary>
    private void UpdatePos()
    {
        if (!IsAlive)
        {
            bUpdatePos = false;
            return;
        }
        if (!bUpdatePos)
        {
            return;
        }
        if (uppostime < 0.001f)
        {//移动时间修改当前位置
            bUpdatePos = false;
            Vector3 realpos = SceneManager.Instance.GetCurSceneInfo().GetRealVec(transform.position.x, transform.position.z) + new Vector3(0, 0.5f, 0);
            transform.position = realpos;
            bRotation = false;
            if (bAction)
            {
                bAction = false;
                StopAction();
            }
            return;
        }
        if (bRotation)
        {//转向
            Vector3 direction = (tempPos - transform.position).normalized;
            transform.rotation = Quaternion.LookRotation(direction - new Vector3(0, direction.y, 0));
        }
        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, tempPos, ref refcity, uppostime);
        uppostime -= Time.fixedDeltaTime;

    }
    public void StopUpdateP()
    {
        vdir = Vector3.zero;
        bUpdatePos = false;
        tempPos = Vector3.zero;
    }

    public void SetUpdatePos(Vector3 pos, byte brotaion, UInt32 time)
    {
        uppostime = 0.5f;
        SoundManager.Instance.StopSound("p_sound811");
        if (time > 0)
        {
            fspeed = Vector3.Distance(pos, transform.localPosition) / ((1 * (float)time) / 1000.0f);
            uppostime = ((float)time) / 1000;
        }
        else
        {
            pos.y = transform.localPosition.y;
            uppostime = Vector3.Distance(pos, transform.localPosition) / 6f;
        }
        OtherSotpMove();
        StopAutoMove();
        bUpdatePos = true;
        tempPos = pos;
        vdir = (pos - transform.position).normalized;
        if (brotaion == 1)
        {
            bRotation = true;
        }
        else if (brotaion == 2)
        {
            bAction = true;
            PlayAction(102);
        }
    }

    public void MoveTo(Vector3 pos, bool bface)
    {
        Vector3 inpDir = pos - transform.position;
        if (!bface)
        {//是否需要转向
            SetUpdatePos(pos, 0, 1);
        }
        else
        {
            SetUpdatePos(pos, 0, 0);
        }
        if (bface)
        {
            moveController.MoveBy(inpDir);
        }
    }

    #region 寻怪
    /// <summary>
    /// 根据任务数据寻怪
    /// </summary>
    /// <param name="tragetname"></param>
    /// <param name="num"></param>
    /// <param name="groupid"></param>
    /// <param name="questid"></param>
    public void FindRole(string tragetname, string lastname, int num, int groupid, int questid)
    {
        tragetquest.TragetName = tragetname;
        PosItem mInfo = DataManager.Instance.GetMonsterPosInfo(tragetname);
        if (mInfo != null)
        {
            tragetquest.TragetMapID = mInfo.mapid;
            tragetquest.TragetPos = new Vector3(mInfo.posx, 1, mInfo.posz);
            tragetquest.TragetNum = num;
            tragetquest.LastTragetName = lastname;
            tragetquest.CurQuestGroupID = groupid;
            tragetquest.CurQuestID = questid;
            _FindRole();
        }
    }

    public void CheckAutoFindWay()
    {
        if (tragetquest.TragetName != null)
        {
            if (tragetquest.TragetName.IndexOf("传送") != -1)
            {
                StopFindWay();
            }
        }
    }

    /// <summary>
    /// 根据指定NPC寻路
    /// </summary>
    /// <param name="oldName"></param>
    public void FindRole(string oldName)
    {
        Vector3 pos = Vector3.zero;
        FindRole(oldName, out pos);
    }

    /// <summary>
    /// 根据指定NPC寻路,并返回目标位置
    /// </summary>
    public void FindRole(string oldName, out Vector3 pos)
    {
        pos = Vector3.zero;
        PosItem mInfo = DataManager.Instance.GetMonsterPosInfo(oldName);
        if (mInfo != null)
        {
            pos = new Vector3(mInfo.posx, 1, mInfo.posz);
        }
        FindRole(oldName, string.Empty, 0, 0, 0);
    }

    /// <summary>
    /// 自动找指定地图
    /// </summary>
    /// <param name="mapid"></param>
    public void FindMap(UInt32 mapid)
    {
        tragetquest.TragetMapID = mapid;
        tragetquest.TragetPos = Vector3.zero;
        tragetquest.TragetNum = 0;
        tragetquest.LastTragetName = string.Empty;
        tragetquest.CurQuestGroupID = 0;
        tragetquest.CurQuestID = 0;
        bFindMap = true;
        _FindRole();
    }

    /// <summary>
    /// 走到宝藏位置
    /// </summary>
    /// <param name="tragetpos"></param>
    public void GoMapPoint(UInt32 mapid, Vector3 tragetpos, UInt64 createid)
    {
        TreasureGoodsCreateID = createid;
        tragetquest.TragetMapID = mapid;
        tragetquest.TragetPos = tragetpos;
        tragetquest.TragetNum = 0;
        tragetquest.TragetName = "宝藏";
        tragetquest.CurQuestGroupID = 0;
        tragetquest.CurQuestID = 0;
        _FindRole();
    }

    private void _FindRole()
    {
        SelectWay.Clear();
        FindWay(tragetquest.TragetMapID, tragetquest.TragetPos);
        if (SelectWay.Count > 0)
        {
            if (DataManager.Instance.MapTransmitInfo.ContainsKey(SceneManager.Instance.CurMapID))
            {
                TransmitItem transmit = DataManager.Instance.GetMapTransmitInfo(SceneManager.Instance.CurMapID, SelectWay[0], m_btCamp);
                if (transmit != null)
                {
                    float posx = transmit.posx;
                    float posz = transmit.posz;
                    Vector3 localPos = SceneManager.Instance.GetCurSceneInfo().GetRealVec(posx, posz);
                    SetMoveEndPoint(localPos);
                }
            }
        }
    }
    /// <summary>
    /// 前往任务目标
    /// </summary>
    public void GoToQuestDest()
    {
        PosItem mInfo = DataManager.Instance.GetMonsterPosInfo(tragetquest.LastTragetName);
        if (mInfo != null)
        {
            SetAutoFight(false);
            tragetquest.TragetMapID = mInfo.mapid;
            tragetquest.TragetPos = new Vector3(mInfo.posx, 1, mInfo.posz);
            tragetquest.TragetName = tragetquest.LastTragetName;
            _FindRole();
        }
    }
    /// <summary>
    /// 查找下一段地图
    /// </summary>
    public void FindNextWay()
    {
        StopAutoMove();
        if (IsFindWay)
        {
            if (bFindMap && SceneManager.Instance.CurMapID == tragetquest.TragetMapID)
            {
                StopFindWay();
                return;
            }
            if (SelectWay.Count > 1)
            {
                SelectWay.RemoveAt(0);
                if (!DataManager.Instance.MapTransmitInfo.ContainsKey(SceneManager.Instance.CurMapID))
                {
                    StopFindWay();
                    return;
                }
                TransmitItem transmit = DataManager.Instance.GetMapTransmitInfo(SceneManager.Instance.CurMapID, SelectWay[0], m_btCamp);
                if (transmit == null)
                {
                    StopFindWay();
                    return;
                }
                float posx = transmit.posx;
                float posz = transmit.posz;
                Vector3 localPos = SceneManager.Instance.GetCurSceneInfo().GetRealVec(posx, posz);
                SetMoveEndPoint(localPos);
            }
            else
            {
                Vector3 localPos = SceneManager.Instance.GetCurSceneInfo().GetRealVec(tragetquest.TragetPos.x, tragetquest.TragetPos.z);
                SetMoveEndPoint(localPos);
            }
        }
        else
        {
            StopFindWay();
        }
    }
    #endregion
    #region A*搜索地图
    /// <summary>
    /// A*寻路,获取地图指定点
    /// </summary>
    /// <param name="mapid"></param>
    /// <param name="pos"></param>
    private void FindWay(UInt32 mapid, Vector3 pos)
    {
        if (bAutoFight)
        {
            bAutoFight = false;
        }
        if (!DataManager.Instance.MapTransmitInfo.ContainsKey(SceneManager.Instance.CurMapID) || !DataManager.Instance.MapTransmitInfo.ContainsKey(mapid))
        {
            UnitySingleton<UIManager>.Instance.CreateTip(true, 100023);
            return;
        }
        if (SceneManager.Instance.CurMapID == mapid)
        {//当前地图直接寻路
            Vector3 localPos = SceneManager.Instance.GetCurSceneInfo().GetRealVec(pos.x, pos.z);
            IsFindWay = true;
            SetMoveEndPoint(localPos);
        }
        else
        {//搜索地图找点
            List<UInt32> findiness = new List<UInt32>();
            List<uint> havefind = new List<UInt32>();
            findiness.Add(SceneManager.Instance.CurMapID);
            SerchMap(DataManager.Instance.MapTransmitInfo[SceneManager.Instance.CurMapID], findiness, havefind);
            findiness = null;
            IsFindWay = true;
        }
    }
    /// <summary>
    /// 搜索目标点所在地图
    /// </summary>
    /// <param name="Item"></param>
    /// <param name="havefind"></param>
    /// <param name="findlist"></param>
    private void SerchMap(List<TransmitItem> Item, List<UInt32> havefind, List<UInt32> findlist)
    {
        foreach (TransmitItem temp in Item)
        {//遍历当前可以移动到的地址
            //创建临时列表
            List<UInt32> templist = new List<UInt32>(findlist.ToArray());
            UInt32 mapid = temp.nextid;
            if (m_btCamp == temp.camp || temp.camp == 0)
            {
                if (!havefind.Contains(mapid))
                {
                    if (mapid == tragetquest.TragetMapID)
                    {//已经找到目标地图
                        templist.Add(mapid);
                        SelectWay = new List<uint>(templist.ToArray());
                        break;
                    }
                    else
                    {
                        List<UInt32> chhavefind = new List<uint>(havefind.ToArray());
                        foreach (TransmitItem stemp in Item)
                        {
                            chhavefind.Add(stemp.nextid);
                        }
                        List<UInt32> findlst = new List<uint>(findlist.ToArray());
                        findlst.Add(mapid);
                        if (DataManager.Instance.MapTransmitInfo.ContainsKey(mapid))
                        {
                            SerchMap(DataManager.Instance.MapTransmitInfo[mapid], chhavefind, findlst);
                        }
                        chhavefind = null;
                        findlst = null;
                    }
                }
            }
            templist = null;
        }
        havefind = null;
        findlist = null;
    }
    #endregion
    #region A*

    public void StopFindWay()
    {
        IsFindWay = false;
        bFindMap = false;
        tragetquest = new TragetQuest(string.Empty, string.Empty, 0, Vector3.zero, 0, 0, 0, 0);
        SelectWay.Clear();
        AutoState = AUTOSTATE.AUTO_NULL;
        UIManager.Instance.SetShowAutoState(false);
    }
    #endregion

    /// <summary>
    /// 远程等待开战
    /// </summary>
    /// <param name="bin"></param>
    public void SetWarInfo(BinarySerializer bin)
    {
        Type = OBJECT_TYPE.NTYPE_PLAYER;
        DisName = bin.ReadString();
        byLevel = bin.ReadByte();
        byOccupation = bin.ReadByte();
        byGender = bin.ReadByte();
        maxHp = BattleProperty.MaxHp = bin.ReadUInt();
        wHp = maxHp;
        BattleProperty.MaxMp = bin.ReadUInt();
        TitleID = bin.ReadUInt();
        byHead = bin.ReadByte();
        byStature = bin.ReadByte();
        DeserializeEquipQuick(bin);
        if (EquipQuick.CharEuipID[(uint)(GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON)] == 0 && !isMain)
        {
            int defaultwpn = Equipment.GetDefaultWpn(byOccupation);
            EquipQuick.CharEuipID[(uint)(GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON)] = defaultwpn;
            EquipQuick.CharQuipLevel[(uint)(GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON)] = 0;
            bAddWeapen = true;
        }
        else
        {
            bAddWeapen = false;
        }
        UnitySingleton<DataManager>.Instance.fightskill.Clear();
        int skillnum = bin.ReadInt();
        isMain = false;
        for (int i = 0; i < skillnum; i++)
        {
            FightSkillInfo info = new FightSkillInfo();
            info.skillID = bin.ReadInt();
            info.skillCD = bin.ReadInt();
            SkillOne oneskill = DataManager.Instance.GetSkillByID(info.skillID);
            if (oneskill.SkillType == 0)
            {
                info.skillCD = 0;
                UnitySingleton<DataManager>.Instance.fightskill.Add(info);
            }
        }
        SetIsAlive(true);
        isMain = false;
        UIManager.Instance.InitOtherHeadUI(this);
    }

    public bool HaveWeapon()
    {
        if (isMain)
        {
            if (GetEquipment((int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON) == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if (EquipQuick.CharEuipID[(uint)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON] == 0)
            {
                return false;
            }
        }
        return true;
    }

    public void OnEquipWeapen()
    {
        if (UnitySingleton<GoodsManager>.Instance.GetGoods(EquipQuick.CharEuipID[(uint)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON]).EquipType == (int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON && HasModel)
        {
            animator.ChangeAnimator(byOccupation, byGender, -1);
        }
        EquipQuick.CharEuipID[(uint)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON] = 0;
        EquipQuick.CharQuipLevel[(uint)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON] = 0;

        EquipAssetsManager.Instance.ChangeEquip(MainModel, EquipQuick, new PlayerDisplay(byGender, byOccupation, byHead, byStature, byConstellation));
    }

    /// <summary>
    /// 开始对战
    /// </summary>
    /// <param name="foeID"></param>
    /// <returns></returns>
    public IEnumerator beginAutoWar(UInt32 foeID)
    {
        if (isMain)
        {
            UIManager.Instance.ShowDuelTime();
        }
        SkillTarget = null;
        curWantSkillID = 0;
        FightFoeID = foeID;
        SceneManager.Instance.InFightShow = false;
        yield return new WaitForSeconds(5.0f);
        if (isMain)
        {
            UIManager.Instance.ShowTopDuel(30);
        }
        UIManager.Instance.ShowEndAreanQuick(true);
        SceneManager.Instance.InFightShow = true;
        sindex = 0;
        bSkillFindWay = false;
        bSkillMove = false;
        animator.SetWarn(true);
        curPlayerSkillIndex = -1;
        UseSkillRandom();
    }

    public int GetAtckValue()
    {
        int tempValue = 0;
        tempValue = Mathf.CeilToInt(BattleProperty.PhyMaxAtk * (byOccupation == 3 ? 0 : 1) * 2 + BattleProperty.EleMaxAtk * 2 * (byOccupation == 3 ? 1 : 0) + BattleProperty.Armor * 2 + BattleProperty.CtValue * 3 + BattleProperty.CtPowerValue * 100 + BattleProperty.DodgeValue * 4 + BattleProperty.ElePen * (byOccupation == 3 ? 1 : 0) * 1000 * 10 + BattleProperty.EleReduce * 1000 * 4 + BattleProperty.MaxHp * 0.2f + BattleProperty.MaxMp * 0.02f + BattleProperty.PhyPen * (byOccupation == 3 ? 0 : 1) * 1000 * 10 + BattleProperty.PhyReduce * 1000 * 4 + BattleProperty.Resist * 2 + BattleProperty.TenValue * 3 + BattleProperty.HitValue * 4 + BattleProperty.PhyRebound * 1000 * 5 + BattleProperty.EleRebound * 1000 * 5);
        return tempValue;
    }
    /// <summary>
    /// Buff相关
    /// </summary>
    /// <param name="data"></param>
    public void DeserializeBuff(byte[] data)
    {
        ClearBuff();
        BinarySerializer bin = new BinarySerializer(data);
        int num = bin.ReadInt();
        for (int i = 0; i < num; i++)
        {
            int group = bin.ReadInt();
            int bufid = bin.ReadInt();
            int buflv = bin.ReadInt();
            UInt64 attackid = bin.ReadULong();
            int addval1 = bin.ReadInt();
            BasicBuff buffer = new BasicBuff(bufid, buflv, attackid);
            BuffAdd(buffer);
        }
        bin = null;
    }

    private void AutoFightAI()
    {
        if (bAutoFight && GetEquipment((int)GOODS_EQUIPTYPE.GOODS_EQUIP_SACRED_WEAPON) == null)
        {
            SetAutoFight(false);
            UIManager.Instance.ShowTip(0, UnitySingleton<DataManager>.Instance.GetString(100137));
        }
        if (bAutoUseGoods)
        {
            fAutousegoodstime -= Time.fixedDeltaTime;
            if (fAutousegoodstime <= 0)
            {
                fAutousegoodstime = 0.5f;
                bAutoUseGoods = false;
            }
        }
        if (!bAutoFight || !IsAlive)
        {
            return;
        }
        if (bSkillDo || bAutoMove || bAutoPickGoods)
        {
            return;
        }
        if (MonsterManager.Instance.GetAroundHaveMonster(m_btCamp)
            || (SceneManager.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE
            || SceneManager.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_TRADEWAR))
        {
            AutoSkill();
        }
    }
    private void AutoSkill()
    {
        if (skilltime > 0)
        {
            skilltime -= Time.fixedDeltaTime;
            return;
        }
        SkillInfo temp = DataManager.Instance.GetMainPlayerSkill((int)(HotKey[UseIndex]));
        if (temp != null)
        {
            skilltime = 0.1f;
            if (GetSkillLastCD(temp.SkillID) < 10)
            {
                UseSkill(temp.SkillID, temp.SkillLv);
            }
        }
        if (UseIndex <= 5)        //技能栏
        {
            UseIndex++;
        }
        else
        {
            UseIndex = 0;
        }
    }

    public UInt64 GetSkillLastCD(int sID)
    {
        SkillInfo temp = DataManager.Instance.GetMainPlayerSkill(sID);
        if (temp == null)
        {
            Helper.LogError("No skill In ID" + sID);
            return 0;
        }
        if (temp.SkillLastTime == 0)
        {
            return 0;
        }
        UInt64 CurSkillTime = (GameApp.Instance.ServerTime - temp.SkillLastTime);
        if (CurSkillTime >= (UInt64)temp.SkillCoolDownTime)
        {
            return 0;
        }
        return (UInt64)temp.SkillCoolDownTime - CurSkillTime;
    }

    /// <summary>
    /// 检测是否需要补充药品
    /// </summary>
    public void ChekcHpMp()
    {
        if (SceneManager.Instance.InFightShow || SceneManager.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_CAMPBATTLE || SceneManager.Instance.CurSceneType == SCENETYPE.ROOM_USAGE_ARENAPUBLIC)
        {  //战斗中 或者 玩法PK
            return;
        }
        if (HotKey[6] == 1 && HotKey[7] > 0)
        {
            float hpvalue = ((float)wHp * 1.0f) / ((float)MaxHP);
            if (hpvalue < (HotKey[7] * 1.0f) / 100.0f)
            {
                UseGoods(1);
            }
        }
        if (HotKey[8] == 1 && HotKey[9] > 0)
        {
            float mpvalue = (float)wMp * 1f / (float)MaxMP;
            if (mpvalue < (HotKey[9] * 1.0f) / 100.0f)
            {
                UseGoods(1);
            }
        }
    }

    private void UseGoods(int type)
    {
        if (type == 1 && !bAutoUseGoods)
        {
            bool bfindgoods = false;
            bool blift = false;
            for (int i = 0; i < DataManager.Instance.OtherSettingInfo.DrugInfo.DrugList.Count; i++)
            {
                if (GetSameGoodsNum(DataManager.Instance.OtherSettingInfo.DrugInfo.DrugList[i].DrugOrgName) != 0)
                {
                    bfindgoods = true;
                }
                if (UseGoods(DataManager.Instance.OtherSettingInfo.DrugInfo.DrugList[i].DrugOrgName))
                {
                    blift = true;
                    break;
                }
            }
            if (!bshowAutoinfo && bAutoFight && !bfindgoods && !blift && !DataManager.Instance.bShowDrugTip)
            {  //需要使用药品 而没有找到药品
                if (strAutoinfo.Equals(string.Empty))
                {
                    strAutoinfo = DataManager.Instance.GetString(100122);
                }
                UIManager.Instance.ShowAutoFightInfo(strAutoinfo);
                bshowAutoinfo = true;
                DataManager.Instance.bShowDrugTip = true;
            }
        }
    }
    private bool UseGoods(string goodsname)
    {
        if (bAutoUseGoods)
        {
            return false;
        }
        Goods temp = PlayerManager.Instance.GetMainPlayer().GetGoods(goodsname);
        if (temp != null)
        {
            GoodsData goods = GoodsManager.Instance.GetGoods(goodsname);
            if (goods.LevelLimit > byLevel)
            {
                return false;
            }
            if (GetGoodsCD(temp) > 0)
            {  //处于冷冻状态
                return false;
            }
            bAutoUseGoods = true;
            UseGoods(temp, 1, false);
            return true;
        }
        return false;
    }
    public void SetAutoFight(bool bauto)
    {
        StopMove();
        SendStopMove();
        bAutoFight = bauto;
        if (bAutoFight)
        {
            AutoState = AUTOSTATE.AUTO_FIGHT;
            UIManager.Instance.SetShowAutoState(true);
        }
        else
        {
            AutoState = AUTOSTATE.AUTO_NULL;
            UIManager.Instance.SetShowAutoState(false);
        }
    }
    public void PickGoods(UnityEngine.Vector2 pos)
    {
        if (bAutoFight && !bAutoPickGoods)
        {
            Vector3 point = new Vector3(pos.x, transform.localPosition.y, pos.y);
            if (Vector3.Distance(transform.localPosition, point) > 4.0f && !bSkillDo)
            {
                bAutoPickGoods = true;
                SetMoveEndPoint(pos);
            }
        }
    }

    /// <summary>
    /// 使用物品(最底层的方法)
    /// </summary>
    /// <param name="goods">物品实例</param>
    /// <param name="num">使用数量</param>
    public void UseGoods(Goods goods, int num, bool btips)
    {
        if (LimitState.GetUseitemLimit())
        {
            if (btips)
            {
                UIManager.Instance.ShowTip(0, DataManager.Instance.GetString(100124));       
            }
            return;
        }

        if (GetGoodsCD(goods) > 0)
        {
            return;
        }
        MSGC2S_USEGOOD msg = new MSGC2S_USEGOOD();
        msg.ucGoodPos = (byte)goods.PackegPos;
        msg.nGoodID = (int)goods.ID;
        msg.nContainerType = (int)CONTAINER_TYPE.CONTAINER_TYPE_GOODSBOX;
        msg.num = num;
        NetManager.Instance.GetGameNet().Send(MySerializer.Serialize(msg));
        UnitySingleton<SoundManager>.Instance.PlaySoundForce("p_sound810");
    }

    public void UseGoods(int goodsindex, int num, bool btips)
    {
        Goods goods = GetGoodsbyIndex(goodsindex);
        if (goods != null)
        {
            UseGoods(goods, num, btips);
        }
    }

    public Goods GetGoodsbyIndex(int goodsindex)
    {
        GoodsData godata = GoodsManager.Instance.GetGoods(goodsindex);
        if (godata != null)
        {
            return GetGoods(godata.GoodsName);
        }
        return null;
    }

    public Equipment GetCurEquip()
    {
        if (isMain)
        {
            Equipment eq = new Equipment();
            foreach (Goods temp in PlayerEquipment.Values)
            {
                int equiptype = UnitySingleton<GoodsManager>.Instance.GetGoods(temp.OrgName).EquipType;
                if (equiptype == (int)GOODS_EQUIPTYPE.GOODS_EQUIP_TAIL)
                {
                    if (temp.GetAddValue2(EGOODS_ADDON_PRO.EGAP_FASHION_ACTUAL_TIMEOUT_VALUE_ADD) > 0)
                    {
                        eq.CharQuipLevel[equiptype] = 1;
                    }
                    else
                    {
                        eq.CharQuipLevel[equiptype] = -1;
                    }
                }
                eq.CharEuipID[equiptype] = UnitySingleton<GoodsManager>.Instance.GetGoods(temp.OrgName).GoodIndex;
                eq.RefineLevel[equiptype] = temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS);
                eq.InlayHole1[equiptype] = temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1);
                eq.InlayHole2[equiptype] = temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2);
                eq.InlayHole3[equiptype] = temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3);
                eq.InlayHole4[equiptype] = temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4);
                eq.InlayHole5[equiptype] = temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5);
            }
            return eq;
        }
        else
        {
            return EquipQuick;
        }
    }

    IEnumerator _StopAction()
    {
        yield return 1;
        if (HasModel)
        {
            animator.StopAction();
        }
    }

    public void StopAction()
    {
        if (HasModel)
        {
            animator.StopAction();
        }

    }

    public string GetTreadName()
    {
        if (myTrade.tradeID != 0)
        {
            string jobname = string.Empty;
            if (myTrade.CityJob == (byte)uCityJob.CITYJOB_NULL)
            {
                switch ((FAMILYJOB)(myTrade.szFamilyJob))
                {
                    case FAMILYJOB.FAMILYJOB_MASS:
                        jobname = UnitySingleton<DataManager>.Instance.GetString(110228);
                        break;
                    case FAMILYJOB.FAMILYJOB_SHAIKH://会主
                        jobname = UnitySingleton<DataManager>.Instance.GetString(110226);
                        break;
                    case FAMILYJOB.FAMILYJOB_ADJUTANT://副手
                        jobname = UnitySingleton<DataManager>.Instance.GetString(110227);
                        break;
                }
                return "[00cc00]" + myTrade.szFamilyName + "(" + jobname + ")[-]";
            }
            else
            {
                switch ((uCityJob)myTrade.CityJob)
                {
                    case uCityJob.CITYJOB_KING:
                        jobname = UnitySingleton<DataManager>.Instance.GetString(156043, myTrade.szFamilyName);
                        break;
                    case uCityJob.CITYJOB_VICEKING:
                        jobname = UnitySingleton<DataManager>.Instance.GetString(156042, myTrade.szFamilyName);
                        break;
                    case uCityJob.CITYJOB_LEADER:
                        jobname = UnitySingleton<DataManager>.Instance.GetString(156041, myTrade.szFamilyName);
                        break;
                    case uCityJob.CITYJOB_MEMBER:
                        jobname = UnitySingleton<DataManager>.Instance.GetString(156040, myTrade.szFamilyName);
                        break;
                }
                return jobname;
            }
        }
        return string.Empty;
    }
    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Animator _animator = this.gameObject.GetComponent<Animator>();
            _animator.SetInteger("zhuan", 3);
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Animator _animator = this.gameObject.GetComponent<Animator>();
            _animator.SetInteger("zhuan", 1);
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            Animator _animator = this.gameObject.GetComponent<Animator>();
            _animator.SetInteger("zhuan", 9);
        }
    }
    private void UpdateInCamera()
    {
    }
    /// <summary>
    /// 根据玩家能学习的技能选取一个技能使用
    /// </summary>
    public void UseSkillRandom()
    {
        if (!SceneManager.Instance.InFightShow)
        {
            return;
        }
        if (!IsAlive)
        {
            return;
        }
        if (bSkillDo)
        {
            return;
        }
        int count = 0;
        if (IsMain)
        {
            count = DataManager.Instance.mainPlayerSkillList.Count;
            for (int i = 0; i < count; i++)
            {
                if (DataManager.Instance.GetSkillByID(DataManager.Instance.mainPlayerSkillList[AreanRandomID]).SkillType == 0)
                {
                    if (GetSkillLastCD(DataManager.Instance.mainPlayerSkillList[AreanRandomID]) < 10)
                    {
                        break;
                    }
                }
                AreanRandomID++;
                if (AreanRandomID > count - 1)
                {
                    AreanRandomID = 0;
                }
            }
            int sID = DataManager.Instance.mainPlayerSkillList[AreanRandomID];
            UseAutoSkill(sID, 1, UnitySingleton<PlayerManager>.Instance.GetPlayer(FightFoeID));
        }
        else
        {
            count = DataManager.Instance.fightskill.Count;
            for (int i = 0; i < count; i++)
            {
                if (!DataManager.Instance.skillIsCD(DataManager.Instance.fightskill[AreanRandomID]))
                {
                    break;
                }
                AreanRandomID++;
                if (AreanRandomID > count - 1)
                {
                    AreanRandomID = 0;
                }

            }
            int sID = DataManager.Instance.fightskill[AreanRandomID].skillID;
            UseAutoSkill(sID, 0, UnitySingleton<PlayerManager>.Instance.GetPlayer(FightFoeID));
        }
        AreanRandomID++;
        if (AreanRandomID > count - 1)
        {
            AreanRandomID = 0;
        }
    }

    public int GetUpListCount()
    {
        int num = 0;
        bool one = false;
        for (int i = 0; i < UpList.Count; i++)
        {
            if (UpList[i] == (int)MenuName.MENU_STRENGTHEN || UpList[i] == (int)MenuName.MENU_STRENTH ||
                UpList[i] == (int)MenuName.MENU_QUCAIZAO)
            {
                if (!one)
                {
                    one = true;
                    num++;
                }
            }
            else
            {
                num++;
            }
        }
        return num;
    }
    public void CheckCanFountion()
    {
        UpList.Clear();
        if (CheckStrengthen())
        {
            UpList.Add((byte)MenuName.MENU_STRENGTHEN);
        }
        if (CheckRefine())
        {
            UpList.Add((byte)MenuName.MENU_STRENTH);
        }
        if (CheckTitle())
        {
            UpList.Add((byte)MenuName.MENU_TITLE);
        }
        if (CheckSkill())
        {
            UpList.Add((byte)MenuName.MENU_SKILL);
        }
        if (CheckWing())
        {
            UpList.Add((byte)MenuName.MENU_WING);
        }
        if (CheckDragon())
        {
            UpList.Add((byte)MenuName.MENU_GLOD);
        }
        if (CheckCompos())
        {
            UpList.Add((byte)MenuName.MENU_QUCAIZAO);
        }
        if (CheckInlay())
        {
            UpList.Add((byte)MenuName.MENU_MOSAIC);
        }
        if (CheckDemon())
        {
            UpList.Add((byte)MenuName.MENU_DEMON);
        }
        UIManager.Instance.ChangeShowNum(GetUpListCount());
    }


    /// <summary>
    /// 判断玩法是否可以从开启
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool CanUpFountion(int type)
    {
        switch (type)
        {
            case (int)MenuName.MENU_STRENGTHEN:
                return CheckStrengthen();
            case (int)MenuName.MENU_STRENTH:
                return CheckRefine();
            case (int)MenuName.MENU_TITLE:
                return CheckTitle();
            case (int)MenuName.MENU_SKILL:
                return CheckSkill();
            case (int)MenuName.MENU_WING:
                return CheckWing();
            case (int)MenuName.MENU_GLOD:
                return CheckDragon();
            case (int)MenuName.MENU_QUCAIZAO:
                return CheckInlay();
            case (int)MenuName.MENU_DEMON:
                return CheckDemon();
        }
        return false;
    }
    public void UpFountion(byte type)
    {
        switch (type)
        {
            case (int)MenuName.MENU_STRENGTHEN:
                if (CheckStrengthen())
                {
                    UpListAdd((byte)MenuName.MENU_STRENGTHEN);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_STRENGTHEN);
                }
                if (CheckRefine())
                {
                    UpListAdd((byte)MenuName.MENU_STRENTH);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_STRENTH);
                }
                if (CheckSkill())
                {
                    UpListAdd((byte)MenuName.MENU_SKILL);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_SKILL);
                }
                if (CheckWing())
                {
                    UpListAdd((byte)MenuName.MENU_WING);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_WING);
                }
                if (CheckDragon())
                {
                    UpListAdd((byte)MenuName.MENU_GLOD);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_GLOD);
                }

                if (CheckDemon())
                {
                    UpListAdd((byte)MenuName.MENU_DEMON);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_DEMON);
                }
                break;
            case (int)MenuName.MENU_STRENTH:
                if (CheckSkill())
                {
                    UpListAdd((byte)MenuName.MENU_SKILL);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_SKILL);
                }
                if (CheckWing())
                {
                    UpListAdd((byte)MenuName.MENU_WING);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_WING);
                }
                if (CheckDragon())
                {
                    UpListAdd((byte)MenuName.MENU_GLOD);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_GLOD);
                }
                if (CheckCompos())
                {
                    UpListAdd((byte)MenuName.MENU_QUCAIZAO);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_QUCAIZAO);
                }
                break;
            case (int)MenuName.MENU_TITLE:
                if (CheckWing())
                {
                    UpListAdd((byte)MenuName.MENU_WING);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_WING);
                }
                if (CheckCompos())
                {
                    UpListAdd((byte)MenuName.MENU_QUCAIZAO);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_QUCAIZAO);
                }
                if (CheckInlay())
                {
                    UpListAdd((byte)MenuName.MENU_MOSAIC);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_MOSAIC);
                }
                break;
            case (int)MenuName.MENU_SKILL:
                if (CheckSkill())
                {
                    UpListAdd((byte)MenuName.MENU_SKILL);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_SKILL);
                }
                if (CheckDragon())
                {
                    UpListAdd((byte)MenuName.MENU_GLOD);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_GLOD);
                }

                break;
            case (int)MenuName.MENU_WING:
                if (CheckTitle())
                {
                    UpListAdd((byte)MenuName.MENU_TITLE);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_TITLE);
                }
                break;
            case (int)MenuName.MENU_GLOD:
                if (CheckDragon())
                {
                    UpListAdd((byte)MenuName.MENU_GLOD);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_GLOD);
                }
                break;
            case (int)MenuName.MENU_QUCAIZAO:

                if (CheckStrengthen())
                {
                    UpListAdd((byte)MenuName.MENU_STRENGTHEN);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_STRENGTHEN);
                }
                if (CheckWing())
                {
                    UpListAdd((byte)MenuName.MENU_WING);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_WING);
                }
                if (CheckDragon())
                {
                    UpListAdd((byte)MenuName.MENU_GLOD);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_GLOD);
                }
                break;
            case (int)MenuName.MENU_MOSAIC:
                if (CheckSkill())
                {
                    UpListAdd((byte)MenuName.MENU_SKILL);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_SKILL);
                }
                break;
            case (int)MenuName.MENU_DEMON:
                if (CheckStrengthen())
                {
                    UpListAdd((byte)MenuName.MENU_STRENGTHEN);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_STRENGTHEN);
                }
                break;
            case (int)MenuName.MENU_STRENGTHEN_STEEL:
                if (CheckRefine())
                {
                    UpListAdd((byte)MenuName.MENU_STRENTH);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_STRENTH);
                }
                break;
            case (int)MenuName.MENU_QUCAIZAO_INLAY:
                if (CheckInlay())
                {
                    UpListAdd((byte)MenuName.MENU_MOSAIC);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_MOSAIC);
                }
                break;
            case (int)MenuName.MENU_DEMON_LV:
                if (CheckDemon())
                {
                    UpListAdd((byte)MenuName.MENU_DEMON);
                }
                else
                {
                    UpListDelt((byte)MenuName.MENU_DEMON);
                }
                break;
        }
        UIManager.Instance.ChangeShowNum(GetUpListCount());
    }

    private void UpListAdd(byte type)
    {
        if (!UpList.Contains(type))
        {
            UpList.Add(type);
        }
    }

    private void UpListDelt(byte type)
    {
        if (UpList.Contains(type))
        {
            UpList.Remove(type);
        }
    }

    private bool CheckStrengthen()
    {
        if (!DataManager.Instance._FunctionCanUse(2, false))
        {
            return false;
        }
        for (int i = (int)EQUIPMENT_COLUMN.EQUIPMENT_COLUMN_START; i <= (int)EQUIPMENT_COLUMN.EQUIPMENT_COLUMN_END; i++)
        {
            Goods temp = GetEquipment(i);
            if (temp != null)
            {
                if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_UPGRADE_LEVEL) < byLevel)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool CheckRefine()
    {
        if (!DataManager.Instance._FunctionCanUse(8, false) || !DataManager.Instance._FunctionCanUse(2, false))
        {
            return false;
        }
        for (int i = (int)EQUIPMENT_COLUMN.EQUIPMENT_COLUMN_START; i <= (int)EQUIPMENT_COLUMN.EQUIPMENT_COLUMN_END; i++)
        {
            Goods temp = GetEquipment(i);
            if (temp != null)
            {
                if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_RANDOMPROP_CLASS) < 5)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool CheckTitle()
    {
        if (!DataManager.Instance._FunctionCanUse(13, false))
        {
            return false;
        }
        if (TitleID == UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList.Count)
        {
            return false;

        }
        if (Prestige >= UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[(int)TitleID].Prestige
            && pTotalExploit >= UnitySingleton<DataManager>.Instance.AllTitleInfo.TitleList[(int)TitleID].totalExploit)
        {
            return true;
        }
        return false;
    }
    private bool CheckSkill()
    {
        foreach (SkillInfo temp in DataManager.Instance.mianPlayerSkillIndex.Values)
        {
            SkillOne skillOne = DataManager.Instance.GetSkillByID(temp.SkillID);

            //这个技能并不是主动技能，不存在本应该带的信息
            if (skillOne == null)
            {
                continue;
            }

            //查看下一个技能的配置信息
            int nextLv = temp.SkillLv + 1;
            //声明下一个技能的本地信息
            Skill_Lv skillBase = new Skill_Lv();
            //如果下一个技能在本地文件中存在
            if (skillOne.skilllvSet.skill_lv.Count >= nextLv)
            {
                //从技能列表中取出下一个技能信息
                skillBase = skillOne.skilllvSet.skill_lv[nextLv - 1];

                //如果经济和等级都满足的情况下
                if (skillBase.LevelLimit <= byLevel && skillBase.MoneyCost <= pMoney && skillBase.LilianCost <= LifeExp)
                {
                    //记录当前可以学习的技能
                    UIManager.Instance.CanUpSkillID = temp.SkillID;
                    return true;
                }
            }
        }
        UIManager.Instance.CanUpSkillID = 0;
        return false;
    }
    private bool CheckWing()
    {
        if (!DataManager.Instance._FunctionCanUse(11, false))
        {
            return false;
        }

        if (DataManager.Instance.wingInfos.Count <= m_WingLv - 1)
        {
            return false;
        }

        WingInfo winfo = DataManager.Instance.wingInfos[(int)m_WingLv - 1];
        if (winfo.TotalExp == 0)
        {
            return false;
        }
        if (byLevel >= winfo.LevelLimit && pMoney >= winfo.Gold && GetGoodsNumbers("魔核") >= winfo.StuffCount)
        {
            return true;
        }
        return false;
    }
    private bool CheckDragon()
    {
        if (!DataManager.Instance._FunctionCanUse(3, false) || DataManager.Instance.dragonState.GetCurUpID() != 0)
        {
            return false;
        }
        DragonLevel info = DataManager.Instance.GetCurDragonInfo();

        if (info != null)
        {
            if (byLevel >= info.Playerlevel && pMoney >= info.Gold && LifeExp >= info.LifeExp)
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckCompos()
    {
        if (!DataManager.Instance._FunctionCanUse(20, false) || !DataManager.Instance._FunctionCanUse(10, false))
        {
            return false;
        }
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (PackegGoods[i].OrgName.IndexOf("晶石") != -1 && GetSameGoodsNum(PackegGoods[i].OrgName) >= 4)
            {
                if (pMoney >= GoodsManager.Instance.GetGoods(PackegGoods[i].OrgName).ComposeCost && GoodsManager.Instance.GetGoods(PackegGoods[i].OrgName).GoodLevel < 10)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private bool CheckInlay()
    {
        if (!DataManager.Instance._FunctionCanUse(19, false) || !DataManager.Instance._FunctionCanUse(10, false))
        {
            return false;
        }
        bool Have = false;
        for (int i = 0; i < PackegGoods.Count; i++)
        {
            if (PackegGoods[i].OrgName.IndexOf("晶石") != -1)
            {
                Have = true;
                break;
            }
        }
        if (!Have)
        {
            return false;
        }
        for (int i = (int)EQUIPMENT_COLUMN.EQUIPMENT_COLUMN_START; i <= (int)EQUIPMENT_COLUMN.EQUIPMENT_COLUMN_END; i++)
        {
            Goods temp = GetEquipment(i);
            if (temp != null)
            {
                if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_MAX_HOLE) > 0)
                {
                    int haveHole = 0;
                    if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_1) != 0)
                    {
                        haveHole++;
                    }
                    if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_2) != 0)
                    {
                        haveHole++;
                    }
                    if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_3) != 0)
                    {
                        haveHole++;
                    }
                    if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_4) != 0)
                    {
                        haveHole++;
                    }
                    if (temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_HOLE_5) != 0)
                    {
                        haveHole++;
                    }
                    if (haveHole < temp.GetAddValue(EGOODS_ADDON_PRO.EGAP_INLAY_OPEN_HOLE))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool CheckDemon()
    {
        if (!DataManager.Instance._FunctionCanUse(14, false))
        {
            return false;
        }
        //和穿戴个数比较

        if (UnlockDaimonNum - GetCurEquipDaimonNum() > 0)
        {
            return true;
        }
        return false;
    }
    #endregion



    #region 飞天特效
    public IEnumerator PlayAEffect()
    {
        effectpos = transform.position;
        moveController.enabled = false;
        transform.position = new Vector3(effectpos.x, effectpos.y + 10, effectpos.z);
        transform.rotation = Quaternion.Euler(0, 180, 0);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(WingOpen(true));
        UIManager.Instance.ChangeFlyBg(false);
        yield return new WaitForSeconds(1.5f);//飞天特效播放时间
        bAeffect = true;
    }
    #endregion

    #region 恶魔
    public void DeserializeDaimon(byte[] data)
    {
        MyDaimonList.Clear();
        BinarySerializer bin = new BinarySerializer(data);
        UnlockDaimonNum = bin.ReadByte();
        NextNeedLevel = bin.ReadByte();
        CurAltarID = bin.ReadByte();
        MaxDaimonCellNum = bin.ReadByte();
        CurDaimonCellNum = bin.ReadByte();
        byte num = bin.ReadByte();
        for (int i = 0; i < num; i++)
        {
            Daimon dototal = new Daimon();
            dototal.SetBaseInfo(bin);
            MyDaimonList.Add(dototal);
        }
        bin = null;
        MyDaimonList.Sort(ComperQuality);
    }
    #endregion

    #region 处理Misc信息
    public void DeserializeMISC(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        m_nContinuousNewSign = bin.ReadInt() + 1;
        m_BiaoCheID = bin.ReadInt();
        SetProtectCarState();
    }
    #endregion
    #region 处理恶魔数据
    public int ComperQuality(Daimon a, Daimon b)
    {
        if (a.pos > b.pos)
        {
            return -1;
        }
        else if (a.pos == b.pos)
        {
            if (a.daimoninfo.Index < 10001 && b.daimoninfo.Index >= 10001)
            {
                return -1;
            }
            else if (a.daimoninfo.Index >= 10001 && b.daimoninfo.Index >= 10001)
            {
                if (a.daimoninfo.Quality > b.daimoninfo.Quality)
                {
                    return -1;
                }
                else if (a.daimoninfo.Quality == b.daimoninfo.Quality)
                {
                    if (a.level > b.level)
                    {
                        return -1;
                    }
                    else
                        return 1;
                }
            }
        }
        return 1;
    }


    public Daimon GetDaimonByID(int daimonid)
    {
        for (int i = 0; i < MyDaimonList.Count; i++)
        {
            if (MyDaimonList[i].id == daimonid)
            {
                return MyDaimonList[i];
            }
        }
        return null;
    }

    public void AddDaimon(Daimon addobj)
    {
        MyDaimonList.Add(addobj);
        MyDaimonList.Sort(ComperQuality);
    }


    public void DeleteDaimon(int daimonid)
    {
        for (int i = 0; i < MyDaimonList.Count; i++)
        {
            if (MyDaimonList[i].id == daimonid)
            {
                MyDaimonList.RemoveAt(i);
                break;
            }
        }
    }

    public void ChangeDaimonProp(MSGS2C_DAIMON_MOD msg)
    {
        for (int i = 0; i < MyDaimonList.Count; i++)
        {
            if (MyDaimonList[i].id == msg.id)
            {
                MyDaimonList[i].level = msg.level;
                MyDaimonList[i].pos = msg.pos;
                MyDaimonList[i].procState = msg.procState;
                MyDaimonList[i].curexp = msg.curexp;
                break;
            }
        }
    }
    public void UpDaimonPos(MSGS2C_DAIMON_EQUIPUPDATELIST msg)
    {
        for (int i = 0; i < MyDaimonList.Count; i++)
        {
            bool bhave = false;
            for (int j = 0; j < msg.num; j++)
            {
                if (MyDaimonList[i].id == msg.data[j].ID)
                {
                    bhave = true;
                    MyDaimonList[i].pos = msg.data[j].pos;
                    break;
                }
            }
            if (!bhave)
            {
                MyDaimonList[i].pos = 0;
            }
        }
    }

    public int GetDaimonAttackvalue()
    {
        float totalvalue = 0;
        for (int i = 0; i < MyDaimonList.Count; i++)
        {
            if (MyDaimonList[i].pos != 0)
            {
                totalvalue += MyDaimonList[i].GetDaimonPropAttackValue();
            }
        }
        return Mathf.CeilToInt(totalvalue);
    }

    public int GetCurEquipDaimonNum()
    {
        int num = 0;
        for (int i = 0; i < MyDaimonList.Count; i++)
        {
            if (MyDaimonList[i].pos != 0)
            {
                num++;
            }
        }
        return num;
    }
    #endregion



    #region 重写模型创建
    /// <summary>
    /// 创建模型
    /// </summary>
    public override void CreateModel()
    {

        if (UnitySingleton<PlayerManager>.Instance.CanCreateHeadUI)
        {
            if (isMain && HasModel)
            {
                return;
            }
            if (!HasHeadUI && UnitySingleton<PlayerManager>.Instance.headShowNum < 50)
            {
                CreateHeadUI();
                SetProtectCarState();
            }
            Create_Model();
        }
        else
        {
            if (isMain && HasModel)
            {
                return;
            }
            gameObject.layer = LayerMask.NameToLayer("HidePlayer");
            if (HasHeadUI)
            {
                Create_Model();
            }
            else
            {
                HasHeadUI = false;
            }
        }
    }

    /// <summary>
    /// 根据脚本判定，
    /// </summary>
    private void Create_Model()
    {
        if (HasModel)
        {
            return;
        }

        if (UnitySingleton<PlayerManager>.Instance.NeedShow(ID))
        {
            CreateModel(IsMain);
            UnitySingleton<PlayerManager>.Instance.CurShowNum++;
            transform.localRotation = new Quaternion(0, 0, 0, 0);
            ShowBuffEffect();
            if (wHp >= 1)
            {
                if (animator != null)
                {
                    animator.SetAlive();
                }
                SetIsAlive(true);
            }
            else
            {
                Utility.Log.Error("OnDeath:");
                OnDeath();
            }
            if (RState == RoleState.STATE_SITDOWN)
            {
                SetWeaponShow(false);
            }
            if (IsMain)
            {
                hideModeHead(false);
            }
            else
            {
                SetActive(true);
            }
            gameObject.layer = LayerMask.NameToLayer("Player");
            ShowPet();
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer("HidePlayer");
            PetManager.Instance.DelPet(petShowData.PetID);
            HasModel = false;
        }
    }

    public void SetShakeByType(byte type, float delaytime)
    {
        StartCoroutine(SetShake(type, delaytime));
    }

    private IEnumerator SetShake(byte type, float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        switch (type)
        {
            case 1:
                SetShake(-0.1f, 0.1f, 0.02f, 0, EShakeType.SHAKE_Y);
                break;
            case 2:
                SetShake(-0.3f, 0.3f, 0.08f, 0, EShakeType.SHAKE_Y);
                SetShake(-0.2f, 0.2f, 0.03f, 0.08f, EShakeType.SHAKE_Y);
                SetShake(-0.1f, 0.1f, 0.04f, 0.11f, EShakeType.SHAKE_Y);
                break;
            case 3:
                SetShake(-0.5f, 0.5f, 0.05f, 0f, EShakeType.SHAKE_Y);
                SetShake(-0.2f, 0.2f, 0.15f, 0.05f, EShakeType.SHAKE_Y);
                SetShake(-0.1f, 0.1f, 0.1f, 0.2f, EShakeType.SHAKE_Y);
                SetShake(-0.05f, 0.05f, 0.1f, 0.3f, EShakeType.SHAKE_Y);
                break;
        }
    }

    public void HideTemp()
    {
        MainModel.SetActive(false);
        HUDInfo.gameObject.SetActive(false);
    }

    public void ShowTemp()
    {
        MainModel.SetActive(true);
        HUDInfo.gameObject.SetActive(true);
    }
    #endregion

    public List<IviteInfo> inviteList = new List<IviteInfo>();
    #region 卡卡用户数据
    public void DeserializeObnenix(byte[] data)
    {
        BinarySerializer bin = new BinarySerializer(data);
        int count = bin.ReadInt();
        inviteList.Clear();
        for (int i = 0; i < count; i++)
        {
            IviteInfo info = new IviteInfo();
            info.kID = bin.ReadString();
            info.time = bin.ReadUInt();
            info.state = bin.ReadByte();
            inviteList.Add(info);
        }
        bin = null;
    }
    #endregion
}
#endregion
