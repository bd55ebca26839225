/// <summary>
/// Closes the loading view on request and holds no other state.
/// </summary>
public class UnityLoadingMediator
{
    private readonly LoadingView _loadingView;

    public UnityLoadingMediator(LoadingView loadingView)
    {
        _loadingView = loadingView;
    }

    public void Close()
    {
        _loadingView.Close();
    }
}
