/*
 * Shows and hides a retry panel through Animator states, and fills its image slots with album
 * sprites from GM, brightening and enabling only unlocked ones. The tap flag lets the retry and
 * select buttons act only once per showing; UIShow and AnimeEnd clear it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RetryUI : MonoBehaviour
{
    [SerializeField]
    private Animator anime = default;
    bool tap;

    [SerializeField]
    private Image[] image = default;


    //UIを非表示にする
    public void UIHide()
    {
        anime.Play("Close");
    }


    public void AnimeEnd()
    {
        this.gameObject.SetActive(false);
        // Clearing tap here lets the panel accept a button press again the next time it is opened.
        tap = false;
    }

    //UIを表示する
    public void UIShow()
    {
        tap = false;
        this.gameObject.SetActive(true);
        anime.Play("Open");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        ClearData();
    }

    private void ClearData()
    {
        // Every slot is first hidden and blackened, so slots beyond the sprite count stay hidden.
        for(int i = 0; i < image.Length; i++)
        {
            image[i].gameObject.SetActive(false);
            image[i].color = Color.black;
        }

        Sprite[] sprites = SingletonMonoBehaviour<GM>.Instance.GetAlbumSprite();

        if (sprites == null)
            return;

        List<int> unlockNum = SingletonMonoBehaviour<GM>.Instance.GetAlbumUnlock();

        for(int i = 0; i < sprites.Length; i++)
        {
            image[i].gameObject.SetActive(true);
            image[i].sprite = sprites[i];

            Button button = image[i].GetComponent<Button>();
            button.interactable = false;

            // A slot is unlocked when its index is in the list: with the list {0, 2}, slot 2 turns
            // white and clickable, while slot 1 stays black and non-interactive.
            if(unlockNum.Contains(i))
            {
                image[i].color = Color.white;
                button.interactable = true;
            }
        }

    }

    //リトライボタンを押した時
    public void RetryButton()
    {
        // Ignores repeat presses until the panel is reopened.
        if (tap)
            return;

        tap = true;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.RetryTap();
        UIHide();
    }

    public void SelectButton()
    {
        if (tap)
            return;

        tap = true;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        UIHide();
        SingletonMonoBehaviour<GM>.Instance.SelectBack();
    }

}
