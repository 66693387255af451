/*
 * Asset listing the areas; AlbumUI creates one button per entry, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AreaDatasBase", menuName = "Area/AreaDatasBase")]
public class AreaDatasBase : ScriptableObject
{
    public List<AreaDatas> areas = new List<AreaDatas>();
}
