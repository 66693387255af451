/*
 * Per-stage component that, in Start, forwards each option enabled in its Inspector to the
 * StageSettingManager singleton, which owns the shared on-screen objects. Each flag is checked on
 * its own, so several options can apply at once, and an option left off calls nothing. Putting the
 * shared objects back to their defaults is done by StageSettingManager.SettingInit.
 */
using UnityEngine;

public class StageSetting : MonoBehaviour
{
    [Header("エンディング")]
    [SerializeField] private bool ending = false;

    [Header("右への矢印なし")]
    [SerializeField] private bool rightArrowHide = false;

    [Header("ヒントなし")]
    [SerializeField] private bool noHint = false;

    [Header("ボタンの変更")]
    [SerializeField] private bool changeButton = false;
    /// <summary>
    /// getItem and changeSprite are used only when changeButton is set.
    /// </summary>
    [SerializeField] private Item getItem;
    [SerializeField] private Sprite changeSprite;

    [Header("UIからクリア")]
    [SerializeField] private bool uiClearButton = false;
    [SerializeField] private Sprite uiClearSprite;
    /// <summary>
    /// Both the uiClearButton and hintHideGimmick options pass this same UIClear, and the manager
    /// keeps it in one field.
    /// </summary>
    [SerializeField] private UIClear uiClear;

    [Header("ゲーム開始からアニメを開始する")]
    [SerializeField] private Animator startAnime;

    [Header("ヒントに隠れている")]
    [SerializeField] private bool hintHideGimmick = false;
    [SerializeField] private string hintHideAnimeName;
    [SerializeField] private string hintHideAnimeNameNext;

    private void Start()
    {
        if (ending)
        {
            SingletonMonoBehaviour<StageSettingManager>.Instance.EndingSet();
        }
        if (rightArrowHide)
        {
            SingletonMonoBehaviour<StageSettingManager>.Instance.RightArrowHide();
        }
        if (noHint)
        {
            SingletonMonoBehaviour<StageSettingManager>.Instance.HintHide();
        }
        if (changeButton)
        {
            SingletonMonoBehaviour<StageSettingManager>.Instance.ChangeButton(getItem, changeSprite);
        }
        if (uiClearButton)
        {
            SingletonMonoBehaviour<StageSettingManager>.Instance.UIClearButton(uiClearSprite, uiClear);
        }
        if (startAnime != null)
        {
            // This only registers the Animator; it plays when StageSettingManager.GameStart runs.
            SingletonMonoBehaviour<StageSettingManager>.Instance.StartAnimeSet(startAnime);
        }
        if (hintHideGimmick)
        {
            SingletonMonoBehaviour<StageSettingManager>.Instance.HintHideGimmick(uiClear, hintHideAnimeName, hintHideAnimeNameNext);
        }
    }
}
