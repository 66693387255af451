/*
 * Pops up a text: sets the string, scales it to 1 over 0.1 s, holds 0.5 s, scales it to 0 over 0.1
 * s, then deactivates the object.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class DamageText : MonoBehaviour
{
    [SerializeField] TextMeshPro textMeshProUGUI;
    public void SetText(string st)
    {
        textMeshProUGUI.text = st;

        textMeshProUGUI.transform.DOScale(1, 0.1f).OnComplete
            (() =>
            {
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    textMeshProUGUI.transform.DOScale(0, 0.1f).OnComplete
                    (() =>
                    {
                        gameObject.SetActive(false);
                    });
                });
            });
    }
}
