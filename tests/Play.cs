using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh game with its own empty save folder, driven by the example's commands.</summary>
public class Play
{
    public readonly Host Host;

    public Play(SystemLanguage language = SystemLanguage.English, string saveDir = null)
    {
        Application.systemLanguage = language;
        Application.persistentDataPath = saveDir ?? Directory.CreateTempSubdirectory("save").FullName;
        Host = new Host();
        Host.Wait(2);
    }

    public Play Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Run(line);
        }
        return this;
    }

    /// <summary>Opens the stage select, picks the stage and plays until its opening talk's end starts play.</summary>
    public Play Stage(string area, int number) => Run("click StageSelect", "click " + area, $"click StageButton(Clone)#{number}", "click Start", "wait 2", "click Skip", "wait 4");

    public static GameObject Find(string name) => Host.Find(name);
    public static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();
    public static bool Shown(string name) => Find(name) != null && Find(name).activeInHierarchy;
    public static GM Gm => SingletonMonoBehaviour<GM>.Instance;
    public static GameStateManager Save => SingletonMonoBehaviour<GameStateManager>.Instance;
    public int Count(string line) => Host.Log.Count(l => l == line);
    public static string Text(string name) => Get<TMPro.TextMeshProUGUI>(name).text;
    public static Transform Part(string name, string child) => Find(name).transform.Find(child);
    public static PlayerInventory Inventory => UnityEngine.Object.FindAnyObjectByType<PlayerInventory>();

    /// <summary>Records the area's first stages as cleared, as earlier play would have.</summary>
    public static void ClearStages(string area, int count)
    {
        for (int i = 0; i < count; i++)
        {
            Save.StageClear(area, i.ToString());
        }
    }
}
