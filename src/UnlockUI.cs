/*
 * Shows an unlock popup once per unlock number. If GM already has the number unlocked, nothing
 * happens; otherwise the sprite is shown and the number is recorded so later calls skip it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockUI : MonoBehaviour
{
    [SerializeField] Image image;

    public void Show(Sprite sprite, int unlockNum)
    {
        if (SingletonMonoBehaviour<GM>.Instance.CheckUnlock(unlockNum))
        {
            return;
        }

        image.sprite = sprite;
        gameObject.SetActive(true);
        SingletonMonoBehaviour<GM>.Instance.Unlock(unlockNum);
    }



    public void AnimeEnd()
    {
        gameObject.SetActive(false);
    }
}
