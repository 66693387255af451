/*
 * Builds one entry per game record from the data manager when the scene starts and shows the list
 * as a fading panel. Start instantiates the entries and fills in the title, description, icon,
 * purchase count, platform and store link. UIShow only rewrites the description, choosing Japanese
 * or English from the GM language flag, so a language change made while the panel was closed
 * appears on the next open. gamesObjs keeps the same index order as MyGames, and UIShow depends on
 * that.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MyGamesUI : MonoBehaviour
{
    [SerializeField] CanvasGroup canvasGroup;

    [SerializeField] MyGamesDataManager myGamesDataManager;
    [SerializeField] Transform areaPar;
    [SerializeField] GameObject insAreaButton;

    List<GameObject> gamesObjs = new List<GameObject>();


    public void UIShow()
    {
        canvasGroup.alpha = 0f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        // SetUpdate(true) runs the fade on unscaled time, so it completes even when Time.timeScale
        // is 0.
        canvasGroup.DOFade(1f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
        });

        gameObject.SetActive(true);
        SingletonMonoBehaviour<GM>.Instance.UIOpenState();

        // If Start has not run yet, gamesObjs is empty and this loop does nothing; Start then
        // writes the same description text itself.
        for (int i = 0; i < gamesObjs.Count; i++)
        {
            GameObject g = gamesObjs[i];

            if (SingletonMonoBehaviour<GM>.Instance.langJP)
            {
                g.transform.Find("Info").GetComponent<TextMeshProUGUI>().text = myGamesDataManager.MyGames[i].info;
            }
            else
            {
                g.transform.Find("Info").GetComponent<TextMeshProUGUI>().text = myGamesDataManager.MyGames[i].infoEng;
            }
        }
    }
    public void UIHide()
    {
        canvasGroup.alpha = 1f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        canvasGroup.DOFade(0f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
            SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();

        });
    }
    void Start()
    {
        for (int i = 0; i < myGamesDataManager.MyGames.Count; i++)
        {
            GameObject ins = Instantiate(insAreaButton, areaPar);

            gamesObjs.Add(ins);

            // タイトル、説明、アイコン、ボタン（ストア）、プラットフォーム
            ins.transform.Find("Title").GetComponent<TextMeshProUGUI>().text = myGamesDataManager.MyGames[i].title;

            if (SingletonMonoBehaviour<GM>.Instance.langJP)
            {
                ins.transform.Find("Info").GetComponent<TextMeshProUGUI>().text = myGamesDataManager.MyGames[i].info;

            }
            else
            {
                ins.transform.Find("Info").GetComponent<TextMeshProUGUI>().text = myGamesDataManager.MyGames[i].infoEng;

            }
            ins.transform.Find("Icon").GetComponent<Image>().sprite = myGamesDataManager.MyGames[i].icon;

            // 購入数変数
            ins.transform.Find("Buy").GetComponent<TextMeshProUGUI>().text = myGamesDataManager.MyGames[i].buyCount.ToString();
            // The URL is copied into a per-iteration local because a for loop's i is a single
            // shared variable. A lambda that captured i would read MyGames.Count after the loop
            // and index out of range.
            string s = myGamesDataManager.MyGames[i].url;
            ins.transform.Find("Store").GetComponent<Button>().onClick.AddListener(() => TapStore(s));

            ins.transform.Find("Platform").GetComponent<TextMeshProUGUI>().text = myGamesDataManager.MyGames[i].platform;
        }
    }

    public void TapStore(string url)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        Application.OpenURL(url);
    }
}
