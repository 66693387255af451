/*
 * Describes one listed game (title, Japanese and English text, icon, buyCount, link and platform),
 * and MyGamesDataManager is an asset made from the Create menu that holds a list of them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MyGamesData
{
    [Header("タイトル")] public string title;

    [Header("説明文")]
    [TextArea] public string info;
    [TextArea] public string infoEng;

    [Header("アイコン")]
    public Sprite icon;

    [Header("値段")] public int buyCount;

    [Header("リンクURL")]
    public string url;

    [Header("Platform")]
    public string platform;

}

[CreateAssetMenu(menuName = "MyGames/MyGamesDataManager", fileName = "MyGamesDataManager")]
public class MyGamesDataManager : ScriptableObject
{
    public List<MyGamesData> MyGames = new List<MyGamesData>();
}
