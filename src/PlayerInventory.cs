/*
 * Handles pointer input for the inventory while GM's NowState is StateGame.Game. A press with
 * nothing dragged casts a ray from the camera and either stores an Item in the first empty slot of
 * inventorySlots or calls Click on the nearest hit TapGimmick, ClearItem or BarrageGimmick. A drag
 * begins only after StartDragItem records the item, its slot and its originalGameObject; from then
 * on Update moves that object under the pointer each frame and calls AreaIN and AreaOut as the
 * DraggINArea beneath it changes. On release EndDragItem looks for a DropArea whose required or
 * miss name matches the item and hands the item over with its slot index, or else sends the object
 * back to GM's itemPos and redraws the slot. The drag fields are shared by these methods and are
 * cleared together when a drag ends or the inventory is reset.
 */
using System;
using UnityEngine;

/// <summary>
/// プレイヤーのインベントリを管理するクラス。
/// アイテムの追加、ドラッグ、ドロップ、使用などを担当。
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    /// <summary>アイテムを表示するUI。</summary>
    public InventoryUI inventoryUI;

    /// <summary>プレイヤーが所持するアイテムの配列。</summary>
    [Header("インベントリ")]
    public Item[] inventorySlots = new Item[5];

    /// <summary>現在ドラッグ中のスロットのインデックス。</summary>
    private int currentDraggingSlotIndex = -1;

    /// <summary>
    /// Start replaces this with Camera.main, overwriting any Inspector value; while it is null, no
    /// pickup runs and a dragged object does not follow the pointer.
    /// </summary>
    [Header("カメラ")]
    /// <summary>使用するメインカメラ。</summary>
    public Camera mainCamera;

    /// <summary>
    /// Set together with the slot index by StartDragItem, and used for the area calls and the drop
    /// name match.
    /// </summary>
    private Item currentDraggingItem;
    /// <summary>
    /// A non-null value means a drag is in progress; Update uses it to choose between starting a
    /// pickup and moving the dragged object.
    /// </summary>
    private GameObject currentDraggingItemGameObject;
    /// <summary>
    /// The DraggINArea last entered, compared each frame to decide when AreaIN and AreaOut fire.
    /// </summary>
    private DraggINArea currentDraggINArea;
    /// <summary>
    /// The sprite's sortingOrder from before the drag, restored by EndDragItem.
    /// </summary>
    private int oldOrderLayer;
    private SpriteRenderer itemSprite;

    private void Start()
    {
        mainCamera = Camera.main;
        // Empties any slots filled in the Inspector and destroys their objects before play begins.
        InitializeInventory();
    }

    /// <summary>
    /// インベントリを初期化する。
    /// </summary>
    public void InitializeInventory()
    {
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            if (inventorySlots[i] != null && inventorySlots[i].originalGameObject != null)
            {
                Destroy(inventorySlots[i].originalGameObject);
            }
            inventorySlots[i] = null;
        }

        if (inventoryUI != null)
        {
            inventoryUI.InitializeUI();
        }

        currentDraggingItem = null;
        currentDraggingSlotIndex = -1;
        // A reset in the middle of a drag also destroys the dragged object, so it does not stay
        // floating under the pointer.
        if (currentDraggingItemGameObject != null)
        {
            Destroy(currentDraggingItemGameObject);
        }
        currentDraggingItemGameObject = null;
    }

    private void Update()
    {
        // Every branch below is skipped in other states, so presses and releases made then are not
        // acted on.
        if (SingletonMonoBehaviour<GM>.Instance.NowState != GM.StateGame.Game)
        {
            return;
        }

        // アイテムをドラッグ開始
        if (currentDraggingItemGameObject == null && Input.GetMouseButtonDown(0))
        {
            TryPickupItem();
            // Returning here keeps a pickup press from also moving or ending anything in the same
            // frame.
            return;
        }

        // ドラッグ中のアイテムの移動
        if (currentDraggingItemGameObject != null && mainCamera != null)
        {
            // This ray has no length limit, unlike the 100-unit rays used for pickup and drop.
            RaycastHit[] raycastHits = Physics.RaycastAll(mainCamera.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity);
            Array.Sort(raycastHits, (x, y) => x.distance.CompareTo(y.distance));
            DraggINArea hitArea = null;

            // OnDropLogic runs on every DraggINArea under the pointer on every frame. Hits are
            // sorted nearest first, so hitArea ends up as the farthest area.
            foreach (RaycastHit hit in raycastHits)
            {
                if (hit.collider.gameObject != currentDraggingItemGameObject
                    && hit.collider.gameObject.TryGetComponent(out DraggINArea area))
                {
                    hitArea = area;
                    area.OnDropLogic(currentDraggingItem);
                }
            }

            if (hitArea != null)
            {
                // Moving from one area straight onto another calls AreaOut and then AreaIN in the
                // same frame; staying over the same area calls neither.
                if (currentDraggINArea == null
                    || currentDraggINArea != hitArea)
                {
                    if(currentDraggINArea != null )
                    {
                        currentDraggingItem.AreaOut();
                    }

                    currentDraggINArea = hitArea;
                    currentDraggingItem.AreaIN();
                }
            }
            else
            {
                // Leaving every area calls AreaOut once and forgets the area, so the next area
                // entered triggers AreaIN again.
                if (currentDraggINArea != null)
                {
                    currentDraggingItem.AreaOut();

                    currentDraggINArea = null;
                }
            }

            Vector3 mousePosition = Input.mousePosition;
            // ScreenToWorldPoint takes z as a distance from the camera, so with a near clip plane
            // of 0.3 the object sits 3.3 units in front of the camera.
            mousePosition.z = mainCamera.nearClipPlane + 3.0f;

            currentDraggingItemGameObject.transform.position = mainCamera.ScreenToWorldPoint(mousePosition);
        }

        // ドラッグ終了
        if (currentDraggingItemGameObject != null && Input.GetMouseButtonUp(0))
        {
            // This runs after the move above in the same frame, so the drop test uses the pointer
            // position at release.
            EndDragItem();
        }
    }

    /// <summary>
    /// タップした位置のアイテムやギミックを処理する。
    /// </summary>
    private void TryPickupItem()
    {
        if (mainCamera == null)
        {
            return;
        }

        // Colliders farther than 100 units are not considered.
        RaycastHit[] raycastHits = Physics.RaycastAll(mainCamera.ScreenPointToRay(Input.mousePosition), 100f);

        if (raycastHits.Length == 0)
        {
            return;    // ヒットしたものがなければ終了
        }

        // 手前にあるオブジェクトを優先するために距離でソート
        Array.Sort(raycastHits, (x, y) => x.distance.CompareTo(y.distance));

        // Each hit is tested for Item, TapGimmick, ClearItem and BarrageGimmick in that order; the
        // first hit carrying any of them ends the search, and hits with none are skipped, so a
        // nearer plain collider does not block an item behind it.
        foreach (var hit in raycastHits)
        {
            // アイテムであればインベントリに追加
            if (hit.collider.TryGetComponent(out Item item))
            {
                AddItemToInventory(item);
                return;
            }
            if (hit.collider.TryGetComponent(out TapGimmick tapGimmick))
            {
                tapGimmick.Click();
                return;
            }
            if(hit.collider.TryGetComponent(out ClearItem clearItem))
            {
                clearItem.Click();
                return;
            }
            if (hit.collider.TryGetComponent(out BarrageGimmick barrageGimmick))
            {
                barrageGimmick.Click();
                return;
            }
        }
        return; 
    }



    /// <summary>
    /// アイテムをインベントリに追加する。
    /// </summary>
    /// <param name="itemToAdd">追加するアイテム。</param>
    public void AddItemToInventory(Item itemToAdd)
    {
        //空きスロットを探す
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            // Takes the first empty slot, e.g. [A, null, B, null, null] stores the item at index
            // 1; when every slot is full the loop ends without touching the item, which stays
            // where it was.
            if (inventorySlots[i] == null)
            {
                // Click on the item runs before it is stored and moved.
                itemToAdd.Click();

                inventorySlots[i] = itemToAdd;
                // The item is parked at GM's itemPos and hidden there unless noHide is set.
                itemToAdd.transform.position = SingletonMonoBehaviour<GM>.Instance.itemPos.position;

                //アイテムの取得時に非アクティブにする
                if (!itemToAdd.noHide)
                {
                    itemToAdd.gameObject.SetActive(false);
                }

                //UIの更新
                if (inventoryUI != null)
                {
                    inventoryUI.UpdateSlotUI(i, itemToAdd);
                }

                SingletonMonoBehaviour<UIManager>.Instance.GetItemUI(itemToAdd.itemName, itemToAdd.GetSprite());
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("パパッ");

                return;
            }
        }

        //獲得できませんでしたUI
        SingletonMonoBehaviour<UIManager>.Instance.NOGetItemUI();
    }

    /// <summary>
    /// アイテムのドラッグを開始する。
    /// </summary>
    /// <param name="itemToDrag">ドラッグするアイテム。</param>
    /// <param name="slotIndex">アイテムが配置されたスロットのインデックス。</param>
    public void StartDragItem(Item itemToDrag, int slotIndex)
    {
        // A null item or a null originalGameObject leaves all drag state unchanged.
        if (itemToDrag == null || itemToDrag.originalGameObject == null)
        {
            return;
        }

        currentDraggingItem = itemToDrag;
        currentDraggingSlotIndex = slotIndex;

        itemSprite = itemToDrag.GetSpriteRenderer();
        oldOrderLayer = itemSprite.sortingOrder;
        // Raising the order to 50 draws the sprite over lower orders on the same sorting layer
        // while it is dragged.
        itemSprite.sortingOrder = 50;

        currentDraggingItemGameObject = itemToDrag.originalGameObject;
        // The object is activated so it shows during the drag even if it was hidden when picked
        // up.
        currentDraggingItemGameObject.SetActive(true);
        

        if (inventoryUI != null)
        {
            UnityEngine.UI.Image slotImage = inventoryUI.slotIcons[slotIndex];
            if (slotImage != null)
            {
                // The source slot icon goes half-transparent; UpdateSlotUI restores it if the drop
                // fails.
                slotImage.color = new Color(slotImage.color.r, slotImage.color.g, slotImage.color.b, 0.5f);
            }
        }
    }

    /// <summary>
    /// アイテムのドラッグを終了し、ドロップ判定や非アクティブ化の処理を行う。
    /// </summary>
    private void EndDragItem()
    {
        if (currentDraggingItem == null || currentDraggingItemGameObject == null)
        {
            return;
        }

        bool itemConsumed = false;

        if (itemSprite != null)
        {
            itemSprite.sortingOrder = oldOrderLayer;
            itemSprite = null;
        }

        // The item's collider is switched back on before the drop ray is cast.
        BoxCollider handItemCollider = currentDraggingItem.GetComponent<BoxCollider>();

        if (handItemCollider != null)
        {
            handItemCollider.enabled = true;
        }

        RaycastHit[] raycastHits = Physics.RaycastAll(mainCamera.ScreenPointToRay(Input.mousePosition), 100f);
        Array.Sort(raycastHits, (x, y) => x.distance.CompareTo(y.distance));

        // 対応するドロップエリアがあればDropLogicを実行する
        foreach (RaycastHit hit in raycastHits)
        {
            // The nearest DropArea whose requiredItemName or missItemName equals the item's name
            // takes it; a DropArea matching neither is passed over and the search goes on.
            if (hit.collider.TryGetComponent(out DropArea landingArea))
            {
                // 正解の鍵を使用した場合
                if (landingArea.requiredItemName == currentDraggingItem.itemName)
                {
                    // Both the right and the wrong match call the same OnDropLogic with the slot
                    // index and count as consumed, so the return path below is skipped.
                    landingArea.OnDropLogic(currentDraggingItem, currentDraggingSlotIndex);
                    itemConsumed = true;
                    break;
                }
                //不正解の時
                if (landingArea.missItemName == currentDraggingItem.itemName)
                {
                    landingArea.OnDropLogic(currentDraggingItem, currentDraggingSlotIndex);
                    itemConsumed = true;
                    break;
                }


            }
        }

        // ドロップ失敗：アイテムを元の場所に戻す
        if (!itemConsumed)
        {
            // Failed drop: a sound plays, the object goes back to itemPos, it is hidden unless
            // noHide is set, and the slot is redrawn.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("キャンセル4");
            // 元の位置に配置し、ゲームオブジェクトを非アクティブに戻す
            currentDraggingItemGameObject.transform.position = SingletonMonoBehaviour<GM>.Instance.itemPos.position;
            if (!currentDraggingItemGameObject.GetComponent<Item>().noHide)
            {
                currentDraggingItemGameObject.SetActive(false);
            }

            // UIの色を戻す
            if (inventoryUI != null)
            {
                inventoryUI.UpdateSlotUI(currentDraggingSlotIndex, currentDraggingItem);
            }
        }

        //UIの表示を戻す
        if (currentDraggingItem != null)
        {
            // AreaOut runs at the end of every drag, whether the drop succeeded or not.
            currentDraggingItem.AreaOut();
            currentDraggINArea = null;
        }

        // ドラッグ状態をリセット
        currentDraggingItem = null;
        // -1 marks that no slot is being dragged.
        currentDraggingSlotIndex = -1;
        currentDraggingItemGameObject = null;
    }

    /// <summary>
    /// アイテムをインベントリから使用する。
    /// </summary>
    /// <param name="slotIndex">使用するアイテムのインデックス。</param>
    public void UseItem(int slotIndex)
    {
        // An index outside the array or an empty slot does nothing.
        if (slotIndex >= 0 && slotIndex < inventorySlots.Length)
        {
            if (inventorySlots[slotIndex] != null)
            {
                Item item = inventorySlots[slotIndex];
                if (item != null && item.originalGameObject != null)
                {
                    // The held object is destroyed before the slot and its icon are cleared.
                    Destroy(item.originalGameObject);
                }
                inventorySlots[slotIndex] = null;
                if (inventoryUI != null)
                {
                    inventoryUI.UpdateSlotUI(slotIndex, null);
                }
            }
        }
    }
}
