/*
 * Fades a panel in and out through its CanvasGroup; hiding plays a sound and, once the 0.2 second
 * fade ends, deactivates the object and calls GM.UIOpenStateEnd.
 */
using DG.Tweening;
using UnityEngine;

public class CharaInfoUI : MonoBehaviour
{
    [SerializeField] CanvasGroup canvasGroup;
    // Start is called before the first frame update
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }

    public void UIShow()
    {
        // Alpha is zeroed before activation so the panel never appears at full opacity for a
        // frame.
        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1f, 0.2f).SetUpdate(true).OnComplete(() =>
        {

        });
        gameObject.SetActive(true);
    }

    public void UIHide()
    {
        canvasGroup.alpha = 1f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        canvasGroup.DOFade(0, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
            SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();
        });
    }
}
