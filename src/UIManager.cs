/*
 * Holds the game's UI references as a singleton used by GM. Most panel openers play the same
 * button sound, show their panel and switch GM to UIOpen, while the result and retry openers only
 * show theirs. ChangeGame swaps between a menu object set and an in-game set. UIUpdate, called by
 * GM every frame, copies the current area and stage labels from GM.
 */
using TMPro;
using UnityEngine;

public class UIManager : SingletonMonoBehaviour<UIManager>
{
    [SerializeField] Transform mainCanvas;

    public Animator fadeAnime;

    public TalkUI talkUI;

    public HintUI hintUI;

    public UnlockUI unlockUI;

    public AlbumSelectUI albumSelectUI;

    [SerializeField] ItemGetUI itemGetUI;

    [SerializeField] ItemGetUI itemNotGetUI;


    [Header("表示するUI")]
    [SerializeField] GameObject startUI;
    [SerializeField] GameObject clearUI;
    [SerializeField] GameObject gameOverUI;

    [SerializeField] StoryUI storyUI;
    [SerializeField] AreaStageSelectUI selectUI;
    [SerializeField] DataUI dataUI;

    [SerializeField] DataUI releaseNotesUI;

    [SerializeField] AlbumUI albumUI;
    [SerializeField] CharaInfoUI charaInfo;
    [SerializeField] TutoUI tutoUI;

    [SerializeField] ResultUI resultUI;
    [SerializeField] RetryUI retryUI;

    [Header("システム")]
    [SerializeField] TextMeshProUGUI ver;
    [SerializeField] TextMeshProUGUI areaName;
    [SerializeField] TextMeshProUGUI stageNum;

    [Header("ゲーム中の切り替え")]
    [SerializeField] GameObject[] baseObj;
    [SerializeField] GameObject[] mainGameObj;

    public void GetItemUI(string st, Sprite sprite)
    {
        itemGetUI.SetUI(st, sprite);
    }

    public void NOGetItemUI()
    {
        itemNotGetUI.NotGet();
    }

    public void StartShow()
    {
        startUI.SetActive(true);
    }

    public void ClearShow()
    {
        clearUI.SetActive(true);
    }

    public void GameOverShow()
    {
        gameOverUI.SetActive(true);
    }

    public void StoryUIIns()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        storyUI.UIShow();

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
    }

    public AreaStageSelectUI GetAreaStageSelectUI()
    {
        return selectUI;
    }

    public void SelectUIIns()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        selectUI.UIShow();

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
    }

    public void DataUIIns()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        dataUI.UIShow();

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
    }

    public void ReleaseNotesUIIns()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        releaseNotesUI.UIShow();

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
    }

    public void AlbumIns()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        albumUI.UIShow();

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
    }

    public void CharaInfoUIIns()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        charaInfo.UIShow();

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
    }

    public void TutoUIIns()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        tutoUI.UIShow();

        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
    }

    /// <summary>
    /// Unlike the openers above, this plays no sound and leaves GM's state alone; GM has already
    /// set Result.
    /// </summary>
    public void ResultUIIns()
    {
        resultUI.UIShow();
    }

    public void RetryUIIns()
    {
        retryUI.UIShow();
    }

    /// <summary>
    /// Every object in both sets is first deactivated, then one set is turned back on: true enables
    /// mainGameObj and false enables baseObj, so after the call only one set is active.
    /// </summary>
    public void ChangeGame(bool inGame)
    {
        for (int i = 0; i < baseObj.Length; i++)
        {
            baseObj[i].SetActive(false);
            mainGameObj[i].SetActive(false);
        }

        if (inGame)
        {
            for (int i = 0; i < baseObj.Length; i++)
            {
                mainGameObj[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < baseObj.Length; i++)
            {
                baseObj[i].SetActive(true);
            }
        }
    }

    private void Start()
    {
        // Shows the application version with a "ver." prefix.
        ver.text = "ver." + Application.version;
    }

    /// <summary>
    /// Called from GM.Update every frame, so the labels follow the selection without explicit
    /// refreshes.
    /// </summary>
    public void UIUpdate()
    {
        areaName.text = SingletonMonoBehaviour<GM>.Instance.GetAreaName();
        stageNum.text = SingletonMonoBehaviour<GM>.Instance.GetStageName();
    }
}
