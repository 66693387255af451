/*
 * Starting in Japanese sets the language flag, writes a new save root, starts the BGM, shows the
 * version and the Japanese start label, and shows the PV until PVSkip.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpPicksTheLanguageWritesANewSaveAndStartsTheBgm()
    {
        var p = new Play(SystemLanguage.Japanese);
        Assert.True(Play.Gm.langJP);
        Assert.Contains("BGM 2_23_AM_2", p.Host.Log);
        Assert.True(CI.QuickSave.QuickSaveBase.RootExists("SaveSlot"));
        Assert.Equal("ver.1.0", Play.Get<TextMeshProUGUI>("Version").text);
        Assert.Equal("ステージをえらぶ", Play.Get<TextMeshProUGUI>("StartLabel").text);
        Assert.True(Play.Shown("PV"));
        p.Run("click PVSkip");
        Assert.False(Play.Shown("PV"));
    }
}
