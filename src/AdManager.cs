using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows interstitials no more often than the cooldown allows and reports them to the tracker.
/// </summary>
public class AdManager : MonoBehaviour, IAdsService, IUnityAdsShowListener
{
    private const string INTERSTITIAL_PLACEMENT = "Interstitial";

    /// <summary>
    /// Seconds that must pass after an interstitial before the next one shows.
    /// </summary>
    public static float interstitialCooldown;

    private float _lastInterstitialTime;
    private bool _hasShownInterstitial;

    public ITracker Tracker { private get; set; }

    public void ShowInterstitial()
    {
        if (_hasShownInterstitial && Time.time - _lastInterstitialTime < interstitialCooldown)
        {
            return;
        }

        _hasShownInterstitial = true;
        _lastInterstitialTime = Time.time;
        Advertisement.Show(INTERSTITIAL_PLACEMENT, this);
    }

    public void OnUnityAdsShowStart(string placementId)
    {
        Tracker.TrackInterstitialsShown();
    }

    public void OnUnityAdsShowClick(string placementId)
    {
        Tracker.TrackInterstitialsClicked();
    }
}
