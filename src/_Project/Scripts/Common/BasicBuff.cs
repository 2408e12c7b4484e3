/*
 * Holds one buff on a role, with its ID, level, icon, timers and the effect indices it owns. The
 * constructor fills Icon and LastTime from DataManager's buff data, and Role.BuffAdd calls Update
 * to refresh a duplicate in place. PlayEffect passes the new effect index to
 * Role.AddBuffEffectIndex, which stores it back here by buff ID. The buff must therefore already
 * be in the role's BuffList when PlayEffect runs.
 */
using System;
using System.Collections.Generic;

//角色身上的一个buff
public class BasicBuff
{
    public int ID;
    public int Level;
    public string Icon;
    //总时间（毫秒）
    public int LastTime;
    //剩余时间（毫秒）
    public UInt64 RemainderTime;

    //这个buff在角色身上的特效
    List<int> effectIndex = new List<int>();

    public BasicBuff(int id, int level, UInt64 remain)
    {
        ID = id;
        Level = level;
        RemainderTime = remain;

        BuffData data = UnitySingleton<DataManager>.Instance.GetBuffData(id);
        Icon = data.Icon;
        LastTime = (int)data.GetLevel(level).LastTime;
    }

    //同一个buff再次加上时，更新等级和时间
    public void Update(BasicBuff buff)
    {
        Level = buff.Level;
        Icon = buff.Icon;
        LastTime = buff.LastTime;
        RemainderTime = buff.RemainderTime;
    }

    public void AddBuffEffectIndex(int index)
    {
        effectIndex.Add(index);
    }

    public void PlayEffect(Role role)
    {
        DestroyEffect();

        BuffData data = UnitySingleton<DataManager>.Instance.GetBuffData(ID);
        // No effect plays when EffectID is 0, or when other effects are hidden and this role isn't
        // the main one.
        if (data.EffectID == 0 || LocalSetting.SysSetting.HideOtherEffect && !role.IsMain)
        {
            return;
        }
        role.AddBuffEffectIndex(ID, UnitySingleton<EffectManager>.Instance.PlaySimpleOnRole(data.EffectID, role, 3, -1, true, 1));
    }

    public void DestroyEffect()
    {
        for (int a = 0; a < effectIndex.Count; a++)
        {
            UnitySingleton<EffectManager>.Instance.DestroyEffectInIndex(effectIndex[a]);
        }
        effectIndex.Clear();
    }
}
