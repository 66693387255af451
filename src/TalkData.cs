/*
 * Conversation asset: a background sprite and an ordered list of lines. Each line has a speaker,
 * Japanese and English text, a side, an animation, a portrait, an optional image and a sound
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TalkData", menuName = "Talk/TalkData")]
public class TalkData : ScriptableObject
{
    public Sprite talkBG;
    public List<TalkDataInfo> talks = new List<TalkDataInfo>();
}

[System.Serializable]
public class TalkDataInfo
{
    [Header("キャラの名前")]
    public string charaName;
    [Header("会話")]
    [TextArea]
    public string sentences;
    [TextArea]
    public string sentencesEng;
    [Header("左側に表示するか")]
    public bool left;
    [Header("アニメ")]
    public TalkAnimeName talkAnimeName;
    [Header("キャラの画像")]
    public Sprite charaImage;
    [Header("なにか表示する画像")]
    public Sprite showImage;
    /// <summary>
    /// If empty, TalkUI plays its default click sound instead.
    /// </summary>
    [Header("音を鳴らす")]
    public string seName;
}
