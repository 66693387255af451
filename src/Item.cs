using UnityEngine;

/// <summary>
/// An item in the stage that the player can take into the inventory and drag onto a DropArea.
/// </summary>
public class Item : MonoBehaviour
{
    [Header("アイテムの名前")]
    public string itemName;

    [Header("取得しても隠さない")]
    public bool noHide = false;

    /// <summary>
    /// The item's own object, moved while dragged and destroyed when the item is used.
    /// </summary>
    public GameObject originalGameObject;

    /// <summary>
    /// Taken into the inventory: the collider is off while the item is held, and EndDragItem turns
    /// it back on.
    /// </summary>
    public void Click()
    {
        originalGameObject = gameObject;

        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            box.enabled = false;
        }
    }

    public SpriteRenderer GetSpriteRenderer()
    {
        return GetComponent<SpriteRenderer>();
    }

    public Sprite GetSprite()
    {
        return GetSpriteRenderer().sprite;
    }

    //ドラッグ中にエリアに入った
    public void AreaIN()
    {
        GetSpriteRenderer().color = new Color(1f, 1f, 0.5f, 1f);
    }

    //エリアから出た
    public void AreaOut()
    {
        GetSpriteRenderer().color = Color.white;
    }
}
