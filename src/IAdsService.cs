public interface IAdsService
{
    /// <summary>
    /// Shows an interstitial unless the cooldown since the last one is still running.
    /// </summary>
    void ShowInterstitial();
}
