/*
 * Options panel that mirrors and edits the GM volume and language settings. Start copies the
 * stored volumes into the sliders, the slider and dropdown handlers write straight back to GM, and
 * closing the panel saves through GameStateManager before the fade-out starts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OptionUI : MonoBehaviour
{

    [SerializeField] CanvasGroup canvasGroup;

    public Slider[] soundSlider;

    [SerializeField] TMP_Dropdown dropdown;


    void Start()
    {
        // Slider 0 is BGM and slider 1 is SE, so the array needs at least two entries.
        soundSlider[0].value = SingletonMonoBehaviour<GM>.Instance.bgmVolume;
        soundSlider[1].value = SingletonMonoBehaviour<GM>.Instance.seVolume;
    }
    public void OptionShow()
    {
        canvasGroup.alpha = 0f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        canvasGroup.DOFade(1f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
        });

        gameObject.SetActive(true);

        // Dropdown index 0 means Japanese and 1 means English. ChangeLang reads the index back: 0
        // sets langJP and any other index clears it.
        int v = 0;
        if (!SingletonMonoBehaviour<GM>.Instance.langJP)
        {
            v = 1;
        }

        dropdown.value = v;
    }
    public void OptionHide()
    {
        canvasGroup.alpha = 1f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        SingletonMonoBehaviour<GameStateManager>.Instance.SaveData();

        canvasGroup.DOFade(0f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);

        });
    }

    // ボリュームの値変わった
    public void BGMSlider(float value)
    {
        SingletonMonoBehaviour<GM>.Instance.bgmVolume = value;
    }
    public void SESlider(float value)
    {
        SingletonMonoBehaviour<GM>.Instance.seVolume = value;
    }
    public void ChangeLang()
    {
        SingletonMonoBehaviour<GM>.Instance.langJP = dropdown.value == 0;
        SingletonMonoBehaviour<GM>.Instance.NotifyLangChanged();
    }
}
