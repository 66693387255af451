using UnityEngine;

/// <summary>
/// Cleared by tapping it tapCount times: each tap shows the count with a DamageText from the pool,
/// and the last tap runs tapGimmick.
/// </summary>
public class BarrageGimmick : MonoBehaviour
{
    [Header("必要なタップ数")]
    [SerializeField] private int tapCount = 5;

    [SerializeField] private Pool pool;
    [SerializeField] private TapGimmick tapGimmick;

    private int count = 0;

    public void Click()
    {
        count++;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("パッ");

        GameObject obj = pool.GetObject(transform.position, Quaternion.identity);
        obj.GetComponent<DamageText>().SetText(count.ToString());

        if (count == tapCount)
        {
            tapGimmick.Click();
        }
    }
}
