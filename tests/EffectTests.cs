/*
 * Each test starts a game through Play, drives it with tap, click and wait commands, and follows a
 * timed effect from its start to its end.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class EffectTests
{
    [Fact]
    public void ATapSpawnsAnEffectThatIsGoneAfterHalfASecond()
    {
        var p = new Play().Run("tap StageSelect");
        Assert.True(Play.Shown("TapEffect(Clone)"));
        p.Run("wait 0.5");
        Assert.Null(Play.Find("TapEffect(Clone)"));
    }

    [Fact]
    public void ALogMessageShowsForTwoSecondsThenFadesAndIsDestroyed()
    {
        var p = new Play();
        Play.Get<LogUI>("LogUI").SetMessage("hi");
        p.Run("wait 1.9");
        Assert.Equal("hi", Play.Part("Message(Clone)", "Text").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(1f, Play.Get<CanvasGroup>("Message(Clone)").alpha);
        p.Run("wait 0.6");
        // By 2.5 seconds the message is past its two-second hold but not yet gone, so only a
        // mid-fade alpha is checked.
        Assert.InRange(Play.Get<CanvasGroup>("Message(Clone)").alpha, 0.1f, 0.9f);
        p.Run("wait 0.6");
        Assert.Null(Play.Find("Message(Clone)"));
    }

    [Fact]
    public void RockTapsShowCountsFromThePoolAndTheThirdBreaksIt()
    {
        var p = new Play();
        Play.ClearStages("Tuto", 1);
        p.Stage("Tuto", 2).Run("tap Rock", "tap Rock", "tap Rock");
        // The counters are read in the Pool's child order, and they must read 1, 2, 3 in the order
        // of the taps.
        var texts = Play.Find("Pool").transform.Cast<Transform>().Select(t => t.GetComponent<TextMeshPro>()).ToList();
        Assert.Equal(new[] { "1", "2", "3" }, texts.Select(t => t.text));
        Assert.All(texts, t => Assert.True(t.gameObject.activeSelf));
        p.Run("wait 0.8");
        Assert.All(texts, t => Assert.False(t.gameObject.activeSelf));
        p.Run("wait 2.5");
        Assert.True(Play.Shown("ResultUI"));
    }

    [Fact]
    public void AnEmoteInATalkPlaysAndHidesItselfAtItsEnd()
    {
        var p = new Play().Run("click Story", "click Tuto", "click StageButton(Clone)#1", "wait 1.5");
        var emote = Play.Find("LeftEmote");
        // The emote is turned on by hand before SetEmote, so a false activeSelf later can only
        // come from the emote hiding itself.
        emote.SetActive(true);
        emote.GetComponent<Emote>().SetEmote("Surprise");
        Assert.Equal("Surprise", emote.GetComponent<Animator>().currentState);
        p.Run("wait 0.6");
        Assert.False(emote.activeSelf);
    }
}
