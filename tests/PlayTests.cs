/*
 * Plays whole stages through the Play helper and checks what the scene, inventory, game state,
 * time scale, sound log and save show after each step. Each test builds a fresh Play, whose
 * constructor points the save folder at a new temporary directory, so no test sees another's
 * progress. Stage(area, n) presses the n-th stage button, and that stage is saved under the
 * zero-based key n-1, so Stage("Tuto", 1) is checked as "0". Waits are simulated seconds fed to
 * the Host, and each assertion depends on them: a shorter wait can land before an animation or
 * state change ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// The hint shows this text while it is still locked; tests compare it exactly, newline
    /// included.
    /// </summary>
    const string WaitMessage = "This will be displayed after one minute has passed and you've gotten a game over!\nKeep trying until then!";

    [Fact]
    public void AStageLoadsBehindAFadeAndItsTalkStartsPlay()
    {
        var p = new Play();
        // With the third start talk's image cleared, the third line is expected to show NoChara on
        // the left image.
        Play.Gm.GetStageDataBaseName("Tuto").stages[0].startTalks.talks[2].charaImage = null;
        p.Run("click StageSelect", "click Tuto", "click StageButton(Clone)#1", "click Start");
        // The fade is already in FadeOut right after Start, before any time passes; the stage only
        // appears after the 2.5 second wait.
        Assert.Equal("FadeOut", Play.Get<Animator>("Fade").currentState);
        p.Run("wait 2.5");
        Assert.True(Play.Shown("Door"));
        Assert.Equal("ミナ", Play.Text("Name"));
        Assert.Equal("Where am I?", Play.Text("Dialogue"));
        Image left = Play.Get<Image>("Left"), right = Play.Get<Image>("Right");
        Assert.Equal("Mina", left.sprite.name);
        // The dimming switches sides between lines: the right image is 0.7 grey on the first line
        // and the left one is after Next.
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f), right.color);
        Assert.Equal(-30f, left.rectTransform.anchoredPosition.y);
        Assert.Equal("ジャンプ", Play.Get<Animator>("Left").currentState);

        p.Run("click Next", "wait 0.8");
        Assert.Equal("ソラ", Play.Text("Name"));
        Assert.Equal("Let's find the exit.", Play.Text("Dialogue"));
        Assert.Equal("Map", Play.Get<Image>("ShowImage").sprite.name);
        Assert.Contains("SE パッ", p.Host.Log);
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f), left.color);
        Assert.Equal(-50f, right.rectTransform.anchoredPosition.y);

        p.Run("click Next", "wait 0.5");
        Assert.Equal("OK!", Play.Text("Dialogue"));
        Assert.Equal("NoChara", left.sprite.name);

        // Skip ends the talk; the start banner shows within 2 seconds and is gone 2 seconds later,
        // when the talk UI is hidden and play is in Game.
        p.Run("click Skip", "wait 2");
        Assert.True(Play.Shown("StartBanner"));
        p.Run("wait 2");
        Assert.False(Play.Shown("StartBanner"));
        Assert.False(Play.Shown("TalkUI"));
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);
        Assert.Equal("1", Play.Text("StageNum"));
        // Exactly one, so a second play of this sound during the talk or banner fails the test.
        Assert.Equal(1, p.Count("SE ピコッ"));
    }

    [Fact]
    public void TappingTakesAnItemAndRunsAGimmickEachGivingTheGameStateBack()
    {
        // Taking an item fills slot 0, hides the scene object and opens the item popup, which
        // holds the state in UIOpen.
        var p = new Play().Stage("Tuto", 1).Run("tap Key");
        Assert.Equal("Key", Play.Inventory.inventorySlots[0].itemName);
        Assert.False(Play.Shown("Key"));
        Assert.True(Play.Shown("ItemGetUI"));
        Assert.Equal("Key", Play.Text("ItemName"));
        Assert.Equal("Key", Play.Get<Image>("Slot1").sprite.name);
        Assert.Equal(GM.StateGame.UIOpen, Play.Gm.NowState);

        // This tap comes while the popup is open and is ignored, so the dust stays hidden; 1.2
        // seconds later the popup has closed and the state is Game.
        p.Run("tap Box");
        Assert.False(Play.Shown("Dust"));
        p.Run("wait 1.2");
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);

        // The second Box tap runs the gimmick: dust and lid show during it, and 0.6 seconds later
        // the coin shows, lid and dust are gone and the state is Game.
        p.Run("tap Box", "wait 0.5");
        Assert.True(Play.Shown("Dust"));
        Assert.Equal(2, p.Count("SE ピコッ"));
        Assert.True(Play.Shown("Lid"));
        p.Run("wait 0.6");
        Assert.True(Play.Shown("Coin"));
        Assert.False(Play.Shown("Lid"));
        Assert.False(Play.Shown("Dust"));
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);
    }

    [Fact]
    public void ItemsTakeTheLowestFreeSlotAndAFullInventoryRefusesTheNext()
    {
        // Key then Stone fill slots 0 and 1 in that order, each tap followed by 1.2 seconds for
        // its popup to close.
        var p = new Play().Stage("Tuto", 1).Run("tap Key", "wait 1.2", "tap Stone", "wait 1.2");
        var slots = Play.Inventory.inventorySlots;
        Assert.Equal("Stone", slots[1].itemName);
        // Copying slot 1 into slots 2 to 4 takes every slot from 0 to 4, so the next item has
        // nowhere to go.
        slots[2] = slots[3] = slots[4] = slots[1];

        // A full inventory shows the refusal popup and logs its sound, and Light stays in the
        // scene; the state returns to Game once the popup closes.
        p.Run("tap Light");
        Assert.True(Play.Shown("ItemNotGetUI"));
        Assert.Contains("SE クイズ不正解1", p.Host.Log);
        Assert.True(Play.Shown("Light"));
        p.Run("wait 1.2");
        Assert.False(Play.Shown("ItemNotGetUI"));
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);

        // UseItem(0) frees slot 0 and makes its image fully transparent; Light then goes into slot
        // 0, the lowest free slot.
        Play.Inventory.UseItem(0);
        p.Run("wait 0.1");
        Assert.False(Play.Shown("Key"));
        Assert.Equal(0f, Play.Get<Image>("Slot1").color.a);
        p.Run("tap Light", "wait 1.2");
        Assert.Equal("Light", slots[0].itemName);
        Assert.False(Play.Shown("Light"));
    }

    [Fact]
    public void DraggingTheLightOverTheWallShowsTheMarkAndALooseReleasePutsItBack()
    {
        // Clicking Slot1 picks up the Light held in slot 0; the mouse is then put on the wall's
        // screen position and one frame runs.
        var p = new Play().Stage("Tuto", 1).Run("tap Light", "wait 1.2", "click Slot1");
        Input.mousePosition = Camera.main.WorldToScreenPoint(Play.Find("Wall").transform.position);
        p.Host.Frame();
        var light = Play.Get<SpriteRenderer>("Light");
        // Hovering the wall shows the mark, tints the held light, raises its sorting order to 50
        // and half-fades the slot image.
        Assert.True(Play.Shown("Mark"));
        Assert.Equal(new Color(1f, 1f, 0.5f), light.color);
        Assert.Equal(50, light.sortingOrder);
        Assert.Equal(0.5f, Play.Get<Image>("Slot1").color.a);

        // A tap on the wall is the loose release: the mark hides, a sound is logged, the scene
        // light hides again with its color and order reset, and the item stays in slot 0.
        p.Run("tap Wall", "wait 0.2");
        Assert.False(Play.Shown("Mark"));
        Assert.Contains("SE キャンセル4", p.Host.Log);
        Assert.False(Play.Shown("Light"));
        Assert.Equal(Color.white, light.color);
        Assert.Equal(0, light.sortingOrder);
        Assert.Equal(Color.white, Play.Get<Image>("Slot1").color);
        Assert.Equal("Light", Play.Inventory.inventorySlots[0].itemName);
    }

    [Fact]
    public void TheDoorFailsOnTheStoneClearsWithTheKeyAndGivesOtherItemsBack()
    {
        // Drag numbers are one-based like Slot1: drag 1 takes the Light in slot 0, which the door
        // gives back with one sound, and drag 2 takes the Stone in slot 1.
        var p = new Play().Stage("Tuto", 1).Run("tap Light", "wait 1.2", "tap Stone", "wait 1.2", "drag 1 Door", "wait 0.2");
        Assert.Equal("Light", Play.Inventory.inventorySlots[0].itemName);
        Assert.Equal(1, p.Count("SE キャンセル4"));
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);

        // The Stone is used up, picture index 1 of stage "0" is unlocked, and the door then ends
        // in a game over with the retry panel.
        p.Run("drag 2 Door", "wait 0.2");
        Assert.Null(Play.Inventory.inventorySlots[1]);
        Assert.True(Play.Shown("UnlockUI"));
        Assert.True(Play.Save.GetCheckUnlock("Tuto", "0", 1));
        p.Run("wait 3.5");
        Assert.True(Play.Shown("RetryUI"));

        // Retry starts with an empty inventory, so the Key goes to slot 0 and drag 1 uses it; this
        // clears the stage, saved as "0".
        p.Run("click Retry", "wait 4", "tap Key", "wait 1.2", "drag 1 Door", "wait 3");
        Assert.Null(Play.Inventory.inventorySlots[0]);
        Assert.True(Play.Shown("ResultUI"));
        Assert.True(Play.Save.IsStageCleared("Tuto", "0"));
    }

    [Fact]
    public void TheCameraGoesBackToItsStartOnAGimmickEventAndOnAStageLoad()
    {
        var p = new Play().Stage("Tuto", 1);
        var camera = Camera.main.transform;
        // The camera is moved off its start by hand; the gimmick event must bring it back to (0,
        // 0, -10).
        camera.position = new Vector3(3, 0, -10);
        p.Run("tap Box", "wait 0.6");
        Assert.Equal(new Vector3(0, 0, -10), camera.position);

        // It is moved again so that the stage reload itself must reset it.
        camera.position = new Vector3(3, 0, -10);
        p.Run("wait 0.6", "click StageRetry", "click RetryYes", "wait 1");
        Assert.Equal(new Vector3(0, 0, -10), camera.position);
    }

    [Fact]
    public void TheHallHidesTheArrowPlaysItsStartAnimationAndGivesItsItemOnce()
    {
        var p = new Play();
        // Saves stage "0" as cleared so button #2 is unlocked without playing stage 1.
        Play.ClearStages("Tuto", 1);
        p.Stage("Tuto", 2);
        Assert.False(Play.Shown("RightArrow"));
        Assert.True(Play.Shown("ItemButton"));
        Assert.Equal("TicketButton", Play.Get<Image>("ItemButton").sprite.name);
        Assert.Equal("Start", Play.Get<Animator>("Clock").currentState);

        // The item button gives the Ticket into slot 0 and hides itself, so the item is given only
        // once.
        p.Run("click ItemButton", "wait 1.2");
        Assert.Equal("Ticket", Play.Inventory.inventorySlots[0].itemName);
        Assert.False(Play.Shown("ItemButton"));
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);
    }

    [Fact]
    public void AfterTheHallTheLabRestoresTheArrowAndIsClearedFromItsUiButton()
    {
        var p = new Play();
        Play.ClearStages("Tuto", 1);
        // Alpha5 clears stage 2, Next loads the following stage, and its talk is skipped with the
        // same waits Stage uses.
        p.Stage("Tuto", 2).Run("key Alpha5", "wait 2.5", "click Next", "wait 2", "click Skip", "wait 4");
        Assert.True(Play.Shown("RightArrow"));
        Assert.False(Play.Shown("ItemButton"));
        Assert.False(Play.Shown("Hint"));
        Assert.True(Play.Shown("UIClear"));

        // The UI clear button hides itself, shows the spark, removes the cover and unlocks picture
        // 0 of stage "2"; the result follows 2.5 seconds later and saves the stage.
        p.Run("click UIClear", "wait 0.5");
        Assert.False(Play.Shown("UIClear"));
        Assert.True(Play.Shown("Spark"));
        Assert.False(Play.Shown("Cover"));
        Assert.True(Play.Save.GetCheckUnlock("Tuto", "2", 0));
        p.Run("wait 2.5");
        Assert.True(Play.Shown("ResultUI"));
        Assert.True(Play.Save.IsStageCleared("Tuto", "2"));
    }

    [Fact]
    public void TheAtticCharacterHidesUnderTheHintButtonAndFindingItClears()
    {
        var p = new Play();
        // Stages "0" to "2" count as cleared, which opens button #4, saved as stage "3".
        Play.ClearStages("Tuto", 3);
        p.Stage("Tuto", 4);
        Assert.False(Play.Shown("Hint"));
        // The dummy hint button opens a dummy hint UI, and the character animator sits in Hide.
        p.Run("click DummyHint");
        Assert.True(Play.Shown("HintDummyUI"));
        Assert.Equal("Hide", Play.Get<Animator>("Chara").currentState);

        // Finding the character moves it to Found and disables its button so it can't be found
        // twice; the clear follows within 3.5 seconds and closes the dummy UI.
        p.Run("click DummyChara");
        Assert.Equal("Found", Play.Get<Animator>("Chara").currentState);
        Assert.False(Play.Get<Button>("DummyChara").enabled);
        p.Run("wait 3.5");
        Assert.True(Play.Shown("ResultUI"));
        Assert.False(Play.Shown("HintDummyUI"));
        Assert.True(Play.Save.IsStageCleared("Tuto", "3"));
    }

    [Fact]
    public void TheEndingHidesThePauseButtonsAndItsClearOffersNoNextAndOpensForest()
    {
        var p = new Play();
        // Seven cleared stages open button #8, where the retry and title buttons are hidden.
        Play.ClearStages("Tuto", 7);
        p.Stage("Tuto", 8);
        Assert.False(Play.Shown("StageRetry"));
        Assert.False(Play.Shown("TitleBack"));

        p.Run("tap Exit", "wait 2.5");
        Assert.True(Play.Shown("ResultUI"));
        // This result offers no Next and no Thumb1, and back on the area list Forest is usable and
        // Tuto shows its Clear mark.
        Assert.False(Play.Shown("Next"));
        Assert.False(Play.Shown("Thumb1"));

        p.Run("click Select", "wait 2", "click AreaBack");
        Assert.True(Play.Get<Button>("Forest").interactable);
        Assert.True(Play.Part("Tuto", "Clear").gameObject.activeSelf);
    }

    [Fact]
    public void TheHintWaitsForAMinuteOfPlayPausesTimeAndListsTheHints()
    {
        // 50 seconds is under the minute the hint needs, so the show button is disabled and the
        // wait text is shown; an open hint sets time scale 0 and UIOpen.
        var p = new Play().Stage("Tuto", 1).Run("wait 50", "click Hint", "wait 0.1");
        Assert.True(Play.Shown("HintUI"));
        Assert.False(Play.Get<Button>("HintShow").interactable);
        Assert.Equal(WaitMessage, Play.Text("HintText"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GM.StateGame.UIOpen, Play.Gm.NowState);

        // Closing brings back time scale 1 and Game; 11 more seconds take play past the minute,
        // and HintShow then lists the numbered hints and disables itself again.
        p.Run("click Close", "wait 0.5");
        Assert.False(Play.Shown("HintUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);

        p.Run("wait 11", "click Hint", "wait 0.1", "click HintShow");
        Assert.Equal("1, Look around\n2, Bring an item to the door\n", Play.Text("HintText"));
        Assert.False(Play.Get<Button>("HintShow").interactable);
    }

    [Fact]
    public void AHintUnlockedByAGameOverLocksAgainOnANewStage()
    {
        // After a game over on the vase, Select and a fresh start from the list lock the hint
        // again, unlike Retry, which keeps it open.
        var p = new Play().Stage("Tuto", 1).Run("tap Vase", "wait 3.5", "click Select", "wait 2");
        p.Run("click StageButton(Clone)#1", "click Start", "wait 2", "click Skip", "wait 4", "click Hint", "wait 0.1");
        Assert.False(Play.Get<Button>("HintShow").interactable);
        Assert.Equal(WaitMessage, Play.Text("HintText"));
    }

    [Fact]
    public void APictureUnlocksOnlyOnceAndIsSaved()
    {
        // The first Box tap unlocks picture index 1 of stage "0", shown as Picture2; after a stage
        // retry the same tap shows no unlock UI.
        var p = new Play().Stage("Tuto", 1).Run("tap Box");
        Assert.True(Play.Shown("UnlockUI"));
        Assert.Equal("Picture2", Play.Part("UnlockUI", "Picture").GetComponent<Image>().sprite.name);
        Assert.True(Play.Save.GetCheckUnlock("Tuto", "0", 1));
        p.Run("wait 1.6");
        Assert.False(Play.Shown("UnlockUI"));

        p.Run("click StageRetry", "click RetryYes", "wait 4", "tap Box");
        Assert.False(Play.Shown("UnlockUI"));
    }

    [Fact]
    public void PauseDialogsStopTimeAndRetryOrLeaveTheStage()
    {
        // The retry dialog stops time; No brings it back and keeps the stage, Yes reloads it after
        // 4 seconds with an empty inventory and the Key back in the scene.
        var p = new Play().Stage("Tuto", 1).Run("tap Key", "wait 1.2", "click StageRetry");
        Assert.True(Play.Shown("StageRetryUI"));
        Assert.Equal(0f, Time.timeScale);
        p.Run("click RetryNo", "wait 0.5");
        Assert.False(Play.Shown("StageRetryUI"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);

        p.Run("click StageRetry", "click RetryYes", "wait 4");
        Assert.Null(Play.Inventory.inventorySlots[0]);
        Assert.True(Play.Shown("Key"));
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);

        // The title dialog stops time too; Yes returns to the title with time running, the game
        // buttons and stage hidden and the state Title.
        p.Run("click TitleBack");
        Assert.True(Play.Shown("TitleBackUI"));
        Assert.Equal(0f, Time.timeScale);
        p.Run("click TitleNo", "wait 0.5", "click TitleBack", "click TitleYes", "wait 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Shown("Title"));
        Assert.False(Play.Shown("GameButtons"));
        Assert.False(Play.Shown("Door"));
        Assert.Equal(GM.StateGame.Title, Play.Gm.NowState);
    }

    [Fact]
    public void ControlRunsFiveTimesFasterAndAlphaFiveClearsTheStage()
    {
        var p = new Play().Stage("Tuto", 1);
        // One second held on LeftControl moves game time by about five seconds; the range allows
        // frame step error, and time scale reads 1 afterwards.
        float start = Play.Gm.GetGameTime();
        p.Run("hold LeftControl 1");
        Assert.InRange(Play.Gm.GetGameTime() - start, 4.8f, 5.3f);
        Assert.Equal(1f, Time.timeScale);

        // Alpha5 clears the stage: 2.5 seconds later the result shows and stage "0" is saved.
        p.Run("key Alpha5", "wait 2.5");
        Assert.True(Play.Shown("ResultUI"));
        Assert.True(Play.Save.IsStageCleared("Tuto", "0"));
    }

    [Fact]
    public void AlphaFiveDoesNothingOnTheTitleAtStart()
    {
        // With no stage loaded, Alpha5 must not reach Result or log any line starting with Error.
        var p = new Play().Run("key Alpha5", "wait 2.5");
        Assert.False(Play.Shown("ResultUI"));
        Assert.NotEqual(GM.StateGame.Result, Play.Gm.NowState);
        Assert.DoesNotContain(p.Host.Log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void ClosingTheReleaseNotesOrOtherGamesOnTheTitleDoesNotLetAlphaFiveClearTheLastStage()
    {
        // Select is lazy, so Assert.Equal runs the two fresh games one after another; after going
        // back to the title and closing the dialog, Alpha5 must not show the result or save stage
        // "0".
        var cleared = new[] { "ReleaseNotes", "MyGames" }.Select(button =>
        {
            new Play().Stage("Tuto", 1).Run("click TitleBack", "click TitleYes", "wait 2", "click " + button, "click Close", "wait 0.5", "key Alpha5", "wait 2.5");
            return Play.Shown("ResultUI") || Play.Save.IsStageCleared("Tuto", "0");
        });
        Assert.Equal(new[] { false, false }, cleared);
    }
}
