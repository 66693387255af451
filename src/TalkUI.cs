/*
 * Dialogue player. SetDialogue loads a TalkData and shows its first line, and each NextButton call
 * shows the next line until the list ends in TalkEnd. A line sets the name, image and sound,
 * lights the speaking side and dims the other, and types its text one letter at a time. TalkEnd
 * notifies GM at once and hides the panel half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TalkUI : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI dialogueText;

    private List<TalkDataInfo> dialogue;
    [SerializeField]
    private Image bgImage;
    private int index;
    private bool talkNow = false;
    private float wait = 0.3f;
    private Coroutine typingCoroutine;

    [SerializeField]
    private Image left;
    [SerializeField]
    private Image right;
    [SerializeField]
    private Sprite noCharaSprite;

    [SerializeField]
    private Animator leftAnime;
    [SerializeField]
    private Animator rightAnime;
    [SerializeField]
    private Animator leftEmoteAnime;
    [SerializeField]
    private Animator rightEmoteAnime;

    [SerializeField]
    private Image imegeShow;
    private void Update()
    {
        if (!talkNow)
        {
            return;
        }

        if (wait > 0)
        {
            wait -= Time.deltaTime;
            return;
        }
    }

    /// <summary>
    /// 次へボタン
    /// </summary>
    public void NextButton()
    {
        ShowNextDialogue(); // ダイアログを表示
    }

    /// <summary>
    /// Portraits are blanked so the previous conversation's speakers don't linger. An empty talks
    /// list makes the first ShowNextDialogue call end the talk at once.
    /// </summary>
    public void SetDialogue(TalkData d)
    {
        left.sprite = noCharaSprite;
        right.sprite = noCharaSprite;
        dialogue = d.talks;
        SingletonMonoBehaviour<UIManager>.Instance.talkUI.gameObject.SetActive(true);

        bgImage.sprite = d.talkBG;
        index = 0;
        talkNow = true;

        ShowNextDialogue();
    }

    /// <summary>
    /// Vertical nudges keyed by the sprite's rounded pixel width: 192 wide moves down 30 and 128
    /// wide moves down 50; other widths stay at y = 0.
    /// </summary>
    private readonly Dictionary<int, float> yOffsets = new Dictionary<int, float>
{
    { 192, -30f },
    { 128, -50f }
};

    /// <summary>
    /// y is reset first so offsets from earlier lines on the same Image don't add up.
    /// </summary>
    private void ChangeSpriteSize(Image uiImage)
    {
        RectTransform imageRectTransform = uiImage.GetComponent<RectTransform>();

        // Y位置をいったん0に戻す
        Vector2 pos = imageRectTransform.anchoredPosition;
        pos.y = 0;
        imageRectTransform.anchoredPosition = pos;

        // 元の画像サイズを取得して、UI要素のサイズを設定
        uiImage.SetNativeSize();

        // 画像の幅を取得
        int width = Mathf.RoundToInt(uiImage.sprite.rect.width);

        // 幅に応じて位置オフセットを変更
        float yOffset = 0;
        if (yOffsets.TryGetValue(width, out yOffset))
        {
            pos = imageRectTransform.anchoredPosition;
            pos.y += yOffset;
            imageRectTransform.anchoredPosition = pos;
        }
    }

    /// <summary>
    /// ダイアログ内容を次へ切り替え
    /// </summary>
    private void ShowNextDialogue()
    {
        // index always points at the next unshown line.
        if (index < dialogue.Count)
        {
            // Stops the previous line's typing so two coroutines never write the text; a tap
            // mid-line drops the rest of that line.
            if (typingCoroutine != null)
            {
                StopCoroutine(typingCoroutine);
            }
            nameText.text = dialogue[index].charaName;
            // Hidden each line, so an earlier line's image disappears unless this line sets one.
            imegeShow.gameObject.SetActive(false);
            if (dialogue[index].showImage != null)
            {
                imegeShow.gameObject.SetActive(true);
                imegeShow.sprite = dialogue[index].showImage;
            }

            if (dialogue[index].seName != "")
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(dialogue[index].seName);
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
            }
            if (dialogue[index].left)
            {
                // A line without a portrait (narration) shows the no-character sprite.
                left.sprite = dialogue[index].charaImage != null ? dialogue[index].charaImage : noCharaSprite;
                left.color = Color.white;
                // The listening side is dimmed to 70% grey and keeps the sprite from its last
                // line.
                right.color = new Color(0.7f, 0.7f, 0.7f, 1f);

                if (dialogue[index].talkAnimeName != TalkAnimeName.未設定)
                {
                    // Normalized time 0 restarts the state even when it is already playing.
                    leftAnime.Play(dialogue[index].talkAnimeName.ToString(), 0, 0);
                }
                ChangeSpriteSize(left);

            }
            else
            {
                right.sprite = dialogue[index].charaImage != null ? dialogue[index].charaImage : noCharaSprite;
                right.color = Color.white;
                left.color = new Color(0.7f, 0.7f, 0.7f, 1f);

                if (dialogue[index].talkAnimeName != TalkAnimeName.未設定)
                {
                    rightAnime.Play(dialogue[index].talkAnimeName.ToString(), 0, 0);
                }
                ChangeSpriteSize(right);
            }

            string sentence = dialogue[index].sentences;
            if (!SingletonMonoBehaviour<GM>.Instance.langJP)
            {
                sentence = dialogue[index].sentencesEng;
            }
            typingCoroutine = StartCoroutine(TypeSentence(sentence)); // 文章をタイプ
            // index moves on as typing starts, so a tap during typing goes to the following line.
            index++;  // 次のダイアログへ進む

            wait = 0.3f;
        }
        else
        {
            TalkEnd();  // ダイアログ終了
        }
    }

    /// <summary>
    /// 文字送りの表示演出
    /// </summary>
    /// <param name="sentence"></param>
    /// <returns></returns>
    IEnumerator TypeSentence(string sentence)
    {
        dialogueText.text = "";  // 最初は空にする
        // Each wait lasts at least one frame, so at 60 fps a 100-letter line takes about 1.7 s
        // rather than 1 s.
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;  // 1文字ずつ追加
            yield return new WaitForSeconds(0.01f);  // 指定した時間だけ待つ
        }

    }

    /// <summary>
    /// 会話終了時の処理
    /// </summary>
    public void TalkEnd()
    {
        // Calls after the end return here until SetDialogue sets talkNow again.
        if (!talkNow)
        {
            return;
        }
        if (typingCoroutine != null)
        {
            StopCoroutine(typingCoroutine);
        }
        talkNow = false;
        // GM is told before the 0.5 s delay, while the panel is still visible.
        SingletonMonoBehaviour<GM>.Instance.EndTalk();
        StartCoroutine(End());
    }

    private IEnumerator End()
    {
        yield return new WaitForSeconds(0.5f);
        dialogueText.text = "";
        SingletonMonoBehaviour<UIManager>.Instance.talkUI.gameObject.SetActive(false);
        left.sprite = noCharaSprite;
        right.sprite = noCharaSprite;
        leftEmoteAnime.gameObject.SetActive(false);
        rightEmoteAnime.gameObject.SetActive(false);
        imegeShow.gameObject.SetActive(false);
    }

    /// <summary>
    /// スキップボタン
    /// </summary>
    public void SkipButton()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        TalkEnd();
    }
}
