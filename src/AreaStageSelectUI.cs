/*
 * Drives a two-level selection screen: first a grid of area buttons, then the numbered stages of
 * one area, each with cleared and album-collection counts read from GameStateManager. UIShow
 * builds the area buttons once, resets to the area view and shows totals over every area. AreaTap
 * records areaName, rebuilds the stage buttons and shows that area's totals. StageTap stores the
 * chosen index in oldSelectNum and builds its album thumbnails. GameStart, StoryButton and
 * AlbumButton forward areaName and oldSelectNum to GM, so they rely on that order, and all stage
 * keys are zero-based indices converted to strings.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using UnityEngine.Events;

public class AreaStageSelectUI : MonoBehaviour
{
    /// <summary>
    /// Set once AreaMake has run, so the area buttons are instantiated a single time per component.
    /// </summary>
    bool areaMake = false;
    [SerializeField] AreaDatasBase areaDatasBase;
    [SerializeField] Transform areaPar;
    [SerializeField] GameObject insAreaButton;
    [SerializeField] TextMeshProUGUI clearCountText;
    [SerializeField] TextMeshProUGUI albumCountText;
    [SerializeField] GameObject compTex;
    [SerializeField] TextMeshProUGUI dataText;
    /// <summary>
    /// Area buttons in areaDatasBase order; each object's name is its area name, which
    /// AreaUnlockUpdate reuses as the stage-data key.
    /// </summary>
    List<GameObject> areaButtons = new List<GameObject>();

    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] GameObject albumStoryUI;
    [SerializeField] GameObject areaObj;
    [SerializeField] GameObject stageObj;
    [SerializeField] Button startButton;
    [SerializeField] GameObject areaBackButton;
    [SerializeField] Transform buttonPar;
    [SerializeField] GameObject buttonPrefab;
    [SerializeField] Image areaImage;
    /// <summary>
    /// Empty while the area list is showing; set by AreaTap and read by every stage, album and
    /// story call.
    /// </summary>
    string areaName = "";
    [SerializeField] Image bg;
    [SerializeField] Color mainColor;

    [SerializeField] GameObject albumButton;
    [SerializeField] Transform albumPar;
    [SerializeField] Button storyButton;

    /// <summary>
    /// Instantiates one button per area under areaPar and ends with AreaUnlockUpdate, so new
    /// buttons start with the right lock and badge state.
    /// </summary>
    void AreaMake()
    {
        areaMake = true;
        for (int i = 0; i < areaDatasBase.areas.Count; i++)
        {
            GameObject newButton = Instantiate(insAreaButton, areaPar);
            newButton.name = areaDatasBase.areas[i].areaName;
            areaButtons.Add(newButton);
            Button button = newButton.GetComponent<Button>();
            // Copied into a per-iteration local so each listener keeps its own area name instead
            // of sharing the loop variable.
            string bname = areaDatasBase.areas[i].areaName;
            button.onClick.AddListener(() => { AreaTap(bname); });
            newButton.GetComponent<Image>().sprite = areaDatasBase.areas[i].areaSprite;
        }

        AreaUnlockUpdate();
    }

    /// <summary>
    /// Recomputes each area button from scratch: it is made locked and non-interactable first, then
    /// opened by either rule below, and its Clear badge shows only when that area's last stage is
    /// cleared.
    /// </summary>
    void AreaUnlockUpdate()
    {
        for (int i = 0; i < areaButtons.Count; i++)
        {
            GameObject locked = areaButtons[i].transform.Find("Lock").gameObject;
            var button = areaButtons[i].GetComponent<Button>();
            locked.SetActive(true);
            button.interactable = false;

            // Clearing stage key "7" of the "Tuto" area opens every area button at once.
            if (SingletonMonoBehaviour<GameStateManager>.
                Instance.
                IsStageCleared("Tuto", 7.ToString()))
            {
                locked.SetActive(false);
                button.interactable = true;
            }

            // The "Tuto" button is open regardless of progress.
            if (areaButtons[i].name == "Tuto")
            {
                locked.SetActive(false);
                button.interactable = true;
            }

            GameObject clear = areaButtons[i].transform.Find("Clear").gameObject;
            clear.SetActive(false);
            // Zero-based index of the area's final stage; an area with 8 stages checks key "7".
            int lastIndex = SingletonMonoBehaviour<GM>.
                Instance.
                GetStageDataBaseName(areaButtons[i].name).
                stages.Count - 1;

            if (SingletonMonoBehaviour<GameStateManager>.
                Instance.IsStageCleared
                (areaButtons[i].name,
                lastIndex.ToString()))
            {
                clear.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sums stages and album images over all areas and writes them as cleared/total and
    /// collected/total; for example, areas with 3 and 4 stages and 5 stages cleared give "5/7".
    /// </summary>
    void AllData()
    {
        dataText.text = "ゲームデータ";
        int stageCount = 0;
        int stageClearCount = 0;

        int albumCount = 0;
        int albumCollectedCount = 0;

        for (int i = 0; i < areaDatasBase.areas.Count; i++)
        {
            string areaN = areaDatasBase.areas[i].areaName;

            List<StageData> stages = SingletonMonoBehaviour<GM>.
                Instance.
                GetStageDataBaseName(areaN).
                stages;


            //ステージ
            stageCount += stages.Count;
            //ステージクリア
            for (int j = 0; j < stages.Count; j++)
            {
                if (SingletonMonoBehaviour<GameStateManager>.
                    Instance.
                    IsStageCleared(areaN, j.ToString()))
                {
                    stageClearCount++;
                }

                //アルバム
                Sprite[] albumS = SingletonMonoBehaviour<GM>.
                Instance.
                GetStageDataBaseName(areaN).
                stages[j].
                albumData.
                albumSprite;
                // Each stage adds one album slot per sprite; slot g of stage j counts as collected
                // when GetCheckUnlock(area, j as a string, g) is true.
                albumCount += albumS.Length;

                for (int g = 0; g < albumS.Length; g++)
                {
                    if (SingletonMonoBehaviour<GameStateManager>.Instance.GetCheckUnlock(areaN, j.ToString(), g))
                    {
                        albumCollectedCount++;
                    }
                }

            }
        }
        clearCountText.text = stageClearCount.ToString() + "/" + stageCount.ToString();
        albumCountText.text = albumCollectedCount.ToString() + "/" + albumCount.ToString();
        compTex.SetActive(false);
        // The complete mark needs both totals full; with no stages and no album sprites both sides
        // are 0, so it shows.
        if (stageClearCount == stageCount && albumCollectedCount == albumCount)
        {
            compTex.SetActive(true);
        }

    }

    /// <summary>
    /// Same counting as AllData but limited to the area in areaName, so it has to run after AreaTap
    /// has set that field.
    /// </summary>
    void SelectStageData()
    {
        dataText.text = "ステージデータ";
        int stageCount = 0;
        int stageClearCount = 0;

        int albumCount = 0;
        int albumCollectedCount = 0;

        List<StageData> stages = SingletonMonoBehaviour<GM>.
            Instance.
            GetStageDataBaseName(areaName).
            stages;

        //ステージ
        stageCount += stages.Count;
        //ステージクリア
        for (int j = 0; j < stages.Count; j++)
        {
            if (SingletonMonoBehaviour<GameStateManager>.
                Instance.
                IsStageCleared(areaName, j.ToString()))
            {
                stageClearCount++;
            }

            //アルバム
            Sprite[] albumS = SingletonMonoBehaviour<GM>.
                Instance.
                GetStageDataBaseName(areaName).
                stages[j].
                albumData.
                albumSprite;
            albumCount += albumS.Length;

            for (int g = 0; g < albumS.Length; g++)
            {
                if (SingletonMonoBehaviour<GameStateManager>.Instance.GetCheckUnlock(areaName, j.ToString(), g))
                {
                    albumCollectedCount++;
                }
            }
        }

        clearCountText.text = stageClearCount.ToString() + "/" + stageCount.ToString();
        albumCountText.text = albumCollectedCount.ToString() + "/" + albumCount.ToString();

        compTex.SetActive(false);
        if (stageClearCount == stageCount && albumCollectedCount == albumCount)
        {
            compTex.SetActive(true);
        }

    }

    /// <summary>
    /// Fades the panel in from alpha 0 over 0.2 seconds; SetUpdate(true) makes the tween ignore
    /// Time.timeScale, so it still plays while the game is paused.
    /// </summary>
    public void UIShow()
    {
        // The first call builds the area buttons, which already refreshes them; later calls only
        // refresh locks and badges.
        if (!areaMake)
        {
            AreaMake();
        }
        else
        {
            AreaUnlockUpdate();
        }
        UIInit();
        AllData();

        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1f, 0.2f).SetUpdate(true).OnComplete(() =>
        {

        });
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Fades out over 0.2 seconds, and only the completion callback deactivates the object and
    /// calls GM.UIOpenStateEnd, so that call waits for the fade to finish.
    /// </summary>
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

    /// <summary>
    /// Returns the screen to the area list: default background, no selected stage, start button
    /// disabled and old stage buttons destroyed.
    /// </summary>
    void UIInit()
    {
        bg.color = mainColor;
        startButton.interactable = false;
        areaBackButton.SetActive(false);
        oldSelectNum = -1;

        for (int i = buttonPar.childCount - 1; i >= 0; i--)
        {
            Destroy(buttonPar.GetChild(i).gameObject);
        }

        // Destroy takes effect at the end of the frame, so the list is cleared here to drop its
        // references to those buttons right away.
        createdButtons.Clear();

        areaName = "";
        areaObj.SetActive(true);
        stageObj.SetActive(false);
        albumStoryUI.SetActive(false);
        areaImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches from the area list to the stage list of area st; passing noSE as true skips the
    /// sound.
    /// </summary>
    public void AreaTap(string st, bool noSE = false)
    {
        if (!noSE)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        }


        areaName = st;
        // AreaSelect runs before ButtonIns, which takes its stage list from GM.GetStageDataBase()
        // with no area argument.
        SingletonMonoBehaviour<GM>.Instance.AreaSelect(areaName);
        bg.DOColor(GetAreaColorByName(areaName), 0.2f);
        ButtonIns(st);

        albumStoryUI.SetActive(false);

        areaObj.SetActive(false);
        stageObj.SetActive(true);
        startButton.interactable = false;
        areaBackButton.SetActive(true);

        areaImage.gameObject.SetActive(true);
        areaImage.sprite = GetAreaSpriteByName(areaName);

        // Replaces the game-wide totals with totals for this area.
        SelectStageData();

    }

    /// <summary>
    /// Returns the sprite of the first area named areaName, or null when there is no data base or
    /// no match.
    /// </summary>
    private Sprite GetAreaSpriteByName(string areaName)
    {
        if (areaDatasBase == null) return null;

        var match = areaDatasBase.areas.FirstOrDefault(area => area.areaName == areaName);
        if (match != null)
        {
            return match.areaSprite;
        }

        return null;
    }

    /// <summary>
    /// Works like GetAreaSpriteByName but returns the area color, falling back to mainColor.
    /// </summary>
    private Color GetAreaColorByName(string areaName)
    {
        if (areaDatasBase == null) return mainColor;

        var match = areaDatasBase.areas.FirstOrDefault(area => area.areaName == areaName);
        if (match != null)
        {
            return match.areaColor;
        }


        return mainColor;
    }

    /// <summary>
    /// Rebuilds one button per stage, labelled with its 1-based number and its collected/total
    /// album count; the count is blank when the stage has no album sprites.
    /// </summary>
    void ButtonIns(string st)
    {
        // すでに生成されたボタンを削除
        for (int i = buttonPar.childCount - 1; i >= 0; i--)
        {
            Destroy(buttonPar.GetChild(i).gameObject);
        }

        createdButtons.Clear(); // 念のためリストもリセット
        oldSelectNum = -1;


        List<StageData> stageDatas = SingletonMonoBehaviour<GM>.Instance.GetStageDataBase().stages;
        for (int i = 0; i < stageDatas.Count; i++)
        {
            GameObject newButton = Instantiate(buttonPrefab, buttonPar);
            createdButtons.Add(newButton);
            newButton.GetComponent<Image>().color = GetAreaColorByName(areaName);

            newButton.transform.Find("Num").gameObject.GetComponent<TextMeshProUGUI>().text = (i + 1).ToString();
            newButton.transform.Find("Album").gameObject.GetComponent<TextMeshProUGUI>().text =
            SingletonMonoBehaviour<GameStateManager>.Instance.GetCollectedItemCount(st, i.ToString()).ToString() +
            "/" + stageDatas[i].albumData.albumSprite.Length.ToString();

            if (stageDatas[i].albumData.albumSprite.Length == 0)
            {
                newButton.transform.Find("Album").gameObject.GetComponent<TextMeshProUGUI>().text = "";
            }

            // Copied per iteration so each listener passes its own stage index to StageTap.
            int buttonNum = i;
            newButton.GetComponent<Button>().onClick.AddListener(() => { StageTap(buttonNum); });
            newButton.transform.Find("Select").gameObject.SetActive(false);
            // Every stage starts with its Lock overlay on. The first stage is then opened
            // outright, and any other stage once the stage before it is cleared, so index 2 needs
            // key "1". The overlay is visual only, and StageTap repeats the check.
            newButton.transform.Find("Lock").gameObject.SetActive(true);


            //ロックしているステージ
            if (i == 0)
            {
                newButton.transform.Find("Lock").gameObject.SetActive(false);
            }
            else
            {
                if (SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared(st, (i - 1).ToString()))
                {
                    newButton.transform.Find("Lock").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Index into createdButtons of the highlighted stage, or -1 when none is selected; it is also
    /// the stage index sent to GM by GameStart, StoryButton and AlbumButton.
    /// </summary>
    int oldSelectNum = -1;
    /// <summary>
    /// Stage buttons from the latest ButtonIns in stage order, so a stage index is also a list
    /// index.
    /// </summary>
    List<GameObject> createdButtons = new List<GameObject>();

    /// <summary>
    /// Goes back to the area list while keeping the stage buttons, and recomputes area locks,
    /// badges and game-wide totals.
    /// </summary>
    public void AreaBack()
    {
        bg.DOColor(mainColor, 0.2f);
        AreaUnlockUpdate();
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        areaObj.SetActive(true);
        stageObj.SetActive(false);
        startButton.interactable = false;
        areaBackButton.SetActive(false);

        albumStoryUI.SetActive(false);
        areaImage.gameObject.SetActive(false);
        AllData();
    }

    /// <summary>
    /// Tapping a stage whose previous stage is not cleared returns before any sound or highlight
    /// change.
    /// </summary>
    public void StageTap(int num)
    {
        albumStoryUI.SetActive(false);

        if (num != 0)
        {
            //クリアしてなかったらタップ不可
            if (!SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared(areaName, (num - 1).ToString())) return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        // Turns off the previous highlight before it moves to num.
        if (oldSelectNum != -1)
        {
            createdButtons[oldSelectNum].transform.Find("Select").gameObject.SetActive(false);
        }

        // Must be set before AlbumMake, which reads the selected stage from oldSelectNum.
        oldSelectNum = num;
        createdButtons[num].transform.Find("Select").gameObject.SetActive(true);
        startButton.interactable = true;

        albumStoryUI.SetActive(true);
        AlbumMake();

        // The story button is enabled only for a stage that is itself cleared.
        storyButton.interactable = false;
        if (SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared(areaName, oldSelectNum.ToString()))
        {
            storyButton.interactable = true;
        }
    }

    /// <summary>
    /// Replaces the thumbnails in albumPar with one per album sprite of the selected stage; locked
    /// images are drawn black and cannot be pressed.
    /// </summary>
    void AlbumMake()
    {
        //消す
        for (int i = albumPar.childCount - 1; i >= 0; i--)
        {
            Destroy(albumPar.GetChild(i).gameObject);
        }

        Sprite[] sprites = SingletonMonoBehaviour<GM>.Instance.GetStageDataBase().stages[oldSelectNum].albumData.albumSprite;

        for (int i = 0; i < sprites.Length; i++)
        {
            GameObject newButton = Instantiate(albumButton, albumPar);
            int buttonNum = i;
            // buttonNum keeps each listener's own image index.
            newButton.GetComponent<Button>().onClick.AddListener(() => { AlbumButton(buttonNum); });
            var image = newButton.GetComponent<Image>();
            image.sprite = sprites[i];
            newButton.GetComponent<Button>().interactable = false;
            image.color = Color.black;
            if (SingletonMonoBehaviour<GameStateManager>.Instance.GetCheckUnlock(areaName, oldSelectNum.ToString(), i))
            {
                image.color = Color.white;
                newButton.GetComponent<Button>().interactable = true;
            }

        }
    }


    /// <summary>
    /// startButton is made interactable only in StageTap, after oldSelectNum has been set to the
    /// chosen stage.
    /// </summary>
    public void GameStart()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.StageSet(areaName, oldSelectNum);
    }

    public void StoryButton()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.StoryCheck(areaName, oldSelectNum);
    }

    public void AlbumButton(int num)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.SelectAlbumButton(num, areaName, oldSelectNum);
    }

}
