/*
 * Serializable per-stage settings: the prefab to spawn, album data, the opening talk, and Japanese
 * and English hints.
 */
using UnityEngine;

[System.Serializable]
public class StageData
{
    [Header("生成するプレハブ")]
    public GameObject stagePrefab;
    [Header("アルバムのデータ")]
    public AlbumData albumData;
    [Header("開始時の会話")]
    public TalkData startTalks;
    [Header("ヒントの表示")]
    [TextArea]
    public string[] hint;
    [TextArea]
    public string[] hintEng;
}
