/*
 * Plays one sound effect on the attached AudioSource and returns its object to the pool
 * afterwards. A one-shot clip is recycled after it has played for the clip's length, and a looping
 * clip plays until Stop is called. A null clip is recycled at once.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 音效播放代理器，负责单个音效的播放、暂停。可对象池化
/// </summary>
public class SoundFxPlayProxy : MonoBehaviour
{
    private AudioSource audioPlayer;

    private void Awake()
    {
        audioPlayer = GetComponent<AudioSource>();
    }

    void Update()
    {
    }

    public void PlayFx(AudioClip clip, bool isLoop = false)
    {
        if (clip != null)
        {
            if (isLoop)
            {
                audioPlayer.loop = isLoop;
                audioPlayer.clip = clip;
                audioPlayer.Play();
            }
            else
                audioPlayer.PlayOneShot(clip);
            if (!isLoop)
                Invoke("OnFxPlayFinish", clip.length);
        }
        else
        {
            GeneralUtils.RecycleToPool(gameObject, true);
        }
    }

    public void Stop()
    {
        // Clears loop so a pooled object reused for a one-shot sound does not loop.
        audioPlayer.loop = false;
        OnFxPlayFinish();
    }

    void OnFxPlayFinish()
    {
        audioPlayer.Stop();
        GeneralUtils.RecycleToPool(gameObject, true);
    }
}
