using System;

/// <summary>
/// The cheat menu as the app runner sees it: level choices, reloads and whether a finished level
/// moves on to the next one.
/// </summary>
public abstract class CheatMediator
{
    public event Action<int> OnLevelSelected = a => { };
    public event Action OnReloadRequested = () => { };

    public bool PlayNextLevel { get; protected set; } = true;

    public abstract void Setup(LevelList levelList);

    public abstract void ReloadFinished();

    protected void SelectLevel(int levelStep)
    {
        OnLevelSelected(levelStep);
    }

    protected void RequestReload()
    {
        OnReloadRequested();
    }
}
