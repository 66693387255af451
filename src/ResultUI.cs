/*
 * Result panel that opens with an animation, calls GM.ClearSave, and redraws the album slots and
 * the next-stage button. The tap flag lets only one of the Next, Select and Retry buttons act per
 * opening. UIShow and AnimeEnd clear it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultUI : MonoBehaviour
{
    [SerializeField] Animator anime;
    bool tap;

    [SerializeField] Image[] image; // アルバムの表示用
    [SerializeField] GameObject nextButton;

    public void UIHide()
    {
        anime.Play("Close");
    }
    public void AnimeEnd()
    {
        gameObject.SetActive(false);
        tap = false;
    }

    public void UIShow()
    {
        tap = false;
        gameObject.SetActive(true);
        anime.Play("Open");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        ClearData();
    }

    void ClearData()
    {
        SingletonMonoBehaviour<GM>.Instance.ClearSave();
        // Every slot is hidden and blackened first, so slots beyond the current sprite count stay
        // hidden.
        for (int i = 0; i < image.Length; i++)
        {
            image[i].gameObject.SetActive(false);
            image[i].color = Color.black;
        }

        Sprite[] sprites = SingletonMonoBehaviour<GM>.Instance.GetAlbumSprite();
        if (sprites == null) return;
        List<int> unlockNum = SingletonMonoBehaviour<GM>.Instance.GetAlbumUnlock();

        // Slot i shows sprite i and is unlocked when index i is in the GM unlock list. For
        // example, with three sprites and unlock list {0, 2}, slots 0 and 2 turn white and
        // clickable, while slot 1 is shown black and disabled.
        for (int i = 0; i < sprites.Length; i++)
        {
            image[i].gameObject.SetActive(true);
            image[i].sprite = sprites[i];
            Button b = image[i].GetComponent<Button>();
            b.interactable = false;
            //図鑑が解放されている
            if (unlockNum.Contains(i))
            {
                image[i].color = Color.white;
                b.interactable = true;
            }
        }

        // ネクストボタン
        bool nextAble = SingletonMonoBehaviour<GM>.Instance.GetNextStage();
        nextButton.SetActive(nextAble);


    }

    public void NextButton()
    {
        if (tap) return;
        tap = true;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        SingletonMonoBehaviour<GM>.Instance.NextStage();
        UIHide();
    }

    public void SelectButton()
    {
        if (tap) return;
        tap = true;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        UIHide();
        SingletonMonoBehaviour<GM>.Instance.SelectBack();

    }

    public void RetryButton()
    {
        if (tap) return;
        tap = true;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.RetryTap();
        UIHide();

    }

}
