using UnityEngine;

/// <summary>
/// While the item it names is dragged over it, its objects are shown (a light that reveals a mark).
/// </summary>
public class DraggINArea : MonoBehaviour
{
    [Header("反応するアイテム")]
    [SerializeField] private string itemName;

    [Header("表示するもの")]
    [SerializeField] private GameObject[] showObj;

    private int overFrame = -1;

    /// <summary>
    /// Called by PlayerInventory on every frame the dragged item is over this area.
    /// </summary>
    public void OnDropLogic(Item item)
    {
        if (item.itemName != itemName) return;

        overFrame = Time.frameCount;
        for (int i = 0; i < showObj.Length; i++)
        {
            showObj[i].SetActive(true);
        }
    }

    private void Update()
    {
        // 前のフレームで乗っていなければ隠す
        if (overFrame == -1 || overFrame >= Time.frameCount - 1) return;

        overFrame = -1;
        for (int i = 0; i < showObj.Length; i++)
        {
            showObj[i].SetActive(false);
        }
    }
}
