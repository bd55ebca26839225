/// <summary>
/// Production builds have no cheat menu: the view is hidden and nothing reaches the game.
/// </summary>
public class DummyCheatMediator : CheatMediator
{
    private readonly CheatView _cheatView;

    public DummyCheatMediator(CheatView cheatView)
    {
        _cheatView = cheatView;
        _cheatView.gameObject.SetActive(false);
    }

    public override void Setup(LevelList levelList)
    {
        _cheatView.gameObject.SetActive(false);
    }

    public override void ReloadFinished()
    {
        _cheatView.gameObject.SetActive(false);
    }
}
