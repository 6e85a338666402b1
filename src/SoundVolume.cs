/*
 * Holds a serializable mute flag and three volume levels; Init resets each level to 1 and unmutes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SoundVolume
{
    public bool Mute;
    public float BGM = 1;
    public float Voice = 1;
    public float SE = 1;

    public SoundVolume()
    { }

    public void Init()
    {
        BGM = 1;
        Voice = 1;
        SE = 1;
        Mute = false;
    }

}
