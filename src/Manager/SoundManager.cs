/*
 * Plays and controls sounds as AudioSource components on the object tagged MainCamera, which is
 * found on demand and cached in objCamera. Named sounds are fetched through AssetManager in a
 * coroutine and played by a SoundController on the camera; clips passed in directly get a new
 * AudioSource each. Muting sets the volume of every camera source to 0 or 1 rather than stopping
 * it. FixedUpdate destroys finished sources every 8 seconds. ClearSounds drops the cached camera
 * so the next call finds the new scene's camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SoundManager : UnitySingleton<SoundManager> , IManager
{


  
#region 玩家捡东西摄像机上面的声音
    //存放正在播放的声音的脚本
    public List<SoundController> curSoundList;
    /// <summary>
    /// Cached camera transform; reset by ClearSounds and looked up again by most methods when null.
    /// </summary>
    Transform objCamera;

    /// <summary>
    /// Countdown in seconds between cleanups of finished camera sources.
    /// </summary>
    float ClearTime = 8f;

    /// <summary>
    /// Destroys only camera AudioSources that are not playing, so playing and looping ones survive;
    /// SceneManager also calls it on scene change.
    /// </summary>
    public void ClearAllSound()
    {
        if (null == objCamera)
        {
            GetObjCamera();
        }
        if (null != objCamera)
        {
            AudioSource[] audio = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < audio.Length; i++)
            {
                if(audio[i] == null)
                    continue;

                if (!audio[i].isPlaying)
                {
                    Object.Destroy(audio[i]);
                }
            }
        }
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step; with 0.02 s steps the cleanup runs
        // about every 400 calls.
        ClearTime -= Time.deltaTime;
        if (ClearTime < 0.01f)
        {
            ClearAllSound();

            ClearTime = 8f;
        }
    }


    /// <summary>
    /// Only forgets the camera; sources on the old camera are left as they are.
    /// </summary>
    public void ClearSounds()
    {
        objCamera = null;
    }

#endregion

    public bool Init()
    {
        curSoundList = new List<SoundController>();
        return true;
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="soundName"></param>
    /// <param name="bLoop"></param>
    public bool PlaySound(string soundName, bool bLoop = false)
    {
        return PlaySound(soundName, bLoop, false);
    }

    /// <summary>
    /// ||播放声音到 摄像机上
    /// </summary>
    public bool PlaySoundToCamera(AudioClip chip)
    {
        return PlaySoundToCamera(chip, false);
    }

    /// <summary>
    /// Each call adds a new AudioSource to the camera; they pile up until ClearAllSound removes the
    /// finished ones.
    /// </summary>
    public bool PlaySoundToCamera(AudioClip chip, bool bLoop)
    {
        if (chip == null)
        {
            return false;
        }

        if (null == objCamera)
        {
            GetObjCamera();
        }

        AudioSource audio = objCamera.gameObject.AddComponent<AudioSource>();
        audio.clip = chip;
        audio.Play();

        return true;
    }

    /// <summary>
    /// Destroys the first camera source whose clip name matches; _Down names clips after their
    /// sound name, which makes this match possible.
    /// </summary>
    public bool DestroySoundInCamera(string soundName)
    {
        if (null == objCamera)
        {
            GetObjCamera();
        }
        if (null != objCamera)
        {
            AudioSource[] audio = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < audio.Length; i++)
            {
                if (audio[i] == null)
                    continue;

                if (audio[i].clip.name == soundName)
                {
                    Object.Destroy(audio[i]);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Restarts the first matching source at full volume; returns false when nothing matches or
    /// there is no camera.
    /// </summary>
    public bool PlaySoundInCamera(string soundName)
    {
        if (null == objCamera)
        {
            GetObjCamera();
        }
        if (null != objCamera)
        {
            AudioSource[] audio = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < audio.Length; i++)
            {
                if (audio[i] == null || audio[i].clip == null)
                    continue;

                if (audio[i].clip.name == soundName)
                {
                    audio[i].volume = 1;
                    audio[i].Play();
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 恢复声音
    /// </summary>
    public void PlayerBgSound()
    {
        // Restores full volume on every camera source with a clip without restarting it; it undoes
        // StopAllSound.
        if (null == objCamera)
        {
            GetObjCamera();
        }

        if (null != objCamera)
        {
            AudioSource[] audio = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < audio.Length; i++)
            {
                if (audio[i] != null && audio[i].clip != null)
                {
                  
                        audio[i].volume = 1;
                   
                }
            }
        }
    }

    /// <summary>
    /// 强制播放  关闭声音后  反正要播的
    /// </summary>
    public bool PlaySoundForce(string soundName, bool bLoop = false)
    {
        return PlaySound(soundName, bLoop, true);
    }

    /// <summary>
    /// Returns false when music is off, when there is no camera, or when the name is empty;
    /// otherwise playback goes on in the _Down coroutine after this returns.
    /// </summary>
    bool PlaySound(string soundName, bool bLoop, bool force)
    {
        if (LocalSetting.SysSetting.CloseMusic)
        {
            return false;
        }

        if (objCamera == null)
        {
            if (null == GameObject.FindWithTag("MainCamera"))
            {
                return false;
            }
            objCamera = GameObject.FindWithTag("MainCamera").transform;
        }

        if (string.IsNullOrEmpty(soundName) || objCamera == null)
        {
            return false;
        }

        StartCoroutine(_Down(soundName, objCamera, bLoop, force));
        return false;
    }

    void GetObjCamera()
    {
        if (null == GameObject.FindWithTag("MainCamera"))
        {
            return;
        }
        objCamera = GameObject.FindWithTag("MainCamera").transform;
    }

    void _PlaySound(AudioClip clip, bool loop, bool bForce)  //外部没有声明该函数
    {
        if (objCamera == null)
        {
            return;
        }

        // One SoundController per camera is created on demand and then reused.
        SoundController script = objCamera.GetComponent<SoundController>();
        if (null == script)
        {
            script = objCamera.gameObject.AddComponent<SoundController>();
        }
        script.PlaySound(clip, loop, bForce);
     
    }

    IEnumerator _Down(string soundName, Transform objSound, bool bLoop, bool Force)
    {
        // Waits for AssetManager to download the sound before fetching the clip.
        yield return StartCoroutine(AssetManager.Instance.Down(soundName, AssetType.Sound));

        AudioClip sounds =
            UnitySingleton<AssetManager>.Instance.GetAudioClip(soundName);
        if (sounds == null)
        {
            yield break;
        }
        // The clip is renamed to soundName so name-based calls such as StopSound and SoundSilent
        // can find it.
        sounds.name = soundName;
        _PlaySound(sounds, bLoop, Force);

        // Releases the downloaded asset through AssetManager once the clip has been handed to the
        // controller.
        AssetManager.Instance.Clear(soundName, AssetType.Sound, 10);
    }


    /// <summary>
    /// 关闭音效
    /// </summary>
    public void StopAllSound()
    {
        // Mutes rather than stops: volume goes to 0, so CancelMute or PlayerBgSound can bring the
        // sources back.
        if (null == objCamera)
        {
            GetObjCamera();
        }
        if (null != objCamera)
        {
            AudioSource[] audio = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < audio.Length; i++)
            {
                if (audio[i] != null && audio[i].clip != null)
                    audio[i].volume = 0;
            }
        }
      }

    public void CancelMute()
    {
        if (null == objCamera)
        {
            GetObjCamera();
        }
        if (null != objCamera)
        {
            AudioSource[] audio = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < audio.Length; i++)
            {
                if (audio[i] != null && audio[i].clip != null)
                    audio[i].volume = 1;
            }
        }
    }

    /// <summary>
    /// Pause and resume act only on controllers in curSoundList, not on the camera's sources.
    /// </summary>
    public void PauseSound()
    {

        for (int i = 0; i < curSoundList.Count; i++)
        {
            if (null != curSoundList[i])
           {
                curSoundList[i].PausePlay();
           }
        }
    }

    public void CancelPuse()
    {

        for (int i = 0; i < curSoundList.Count; i++)
        {
            if (null != curSoundList[i])
            {
                curSoundList[i].CanclePause();
            }
        }
    }


    /// <summary>
    /// Stops all sounds through the object's SoundController when it has one.
    /// </summary>
    public void StopAllSoundInOBj(Transform soundObj)
    {
        SoundController script = soundObj.GetComponent<SoundController>();
        if (null == script)
        {
            curSoundList.Remove(script);
            return;
        }
        script.StopAllSound(); 
    }

    /// <summary>
    /// Mutes every matching source, not just the first.
    /// </summary>
    public void SoundSilent(string soundName)
    {
        if (objCamera == null)
        {
            GetObjCamera();
        }

        if (objCamera != null)
        {
            AudioSource[] aus = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < aus.Length;i++)
            {
                if(aus[i].clip==null)
                    continue;

                if (aus[i].clip.name == soundName)
                {
                    aus[i].volume = 0;
                }
            }
        }
    }

    /// <summary>
    /// Stops every matching camera source; the next ClearAllSound then destroys the stopped
    /// sources.
    /// </summary>
    public void StopSound(string soundName)
    {

        if (objCamera == null)
        {
            GetObjCamera();
        }

        if (objCamera != null)
        {
            AudioSource[] aus = objCamera.GetComponents<AudioSource>();
            for (int i = 0; i < aus.Length; i++)
            {
                if (aus[i].clip == null)
                    continue;

                if (aus[i].clip.name == soundName)
                {
                    aus[i].Stop();
                }
            }
        }
    }
}
