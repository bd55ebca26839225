/*
 * Fans each tracking call out to every provider in its list, in order. The constructor puts only
 * an Adjust provider in that list, and callers see only ITracker.
 */
using System.Collections.Generic;

public class Tracker : ITracker
{
    private readonly List<TrackingProvider> _providers;

    public Tracker()
    {
        _providers = new List<TrackingProvider>()
        {
            new AdjustTrackingProvider()
        };
    }

    public void TrackLevelFinished(int levelStep)
    {
        _providers.ForEach(x => x.TrackLevelFinished(levelStep));
    }

    public void TrackInterstitialsShown()
    {
        _providers.ForEach(x => x.TrackInterstitialsShown());
    }

    public void TrackInterstitialsClicked()
    {
        _providers.ForEach(x => x.TrackInterstitialsClicked());
    }
}
