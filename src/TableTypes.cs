/*
 * Two enums, each led by a none member holding value 0.
 */
using UnityEngine;
using Newtonsoft.Json;

public enum EnFx
{
    none,
    click,
    cheer,
    tan,
    increase,
    breath,
    lose,
}

public enum EnBg
{
    none,
    bpm,
    bpm_battle,
    bpm_battle2,
}
