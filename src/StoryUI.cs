/*
 * Lists every area from AreaDatasBase. When an area is tapped, it tints the background with that
 * area's colour and fills buttonPar with one numbered button per stage. Area buttons are named
 * after their area, and that name is the key passed to GM and GameStateManager for stage data and
 * clear checks. areaName remembers the last tapped area so StoryButton can send it along with the
 * zero-based stage index. Closing destroys the stage buttons and resets the background after the
 * fade.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Story replay screen; area buttons are built once, then only their lock and clear marks are
/// refreshed on later opens.
/// </summary>
public class StoryUI : MonoBehaviour
{
    [SerializeField] CanvasGroup canvasGroup;

    bool areaMake;
    [SerializeField] AreaDatasBase areaDatasBase;
    [SerializeField] Transform areaPar;
    [SerializeField] GameObject insAreaButton;

    List<GameObject> areaButtons = new List<GameObject>();

    string areaName;
    [SerializeField] Image bg;
    [SerializeField] Color mainColor;
    [SerializeField] Transform buttonPar;
    [SerializeField] GameObject buttonPrefab;

    public void UIShow()
    {
        if (!areaMake)
        {
            AreaMake();
        }
        else
        {
            AreaUnlockUpdate();
        }

        canvasGroup.alpha = 0f;

        canvasGroup.DOFade(1f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
        });
        gameObject.SetActive(true);
    }
    public void UIHide()
    {
        canvasGroup.alpha = 1f;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        canvasGroup.DOFade(0f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
            SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();

            bg.color = mainColor;
        });


        // Stage buttons are removed as soon as hiding starts, while the background colour is only
        // reset once the fade ends.
        for (int i = buttonPar.childCount - 1; i >= 0; i--)
        {
            Destroy(buttonPar.GetChild(i).gameObject);
        }
    }

    void AreaUnlockUpdate()
    {
        for (int i = 0; i < areaButtons.Count; i++)
        {
            GameObject lockObj = areaButtons[i].transform.Find("Lock").gameObject;
            Button button = areaButtons[i].GetComponent<Button>();

            lockObj.SetActive(true);
            button.interactable = false;

            // Any area is unlocked once the Tuto area's stage key "7" is cleared, and the area
            // named Tuto is unlocked regardless by the next check.
            if (SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared("Tuto", 7.ToString()))
            {
                lockObj.SetActive(false);
                button.interactable = true;
            }
            if (areaButtons[i].name == "Tuto")
            {
                lockObj.SetActive(false);
                button.interactable = true;

            }

            GameObject clear = areaButtons[i].transform.Find("Clear").gameObject;
            clear.SetActive(false);

            // The clear mark checks the last stage's zero-based key. For example, an area with 10
            // stages shows the mark when key "9" is cleared.
            int lastIndex = SingletonMonoBehaviour<GM>.Instance.GetStageDataBaseName(areaButtons[i].name).stages.Count - 1;

            if (SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared(areaButtons[i].name, lastIndex.ToString()))
            {
                clear.SetActive(true);
            }



        }
    }

    void AreaMake()
    {
        areaMake = true;
        for (int i = 0; i < areaDatasBase.areas.Count; i++)
        {
            GameObject ins = Instantiate(insAreaButton, areaPar);

            ins.name = areaDatasBase.areas[i].areaName;
            areaButtons.Add(ins);
            Button button = ins.GetComponent<Button>();
            string s = areaDatasBase.areas[i].areaName;
            // s is copied per iteration because a lambda capturing the shared for variable i would
            // read areas.Count after the loop ends.
            button.onClick.AddListener(() => AreaTap(s));

            ins.GetComponent<Image>().sprite = areaDatasBase.areas[i].areaSprite;
        }

        AreaUnlockUpdate();
    }
    public void AreaTap(string st)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        areaName = st;
        SingletonMonoBehaviour<GM>.Instance.AreaSelect(areaName);

        bg.DOColor(GetAreaColorByName(areaName), 0.2f);

        StoryMake(st);
    }
    void StoryMake(string st)
    {
        // Destroy takes effect at the end of the frame, so the old buttons are still children of
        // buttonPar while the new ones are added below them.
        for (int i = buttonPar.childCount - 1; i >= 0; i--)
        {
            Destroy(buttonPar.GetChild(i).gameObject);
        }
        List<StageData> dataBase = SingletonMonoBehaviour<GM>.Instance.GetStageDataBaseName(st).stages;

        for (int i = 0; i < dataBase.Count; i++)
        {

            GameObject ins = Instantiate(buttonPrefab, buttonPar);

            // The colour comes from areaName, which AreaTap sets to the same value as st just
            // before calling this method.
            ins.GetComponent<Image>().color = GetAreaColorByName(areaName);


            ins.transform.Find("Num").gameObject.GetComponent<TextMeshProUGUI>().text = (i + 1).ToString();
            ins.transform.Find("Album").gameObject.GetComponent<TextMeshProUGUI>().text = "";

            // buttonNum is a per-iteration copy, so each listener passes its own index.
            int buttonNum = i;
            ins.GetComponent<Button>().onClick.AddListener(() => StoryButton(buttonNum));

            ins.transform.Find("Select").gameObject.SetActive(false);
            ins.transform.Find("Lock").gameObject.SetActive(true);
            // Stage i unlocks when the previous stage (key i - 1) is cleared; for example, button 3
            // (i = 2) checks key "1". Stage 0 is always open.
            if (i == 0)
            {
                ins.transform.Find("Lock").gameObject.SetActive(false);

            }
            else if (SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared(st, (i - 1).ToString()))
            {
                ins.transform.Find("Lock").gameObject.SetActive(false);

            }
        }
    }
    private Color GetAreaColorByName(string areaName)
    {
        if (areaDatasBase == null) return mainColor;

        // FirstOrDefault returns null when nothing matches, which falls through to mainColor. If
        // names are duplicated, the first entry's colour is used.
        AreaDatas foundArea = areaDatasBase.areas.FirstOrDefault(area => area.areaName == areaName);
        if (foundArea != null)
        {
            return foundArea.areaColor;
        }
        else
        {
            return mainColor; // 見つからない場合はメインカラーを返す
        }
    }
    public void StoryButton(int num) // ストーリー開始
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");

        // num is the zero-based stage index, so the button labelled 1 sends 0.
        SingletonMonoBehaviour<GM>.Instance.StoryCheck(areaName, num);
    }

}
