using UnityEngine;

/// <summary>
/// あるエリア内のステージ情報を保持するクラス
/// </summary>
[System.Serializable]
public class StageEntry
{
    public string stageName;                // ステージ識別用の名前

    /// <summary>
    /// TextArea gives this field a multi-line box in the Inspector.
    /// </summary>
    [TextArea]
    public string stageNameJP;              // ステージ識別用の日本語名

    public StageDataBase stageData;         // 対応するステージの構成情報
}
