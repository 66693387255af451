/*
 * Serializable volume settings; Reset sets both levels to 1, not the 0.5 field defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundVolume
{
    public float bgm = 0.5f;
    public float se = 0.5f;
    public bool mute = false;

    public void Reset()
    {
        bgm = 1f;
        se = 1f;
        mute = false;
    }
}
