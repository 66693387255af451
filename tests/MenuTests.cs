/*
 * Each test builds a fresh game through Play, writes save data directly with Play.Save or
 * Play.ClearStages, then drives the title menus with click, set and wait commands and checks
 * labels, locks, colors and state. Names such as StageButton(Clone)#2 pick the second of several
 * clones. The first test runs a second Play on the same save folder to see what the first one
 * stored.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the TextMeshProUGUI text on the named child of the named object, for labels inside
    /// cloned rows and buttons.
    /// </summary>
    static string PartText(string name, string child) => Play.Part(name, child).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void OptionsSetVolumesAndLanguageAndTheNextStartRestoresTheVolumes()
    {
        float seVolume = -1;
        // Keeps the volume of each sound from a non-looping source and skips looping ones, so
        // seVolume ends as the last sound-effect volume, or -1 if none played.
        System.Action<AudioSource, AudioClip, float> played = (source, clip, volume) => seVolume = source.loop ? seVolume : volume;
        AudioSource.Played += played;
        var p = new Play().Run("click Option", "set BGM 0.8", "set SE 0.1", "set Language 0");
        string dir = Application.persistentDataPath;
        Assert.Equal(0.8f, Play.Gm.bgmVolume);
        Assert.Equal(0.8f, Play.Find("SoundManager").GetComponents<AudioSource>().First(a => a.loop).volume);
        // Language option 0 turns the labels to Japanese.
        Assert.Equal("ステージをえらぶ", Play.Text("StartLabel"));
        Assert.Equal("言語", Play.Text("LangLabel"));
        p.Run("click Close", "wait 0.5");
        // Played is static, so the handler is removed here; left attached, it would keep writing
        // seVolume during later games.
        AudioSource.Played -= played;
        Assert.Equal(0.1f, seVolume);
        Assert.False(Play.Shown("OptionUI"));

        // The dir captured above makes this new game read the same folder, so it must start with
        // the saved 0.8 and 0.1 and show the BGM slider at 0.8.
        new Play(saveDir: dir).Run("click Option");
        Assert.Equal(0.8f, Play.Gm.bgmVolume);
        Assert.Equal(0.1f, Play.Gm.seVolume);
        Assert.Equal(0.8f, Play.Get<Slider>("BGM").value);
    }

    [Fact]
    public void StageSelectListsAreasStagesAndPicturesWithLocksAndTotals()
    {
        var p = new Play().Run("click StageSelect");
        Assert.True(Play.Get<Button>("Tuto").interactable);
        Assert.False(Play.Get<Button>("Forest").interactable);
        Assert.True(Play.Part("Forest", "Lock").gameObject.activeSelf);
        // The area list counts all areas: 10 stages and 18 pictures, which are Tuto's 8 and 14
        // plus Forest's 2 and 4.
        Assert.Equal("0/10", Play.Text("ClearCount"));
        Assert.Equal("0/18", Play.Text("AlbumCount"));
        Assert.False(Play.Shown("Complete"));

        p.Run("click Tuto");
        Assert.Equal("0/8", Play.Text("ClearCount"));
        Assert.Equal("0/14", Play.Text("AlbumCount"));
        // Stage 1 has two pictures with none unlocked, so it reads 0/2, and stage 2 stays locked
        // while stage 1 is not cleared.
        Assert.Equal("0/2", PartText("StageButton(Clone)#1", "Album"));
        Assert.True(Play.Part("StageButton(Clone)#2", "Lock").gameObject.activeSelf);
        Assert.False(Play.Get<Button>("Start").interactable);

        p.Run("click StageButton(Clone)#1");
        Assert.True(Play.Get<Button>("Start").interactable);
        Assert.Equal(Color.black, Play.Get<Image>("AlbumButton(Clone)#2").color);
        Assert.False(Play.Get<Button>("StoryButton").interactable);

        p.Run("click AreaBack");
        Assert.True(Play.Shown("AreaList"));
        Assert.False(Play.Shown("StageList"));
        Assert.Equal("0/10", Play.Text("ClearCount"));

        p.Run("click Tuto", "click StageButton(Clone)#1", "click Start", "wait 2");
        Assert.True(Play.Shown("Door"));
        Assert.False(Play.Shown("SelectUI"));
    }

    [Fact]
    public void ForestOpensOnlyOnceTutoLastStageIsClearedAndAnAreaShowsClearByItsLastStage()
    {
        var p = new Play();
        Play.ClearStages("Tuto", 7);
        // ClearStages("Tuto", 7) clears stages 0 to 6, and Forest 0 is cleared too, so neither
        // area's last stage is: Tuto's is 7 and Forest's is 1.
        Play.Save.StageClear("Forest", "0");
        // Opens each of the three screens that list areas, checks Forest's lock and both Clear
        // marks against one flag, and closes each screen with its fade.
        void Check(bool open)
        {
            foreach (var screen in new[] { "StageSelect", "Album", "Story" })
            {
                p.Run("click " + screen);
                Assert.Equal(open, Play.Get<Button>("Forest").interactable);
                Assert.Equal(!open, Play.Part("Forest", "Lock").gameObject.activeSelf);
                Assert.Equal(open, Play.Part("Tuto", "Clear").gameObject.activeSelf);
                Assert.Equal(open, Play.Part("Forest", "Clear").gameObject.activeSelf);
                p.Run("click Close", "wait 0.5");
            }
        }
        Check(false);
        Play.Save.StageClear("Tuto", "7");
        Play.Save.StageClear("Forest", "1");
        // Clearing Tuto 7 opens Forest and marks Tuto clear, and clearing Forest 1 marks Forest
        // clear.
        Check(true);

        p.Run("click StageSelect", "click Tuto", "click StageButton(Clone)#8", "click AreaBack", "click Forest", "click StageButton(Clone)#1");
        Assert.True(Play.Part("StageButton(Clone)#1", "Select").gameObject.activeSelf);
    }

    [Fact]
    public void AStageOpensOnceThePreviousIsClearedAndItsStoryOnceItselfIs()
    {
        var p = new Play();
        Play.Save.StageClear("Tuto", "0");
        // Clears stage 1 and unlocks its picture at index 1, so stage 1 reads 1/2 and its second
        // picture button turns white.
        Play.Save.UnlockItem("Tuto", "0", 1);
        p.Run("click StageSelect", "click Tuto");
        Assert.False(Play.Part("StageButton(Clone)#2", "Lock").gameObject.activeSelf);
        Assert.True(Play.Part("StageButton(Clone)#3", "Lock").gameObject.activeSelf);
        Assert.Equal("1/2", PartText("StageButton(Clone)#1", "Album"));
        // Stage 8 shows no count, because the 14 Tuto pictures sit on stages 1 to 7, two each, as
        // the loop in the totals test unlocks them.
        Assert.Equal("", PartText("StageButton(Clone)#8", "Album"));

        p.Run("click StageButton(Clone)#3");
        Assert.False(Play.Get<Button>("Start").interactable);
        Assert.False(Play.Shown("AlbumStory"));

        p.Run("click StageButton(Clone)#1");
        Assert.True(Play.Get<Button>("StoryButton").interactable);
        Assert.Equal(Color.black, Play.Get<Image>("AlbumButton(Clone)#1").color);
        Assert.Equal(Color.white, Play.Get<Image>("AlbumButton(Clone)#2").color);
        Assert.True(Play.Get<Button>("AlbumButton(Clone)#2").interactable);

        p.Run("click StageButton(Clone)#2");
        // Stage 2 is open but not cleared, so it can start yet has no story, and the Select mark
        // moves from stage 1 to stage 2.
        Assert.False(Play.Get<Button>("StoryButton").interactable);
        Assert.True(Play.Get<Button>("Start").interactable);
        Assert.False(Play.Part("StageButton(Clone)#1", "Select").gameObject.activeSelf);
        Assert.True(Play.Part("StageButton(Clone)#2", "Select").gameObject.activeSelf);
    }

    [Fact]
    public void TotalsCountEveryClearAndPictureAndCompleteNeedsThemAll()
    {
        var p = new Play();
        Play.ClearStages("Tuto", 8);
        Play.ClearStages("Forest", 2);
        // Unlocks both pictures of Tuto stages 0 to 6, 14 in all; with the three Forest pictures
        // below, the total is 17 of 18.
        for (int i = 0; i < 7; i++)
        {
            Play.Save.UnlockItem("Tuto", i.ToString(), 0);
            Play.Save.UnlockItem("Tuto", i.ToString(), 1);
        }
        Play.Save.UnlockItem("Forest", "0", 0);
        Play.Save.UnlockItem("Forest", "0", 1);
        Play.Save.UnlockItem("Forest", "1", 0);

        p.Run("click StageSelect");
        Assert.Equal("10/10", Play.Text("ClearCount"));
        // All 10 stages are cleared but one picture is missing, so Complete stays hidden.
        Assert.Equal("17/18", Play.Text("AlbumCount"));
        Assert.False(Play.Shown("Complete"));
        p.Run("click Forest");
        Assert.Equal("2/2", Play.Text("ClearCount"));
        Assert.Equal("3/4", Play.Text("AlbumCount"));
        Assert.False(Play.Shown("Complete"));

        // The last Forest picture makes 18/18, and Complete shows once going back redraws the area
        // list.
        Play.Save.UnlockItem("Forest", "1", 1);
        p.Run("click AreaBack");
        Assert.Equal("18/18", Play.Text("AlbumCount"));
        Assert.True(Play.Shown("Complete"));
    }

    [Fact]
    public void AlbumScreenOpensUnlockedPicturesWithTheirTextSizeAndAnimation()
    {
        var p = new Play();
        Play.Save.UnlockItem("Tuto", "0", 1);
        p.Run("click Album", "click Tuto");
        Assert.Equal(14, Play.Part("AlbumUI", "Albums").childCount);
        Assert.Equal(Color.black, Play.Get<Image>("AlbumButton(Clone)#1").color);
        // A black, non-interactable button is a locked picture; only the unlocked second picture
        // opens.
        Assert.False(Play.Get<Button>("AlbumButton(Clone)#1").interactable);
        Assert.Equal(Color.white, Play.Get<Image>("AlbumButton(Clone)#2").color);

        p.Run("click AlbumButton(Clone)#2");
        Assert.True(Play.Shown("AlbumSelectUI"));
        Assert.Equal("The secret picture", Play.Text("Info"));
        var picture = Play.Part("AlbumSelectUI", "Picture");
        Assert.Equal("Picture2", picture.GetComponent<Image>().sprite.name);
        Assert.Equal(new Vector2(230, 100), picture.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("Shake", picture.GetComponent<Animator>().currentState);
    }

    [Fact]
    public void StoryReplaysTheOpeningTalkInTheChosenLanguageAndReturnsWithoutStartingTheStage()
    {
        var p = new Play(SystemLanguage.Japanese);
        Play.Save.StageClear("Tuto", "0");
        p.Run("click Story", "click Tuto");
        Assert.False(Play.Part("StageButton(Clone)#2", "Lock").gameObject.activeSelf);
        Assert.True(Play.Part("StageButton(Clone)#3", "Lock").gameObject.activeSelf);

        p.Run("click StageButton(Clone)#1", "wait 1.5");
        Assert.True(Play.Shown("TalkUI"));
        Assert.Equal("ミナ", Play.Text("Name"));
        Assert.Equal("ここはどこ？", Play.Text("Dialogue"));

        p.Run("click Skip", "wait 4");
        Assert.False(Play.Shown("TalkUI"));
        Assert.True(Play.Shown("StoryUI"));
        Assert.False(Play.Shown("GameButtons"));
        // After the skipped talk, the replay returns to StoryUI without the Game state or the game
        // buttons, and the logged sound named here is counted zero times.
        Assert.NotEqual(GM.StateGame.Game, Play.Gm.NowState);
        Assert.Equal(0, p.Count("SE ピコッ"));

        p.Run("click Close", "wait 0.5").Stage("Tuto", 1);
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);
    }

    [Fact]
    public void InfoPanelsOpenFromTheTitleAndCloseWithTheirFade()
    {
        var p = new Play();
        foreach (var (button, panel) in new[] { ("Data", "DataUI"), ("ReleaseNotes", "ReleaseNotesUI"), ("CharaInfo", "CharaInfoUI"), ("Tutorial", "TutoUI") })
        {
            var before = Play.Gm.NowState;
            p.Run("click " + button, "wait 0.3");
            Assert.True(Play.Shown(panel));
            Assert.Equal(1f, Play.Get<CanvasGroup>(panel).alpha);
            // Of these panels, only TutoUI sets Time.timeScale to 0 while open; each close brings
            // it back to 1 and restores the state from before opening.
            Assert.Equal(button == "Tutorial" ? 0f : 1f, Time.timeScale);
            p.Run("click Close", "wait 0.3");
            Assert.False(Play.Shown(panel));
            Assert.Equal(before, Play.Gm.NowState);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void OtherGamesListsEachEntryInTheChosenLanguageAndStoreOpensItsUrl()
    {
        var p = new Play().Run("click MyGames");
        Assert.Equal("Puzzle Two", PartText("GameRow(Clone)#2", "Title"));
        Assert.Equal("An escape game", PartText("GameRow(Clone)#2", "Info"));
        Assert.Equal("0", PartText("GameRow(Clone)#2", "Buy"));
        Assert.Equal("Android", PartText("GameRow(Clone)#2", "Platform"));
        Assert.Equal("Icon2", Play.Part("GameRow(Clone)#2", "Icon").GetComponent<Image>().sprite.name);

        p.Run("click Store#2");
        // The second row's store button reaches the host, whose log records the OpenURL call with
        // that row's address.
        Assert.Contains("OpenURL https://example.com/puzzle-two", p.Host.Log);

        // Switching to language option 0 and reopening the list redraws the row texts in Japanese.
        p.Run("click Close", "wait 0.5", "click Option", "set Language 0", "click Close", "wait 0.5", "click MyGames");
        Assert.Equal("脱出ゲーム", PartText("GameRow(Clone)#2", "Info"));
    }
}
