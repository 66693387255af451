/*
 * Sets its TextMeshProUGUI text to jpText or engText according to GM's langJP, once in Start and
 * again on every GM.OnLangChanged.
 */
using UnityEngine;
using TMPro;

public class LangTextUI : MonoBehaviour
{
   TextMeshProUGUI textMeshProUGUI;

    [TextArea]
    [SerializeField  ] string jpText;
    [TextArea]
    [SerializeField  ] string engText;

    private void Start()
    {
        textMeshProUGUI = GetComponent<TextMeshProUGUI>();
        GM.OnLangChanged += ChangeLang;
        ChangeLang();
    }

    private void OnDestroy()
    {
        // OnLangChanged is static, so without this it would keep calling ChangeLang on a destroyed
        // component.
        GM.OnLangChanged -= ChangeLang;
    }

    public void ChangeLang()
    {
        textMeshProUGUI.text = SingletonMonoBehaviour<GM>.Instance.langJP ? jpText : engText;
    }

}
