/*
 * Opens a hint panel with an "Open" animation only while GM.NowState is Game, and closes it with a
 * "Close" animation whose end, AnimeEnd, deactivates the object and calls GM.UIOpenStateEnd.
 * SetCharaAnime plays one character animation and stores the next one. ClearCharaAnime then plays
 * that stored animation and disables the hideButton buttons until AnimeEnd turns them back on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintDummyUI : MonoBehaviour
{
    [SerializeField] Animator anime;
    /// <summary>
    /// Blocks repeated UIHide calls from the moment the Close animation starts until AnimeEnd.
    /// </summary>
    bool tap = false;

    [SerializeField] Animator charaAnime;
    string nextCharaAnime;

    [SerializeField] Button[] hideButton;
    public void SetCharaAnime(string st, string nST)
    {
        nextCharaAnime = nST;
        charaAnime.Play(st, 0, 0f);
    }

    public void ClearCharaAnime()
    {
        for (int i = 0; i < hideButton.Length; i++)
        {
            hideButton[i].enabled = false;
        }

        charaAnime.Play(nextCharaAnime, 0, 0f);
    }


    public void UIShow()
    {
        if (SingletonMonoBehaviour<GM>.Instance.NowState != GM.StateGame.Game) return;

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
        gameObject.SetActive(true);
        anime.Play("Open");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
    }

    public void UIHide()
    {
        if (!gameObject.activeSelf) return;

        if (tap) return;
        tap = true;
        anime.Play("Close");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
    }

    public void AnimeEnd()
    {
        gameObject.SetActive(false);
        SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();
        tap = false;


        for (int i = 0; i < hideButton.Length; i++)
        {
            hideButton[i].enabled = true;
        }
    }
}
