/// <summary>
/// The development cheat menu: the level dropdown follows the level shown and starts the level
/// chosen, reload fetches the levels again, and "play next level" can be switched off.
/// </summary>
public class UnityCheatMediator : CheatMediator
{
    private readonly CheatView _cheatView;
    private readonly Level _level;
    private readonly Storage _storage;

    public UnityCheatMediator(CheatView cheatView, Level level, Storage storage)
    {
        _cheatView = cheatView;
        _level = level;
        _storage = storage;
    }

    public override void Setup(LevelList levelList)
    {
        _cheatView.Setup(levelList, _storage);
        _cheatView.PlayNext = true;
        _cheatView.OnLevelSelected += SelectLevel;
        _cheatView.OnReloadTapped += RequestReload;
        _cheatView.OnPlayNextLevelWhenLevelFinishesChanged += HandlePlayNextChanged;
        _level.OnLevelStarted += HandleLevelStarted;
    }

    public override void ReloadFinished()
    {
        _cheatView.IsReloadButtonEnabled = true;
    }

    private void HandlePlayNextChanged(bool isOn)
    {
        PlayNextLevel = isOn;
    }

    private void HandleLevelStarted(LevelConfig levelConfig)
    {
        _cheatView.ForceCurrentLevelId(levelConfig.Id);
    }
}
