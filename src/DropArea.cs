using UnityEngine;

/// <summary>
/// Where an item is dropped: the required item runs clearGimmick, the miss item runs missGimmick,
/// and the item's slot is used up either way.
/// </summary>
public class DropArea : MonoBehaviour
{
    private PlayerInventory playerInventory;

    [Header("正解のアイテム")]
    public string requiredItemName;
    [SerializeField] private TapGimmick clearGimmick;

    [Header("不正解のアイテム")]
    public string missItemName;
    [SerializeField] private TapGimmick missGimmick;

    private void Start()
    {
        playerInventory = FindAnyObjectByType<PlayerInventory>();
    }

    public void OnDropLogic(Item item, int slotIndex)
    {
        string itemName = item.itemName;
        playerInventory.UseItem(slotIndex);

        if (itemName == requiredItemName)
        {
            clearGimmick.Click();
        }
        else
        {
            missGimmick.Click();
        }
    }
}
