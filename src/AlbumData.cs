/*
 * Inspector-created asset holding an album's sprites, Japanese and English text areas, and the
 * names of animations tied to those albums.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AlbumData", menuName = "Album/AlbumData")]
public class AlbumData : ScriptableObject
{
    /// <summary>
    /// アルバム情報
    /// </summary>
    [Header("アルバム")]
    public Sprite[] albumSprite;
    [TextArea]
    public string[] albumInfo;
    [TextArea]
    public string[] albumInfoEng;
    /// <summary>
    /// アルバム表示したらスタートさせるアニメの名前
    /// </summary>
    [Header("アニメの名前")]
    public string[] animeName;
}
