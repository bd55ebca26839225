/// <summary>
/// Analytics for finished levels and for shown or clicked interstitials.
/// </summary>
public interface ITracker
{
    void TrackLevelFinished(int levelStep);
    void TrackInterstitialsShown();
    void TrackInterstitialsClicked();
}
