/*
 * Starts a level: applies the stored theme and skin, shows the one-based level number on the HUD,
 * tells the tutorial the step, then starts the level and marks the game active. The runner also
 * calls ApplyTheme and ApplySkin directly whenever the market reports a pick.
 */
using System.Collections.Generic;
using com.lorsaro.theme;

public class UnityGameplayMediator
{
    private readonly Level _level;
    private readonly HUDView _hudView;
    private readonly Storage _storage;
    private readonly TutorialView _tutorialView;
    private readonly List<VisualThemeData> _visualThemes;

    public UnityGameplayMediator(Level level, HUDView hudView, Storage storage, TutorialView tutorialView, List<VisualThemeData> visualThemes)
    {
        _level = level;
        _hudView = hudView;
        _storage = storage;
        _tutorialView = tutorialView;
        _visualThemes = visualThemes;
        // The HUD view also serves as the level's HUD updater.
        _level.HudUpdater = hudView;
    }

    /// <summary>
    /// The theme goes first, since hooks take it when they are created.
    /// </summary>
    public void StartLevel(int levelStep, LevelConfig levelConfig, PhysicsConfig physicsConfig)
    {
        ApplyTheme(_storage.SelectedTheme);
        ApplySkin(_storage.SelectedSkin);
        // Steps count from 0 and the HUD counts from 1, so step 0 shows level 1.
        _hudView.SetLevel(levelStep + 1);
        _tutorialView.StartLevelStep(levelStep);
        _level.StartLevel(levelConfig, physicsConfig);
        _level.IsGameActive = true;
    }

    public void ApplyTheme(int themeIndex)
    {
        // The index must fall inside the theme list; an out-of-range stored value makes the list
        // indexer throw.
        var theme = _visualThemes[themeIndex];
        _level.ApplyTheme(theme);
        _hudView.ApplyTheme(theme.ProgressBar, theme.PauseData);
    }

    public void ApplySkin(int skinIndex)
    {
        _level.ApplySkin(skinIndex);
    }
}
