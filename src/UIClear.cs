/*
 * Component whose Click is reached through StageSettingManager's UIDestoryButtonTap or
 * HintHideClear; Click calls UIOpenState, restarts "Clear", plays a sound and may show an unlock
 * popup. ObjShow and ObjHide are separate methods that neither Click nor AnimeEnd calls.
 */
using UnityEngine;

/// <summary>
/// A clear triggered from a UI button. Click plays "Clear", and AnimeEnd always ends in GameClear.
/// </summary>
public class UIClear : MonoBehaviour
{
    private Animator anime;

    [Header("表示非表示")]
    [SerializeField] private GameObject[] showObj;
    [SerializeField] private GameObject[] hideObj;

    [SerializeField] private int unlockNum = -1; // クリア時に解放する番号。 -1 の時は表示しない

    private void Start()
    {
        anime = GetComponent<Animator>();
    }

    public void Click()
    {
        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
        anime.Play("Clear", 0, 0.0f);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("パパッ");

        // -1 なら表示しない
        if(unlockNum == -1)
        {
            // -1 skips only the unlock popup; the animation and sound have already started.
            return;
        }
        SingletonMonoBehaviour<UIManager>.Instance.unlockUI.Show(SingletonMonoBehaviour<GM>.Instance.UnlockSprite(unlockNum), unlockNum);
    }
    public void AnimeEnd()
    {
        SingletonMonoBehaviour<GM>.Instance.GameClear();
    }
    public void ObjShow()
    {
        for (int i = 0; i < showObj.Length; i++)
        {
            showObj[i].SetActive(true);
        }
    }

    public void ObjHide()
    {
        for (int i = 0; i < hideObj.Length; i++)
        {
            hideObj[i].SetActive(false);
        }
    }
}
