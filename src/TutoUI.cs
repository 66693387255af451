/*
 * Tutorial panel that pauses the game while it is shown and resumes on close, ending GM's open-UI
 * state once the fade-out finishes.
 */
using DG.Tweening;
using UnityEngine;

public class TutoUI : MonoBehaviour
{
    [SerializeField] CanvasGroup canvasGroup;

    public void UIShow()
    {
        canvasGroup.alpha = 0f;
        Time.timeScale = 0f;

        // SetUpdate(true) uses unscaled time, so this fade still runs after timeScale was set to 0
        // above.
        canvasGroup.DOFade(1f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
        });

        gameObject.SetActive(true);
    }
    public void UIHide()
    {
        canvasGroup.alpha = 1f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        Time.timeScale = 1f;

        canvasGroup.DOFade(0f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
            SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();

        });
    }
}
