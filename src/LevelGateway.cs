using System;

/// <summary>
/// A source of levels: hands back the level list with its configs and the physics config.
/// </summary>
public interface LevelGateway
{
    void GetLevels(Action<LevelConfigRetriever, PhysicsConfig> onLoaded);
}
