/*
 * Plays effects as new empty GameObjects that carry an Effect component, and tracks them by an
 * integer index. Every play path goes through CreateEffect, which takes the next index, names the
 * object from the lazily built EffectInfo cache and registers it in m_effects; SetEffectData then
 * places the effect at a point, under a transform or on a flight path. The synchronous Play
 * methods return the index, so callers can later check it with EffectIsNull or stop it with
 * DestroyEffectInIndex. The delayed PlayerEffect overloads are coroutines that do nothing until
 * started and return no index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 特效管理: 按索引记录播放中的特效(Effect组件), 到时或被删除时回收
/// 特效美术资源不在此工程中, 特效对象为空的占位对象
/// </summary>
public class EffectManager : UnitySingleton<EffectManager>, IManager
{
    // 特效配置 ID -> 信息
    Dictionary<int, EffectInfo> m_effect_infos = new Dictionary<int, EffectInfo>();

    // 播放中的特效 索引 -> 特效
    Dictionary<int, Effect> m_effects = new Dictionary<int, Effect>();

    /// <summary>
    /// Pre-incremented, so the first index is 1 and 0 never names an effect; Init does not reset
    /// it.
    /// </summary>
    int m_index = 0;

    #region IManager 成员
    /// <summary>
    /// Forgets the tracked indices without calling DestroyEffect on them; the info cache and
    /// m_index are kept.
    /// </summary>
    public bool Init()
    {
        m_effects.Clear();
        return true;
    }
    #endregion

    /// <summary>
    /// Creates and caches a placeholder on first request, e.g. id 42 gets the name "Effect_42" with
    /// InitNum 0; later calls return the same instance.
    /// </summary>
    public EffectInfo GetEffectInfoByID(int id)
    {
        EffectInfo info;
        if (!m_effect_infos.TryGetValue(id, out info))
        {
            info = new EffectInfo();
            info.ID = id;
            info.Name = "Effect_" + id;
            info.InitNum = 0;
            m_effect_infos.Add(id, info);
        }
        return info;
    }

    Effect CreateEffect(int id, out int index)
    {
        index = ++m_index;
        GameObject obj = new GameObject(GetEffectInfoByID(id).Name);
        Effect effect = obj.AddComponent<Effect>();
        m_effects.Add(index, effect);
        return effect;
    }

    /// <summary>
    /// A zero or negative scale leaves the object's scale unchanged.
    /// </summary>
    static void SetScale(Effect effect, float scale)
    {
        if (scale > 0f)
            effect.transform.localScale = Vector3.one * scale;
    }

    static void PlayEffectSound(string sound)
    {
        if (!string.IsNullOrEmpty(sound) && UnitySingleton<SoundManager>.Instance != null)
            UnitySingleton<SoundManager>.Instance.PlaySound(sound, false);
    }

    /// <summary>
    /// 在某点播放特效, 返回特效索引
    /// </summary>
    public int PlaySimplePoint(int id, Vector3 point, float lastTime, bool loop, float scale = 1f)
    {
        int index;
        Effect effect = CreateEffect(id, out index);
        effect.SetEffectData(id, point, index, lastTime, loop);
        SetScale(effect, scale);
        return index;
    }

    /// <summary>
    /// 在角色的绑定点上播放特效, 返回特效索引; lastTime为-1时一直存在
    /// </summary>
    public int PlaySimpleOnRole(int id, Role role, int bindPos, float lastTime, bool loop = false, int type = 1, bool bOnly = false)
    {
        // Returns 0, an index no effect has, so passing it to DestroyEffectInIndex does nothing.
        if (role == null)
            return 0;
        int index;
        Effect effect = CreateEffect(id, out index);
        Transform parent = role.GetBindPos(bindPos);
        // Falls back to the role's own transform when the bind point is missing.
        if (parent == null)
            parent = role.transform;
        effect.SetEffectData(id, parent, index, lastTime, loop);
        return index;
    }

    /// <summary>
    /// 延迟后在某点播放特效
    /// </summary>
    public IEnumerator PlayerEffect(int id, Vector3 point, float lastTime, bool loop, Quaternion rotation, string sound, float delay, float scale)
    {
        // A non-positive delay plays in the same frame the coroutine is started.
        if (delay > 0f)
            yield return new WaitForSeconds(delay);
        int index;
        Effect effect = CreateEffect(id, out index);
        effect.SetEffectData(id, point, index, lastTime, loop);
        effect.transform.rotation = rotation;
        SetScale(effect, scale);
        PlayEffectSound(sound);
    }

    /// <summary>
    /// 延迟后在挂点上播放特效
    /// </summary>
    public IEnumerator PlayerEffect(int id, Transform parent, float lastTime, bool loop, Quaternion rotation, string sound, float delay, Role role, int type = 1, int bindIndex = 0, float scale = 1f)
    {
        if (delay > 0f)
            yield return new WaitForSeconds(delay);
        // Checked after the wait, so a parent destroyed during the delay cancels the effect.
        if (parent == null)
            yield break;
        int index;
        Effect effect = CreateEffect(id, out index);
        effect.SetEffectData(id, parent, index, lastTime, loop);
        effect.transform.rotation = rotation;
        SetScale(effect, scale);
        PlayEffectSound(sound);
    }

    /// <summary>
    /// 延迟后从起点沿方向飞行的特效(子弹)
    /// </summary>
    public IEnumerator PlayerEffect(int id, Transform start, Vector3 dir, float lastTime, bool loop, float speed, float maxDistance, Quaternion rotation, string sound, float delay, float scale)
    {
        if (delay > 0f)
            yield return new WaitForSeconds(delay);
        if (start == null)
            yield break;
        int index;
        Effect effect = CreateEffect(id, out index);
        effect.SetEffectData(id, start, dir, index, lastTime, loop, speed, maxDistance);
        effect.transform.rotation = rotation;
        SetScale(effect, scale);
        PlayEffectSound(sound);
    }

    /// <summary>
    /// 延迟后从起点飞向目标的特效
    /// </summary>
    public IEnumerator PlayerEffect(int id, Transform start, Transform target, float lastTime, bool loop, float speed, float maxDistance, Quaternion rotation, string sound, float delay, float scale)
    {
        if (delay > 0f)
            yield return new WaitForSeconds(delay);
        if (start == null || target == null)
            yield break;
        int index;
        Effect effect = CreateEffect(id, out index);
        effect.SetEffectData(id, start, target, index, lastTime, loop, speed, maxDistance);
        effect.transform.rotation = rotation;
        SetScale(effect, scale);
        PlayEffectSound(sound);
    }

    /// <summary>
    /// True for an unknown index, and also for one whose component Unity has already destroyed.
    /// </summary>
    public bool EffectIsNull(int index)
    {
        Effect effect;
        return !m_effects.TryGetValue(index, out effect) || effect == null;
    }

    public void DestroyEffectInIndex(int index)
    {
        // An unknown index is ignored; the entry is removed even when its component is already
        // gone.
        Effect effect;
        if (m_effects.TryGetValue(index, out effect))
        {
            m_effects.Remove(index);
            if (effect != null)
                effect.DestroyEffect();
        }
    }

    public void RemoveAll()
    {
        // Keys are copied first because DestroyEffectInIndex removes entries, which would break
        // enumeration of the live dictionary.
        List<int> indexs = new List<int>(m_effects.Keys);
        for (int i = 0; i < indexs.Count; i++)
        {
            DestroyEffectInIndex(indexs[i]);
        }
    }
}
