/*
 * Asset for one area: its button sprite, its name key and its background tint.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AreaDatas", menuName = "Area/AreaDatas")]
public class AreaDatas : ScriptableObject
{
    public Sprite areaSprite;
    public string areaName;
    public Color areaColor;

}
