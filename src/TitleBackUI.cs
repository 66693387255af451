/*
 * Pause dialog for returning to the title, opened only in GM's Game state. It sets Time.timeScale
 * to 0 on open. TitleBack and UIHide each restore it to 1 before playing Close, and the tap flag
 * blocks repeated presses until AnimeEnd hides the object.
 */
using DG.Tweening;
using UnityEngine;

public class TitleBackUI : MonoBehaviour
{
    [SerializeField] Animator anime;
    bool tap;

    public void UIShow()
    {
        if (SingletonMonoBehaviour<GM>.Instance.NowState != GM.StateGame.Game) return;

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
        gameObject.SetActive(true);

        anime.Play("Open");
        Time.timeScale = 0f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

    }

    public void TitleBack()
    {
        if (tap) return;
        tap = true;
        Time.timeScale = 1f;

        anime.Play("Close");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.TitleBack();
    }

    public void UIHide()
    {
        if (tap) return;
        tap = true;
        Time.timeScale = 1f;

        anime.Play("Close");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        // Only this cancel path ends GM's open-UI state; TitleBack passes control to GM.TitleBack
        // instead.
        SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();
    }

    public void AnimeEnd()
    {
        gameObject.SetActive(false);
        tap = false;
    }
}
