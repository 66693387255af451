using UnityEngine;

/// <summary>
/// Tapping it clears the stage.
/// </summary>
public class ClearItem : MonoBehaviour
{
    public void Click()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("パパッ");
        SingletonMonoBehaviour<GM>.Instance.GameClear();
    }
}
