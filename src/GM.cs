/*
 * Runs the game's flow as a singleton. It holds the game state, the selected area and stage, the
 * play time and the language flag. It sequences fade-timed coroutines across the UI, sound,
 * stage-setting and GameStateManager singletons. Stage data is found by area name in stageList and
 * indexed by selectStageNum, so most getters need a selection made first. StageSet loads a stage
 * and opens its start talk; EndTalk then runs StageStart to reset time and enter Game, while
 * retries reload and start without the talk. GameClear and GameOver switch to Result, and Update
 * counts gameTime only in Game.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class GM : SingletonMonoBehaviour<GM>
{

    [Header("システムデータ")]
    public bool langJP;

    /// <summary>
    /// Update advances gameTime and reads the debug clear key only while this is Game; it starts as
    /// Game.
    /// </summary>
    public StateGame NowState = StateGame.Game;

    public float bgmVolume = 0.30f;
    public float seVolume = 0.30f;

    /// <summary>
    /// This is a single saved slot that each UIOpenState call overwrites, so opening a panel while
    /// already in UIOpen saves UIOpen, and UIOpenStateEnd then restores UIOpen.
    /// </summary>
    StateGame oldState;

    // イベントを定義
    public static event Action OnLangChanged;

    public void NotifyLangChanged()
    {
        // イベントを発火する
        OnLangChanged?.Invoke();
    }

    public void UIOpenState()
    {
        oldState = NowState;
        NowState = StateGame.UIOpen;
    }

    public void UIOpenStateEnd()
    {
        NowState = oldState;
    }


    [Header("ゲームのオブジェクト")]
    [SerializeField] PlayerInventory playerInventory;
    [SerializeField] CameraMove cameraMove;

    public Transform itemPos;

    /// <summary>
    /// Seconds of play, zeroed by GameInit; it grows by Time.deltaTime, so the debug timeScale of 5
    /// speeds it up too.
    /// </summary>
    float gameTime;


    [Header("各ステージのデータ")]
    [SerializeField] List<StageEntry> stageList;

    /// <summary>
    /// Live copy of the current stage prefab, parented to this object's parent; it is destroyed
    /// before the next copy is made and on returning to the title.
    /// </summary>
    GameObject nowStage;

    string selectAreaName;
    /// <summary>
    /// Zero-based index into the area's stages list; GetStageName shows it plus one, and the
    /// GameStateManager calls pass it as a string.
    /// </summary>
    int selectStageNum;

    /// <summary>
    /// Set by GameOver and cleared only by StageSet, so a retry after a game over keeps it true
    /// while a fresh stage start resets it.
    /// </summary>
    bool hintShow;

    /// <summary>
    /// Guards StoryCheck against a second story and tells EndTalk whether the finished talk was a
    /// story or a stage's start talk.
    /// </summary>
    bool showStory;

    public void GameCameraInit()
    {
        cameraMove.GimmickInit();
    }

    #region ステージ情報

    public float GetGameTime()
    {
        return gameTime;
    }

    public StageDataBase GetStageDataBase()
    {
        return GetStageDataBaseName(selectAreaName);
    }

    /// <summary>
    /// Linear search of stageList where the first entry whose stageName equals the argument wins;
    /// returns null when none matches.
    /// </summary>
    public StageDataBase GetStageDataBaseName(string areaName)
    {
        foreach (var b in stageList)
        {
            if (b.stageName == areaName)
            {
                return b.stageData;
            }
        }
        return null;
    }

    public string[] GetHint()
    {
        if (langJP)
        {
            return GetStageDataBase().stages[selectStageNum].hint;
        }
        else
        {
            return GetStageDataBase().stages[selectStageNum].hintEng;
        }
    }

    public Sprite[] GetAlbumSprite()
    {
        return GetStageDataBase().stages[selectStageNum].albumData.albumSprite;
    }

    public List<int> GetAlbumUnlock()
    {
        return SingletonMonoBehaviour<GameStateManager>.Instance.GetUniqueCollectedItems(selectAreaName, selectStageNum.ToString());
    }

    public void ClearSave()
    {
        SingletonMonoBehaviour<GameStateManager>.Instance.StageClear(selectAreaName, selectStageNum.ToString());
    }

    /// <summary>
    /// True when an entry exists after the current one: with 3 stages, index 1 gives 3 &lt;= 2,
    /// which is false, so it returns true, while index 2 gives 3 &lt;= 3 and returns false.
    /// </summary>
    public bool GetNextStage()
    {
        if (GetStageDataBase().stages.Count <= (selectStageNum + 1))
        {
            return false;
        }
        return true;
    }

    #endregion

    #region アイテム解放

    public Sprite UnlockSprite(int num)
    {
        return GetStageDataBase().stages[selectStageNum].albumData.albumSprite[num];
    }

    public void Unlock(int itemNum)
    {
        SingletonMonoBehaviour<GameStateManager>.Instance.UnlockItem(selectAreaName, selectStageNum.ToString(), itemNum);
    }

    public bool CheckUnlock(int itemNum)
    {
        return SingletonMonoBehaviour<GameStateManager>.Instance.GetCheckUnlock(selectAreaName, selectStageNum.ToString(), itemNum);
    }

    public void AlbumButton(int num)
    {
        // The Japanese text is read first and replaced when langJP is false; albumInfo,
        // albumInfoEng, albumSprite and animeName are all read at the same index, so each needs an
        // entry there.
        string st = GetStageDataBase().stages[selectStageNum].albumData.albumInfo[num];

        if (!langJP)
        {
            st = GetStageDataBase().stages[selectStageNum].albumData.albumInfoEng[num];
        }

        SingletonMonoBehaviour<UIManager>.Instance.albumSelectUI.UIShow(GetStageDataBase().stages[selectStageNum].albumData.albumSprite[num], st, GetStageDataBase().stages[selectStageNum].albumData.animeName[num]);
    }

    public void SelectAlbumButton(int num, string areaName, int stageNum)
    {
        string st = GetStageDataBaseName(areaName).stages[stageNum].albumData.albumInfo[num];

        if (!langJP)
        {
            st = GetStageDataBaseName(areaName).stages[stageNum].albumData.albumInfoEng[num];
        }

        SingletonMonoBehaviour<UIManager>.Instance.albumSelectUI.UIShow(GetStageDataBaseName(areaName).stages[stageNum].albumData.albumSprite[num], st, GetStageDataBaseName(areaName).stages[stageNum].albumData.animeName[num]);
    }

    #endregion

    #region UI表示

    public void AreaSelect(string st)
    {
        selectAreaName = st;
    }

    public string GetAreaName()
    {
        // Returns stageNameJP whatever langJP is, and falls back to the stored area key itself
        // when no entry matches.
        var matchedStage = stageList.FirstOrDefault(stage => stage.stageName == selectAreaName);

        if (matchedStage != null)
        {
            return matchedStage.stageNameJP;
        }

        return selectAreaName;
    }

    public bool HintShow()
    {
        return hintShow;
    }

    #endregion

    #region ゲーム進行

    public string GetStageName()
    {
        return (selectStageNum + 1).ToString();
    }

    public void NextStage()
    {
        // No bound check here; GetNextStage tells whether selectStageNum + 1 exists, and the
        // StageSet path reloads the stage and reopens its start talk.
        StageSet(selectAreaName, selectStageNum + 1);
    }

    public void SelectBack()
    {
        StartCoroutine(SelectBackWait());
    }

    public void StageSet(string areaName, int stNum)
    {
        selectAreaName = areaName;
        // The selection is stored before the coroutine starts because StartMove reads it only
        // after its waits.
        selectStageNum = stNum;

        hintShow = false;

        StartCoroutine(StartMove());
    }

    IEnumerator SelectBackWait()
    {
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeOut");
        yield return new WaitForSeconds(0.5f);

        SingletonMonoBehaviour<UIManager>.Instance.ChangeGame(false);
        SingletonMonoBehaviour<UIManager>.Instance.GetAreaStageSelectUI().UIShow();
        SingletonMonoBehaviour<UIManager>.Instance.GetAreaStageSelectUI().AreaTap(selectAreaName, true);

        yield return new WaitForSeconds(1f);
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeIN");
    }

    /// <summary>
    /// Loads a stage behind a fade: it resets the inventory, camera and stage settings, switches to
    /// the in-game object set and replaces the stage object. It then fades in and starts the
    /// stage's talk. GameInit and the Game state are left to StageStart, which EndTalk starts.
    /// </summary>
    IEnumerator StartMove()
    {
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeOut");
        yield return new WaitForSeconds(0.5f);

        playerInventory.InitializeInventory();
        cameraMove.CameraInit();
        SingletonMonoBehaviour<StageSettingManager>.Instance.SettingInit();
        yield return new WaitForSeconds(0.1f);

        SingletonMonoBehaviour<UIManager>.Instance.ChangeGame(true);

        if (nowStage != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old and new stage
            // objects briefly exist together.
            Destroy(nowStage);
        }

        GameObject st = GetStageDataBase().stages[selectStageNum].stagePrefab;

        if (st != null)
        {
            nowStage = Instantiate(st, this.transform.parent);
        }

        SingletonMonoBehaviour<UIManager>.Instance.GetAreaStageSelectUI().gameObject.SetActive(false);

        yield return new WaitForSeconds(1f);
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeIN");

        SingletonMonoBehaviour<UIManager>.Instance.talkUI.SetDialogue(GetStageDataBase().stages[selectStageNum].startTalks);
    }

    public void RetryTap()
    {
        StartCoroutine(SetRetry());
    }

    /// <summary>
    /// Repeats StartMove's loading without the start talk, then runs StageStart's tail itself;
    /// NowState turns to Game 0.5 + 0.1 + 1 + 0.2 + 0.6 + 1 = 3.4 seconds after the call.
    /// </summary>
    IEnumerator SetRetry()
    {
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeOut");
        yield return new WaitForSeconds(0.5f);

        playerInventory.InitializeInventory();
        cameraMove.CameraInit();
        SingletonMonoBehaviour<StageSettingManager>.Instance.SettingInit();
        yield return new WaitForSeconds(0.1f);

        SingletonMonoBehaviour<UIManager>.Instance.ChangeGame(true);

        if (nowStage != null)
        {
            Destroy(nowStage);
        }

        GameObject st = GetStageDataBase().stages[selectStageNum].stagePrefab;

        if(st != null)
        {
            nowStage = Instantiate(st, this.transform.parent);
        }
        
        SingletonMonoBehaviour<UIManager>.Instance.GetAreaStageSelectUI().gameObject.SetActive(false);
        GameInit();
        yield return new WaitForSeconds(1f);

        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeIN");
        yield return new WaitForSeconds(0.2f);

        SingletonMonoBehaviour<UIManager>.Instance.StartShow();
        yield return new WaitForSeconds(0.6f);

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("ピコッ");

        yield return new WaitForSeconds(1f);
        NowState = StateGame.Game;
        SingletonMonoBehaviour<StageSettingManager>.Instance.GameStart();
    }

    public void EndTalk()
    {
        // showStory is read before it is cleared, so a story's talk ends with only a fade while a
        // stage's start talk goes on to StageStart.
        if(showStory)
        {
            StartCoroutine(StoryEnd());
        }
        else
        {
            StartCoroutine(StageStart());
        }

        showStory = false;
    }

    /// <summary>
    /// Starts play after the start talk; Game is set 1.5 + 0.2 + 0.6 + 1 = 3.3 seconds after the
    /// call, and StageSettingManager.GameStart follows it.
    /// </summary>
    IEnumerator StageStart()
    {
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeOut");
        yield return new WaitForSeconds(1.5f);

        GameInit();

        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeIN");
        yield return new WaitForSeconds(0.2f);

        SingletonMonoBehaviour<UIManager>.Instance.StartShow();
        yield return new WaitForSeconds(0.6f);

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("ピコッ");

        yield return new WaitForSeconds(1f);
        NowState = StateGame.Game;
        SingletonMonoBehaviour<StageSettingManager>.Instance.GameStart();
    }

    #endregion

    #region クリア  

    public void GameClear()
    {
        // Result is set at once so Update stops gameTime at the moment of clearing, before the
        // slower result sequence runs.
        NowState = StateGame.Result;
        SingletonMonoBehaviour<SoundManager>.Instance.StopBgm();
        StartCoroutine(ClearWait());
    }

    IEnumerator ClearWait()
    {
        SingletonMonoBehaviour<UIManager>.Instance.ClearShow();
        yield return new WaitForSeconds(0.3f);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("レベルアップ");

        yield return new WaitForSeconds(1.5f);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm("2_23_AM_2");

        SingletonMonoBehaviour<UIManager>.Instance.ResultUIIns();
        yield return new WaitForSeconds(0.3f);

        SingletonMonoBehaviour<StageSettingManager>.Instance.GameEndCheck();
    }

    #endregion

    #region ゲームオーバー

    public void GameOver()
    {
        hintShow = true;
        NowState = StateGame.Result;
        SingletonMonoBehaviour<SoundManager>.Instance.StopBgm();
        StartCoroutine(GameOverWait());
    }

    IEnumerator GameOverWait()
    {
        SingletonMonoBehaviour<UIManager>.Instance.GameOverShow();
        yield return new WaitForSeconds(0.3f);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("間抜け4");

        yield return new WaitForSeconds(2f);

        SingletonMonoBehaviour<UIManager>.Instance.RetryUIIns();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm("2_23_AM_2");
        yield return new WaitForSeconds(0.3f);

        SingletonMonoBehaviour<StageSettingManager>.Instance.GameEndCheck();
    }

    #endregion

    /// <summary>
    /// Ignored while a story is already showing.
    /// </summary>
    public void StoryCheck(string areaName, int stageNum)
    {
        if(showStory)
        {
            return;
        }

        // The flag is set before the coroutine starts, so a second call in the same frame is
        // already rejected; EndTalk clears it.
        showStory = true;
        StartCoroutine(StoryShow(areaName, stageNum));
    }

    IEnumerator StoryShow(string areaName, int stageNum)
    {
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeOut");
        yield return new WaitForSeconds(1);
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeIN");
        // The talk comes from the given area and stage rather than the current selection, which
        // stays untouched.
        SingletonMonoBehaviour<UIManager>.Instance.talkUI.SetDialogue(GetStageDataBaseName(areaName).stages[stageNum].startTalks);
    }

    IEnumerator StoryEnd()
    {
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeOut");
        yield return new WaitForSeconds(1);
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeIN");
    }

    public void TitleBack()
    {
        StartCoroutine(TitleBackWait());
    }

    IEnumerator TitleBackWait()
    {
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeOut");
        yield return new WaitForSeconds(0.5f);

        SingletonMonoBehaviour<UIManager>.Instance.ChangeGame(false);

        if (nowStage != null)
        {
            Destroy(nowStage);
        }

        // Title is set so Update stops advancing gameTime; the area and stage selection are kept.
        NowState = StateGame.Title;

        yield return new WaitForSeconds(1f);
        SingletonMonoBehaviour<UIManager>.Instance.fadeAnime.Play("FadeIN");
    }

    public void StageRetry()
    {
        StartCoroutine(SetRetry());
    }

    public void GameInit()
    {
        gameTime = 0;
        SingletonMonoBehaviour<UIManager>.Instance.hintUI.HintInit();
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm("2_23_AM_2");
    }

    private void Start()
    {
        if(Application.systemLanguage == SystemLanguage.Japanese)
        {
            langJP = true;
        }
        else
        {
            langJP = false;
        }

        Application.targetFrameRate = 30;

        StartCoroutine(LoadWait());
    }

    /// <summary>
    /// Waits 0.1 s before raising the language event and loading data. The intro animator is then
    /// shown at 1.1 s, played at 3.3 s and hidden at 10.8 s unless PVEndButton hides it first.
    /// </summary>
    IEnumerator LoadWait()
    {
        yield return new WaitForSeconds(0.1f);

        NotifyLangChanged();
        SingletonMonoBehaviour<GameStateManager>.Instance.LoadData();

        yield return new WaitForSeconds(1f);

        pvAnime.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.2f);

        pvAnime.Play("PV");

        yield return new WaitForSeconds(7.5f);
        pvAnime.gameObject.SetActive(false);
    }

    public void PVEndButton()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("パパッ");

        pvAnime.gameObject.SetActive(false);
    }

    [SerializeField] Animator pvAnime;

    public void LoadEnd()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm("2_23_AM_2");
    }

    [Header("デバッグ")]
    [SerializeField] bool testGame;
    /// <summary>
    /// Remembers that the speed-up is on, so releasing LeftControl resets timeScale to 1 once
    /// instead of every frame.
    /// </summary>
    bool debug;

    private void Update()
    {
        SingletonMonoBehaviour<UIManager>.Instance.UIUpdate();

        if(testGame)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                Time.timeScale = 5;
                debug = true;
            }
            else if (debug)
            {
                debug = false;
                Time.timeScale = 1;
            }
        }

        // Everything below runs only in Game, so the timer and the clear key pause during menus,
        // results and UIOpen.
        if (NowState != StateGame.Game)
        {
            return;
        }

        gameTime += Time.deltaTime;

        if (testGame)
        {
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                GameClear();
            }
        }
    }

    public enum StateGame
    {
        Title,
        Game,
        MoveCamera,
        Result,
        UIOpen,
    }
}
