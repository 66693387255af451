/*
 * Checks that progress is written to an encrypted QuickSave root named SaveSlot and read back by a
 * later start in the same folder, and that a save missing some keys still loads.
 */
using System.IO;
using CI.QuickSave;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Logged when no save is found; its absence on a second start shows the save was read.
    /// </summary>
    const string NewGame = "セーブデータが見つかりません。新しいゲームを開始します。";

    [Fact]
    public void ProgressIsWrittenEncryptedAndReadBackByTheNextStart()
    {
        var p = new Play().Stage("Tuto", 1).Run("tap Box", "wait 1.2", "tap Key", "wait 1.2", "drag 1 Door", "wait 3");
        string dir = Application.persistentDataPath;
        Assert.Contains(NewGame, p.Host.Log);
        // The area name does not appear in the file's plain text.
        Assert.DoesNotContain("Tuto", File.ReadAllText(Path.Combine(dir, "SaveSlot.json")));

        var next = new Play(saveDir: dir).Run("click StageSelect", "click Tuto");
        Assert.DoesNotContain(NewGame, next.Host.Log);
        Assert.Contains("BGM 2_23_AM_2", next.Host.Log);
        Assert.True(Play.Save.IsStageCleared("Tuto", "0"));
        Assert.False(Play.Save.IsStageCleared("Tuto", "1"));
        Assert.True(Play.Save.GetCheckUnlock("Tuto", "0", 0));
        Assert.True(Play.Save.GetCheckUnlock("Tuto", "0", 1));
        Assert.False(Play.Part("StageButton(Clone)#2", "Lock").gameObject.activeSelf);
        // One of eight Tuto stages cleared and two of fourteen pictures unlocked.
        Assert.Equal("1/8", Play.Text("ClearCount"));
        Assert.Equal("2/14", Play.Text("AlbumCount"));
    }

    [Fact]
    public void ASaveWithAMissingKeyKeepsThatValueAsItWas()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("save").FullName;
        // A save holding only the se key: that value loads, bgmVolume stays 0.3, areas stay empty,
        // and the save still counts as found.
        QuickSaveWriter.Create("SaveSlot", new QuickSaveSettings { SecurityMode = SecurityMode.Aes, Password = "YOUR_SAVE_PASSWORD" }).Write("se", 0.7f).Commit();

        var p = new Play(saveDir: Application.persistentDataPath);
        Assert.Equal(0.7f, Play.Gm.seVolume);
        Assert.Equal(0.3f, Play.Gm.bgmVolume);
        Assert.Empty(Play.Save.areas);
        Assert.Contains("BGM 2_23_AM_2", p.Host.Log);
        Assert.DoesNotContain(NewGame, p.Host.Log);
    }
}
