using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The levels bundled with the game: FakeMapRetriever's list, the level files and Physics.json
/// beside them in StreamingAssets/Levels.
/// </summary>
public class OfflineLevelLoader : LevelGateway
{
    public void GetLevels(Action<LevelConfigRetriever, PhysicsConfig> onLoaded)
    {
        new FakeMapRetriever().GetMap(levelList =>
        {
            var physicsPath = Application.streamingAssetsPath + "/Levels/Physics.json";
            var physicsConfig = JsonUtility.FromJson<PhysicsConfig>(File.ReadAllText(physicsPath));
            onLoaded(new LevelConfigRetriever(levelList), physicsConfig);
        });
    }
}
