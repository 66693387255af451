/*
 * On each primary mouse press, spawns a short-lived effect at the pointer position inside the
 * canvas, tilted by a random angle, and destroys it half a second later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TapEffectSpawner : MonoBehaviour
{
    [SerializeField] private Canvas canvas; // UI全体を載せているCanvas
    [SerializeField] private GameObject tapEffectPrefab; // 作成したエフェクトプレハブ

    void Update()
    {
        // マウスのクリックを検知
        if (Input.GetMouseButtonDown(0))
        {
            // スクリーン座標からローカル座標に変換
            Vector2 localPoint;
            // A Screen Space Overlay canvas must be given a null camera; other render modes use
            // the canvas camera. The result is relative to the canvas pivot, so it matches
            // anchoredPosition only when the prefab's anchors sit at that pivot.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                canvas.transform as RectTransform,
                Input.mousePosition,
                canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera,
                out localPoint
            );

            // プレハブをCanvas上に生成
            GameObject effectObj = Instantiate(tapEffectPrefab, canvas.transform);

            // 生成したエフェクトオブジェクトのRectTransformを取得
            RectTransform effectRectTransform = effectObj.GetComponent<RectTransform>();

            // タップした位置に配置
            effectRectTransform.anchoredPosition = localPoint;

            // -20〜20 の回転をランダムに
            float rotationZ = Random.Range(-20f, 20f);
            effectRectTransform.localEulerAngles = new Vector3(0f, 0f, rotationZ);

            // 一定時間後に削除
            Destroy(effectObj, 0.5f); // アニメーションの長さに応じて調整
        }
    }

    // UIが上にあるか確認
    bool IsPointerOverUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
