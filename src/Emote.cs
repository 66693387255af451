/*
 * Plays the Animator state named by the string, and EndAnime hides the object afterwards.
 */
using TMPro;
using UnityEngine;

public class Emote : MonoBehaviour
{
    [SerializeField] Animator anime;
    public void SetEmote(string st)
    {
        anime.Play(st);
    }

    public void EndAnime()
    {
        this.gameObject.SetActive(false);
    }
}
