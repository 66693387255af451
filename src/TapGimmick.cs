/*
 * Tappable scene object; PlayerInventory.TryPickupItem calls Click when its ray reaches this
 * collider first. Click only records the clear and miss outcomes, and AnimeEnd acts on them after
 * the animation; if both are set, GameClear runs before GameOver. The show and hide arrays fire at
 * three points: the start lists at the tap, showObj and hideObj at the end only when animeEndObj
 * is set, and the end lists at the end every time.
 */
using UnityEngine;

/// <summary>
/// Click starts the "Gimmick" animation. AnimeEnd finishes the tap, applying show and hide lists
/// and any clear or miss that Click recorded.
/// </summary>
public class TapGimmick : MonoBehaviour
{
    [Header("アニメ")]
    private Animator anime;

    /// <summary>
    /// Once Click has set clear or miss, nothing in this class sets it back to false.
    /// </summary>
    [Header("クリア")]
    [SerializeField] private bool tapClear = false;

    [Header("ミス")]
    [SerializeField] private bool tapMiss = false;

    [Header("アニメ終了時に表示切替")]
    [SerializeField] private bool animeEndObj = false;

    [Header("表示非表示")]
    [SerializeField] private GameObject[] showObj;
    [SerializeField] private GameObject[] startShowObj;
    [SerializeField] private GameObject[] endShowObj;
    [SerializeField] private GameObject[] hideObj;
    [SerializeField] private GameObject[] startHideObj;
    [SerializeField] private GameObject[] endHideObj;

    [Header("鳴らす音、ないとタップ音")]
    [SerializeField] private string[] soundName; 

    [SerializeField] private int unlockNumClear = -1; // クリア時に解放する番号。 -1 の時は表示しない
    /// <summary>
    /// Both unlock numbers are checked on their own, so Click can show two unlock popups.
    /// </summary>
    [SerializeField] private int unlockNumMiss = -1; // ミス時に解放する番号。 -1 の時は表示しない


    private bool clear;
    private bool miss;


    private void Start()
    {
        // Click uses this Animator, which is fetched here in Start.
        anime = GetComponent<Animator>();
    }

    public void Click()
    {
        // Click calls UIOpenState and AnimeEnd calls UIOpenStateEnd, so the two are paired around
        // the animation.
        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
        anime.Play("Gimmick", 0, 0.0f);
        if (soundName.Length == 0)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("パッ");
        }
        if (tapClear)
        {
            clear = true;
        }
        if(unlockNumClear != -1)
        {
            SingletonMonoBehaviour<UIManager>.Instance.unlockUI.Show(SingletonMonoBehaviour<GM>.Instance.UnlockSprite(unlockNumClear), unlockNumClear);
        }

        if (tapMiss)
        {
            miss = true;
        }
        if (unlockNumMiss != -1)
        {
            SingletonMonoBehaviour<UIManager>.Instance.unlockUI.Show(SingletonMonoBehaviour<GM>.Instance.UnlockSprite(unlockNumMiss), unlockNumMiss);
        }

        for (int i = 0;i < startShowObj.Length;i++)
        {
            startShowObj[i].SetActive(true);
        }
        for (int j = 0;j < startHideObj.Length; j++)
        {
            startHideObj[j].SetActive(false);
        }
    }

    public void AnimeEnd()
    {
        if (animeEndObj)
        {
            ObjShow();
            ObjHide();
        }


        // UIOpenStateEnd pairs with the UIOpenState call in Click and runs before GameClear or
        // GameOver.
        SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();

        if (clear)
        {
            SingletonMonoBehaviour<GM>.Instance.GameClear();
        }
        if (miss)
        {
            SingletonMonoBehaviour<GM>.Instance.GameOver();
        }


        for (int i = 0; i < endShowObj.Length; i++)
        {
            endShowObj[i].SetActive(true);
        }
        for (int j = 0; j < endHideObj.Length; j++)
        {
            endHideObj[j].SetActive(false);
        }
    }

    public void ObjShow()
    {
        for(int i = 0;i < showObj.Length;i++)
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

    public  void ShotSound(int num)
    {
        // num indexes soundName directly, so it must lie between 0 and soundName.Length - 1.
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(soundName[num]);
    }

    public void GameCameraInit()
    {
        SingletonMonoBehaviour<GM>.Instance.GameCameraInit();
    }
}
