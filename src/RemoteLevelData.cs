using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the levels of a remote store that keeps each level as JSON under a Level_N key and the
/// physics under Physics; the level list is the numbers of the Level_N keys, ascending.
/// </summary>
public static class RemoteLevelData
{
    public const string LEVEL_PREFIX = "Level_";
    private const string PHYSICS_KEY = "Physics";

    public static void Read(IEnumerable<string> keys, Func<string, string> read, Action<LevelConfigRetriever, PhysicsConfig> onLoaded)
    {
        var levels = keys.Where(key => key.StartsWith(LEVEL_PREFIX))
                         .Select(key => int.Parse(key.Substring(LEVEL_PREFIX.Length)))
                         .OrderBy(level => level)
                         .ToList();
        var retriever = new LevelConfigRetriever(new LevelList { Levels = levels });
        foreach (var level in levels)
        {
            retriever.SetLevelConfig(JsonUtility.FromJson<LevelConfig>(read(LEVEL_PREFIX + level)));
        }

        onLoaded(retriever, JsonUtility.FromJson<PhysicsConfig>(read(PHYSICS_KEY)));
    }
}
