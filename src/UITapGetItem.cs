/*
 * Button shown by StageSettingManager.ChangeButton with an Item and icon; a tap plays a sound,
 * hides the button, then gives the item to the PlayerInventory found at Start.
 */
using UnityEngine;
using DG.Tweening;

public class UITapGetItem : MonoBehaviour
{
    private PlayerInventory playerInventory;
    private Item item;
    [SerializeField] private UnityEngine.UI.Image image;

    private void Start()
    {
        playerInventory = FindAnyObjectByType<PlayerInventory>();
    }

    public void SetItem(Item i, Sprite sp)
    {
        item = i;
        image.sprite = sp;
    }

    public void TapButton()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("パッ");
        gameObject.SetActive(false);
        playerInventory.AddItemToInventory(item);
    }

}
