/*
 * Adds a copy of messageObj under parObj with its text on the first child. When the copy has a
 * CanvasGroup, it waits 2 seconds, fades over 1 second and is then destroyed; otherwise it stays.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;

public class LogUI : MonoBehaviour
{

    [SerializeField] GameObject messageObj;
    [SerializeField] GameObject parObj;


    public void SetMessage(string st)
    {

        GameObject newMessage = Instantiate(messageObj, parObj.transform);

        if (newMessage.transform.GetChild(0).TryGetComponent<TextMeshProUGUI>(out var textMeshPro))
        {
            textMeshPro.text = st;
        }

        if (newMessage.TryGetComponent<CanvasGroup>(out var canvasGroup))
        {
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(2f);
            seq.Append(canvasGroup.DOFade(0f, 1f)).OnComplete(() => Destroy(newMessage));
        }

    }
}
