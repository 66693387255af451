/*
 * Singleton that owns the shared on-screen objects (buttons, right arrow, hint button, item
 * button, UI clear button and the dummy hint) which StageSetting turns on or off per stage.
 * SettingInit puts all of them back to their defaults, so calling it after a stage's options would
 * undo those options. One uiClear field is set by UIClearButton or HintHideGimmick, whichever ran
 * last, and is consumed by UIDestoryButtonTap or HintHideClear.
 */
using UnityEngine;

public class StageSettingManager : SingletonMonoBehaviour<StageSettingManager>
{
    [Header("エンディングのとき、ボタンを隠す")]
    [SerializeField] private GameObject[] buttons;

    [Header("右への矢印")]
    [SerializeField] private GameObject rightArrow;

    [Header("ヒント --- 最初のステージにはヒントがないなど")]
    [SerializeField] private GameObject hintButton;

    [Header("アイテムをUI上に表示する --- 取得する")]
    [SerializeField] private UITapGetItem uITapGetItem;

    [Header("UIからクリア --- ライトを付けてなど")]
    [SerializeField] private UnityEngine.UI.Image uiDesButton;
    /// <summary>
    /// The UIClear that the clear button or the dummy hint triggers; null after SettingInit or
    /// after a clear-button tap.
    /// </summary>
    private UIClear uiClear;

    /// <summary>
    /// Set by StartAnimeSet and played by GameStart; SettingInit leaves it unchanged.
    /// </summary>
    private Animator startAnime;

    [Header("ヒントに隠れている")]
    [SerializeField] private GameObject dummyHintButton;
    [SerializeField] private HintDummyUI dummyHintUI;

    private string hintHideAnimeName;
    private string hintHideAnimeNameNext;


    //初期化
    public void SettingInit()
    {
        uiClear = null;
        RightArrowShow();
        HintShow();
        uITapGetItem.gameObject.SetActive(false);
        // The parent is toggled, so the whole container of uiDesButton shows and hides together.
        uiDesButton.transform.parent.gameObject.SetActive(false);
        dummyHintButton.SetActive(false);
        dummyHintUI.UIHide();
        // EndingInit, called last, shows every object in buttons again.
        EndingInit();
    }

    //エンディングセット
    //ボタンを隠す
    public void EndingSet()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(false);
        }
    }

    //エンディング解除
    //ボタンを見えるようにする
    public void EndingInit()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(true);
        }
    }
    
    //矢印を隠す
    public void RightArrowHide()
    {
        rightArrow.SetActive(false);
    }

    //矢印表示
    public void RightArrowShow()
    {
        rightArrow.SetActive(true);
    }

    //ヒントを隠す
    public void HintHide()
    {
        hintButton.SetActive(false);
    }

    //ヒントを表示
    public void HintShow()
    {
        hintButton.SetActive(true);
    }

    //ステージの初期ボタンを変更する
    //アイテム獲得UIで表示する
    public void ChangeButton(Item item, Sprite sprite)
    {
        uITapGetItem.gameObject.SetActive(true);
        // UITapGetItem keeps the item and icon, and passes the item to the inventory when tapped.
        uITapGetItem.SetItem(item, sprite);
    }

    //UI上のボタンから壊せるギミック
    public void UIClearButton(Sprite sprite, UIClear u)
    {
        uiDesButton.transform.parent.gameObject.SetActive(true);
        uiDesButton.sprite = sprite;
        // The hint button is hidden while the clear button is offered.
        HintHide();
        uiClear = u;
    }

    //壊すときのボタンのタップ
    public void UIDestoryButtonTap()
    {
        // Taps outside the Game state are ignored, leaving the button visible and uiClear kept.
        if(SingletonMonoBehaviour<GM>.Instance.NowState != GM.StateGame.Game)
        {
            return;
        }
        // The button is hidden before Click so it cannot be tapped again. uiClear must already be
        // set by UIClearButton or HintHideGimmick.
        uiDesButton.transform.parent.gameObject.SetActive(false);
        uiClear.Click();
        uiClear = null;
    }

    //ゲーム開始からギミックスタート
    public void StartAnimeSet(Animator stAnime)
    {
        startAnime = stAnime;
    }

    //ゲームスタートの瞬間
    public void GameStart()
    {
        if(startAnime != null)
        { startAnime.Play("Start", 0, 0.0f); }
    }

    //ヒントにダミーが隠れている
    public void HintHideGimmick(UIClear u, string aName, string aNameNext)
    {
        HintHide();
        dummyHintButton.SetActive(true);
        // Replaces any UIClear stored earlier by UIClearButton.
        uiClear = u;
        hintHideAnimeName = aName; // アニメーションをセット
        hintHideAnimeNameNext = aNameNext;
    }

    //ヒント下のUi表示
    public void HintHideUIShow()
    {
        dummyHintUI.UIShow();
        // The two animation names are the ones stored by HintHideGimmick.
        dummyHintUI.SetCharaAnime(hintHideAnimeName, hintHideAnimeNameNext);
    }

    //ヒント下のオブジェとタップ
    public void HintHideClear()
    {
        // Unlike UIDestoryButtonTap, this keeps uiClear and does not check the game state.
        uiClear.Click();
    }

    //ゲームチェック
    public void GameEndCheck()
    {
        if (dummyHintUI != null)
        {
            // Hides the dummy hint UI, or does nothing if none is assigned.
            dummyHintUI.UIHide();
        }
    }
}
