/*
 * Shows a hint panel that pauses the game by setting Time.timeScale to 0, and UIHide unpauses it.
 * Update enables the hint button once GetGameTime() exceeds 60 or GM.HintShow() returns true,
 * which matches the message set in HintInit. It stops checking once HintShow has filled in the
 * hints.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HintUI : MonoBehaviour
{
    bool hintShow = false;
    [SerializeField] Animator anime;

    [SerializeField] Button button;
    [SerializeField] TextMeshProUGUI textMeshProUGUI;
    bool tap = false;


    public void HintInit()
    {
        hintShow = false;
        button.interactable = false;

        if (SingletonMonoBehaviour<GM>.Instance.langJP)
        {
            textMeshProUGUI.text = "1分以上経過、ゲームオーバーになると\n表示可能になるよ！\nそれまでは頑張ってみてね！";

        }
        else
        {
            textMeshProUGUI.text = "This will be displayed after one minute has passed and you've gotten a game over!\nKeep trying until then!";
        }
    }

    public void UIShow()
    {
        if (SingletonMonoBehaviour<GM>.Instance.NowState != GM.StateGame.Game) return;

        // UIShow disables the button, but Update still runs while paused and enables it again on
        // the next frame if the condition holds.
        Time.timeScale = 0;
        button.interactable = false;
        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
        gameObject.SetActive(true);
        anime.Play("Open");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
    }

    public void HintShow()
    {
        if (tap) return;
        tap = true;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        string[] texts = SingletonMonoBehaviour<GM>.Instance.GetHint();

        hintShow = true;
        button.interactable = false;
        textMeshProUGUI.text = "";

        // Numbers each hint from 1, so {"A", "B"} becomes "1, A\n2, B\n".
        for (int i = 0; i < texts.Length; i++)
        {
            textMeshProUGUI.text += (i + 1).ToString() + ", " + texts[i] + "\n";

        }

        tap = false;
    }

    /// <summary>
    /// Restores time and ends the open state immediately; AnimeEnd only deactivates the object and
    /// clears tap.
    /// </summary>
    public void UIHide()
    {
        if (tap) return;
        Time.timeScale = 1;
        tap = true;
        anime.Play("Close");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();
    }

    public void AnimeEnd()
    {
        gameObject.SetActive(false);
        tap = false;
    }

    void Update()
    {
        if (hintShow) return;

        //経過時間、ゲームオーバー
        if (SingletonMonoBehaviour<GM>.Instance.GetGameTime() > 60f || SingletonMonoBehaviour<GM>.Instance.HintShow())
        {
            button.interactable = true;
        }
    }
}
