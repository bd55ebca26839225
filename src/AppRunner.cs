/// <summary>
/// Runs the game: gets the levels, starts the stored level step and, on each finished level, tracks
/// it, moves on, asks for an interstitial and fades into the next level.
/// </summary>
public class AppRunner
{
    private readonly UnityGameplayMediator _gameplayMediator;
    private readonly Storage _storage;
    private readonly LevelGateway _levelGateway;
    private readonly UnityLoadingMediator _loadingMediator;
    private readonly UnityInBetweenLevelsMediator _inBetweenMediator;
    private readonly Level _level;
    private readonly UnityMarketMediator _marketMediator;
    private readonly IAdsService _adsService;
    private readonly ITracker _tracker;
    private readonly CheatMediator _cheatMediator;

    /// <summary>
    /// These stay null until the first GetLevels callback fills them, so StartCurrentLevel cannot
    /// run before that callback.
    /// </summary>
    private LevelConfigRetriever _levels;
    private PhysicsConfig _physicsConfig;

    public AppRunner(UnityGameplayMediator gameplayMediator, Storage storage, LevelGateway levelGateway,
                     UnityLoadingMediator loadingMediator, UnityInBetweenLevelsMediator inBetweenMediator, Level level,
                     UnityMarketMediator marketMediator, IAdsService adsService, ITracker tracker, CheatMediator cheatMediator)
    {
        _gameplayMediator = gameplayMediator;
        _storage = storage;
        _levelGateway = levelGateway;
        _loadingMediator = loadingMediator;
        _inBetweenMediator = inBetweenMediator;
        _level = level;
        _marketMediator = marketMediator;
        _adsService = adsService;
        _tracker = tracker;
        _cheatMediator = cheatMediator;
    }

    public void RunApp()
    {
        // The handlers are attached before the levels are requested, so they are in place when the
        // first level starts; theme and skin picks go straight to the gameplay mediator.
        _level.OnLevelFinished += HandleLevelFinished;
        _marketMediator.OnThemeSelected += _gameplayMediator.ApplyTheme;
        _marketMediator.OnSkinSelected += _gameplayMediator.ApplySkin;
        _cheatMediator.OnLevelSelected += HandleCheatLevelSelected;
        _cheatMediator.OnReloadRequested += HandleReloadRequested;

        _levelGateway.GetLevels((levels, physicsConfig) =>
        {
            _levels = levels;
            _physicsConfig = physicsConfig;
            // The cheat menu gets the level list before the first level starts, and the loading
            // screen closes only after that level has been started.
            _cheatMediator.Setup(levels.LevelList);
            StartCurrentLevel();
            _loadingMediator.Close();
        });
    }

    /// <summary>
    /// Steps past the end of the level list wrap around it.
    /// </summary>
    private void StartCurrentLevel()
    {
        // The step is read from storage on every call, so a change made by HandleLevelFinished or
        // by a cheat pick applies to the next start.
        var levelStep = _storage.CurrentLevelStep;
        _gameplayMediator.StartLevel(levelStep, _levels.GetLevelConfig(levelStep), _physicsConfig);
    }

    private void HandleLevelFinished()
    {
        var levelStep = _storage.CurrentLevelStep;
        _tracker.TrackLevelFinished(levelStep);
        // With the cheat toggle off, the step stays where it is and the same level is played
        // again; for example, step 4 stays 4 instead of becoming 5.
        if (_cheatMediator.PlayNextLevel)
        {
            _storage.CurrentLevelStep = levelStep + 1;
        }

        _adsService.ShowInterstitial();
        // The next level starts while the screen is black during the fade, and nothing runs when
        // the fade ends.
        _inBetweenMediator.ShowAndHide(StartCurrentLevel, () => { });
    }

    private void HandleCheatLevelSelected(int levelStep)
    {
        // The pick is stored before the level starts, so it also becomes the step the game resumes
        // from; it starts at once, with no fade and no interstitial.
        _storage.CurrentLevelStep = levelStep;
        StartCurrentLevel();
    }

    private void HandleReloadRequested()
    {
        // A reload replaces the level data, restarts the current step and then re-enables the
        // cheat menu; unlike RunApp, it does not call the cheat Setup again.
        _levelGateway.GetLevels((levels, physicsConfig) =>
        {
            _levels = levels;
            _physicsConfig = physicsConfig;
            StartCurrentLevel();
            _cheatMediator.ReloadFinished();
        });
    }
}
