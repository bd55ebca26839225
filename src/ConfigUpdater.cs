/// <summary>
/// Forwards one LevelConfig to four injected updaters in a fixed order: avatar spawn, finish line,
/// hooks, then terrain. Each one changes the same config object in place. The constructor makes no
/// null checks, so all four arguments must be non-null before UpdateConfig is called.
/// </summary>
public class ConfigUpdater : IConfigUpdater {
    private readonly IConfigUpdater _avatarSpawnPositionUpdater;
    private readonly IConfigUpdater _finishLinePositionUpdater;
    private readonly IConfigUpdater _hookConfigUpdater;
    private readonly IConfigUpdater _terrainConfigUpdater;
    
    public ConfigUpdater(IConfigUpdater avatarSpawnPositionUpdater, 
                         IConfigUpdater finishLinePositionUpdater,
                         IConfigUpdater hookConfigUpdater,
                         IConfigUpdater terrainConfigUpdater) {
        _avatarSpawnPositionUpdater = avatarSpawnPositionUpdater;
        _finishLinePositionUpdater = finishLinePositionUpdater;
        _hookConfigUpdater = hookConfigUpdater;
        _terrainConfigUpdater = terrainConfigUpdater;
    }

    public void UpdateConfig(LevelConfig levelConfig) {
        _avatarSpawnPositionUpdater.UpdateConfig(levelConfig);
        _finishLinePositionUpdater.UpdateConfig(levelConfig);
        _hookConfigUpdater.UpdateConfig(levelConfig);
        _terrainConfigUpdater.UpdateConfig(levelConfig);
    }
}
