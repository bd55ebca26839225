/// <summary>
/// Copies one part of the edited scene into the level config before saving.
/// </summary>
public interface IConfigUpdater
{
    void UpdateConfig(LevelConfig levelConfig);
}
