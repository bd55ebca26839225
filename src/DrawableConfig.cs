/*
 * Serializable level data: a drawable's id, position and element list, and a hook's id and
 * position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DrawableConfig
{
    public int Id;
    public float X;
    public float Y;
    public List<DrawableBlockElementConfig> Elements;
}

[Serializable]
public class HookConfig
{
    public int Id;
    public float X;
    public float Y;
}
