/*
 * Pause dialog for retrying the current stage, opened only while GM reports the Game state.
 * Opening pauses time with Time.timeScale 0, and both RetryBack and UIHide restore it to 1. The
 * tap flag stops a second press from acting until AnimeEnd hides the object and clears the flag.
 */
using DG.Tweening;
using UnityEngine;

public class StageRetryUI : MonoBehaviour
{
    [SerializeField] Animator anime;
    bool tap;

    public void UIShow()
    {
        if (SingletonMonoBehaviour<GM>.Instance.NowState != GM.StateGame.Game) return;

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();

        gameObject.SetActive(true);

        anime.Play("Open");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        Time.timeScale = 0f;
    }

    public void RetryBack()
    {
        if (tap) return;
        tap = true;

        Time.timeScale = 1f;

        anime.Play("Close");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.StageRetry();
    }

    public void UIHide()
    {
        if (tap) return;
        tap = true;
        Time.timeScale = 1f;

        anime.Play("Close");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();
    }

    public void AnimeEnd()
    {
        gameObject.SetActive(false);
        tap = false;
    }
}
