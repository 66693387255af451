/*
 * Checks what follows the end of a stage: a clear or game over banner while the state is Result,
 * then the result or retry panel with its picture thumbnails and the Retry, Next and Select paths.
 * Stages end either through play (the key on the door, or the vase) or through the Alpha5
 * shortcut.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests
{
    [Fact]
    public void AClearSavesTheStageAndTheResultShowsPicturesNextAndSelect()
    {
        // The key on the door shows the clear banner within 1.1 seconds; 2 seconds later it is
        // gone, the result panel is up and stage "0" is saved.
        var p = new Play().Stage("Tuto", 1).Run("tap Key", "wait 1.2", "drag 1 Door", "wait 1.1");
        Assert.True(Play.Shown("ClearBanner"));
        Assert.Equal(GM.StateGame.Result, Play.Gm.NowState);
        p.Run("wait 2");
        Assert.False(Play.Shown("ClearBanner"));
        Assert.Contains("SE レベルアップ", p.Host.Log);
        Assert.True(Play.Shown("ResultUI"));
        Assert.True(Play.Save.IsStageCleared("Tuto", "0"));
        // An unlocked picture's thumbnail is white and clickable and a locked one is black and
        // disabled; Thumb3 is not shown.
        Assert.Equal(Color.white, Play.Get<Image>("Thumb1").color);
        Assert.True(Play.Get<Button>("Thumb1").interactable);
        Assert.Equal(Color.black, Play.Get<Image>("Thumb2").color);
        Assert.False(Play.Get<Button>("Thumb2").interactable);
        Assert.False(Play.Shown("Thumb3"));
        Assert.True(Play.Shown("Next"));

        p.Run("click Thumb1");
        Assert.True(Play.Shown("AlbumSelectUI"));
        Assert.Equal("The first picture", Play.Text("Info"));

        p.Run("click Close", "click Select", "wait 2");
        Assert.True(Play.Shown("StageList"));
        // Clearing stage "0" removes the lock from button #2.
        Assert.False(Play.Part("StageButton(Clone)#2", "Lock").gameObject.activeSelf);
    }

    [Fact]
    public void ResultRetryReplaysWithoutTheTalkAndNextLoadsTheFollowingStage()
    {
        // Retry from the result replays the stage without its talk, straight into Game.
        var p = new Play().Stage("Tuto", 1).Run("key Alpha5", "wait 2.5", "click Retry", "wait 4");
        Assert.Equal(GM.StateGame.Game, Play.Gm.NowState);
        Assert.False(Play.Shown("ResultUI"));
        Assert.False(Play.Shown("TalkUI"));
        Assert.True(Play.Shown("Door"));

        // Next loads stage 2 with its talk, an emptied inventory and a transparent slot image, and
        // StageNum reads 2.
        p.Run("tap Key", "wait 1.2", "key Alpha5", "wait 2.5", "click Next", "wait 2");
        Assert.True(Play.Shown("TalkUI"));
        Assert.Null(Play.Inventory.inventorySlots[0]);
        Assert.Equal(0f, Play.Get<Image>("Slot1").color.a);
        Assert.True(Play.Shown("Rock"));
        Assert.Equal("2", Play.Text("StageNum"));
    }

    [Fact]
    public void AGameOverShowsRetryWithPicturesLeavesTheStageUnclearedAndUnlocksTheHint()
    {
        // The vase ends in a game over; the retry panel shows the locked Thumb2 in black, and
        // after Retry the hint can be shown at once.
        var p = new Play().Stage("Tuto", 1).Run("tap Vase", "wait 1.1");
        Assert.True(Play.Shown("GameOverBanner"));
        Assert.Equal(GM.StateGame.Result, Play.Gm.NowState);
        p.Run("wait 2.5");
        Assert.Contains("SE 間抜け4", p.Host.Log);
        Assert.True(Play.Shown("RetryUI"));
        Assert.True(Play.Shown("Thumb2"));
        Assert.Equal(Color.black, Play.Get<Image>("Thumb2").color);
        Assert.False(Play.Get<Button>("Thumb2").interactable);
        Assert.False(Play.Shown("Thumb3"));

        p.Run("click Retry", "wait 4", "click Hint", "wait 0.1");
        Assert.Equal(GM.StateGame.UIOpen, Play.Gm.NowState);
        Assert.True(Play.Get<Button>("HintShow").interactable);
        Assert.False(Play.Save.IsStageCleared("Tuto", "0"));
    }

    [Fact]
    public void AGameOverSelectReturnsToTheStageListWithTheNextStageStillLocked()
    {
        var p = new Play().Stage("Tuto", 1).Run("tap Vase", "wait 3.5", "click Select", "wait 2");
        Assert.True(Play.Shown("StageList"));
        Assert.False(Play.Shown("RetryUI"));
        // A game over does not clear the stage, so button #2 stays locked.
        Assert.True(Play.Part("StageButton(Clone)#2", "Lock").gameObject.activeSelf);
    }
}
