/*
 * Keeps each area's stage progress (a clear flag and the item numbers collected) in the nested
 * areas dictionary and saves it to one AES-encrypted QuickSave root, together with GM's bgmVolume
 * and seVolume. StageClear and UnlockItem create any missing area and stage entries, record the
 * change, then call SaveData at once, so every change rewrites the whole root. LoadData rebuilds
 * areas from the stored list of AreaEntry pairs and calls GM's LoadEnd on both the found and
 * not-found paths. The query methods read areas only, treat an unknown area or stage as empty or
 * not cleared, and never add entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CI.QuickSave;
using System;

[Serializable]
public class SaveStageData
{
    /// <summary>
    /// Only StageClear sets this, and only to true; a loaded value replaces it as a whole object.
    /// </summary>
    public bool isCleared;
    /// <summary>
    /// UnlockItem keeps this list free of repeats, but lists read back by LoadData are used exactly
    /// as stored.
    /// </summary>
    public List<int> collectedItems = new List<int>();
}

[Serializable]
public class AreaData
{
    /// <summary>
    /// Keyed by the stage string passed to StageClear and UnlockItem.
    /// </summary>
    public Dictionary<string, SaveStageData> stages = new Dictionary<string, SaveStageData>();
}

/// <summary>
/// ゲームの進捗やセーブデータを管理するクラス
/// </summary>
public class GameStateManager : SingletonMonoBehaviour<GameStateManager>
{
    /// <summary>
    /// Keyed by area name; LoadData clears and refills it only when the saved areas key exists.
    /// </summary>
    public Dictionary<string, AreaData> areas = new Dictionary<string, AreaData>();

    /// <summary>
    /// The writer, the reader and the existence check all use this root name, so changing it makes
    /// earlier saves unreachable.
    /// </summary>
    private const string SAVE_ROOT_NAME = "SaveSlot";
    private const string SAVE_PASSWORD = "YOUR_SAVE_PASSWORD";

    // 保存・読み込み用キー
    private const string SaveKeyAreas = "areas";
    private const string SaveKeyBGM = "bgm";
    private const string SaveKeySE = "se";


    //ボリュームなども含めてセーブ
    public void SaveData()
    {
        // The dictionary is written as a list of name/data pairs, and LoadData turns that list
        // back into the dictionary.
        var areaEntries = areas.Select(pair => new AreaEntry
        {
            areaName = pair.Key,
            data = pair.Value
        }).ToList();

        // These settings must match those in LoadData, or the stored data cannot be read back.
        var settings = new QuickSaveSettings
        {
            SecurityMode = SecurityMode.Aes,
            Password = SAVE_PASSWORD,
        };

        var writer = QuickSaveWriter.Create(SAVE_ROOT_NAME, settings);

        writer.Write(SaveKeyAreas, areaEntries);
        writer.Write(SaveKeyBGM, SingletonMonoBehaviour<GM>.Instance.bgmVolume);
        writer.Write(SaveKeySE, SingletonMonoBehaviour<GM>.Instance.seVolume);
        // Nothing reaches storage until Commit, so the three Write calls above land together.
        writer.Commit();
    }

  

    //ボリュームなども含めてロード
    public void LoadData()
    {
        var settings = new QuickSaveSettings
        {
            SecurityMode = SecurityMode.Aes,
            Password = SAVE_PASSWORD,
        };

        // セーブデータが存在しない場合の処理
        if (!QuickSaveBase.RootExists(SAVE_ROOT_NAME))
        {
            // First run: the current in-memory state is written out, so the present volumes and
            // any progress already added become the saved starting data.
            Debug.Log("セーブデータが見つかりません。新しいゲームを開始します。");
            SaveData(); // 初回データを保存
            SingletonMonoBehaviour<GM>.Instance.LoadEnd();
            return;
        }

        var reader = QuickSaveReader.Create(SAVE_ROOT_NAME, settings);

        // エリアデータ読み込み
        if (reader.Exists(SaveKeyAreas))
        {
            // With duplicate areaName entries in the list, the later entry overwrites the earlier
            // one.
            var loadedAreaEntries = reader.Read<List<AreaEntry>>(SaveKeyAreas);
            areas.Clear();
            foreach (var entry in loadedAreaEntries)
            {
                areas[entry.areaName] = entry.data;
            }
        }

        // 音量設定読み込み
        if (reader.Exists(SaveKeyBGM))
        {
            // A missing volume key leaves the current volume as it is.
            SingletonMonoBehaviour<GM>.Instance.bgmVolume = reader.Read<float>(SaveKeyBGM);
        }
        if (reader.Exists(SaveKeySE))
        {
            SingletonMonoBehaviour<GM>.Instance.seVolume = reader.Read<float>(SaveKeySE);
        }
        // LoadEnd runs only after both volumes have been assigned.
        SingletonMonoBehaviour<GM>.Instance.LoadEnd();
    }

    /// <summary>
    /// Nothing loads here; saved data reaches areas only when LoadData is called.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// ステージクリア情報を保存
    /// </summary>
    public void StageClear(string area, string st)
    {
        // For example, StageClear("A", "1") on an empty areas creates areas["A"].stages["1"], sets
        // isCleared, and saves; repeating the call leaves it true and saves again.
        if (!areas.ContainsKey(area))
        {
            areas[area] = new AreaData();
        }

        if (!areas[area].stages.ContainsKey(st))
        {
            areas[area].stages[st] = new SaveStageData();
        }

        areas[area].stages[st].isCleared = true;

        SaveData();
    }

    /// <summary>
    /// アイテムを解除（状態変更ではなく取得情報を保存）
    /// </summary>
    public void UnlockItem(string area, string st, int itemNum)
    {
        if (!areas.ContainsKey(area))
        {
            areas[area] = new AreaData();
        }

        if (!areas[area].stages.ContainsKey(st))
        {
            areas[area].stages[st] = new SaveStageData();
        }

        // An item number already in the list is not added twice, but SaveData still runs.
        if (!areas[area].stages[st].collectedItems.Contains(itemNum))
        {
            areas[area].stages[st].collectedItems.Add(itemNum);
        }


        SaveData();
    }

    /// <summary>
    /// 指定エリア・ステージの取得済みアイテム一覧
    /// </summary>
    public List<int> GetCollectedItems(string areaName, string stageName)
    {
        if (!areas.ContainsKey(areaName))
        {
            return new List<int>();
        }
        if (!areas[areaName].stages.ContainsKey(stageName))
        {
            return new List<int>();
        }
        // Returns a copy, so callers can change the list without touching stored progress; an
        // unknown area or stage gives a new empty list.
        return new List<int>(areas[areaName].stages[stageName].collectedItems);
    }

    /// <summary>
    /// 取得済みアイテム総数
    /// </summary>
    public int GetCollectedItemCount(string areaName, string stageName)
    {
        // Counts the copy, so an unknown area or stage gives 0.
        return GetCollectedItems(areaName, stageName).Count;
    }

    /// <summary>
    /// 取得済みアイテムの中で重複を排除した一覧
    /// </summary>
    public List<int> GetUniqueCollectedItems(string areaName, string stageName)
    {
        // Removes repeated numbers, e.g. a stored [3, 5, 3] gives two entries.
        return GetCollectedItems(areaName, stageName).Distinct().ToList();
    }

    /// <summary>
    /// 指定アイテムが取得済みかを返す
    /// </summary>
    public bool GetCheckUnlock(string areaName, string stageName, int itemId)
    {
        if (!areas.ContainsKey(areaName))
        {
            return false;
        }
        if (!areas[areaName].stages.ContainsKey(stageName))
        {
            return false;
        }
        return areas[areaName].stages[stageName].collectedItems.Contains(itemId);
    }

    /// <summary>
    /// ステージクリア状態を返す
    /// </summary>
    public bool IsStageCleared(string areaName, string stageName)
    {
        if (!areas.ContainsKey(areaName))
        {
            return false;
        }
        if (!areas[areaName].stages.ContainsKey(stageName))
        {
            return false;
        }
        return areas[areaName].stages[stageName].isCleared;
    }

    /// <summary>
    /// QuickSave用
    /// </summary>
    [Serializable]
    public class AreaEntry
    {
        /// <summary>
        /// Becomes the dictionary key when LoadData rebuilds areas.
        /// </summary>
        public string areaName;
        public AreaData data;
    }
}
