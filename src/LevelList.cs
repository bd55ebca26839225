/*
 * Serializable ordered list of level numbers that level steps index into.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelList
{
    public List<int> Levels;
}
