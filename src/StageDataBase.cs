/*
 * Asset holding the ordered stage list; AlbumUI uses the list index as the stage number.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StageDataBase", menuName = "Stage/StageDataBase")]
public class StageDataBase : ScriptableObject
{
    public List<StageData> stages = new List<StageData>();

}
