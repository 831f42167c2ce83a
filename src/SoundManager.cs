using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 音频管理单例类：
/// 负责背景音乐的循环播放(不停止暂停)，音效播放(可暂停)
/// </summary>
public class SoundManager : SingletonUnity<SoundManager>
{
    public GameObject SoundFxPlayer;
    public AudioClip clip_bg;
    public AudioClip clip_bg_battle;
    public AudioClip clip_bg_battle2;
    public AudioSource soundPlayer;
    public AudioSource audioPlayer;

    EnBg currentBg = EnBg.bpm;
    bool isPauseSound;

    void Awake()
    {
        Debug.Log("==========Sound Manager Awake =================");
        // The music on/off setting is applied through this notification. It is removed in
        // OnDestroy so the singleton does not leave a dead listener behind.
        NotificationManager.Instance.AddListener("MUSIC_SET_CHANGE", OnMusicSettingChange);
    }

    private void OnDestroy()
    {
        Debug.Log("==========Sound Manager OnDestroy =================");
        // The notification manager may already be destroyed during shutdown. Any exception here is
        // only logged.
        try
        {
            NotificationManager.Instance.RemoveListener("MUSIC_SET_CHANGE", OnMusicSettingChange);
        }
        catch (Exception e)
        {
            Debug.Log("==========Sound Manager OnDestroy Error=================" + e.Message);
        }
    }

    public void OnMusicSettingChange()
    {
        Debug.Log("==OnMusicSettingChange==1");
        if (GameData.IsMusic)
        {
            Debug.Log("==OnMusicSettingChange==2");
            DoPlayBgMusic();
        }
        else
        {
            Debug.Log("==OnMusicSettingChange==3");
            // Clearing the clip matters: DoPlayBgMusic returns early when the clip already
            // matches, so without this, turning music back on would not restart it. A fade still
            // running is killed, or its callback would set a clip and play it again.
            audioPlayer.DOKill();
            if (audioPlayer.clip != null)
            {
                audioPlayer.Stop();
                audioPlayer.clip = null;
            }
        }
    }

    /// <summary>
    /// 暂停一切音乐
    /// </summary>
    public void PauseMusic()
    {
        // When music is disabled, pause and resume do nothing, because no clip should be loaded.
        if (!GameData.IsMusic)
            return;
        //暂停环境音乐
        if (audioPlayer.clip != null)
        {
            audioPlayer.Pause();
        }
    }

    public void GoonMusic()
    {
        if (!GameData.IsMusic)
            return;
        if (audioPlayer.clip != null)
        {
            audioPlayer.UnPause();
        }
    }

    public void DoPlayBgMusic()
    {
        if (!GameData.IsMusic)
            return;
        // Returns early when the wanted track is already set, so repeated calls do not restart it.
        AudioClip newClip = GetAudioClipByType(currentBg);
        if (audioPlayer.clip == newClip)
            return;
        if (newClip == null)
        {
            audioPlayer.Stop();
            audioPlayer.clip = null;
        }
        // With no current clip the new one starts at once. The fade below then runs as well and
        // swaps the clip again after one second.
        if (audioPlayer.clip == null)
        {
            audioPlayer.clip = newClip;
            audioPlayer.Play();
        }
        // Fades out over 1s, swaps the clip, then fades back up to volume 0.6 over 1s. A fade
        // left from an earlier switch is killed first, so clips and volumes change in order.
        audioPlayer.DOKill();
        audioPlayer.DOFade(0, 1f).OnComplete(() =>
        {
            audioPlayer.clip = newClip;
            audioPlayer.DOFade(0.6f, 1f);
            audioPlayer.Play();
        });
    }

    /// <summary>
    /// 切换背景音乐
    /// </summary>
    public void SwitchBgMusic(EnBg bgType)
    {
        // Switching to the track that is already current does nothing, so the fade is not
        // replayed.
        if (currentBg == bgType)
            return;
        currentBg = bgType;
        DoPlayBgMusic();
    }

    /// <summary>
    /// 暂停音效
    /// </summary>
    public void PauseSound()
    {
        isPauseSound = true;
    }

    public void GoonSound()
    {
        isPauseSound = false;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayEx(EnFx fx)
    {
        if (!GameData.IsSound)
            return;
        if (isPauseSound)
            return;
        if (fx == EnFx.none)
            return;
        // Effect clips are loaded from Resources/Sound using the enum name, so each EnFx member
        // needs a clip with that exact name. A missing clip is skipped without error.
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + fx.ToString());
        if (clip == null)
            return;
        soundPlayer.PlayOneShot(clip);
    }

    /// <summary>
    /// Returns a pooled proxy that loops until the caller calls Stop on it. Returns null when sound
    /// is disabled, paused, None or the clip is missing, so callers must check.
    /// </summary>
    public SoundFxPlayProxy PlayEx_loop(EnFx fx)
    {
        if (!GameData.IsSound)
            return null;
        if (isPauseSound)
            return null;
        if (fx == EnFx.none)
            return null;
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + fx.ToString());
        if (clip == null)
            return null;

        SoundFxPlayProxy proxy = GeneralUtils.CloneObjectFromPool(SoundFxPlayer).GetComponent<SoundFxPlayProxy>();
        proxy.PlayFx(clip, true);
        return proxy;
    }

    AudioClip GetAudioClipByType(EnBg bgType)
    {
        switch (bgType)
        {
            case EnBg.bpm:
                return clip_bg;
            case EnBg.bpm_battle:
                return clip_bg_battle;
            case EnBg.bpm_battle2:
                return clip_bg_battle2;
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
