using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory's slot icons; pressing a slot starts dragging its item.
/// </summary>
public class InventoryUI : MonoBehaviour
{
    [SerializeField] PlayerInventory playerInventory;

    public Image[] slotIcons;

    /// <summary>
    /// Every slot empty.
    /// </summary>
    public void InitializeUI()
    {
        for (int i = 0; i < slotIcons.Length; i++)
        {
            UpdateSlotUI(i, null);
        }
    }

    /// <summary>
    /// The item's sprite at full alpha, or an empty slot for null.
    /// </summary>
    public void UpdateSlotUI(int slot, Item item)
    {
        if (item == null)
        {
            slotIcons[slot].sprite = null;
            slotIcons[slot].color = new Color(1f, 1f, 1f, 0f);
            return;
        }

        slotIcons[slot].sprite = item.GetSprite();
        slotIcons[slot].color = Color.white;
    }

    /// <summary>
    /// スロットを押した時: the slot buttons call this with their index; an empty slot does nothing.
    /// </summary>
    public void SlotDown(int slot)
    {
        if (playerInventory.inventorySlots[slot] == null) return;

        playerInventory.StartDragItem(playerInventory.inventorySlots[slot], slot);
    }
}
