/*
 * Looks up clips by their asset name in the clips array, plays SEs one-shot on seSource scaled by
 * GM's seVolume, and plays one looping BGM on bgmSource, whose volume Update keeps equal to GM's
 * bgmVolume while it plays.
 */
using UnityEngine;

/// <summary>
/// Plays SEs and the BGM by clip name; SEs use GM.seVolume and the BGM follows GM.bgmVolume while
/// it plays.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    [SerializeField] AudioSource bgmSource;
    [SerializeField] AudioSource seSource;

    [Header("鳴らす音")]
    [SerializeField] AudioClip[] clips;

    /// <summary>
    /// Linear search where the first clip with a matching name wins. An unknown name logs a warning
    /// and returns null, so PlaySe and PlayBgm then play nothing.
    /// </summary>
    AudioClip GetClip(string clipName)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == clipName)
            {
                return clips[i];
            }
        }
        Debug.LogWarning(clipName + " の音がありません");
        return null;
    }

    public void PlaySe(string seName)
    {
        AudioClip clip = GetClip(seName);
        if (clip == null) return;

        seSource.PlayOneShot(clip, SingletonMonoBehaviour<GM>.Instance.seVolume);
    }

    public void PlayBgm(string bgmName)
    {
        AudioClip clip = GetClip(bgmName);
        if (clip == null) return;

        bgmSource.clip = clip;
        bgmSource.loop = true;
        bgmSource.volume = SingletonMonoBehaviour<GM>.Instance.bgmVolume;
        bgmSource.Play();
    }

    public void StopBgm()
    {
        bgmSource.Stop();
    }

    private void Update()
    {
        // オプションのスライダーに合わせる
        if (bgmSource.isPlaying)
        {
            bgmSource.volume = SingletonMonoBehaviour<GM>.Instance.bgmVolume;
        }
    }
}
