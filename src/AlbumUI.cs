/*
 * Album browser. The first show builds one button per area from AreaDatasBase; later shows only
 * refresh the lock and clear markers. Tapping an area tints the background, reports the area to GM
 * and rebuilds the grid with one button per album sprite of each stage, locked unless
 * GameStateManager reports it unlocked. Tapping an album sends the stage index, album index and
 * area to GM. Hiding fades out, empties the grid, then resets the colour and notifies GM.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AlbumUI : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Set on the first AreaMake, so area buttons are instantiated only once for this component.
    /// </summary>
    private bool areaMake = false;
    [SerializeField] AreaDatasBase areaDatasBase;
    [SerializeField] Transform areaPar;
    [SerializeField] GameObject insAreaButton;
    /// <summary>
    /// Last tapped area. AreaTap must set it before AlbumDataMake uses it for unlock checks and
    /// before AlbumButton passes it to GM.
    /// </summary>
    private string areaName;
    [SerializeField]
    private Image bg;
    [SerializeField]
    private Color mainColor;
    List<GameObject> areaButtons = new List<GameObject>();
    [SerializeField]
    private GameObject albumButton;
    [SerializeField]
    private Transform albumPar;

    /// <summary>
    /// Every button needs Lock and Clear children. All areas unlock together once Tuto stage 7 is
    /// cleared, and the area named Tuto is always open. Clear shows when the area's last stage is
    /// cleared, e.g. index 7 for 8 stages.
    /// </summary>
    private void AreaUnlockUpdate()
    {
        for (int i = 0; i < areaButtons.Count; i++)
        {
            GameObject lockObj = areaButtons[i].transform.Find("Lock").gameObject;
            Button button = areaButtons[i].GetComponent<Button>();
            lockObj.SetActive(true);
            button.interactable = false;
            if (SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared("Tuto", $"{7}"))
            {
                lockObj.SetActive(false);
                button.interactable = true;
            }
            if (areaButtons[i].name == "Tuto")
            {
                lockObj.SetActive(false);
                button.interactable = true;
            }

            GameObject clearObj = areaButtons[i].transform.Find("Clear").gameObject;
            clearObj.SetActive(false);
            // Button names were set to area names in AreaMake, so they serve as keys into GM's
            // stage databases; an area with no stages gives -1.
            int lastIndex = SingletonMonoBehaviour<GM>.Instance.GetStageDataBaseName(areaButtons[i].name).stages.Count - 1;
            if (SingletonMonoBehaviour<GameStateManager>.Instance.IsStageCleared(areaButtons[i].name, $"{lastIndex}"))
            {
                clearObj.SetActive(true);
            }
        }
    }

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
        // Alpha is reset so every open fades in from transparent. SetUpdate(true) runs the tween
        // on unscaled time, so it still plays when timeScale is 0.
        canvasGroup.alpha = 0;
        canvasGroup.DOFade(1, 0.2f)
            .SetUpdate(true)
           .OnComplete(() =>
            {

            });
        gameObject.SetActive(true);
    }

    public void UIHide()
    {
        canvasGroup.alpha = 1;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        canvasGroup.DOFade(0, 0.2f)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                // Deactivation and the GM notice wait for the fade, so the panel stays visible
                // while it fades out.
                gameObject.SetActive(false);
                SingletonMonoBehaviour<GM>.Instance.UIOpenStateEnd();
                bg.color = mainColor;
            });


        // The album grid is emptied at once rather than after the fade, so the next open starts
        // with no albums until an area is tapped.
        for (int i = albumPar.childCount - 1; i >= 0; i--)
        {
            Destroy(albumPar.GetChild(i).gameObject);
        }
    }

    private void AreaMake()
    {
        areaMake = true;
        for (int i = 0; i < areaDatasBase.areas.Count; i++)
        {
            GameObject areaObj = Instantiate(insAreaButton, areaPar);
            areaObj.name = areaDatasBase.areas[i].areaName;
            areaButtons.Add(areaObj);
            Button button = areaObj.GetComponent<Button>();
            string sname = areaDatasBase.areas[i].areaName;
            button.onClick.AddListener(() =>
            {
                AreaTap(sname);
            });
            areaObj.GetComponent<Image>().sprite = areaDatasBase.areas[i].areaSprite;
        }
        AreaUnlockUpdate();

    }

    public void AreaTap(string st)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        areaName = st;
        SingletonMonoBehaviour<GM>.Instance.AreaSelect(areaName);
        bg.DOColor(GetAreaColorByName(areaName), 0.2f);
        AlbumDataMake(areaName);
    }
    /// <summary>
    /// Returns mainColor when there is no database or no area of that name; if names repeat, the
    /// first match wins.
    /// </summary>
    Color GetAreaColorByName(string areaName)
    {
        if (areaDatasBase == null) return mainColor;

        AreaDatas area = areaDatasBase.areas.FirstOrDefault(area => area.areaName == areaName);
        if (area != null)
        {
            return area.areaColor;
        }

        return mainColor;
    }

    /// <summary>
    /// ステージ情報を表示させる
    /// </summary>
    /// <param name="st"></param>
    private void AlbumDataMake(string st)
    {
        for (int i = albumPar.childCount - 1; i >= 0; i--)
        {
            Destroy(albumPar.GetChild(i).gameObject);
        }

        List<StageData> s = SingletonMonoBehaviour<GM>.Instance.GetStageDataBaseName(st).stages;

        for (int i = 0; i < s.Count; i++)
        {
            // Sprites come from GetStageDataBase() at the same index i rather than from the area's
            // own list, so that database needs at least as many stages as the area.
            Sprite[] album = SingletonMonoBehaviour<GM>.Instance.GetStageDataBase().stages[i].albumData.albumSprite;
            for (int k = 0; k < album.Length; k++)
            {
                GameObject albumObj = Instantiate(albumButton, albumPar);
                Button albumButtonComponent = albumObj.GetComponent<Button>();
                // Per-iteration copies, so each listener keeps its own indexes instead of the
                // loop's final values.
                int stageNum = i;
                int albumNum = k;
                albumButtonComponent.onClick.AddListener(() =>
                {
                    AlbumButton(stageNum, albumNum);
                });
                Image image = albumObj.GetComponent<Image>();

                image.sprite = album[k];
                albumObj.GetComponent<Button>().interactable = false;

                // A locked album shows as a black silhouette and can't be tapped. Stage 2, album 1
                // unlocks only when GetCheckUnlock(areaName, "2", 1) is true.
                image.color = Color.black;
                if (SingletonMonoBehaviour<GameStateManager>.Instance.GetCheckUnlock(areaName, $"{i}", k))
                {
                    image.color = Color.white;
                    albumObj.GetComponent<Button>().interactable = true;
                }

            }

        }
    }

    public void AlbumButton(int stageNum, int albumNum)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        SingletonMonoBehaviour<GM>.Instance.SelectAlbumButton(albumNum, areaName, stageNum);
    }
}
