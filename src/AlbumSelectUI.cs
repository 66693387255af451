/*
 * Popup for one album entry. UIShow activates it, plays Open and a click sound, fills the image
 * and text, clamps the image size and can start an image animation. UIHide plays Close only once,
 * because the tap flag blocks it until AnimeEnd deactivates the object and clears the flag.
 * AnimeEnd must therefore run after Close, or later hides do nothing.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AlbumSelectUI : MonoBehaviour
{
    [SerializeField] Animator anime;
    private bool tap = false;
    [SerializeField]
    private Image image;
    [SerializeField]
    private TextMeshProUGUI textMeshProUGUI;

    [SerializeField]
    private Animator Imageanime;
    public void UIShow(Sprite sprite, string st, string animeName)
    {
        gameObject.SetActive(true);
        // The animator is switched off before the new sprite is set, so an earlier entry's
        // animation does not drive it; it is switched back on only when a name is given.
        Imageanime.enabled = false;
        anime.Play("Open");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
        image.sprite = sprite;
        textMeshProUGUI.text = st;
        AdjustImageSize();
        // An empty name shows a still image with the animator left disabled.
        if (animeName != "")
        {
            Imageanime.enabled = true;
            Imageanime.Play(animeName);
        }
    }

    /// <summary>
    /// 表示したものをUIのサイズにあわせる
    /// </summary>
    public void AdjustImageSize()
    {
        // 元のスプライトのサイズを取得
        float originalWidth = image.sprite.rect.width;
        float originalHeight = image.sprite.rect.height;

        // アスペクト比を維持しながら新しいサイズを計算
        float adjustedWidth = CalculateAdjustedDimension(originalWidth);
        float adjustedHeight = CalculateAdjustedDimension(originalHeight);

        // 新しいサイズを適用
        image.rectTransform.sizeDelta = new Vector2(adjustedWidth, adjustedHeight);
    }
    /// <summary>
    /// Each side is clamped on its own to 100..230: 80 becomes 100, 150 stays 150, and 400 becomes
    /// 230, so a 400×150 sprite ends up 230×150.
    /// </summary>
    private float CalculateAdjustedDimension(float originalDimension)
    {
        // 適切なサイズ調整の計算
        if (originalDimension <= 100)
        {
            return 100; // 100以下の場合は最小サイズにする
        }
        else if (originalDimension > 100 && originalDimension <= 230)
        {
            return originalDimension; // そのままのサイズを使う
        }
        else
        {
            return 230; // 最大サイズの230に制限
        }
    }
    public void UIHide()
    {
        // Repeat taps before AnimeEnd return here, so Close and its sound play only once.
        if (tap)
        {
            return;
        }
        tap = true;
        anime.Play("Close");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("決定ボタンを押す2");
    }

    public void AnimeEnd()
    {
        gameObject.SetActive(false);
        tap = false;
    }
}
