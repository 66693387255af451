/*
 * Deactivates its own object whenever AnimeEnd is called.
 */
using UnityEngine;

public class ClearUI : MonoBehaviour
{
    public void AnimeEnd()
    {
        gameObject.SetActive(false);
    }
}
