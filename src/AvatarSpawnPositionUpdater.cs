/// <summary>
/// Copies the level's current avatar spawn position into the config's SpawnX and SpawnY whenever
/// UpdateConfig runs.
/// </summary>
public class AvatarSpawnPositionUpdater : IConfigUpdater {
    private readonly Level _level;

    public AvatarSpawnPositionUpdater(Level level) {
        _level = level;
    }

    public void UpdateConfig(LevelConfig levelConfig) {
        _level.GetSpawnPosition(out float x, out float y);
        levelConfig.SpawnX = x;
        levelConfig.SpawnY = y;
    }
}
