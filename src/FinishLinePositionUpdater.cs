/// <summary>
/// Copies the level's current finish line position into the config's FinishLineX and FinishLineY
/// whenever UpdateConfig runs.
/// </summary>
public class FinishLinePositionUpdater : IConfigUpdater {
    private readonly Level _level;

    public FinishLinePositionUpdater(Level level) {
        _level = level;
    }
    public void UpdateConfig(LevelConfig levelConfig) {
        _level.GetFinishLinePosition(out float x, out float y);
        levelConfig.FinishLineX = x;
        levelConfig.FinishLineY = y;
    }
}
