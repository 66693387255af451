/*
 * Shows an item name and icon, while NotGet reuses the previous labels and plays a different
 * sound. Both mark the UI open through GM.UIOpenState until AnimeEnd hides it and calls
 * UIOpenStateEnd.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemGetUI : MonoBehaviour
{

    [SerializeField] TextMeshProUGUI itemName;
    [SerializeField] Image itemIcon;

    public void SetUI(string st, Sprite sprite)
    {
        SingletonMonoBehaviour<GM>.Instance.UIOpenState();

        itemName.text = st;
        itemIcon.sprite = sprite;
        gameObject.SetActive(true);
    }

    public void AnimeEnd()
    {
        gameObject.SetActive(false);
        SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();
    }

    public void NotGet()
    {
        SingletonMonoBehaviour<GM>.Instance.UIOpenState();
        gameObject.SetActive(true);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("クイズ不正解1");
    }

}
