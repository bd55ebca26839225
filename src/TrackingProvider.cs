/// <summary>
/// One analytics service that Tracker sends its calls on to.
/// </summary>
public interface TrackingProvider
{
    void TrackLevelFinished(int levelStep);
    void TrackInterstitialsShown();
    void TrackInterstitialsClicked();
}
