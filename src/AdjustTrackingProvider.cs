/*
 * Maps game milestones to Adjust event tokens and sends them through the Adjust SDK. Level
 * completions are reported only for the steps that have an entry in the lookup table, and every
 * other step is ignored. Each send first asks the SDK whether it is enabled, so nothing is sent
 * while it is off.
 */
using System.Collections.Generic;
using com.adjust.sdk;

public class AdjustTrackingProvider : TrackingProvider
{
    private const string INTERSTITIALS_SHOWN= "<ADJUST_EVENT_TOKEN_INTERSTITIALS_SHOWN>";
    private const string INTERSTITIALS_CLICKED= "<ADJUST_EVENT_TOKEN_INTERSTITIALS_CLICKED>";
    
    private readonly Dictionary<int, string> _levelToTrackingCall;
    

    public AdjustTrackingProvider()
    {
        // Only steps 0 through 8 and every tenth step from 18 to 48 report. For example, step 9 or
        // 17 has no entry, so TrackLevelFinished returns without sending.
        _levelToTrackingCall = new Dictionary<int, string>()
        {
            {0, "<ADJUST_EVENT_TOKEN_LEVEL_0>"},
            {1, "<ADJUST_EVENT_TOKEN_LEVEL_1>"},
            {2, "<ADJUST_EVENT_TOKEN_LEVEL_2>"},
            {3, "<ADJUST_EVENT_TOKEN_LEVEL_3>"},
            {4, "<ADJUST_EVENT_TOKEN_LEVEL_4>"},
            {5, "<ADJUST_EVENT_TOKEN_LEVEL_5>"},
            {6, "<ADJUST_EVENT_TOKEN_LEVEL_6>"},
            {7, "<ADJUST_EVENT_TOKEN_LEVEL_7>"},
            {8, "<ADJUST_EVENT_TOKEN_LEVEL_8>"},
            {18, "<ADJUST_EVENT_TOKEN_LEVEL_18>"},
            {28, "<ADJUST_EVENT_TOKEN_LEVEL_28>"},
            {38, "<ADJUST_EVENT_TOKEN_LEVEL_38>"},
            {48, "<ADJUST_EVENT_TOKEN_LEVEL_48>"}
        };
    }
    
    public void TrackLevelFinished(int levelStep)
    {
        if (!_levelToTrackingCall.ContainsKey(levelStep))
        {
            return;
        }

        DoTrack(_levelToTrackingCall[levelStep]);
    }

    public void TrackInterstitialsShown()
    {
        DoTrack(INTERSTITIALS_SHOWN);
    }

    public void TrackInterstitialsClicked()
    {
        DoTrack(INTERSTITIALS_CLICKED);
    }

    private void DoTrack(string callId)
    {
        // While the SDK reports itself disabled, every public Track call does nothing.
        if (!Adjust.isEnabled())
        {
            return;
        }

        Adjust.trackEvent(new AdjustEvent(callId));
    }
}
