using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 挂在发声对象上的声音播放: 每个声音一个AudioSource, 暂停/恢复/停止全部
/// </summary>
public class SoundController : MonoBehaviour
{
    List<AudioSource> m_sources = new List<AudioSource>();
    List<AudioSource> m_paused = new List<AudioSource>();

    void Awake()
    {
        if (UnitySingleton<SoundManager>.Instance != null && UnitySingleton<SoundManager>.Instance.curSoundList != null)
            UnitySingleton<SoundManager>.Instance.curSoundList.Add(this);
    }

    void OnDestroy()
    {
        if (UnitySingleton<SoundManager>.Instance != null && UnitySingleton<SoundManager>.Instance.curSoundList != null)
            UnitySingleton<SoundManager>.Instance.curSoundList.Remove(this);
    }

    /// <summary>
    /// 播放; bForce 为真时先停掉正在播放的同一声音
    /// </summary>
    public void PlaySound(AudioClip clip, bool loop, bool bForce)
    {
        if (clip == null)
            return;

        AudioSource source = null;
        for (int i = 0; i < m_sources.Count; i++)
        {
            if (m_sources[i] != null && m_sources[i].clip == clip && (bForce || !m_sources[i].isPlaying))
            {
                source = m_sources[i];
                break;
            }
        }
        if (source == null)
        {
            for (int i = 0; i < m_sources.Count; i++)
            {
                if (m_sources[i] != null && !m_sources[i].isPlaying)
                {
                    source = m_sources[i];
                    break;
                }
            }
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            m_sources.Add(source);
        }
        source.Stop();
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    public void PausePlay()
    {
        for (int i = 0; i < m_sources.Count; i++)
        {
            if (m_sources[i] != null && m_sources[i].isPlaying)
            {
                m_sources[i].Pause();
                m_paused.Add(m_sources[i]);
            }
        }
    }

    public void CanclePause()
    {
        for (int i = 0; i < m_paused.Count; i++)
        {
            if (m_paused[i] != null && !m_paused[i].isPlaying)
                m_paused[i].Play();
        }
        m_paused.Clear();
    }

    public void StopAllSound()
    {
        for (int i = 0; i < m_sources.Count; i++)
        {
            if (m_sources[i] != null)
                m_sources[i].Stop();
        }
        m_paused.Clear();
    }
}
