/*
 * Holds the appearance data for each of a character's fourteen equipment columns, kept in parallel
 * arrays indexed by column. It turns refine levels and filled inlay holes into effect tiers for
 * the model. The static factories fill item IDs from one of three sources: the default
 * create-character model set, an occupation-specific showcase set, or the numeric parts of a split
 * model name. Every factory starts from a fresh object, so a column it does not set keeps ID 0,
 * and all levels, refines and inlays stay 0.
 */
using System;

//角色身上每个装备栏的外观数据（装备ID、等级、精炼、镶嵌），用来生成角色模型
public class Equipment
{
    //装备栏数量：0武器 1头部 2锁骨(胸甲) 3肩部 4手部 6腿部 ... 13时装
    public const int EQUIP_COLUMN_NUM = 14;

    public int[] CharEuipID = new int[EQUIP_COLUMN_NUM];
    //装备等级，时装栏 -1 表示已过期
    public int[] CharQuipLevel = new int[EQUIP_COLUMN_NUM];
    public int[] RefineLevel = new int[EQUIP_COLUMN_NUM];
    //镶嵌孔里的宝石，0为没有
    public int[] InlayHole1 = new int[EQUIP_COLUMN_NUM];
    public int[] InlayHole2 = new int[EQUIP_COLUMN_NUM];
    public int[] InlayHole3 = new int[EQUIP_COLUMN_NUM];
    public int[] InlayHole4 = new int[EQUIP_COLUMN_NUM];
    public int[] InlayHole5 = new int[EQUIP_COLUMN_NUM];

    public Equipment()
    {
    }

    //精炼特效等级：精炼到 6/9/12 级时分别为 1/2/3，0 为没有特效
    public int GetRefineEffect(EQUIPMENT_COLUMN column)
    {
        // Thresholds are checked from the top down, so refine 10 gives 2 and refine 5 gives 0. The
        // column cast must fall in 0..13, or the array index throws.
        int refine = RefineLevel[(int)column];
        if (refine >= 12)
        {
            return 3;
        }
        if (refine >= 9)
        {
            return 2;
        }
        if (refine >= 6)
        {
            return 1;
        }
        return 0;
    }

    //镶嵌特效等级：镶满 3 个孔为 1，镶满 5 个孔为 2，0 为没有特效
    public int GetInlayEffect(EQUIPMENT_COLUMN column)
    {
        int pos = (int)column;
        // Only positive gem values are counted, and it does not matter which holes hold them. Four
        // filled holes give 1 and five give 2.
        int count = 0;
        if (InlayHole1[pos] > 0) count++;
        if (InlayHole2[pos] > 0) count++;
        if (InlayHole3[pos] > 0) count++;
        if (InlayHole4[pos] > 0) count++;
        if (InlayHole5[pos] > 0) count++;
        if (count >= 5)
        {
            return 2;
        }
        if (count >= 3)
        {
            return 1;
        }
        return 0;
    }

    //职业的默认武器
    public static int GetDefaultWpn(byte occupation)
    {
        return GetWpn(UnitySingleton<DataManager>.Instance.characterCreateModelSet, occupation);
    }

    //没有穿装备时的外观
    public static Equipment DefaultEquip(byte sex, byte occupation)
    {
        return FromModelSet(UnitySingleton<DataManager>.Instance.characterCreateModelSet, occupation);
    }

    //创建角色时展示的职业外观
    public static Equipment MaxEquip(byte sex, byte occupation)
    {
        CharacterModelSet set;
        switch ((EOCCUPATION)occupation)
        {
            // Any occupation other than berserker or mage, assassin included, uses
            // characterCreateLS.
            case EOCCUPATION.OC_BERSERKER:
                set = UnitySingleton<DataManager>.Instance.characterCreateZS;
                break;
            case EOCCUPATION.OC_MAGE:
                set = UnitySingleton<DataManager>.Instance.characterCreateFS;
                break;
            default:
                set = UnitySingleton<DataManager>.Instance.characterCreateLS;
                break;
        }
        return FromModelSet(set, occupation);
    }

    //模型名 "@性别_职业_装备0_装备1_..." 拆开后的列表，从第三项起依次是各装备栏的装备ID
    public static Equipment GetEquip(string[] strlist)
    {
        Equipment equip = new Equipment();
        // Entries 0 and 1 are skipped. Parts beyond the fourteenth column are dropped, and a part
        // that fails to parse becomes ID 0. For example, {"@1","2","100","x"} gives column 0 = 100
        // and column 1 = 0.
        for (int i = 2; i < strlist.Length && i - 2 < EQUIP_COLUMN_NUM; i++)
        {
            int id = 0;
            int.TryParse(strlist[i], out id);
            equip.CharEuipID[i - 2] = id;
        }
        return equip;
    }

    static Equipment FromModelSet(CharacterModelSet set, byte occupation)
    {
        Equipment equip = new Equipment();
        // A null model set yields an all-zero equipment instead of an exception.
        if (set == null)
        {
            return equip;
        }
        // Only columns 0 to 4 and column 6 come from the set; column 5 and columns 7 to 13 stay 0.
        equip.CharEuipID[0] = GetWpn(set, occupation);
        equip.CharEuipID[1] = set.head;
        equip.CharEuipID[2] = set.cuirass;
        equip.CharEuipID[3] = set.shoulder;
        equip.CharEuipID[4] = set.glove;
        equip.CharEuipID[6] = set.boot;
        return equip;
    }

    static int GetWpn(CharacterModelSet set, byte occupation)
    {
        if (set == null)
        {
            return 0;
        }
        switch ((EOCCUPATION)occupation)
        {
            // Berserker and assassin each have their own weapon field; every other occupation
            // falls through to magicWpn.
            case EOCCUPATION.OC_BERSERKER:
                return set.baskerWpn;
            case EOCCUPATION.OC_ASSASSIN:
                return set.assWpn;
            default:
                return set.magicWpn;
        }
    }
}
