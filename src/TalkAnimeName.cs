/// <summary>
/// Portrait animations a talk line can play; TalkUI plays the animator state of the same name.
/// 未設定 plays nothing.
/// </summary>
public enum TalkAnimeName
{
    未設定,
    ジャンプ,
    揺れ,
}
