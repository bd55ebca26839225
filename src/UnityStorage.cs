/*
 * Keeps the level step, the interstitial cooldown, the theme and the skin in PlayerPrefs under
 * fixed keys, reading and writing on every access with no cache. Missing keys give 0 for the
 * integers and 30 seconds for the cooldown, so a fresh install starts at step 0 with theme 0 and
 * skin 0.
 */
using UnityEngine;

/// <summary>
/// Keeps the stored values in PlayerPrefs.
/// </summary>
public class UnityStorage : Storage
{
    private const string CURRENT_LEVEL_STEP = "CurrentLevelStep";
    private const string INTERSTITIAL_COOLDOWN = "InterstitialCooldown";
    private const string SELECTED_THEME = "SelectedTheme";
    private const string SELECTED_SKIN = "SelectedSkin";
    private const float DEFAULT_INTERSTITIAL_COOLDOWN = 30f;

    public override int CurrentLevelStep
    {
        get { return PlayerPrefs.GetInt(CURRENT_LEVEL_STEP, 0); }
        set { PlayerPrefs.SetInt(CURRENT_LEVEL_STEP, value); }
    }

    public override float InterstitialCooldown
    {
        get { return PlayerPrefs.GetFloat(INTERSTITIAL_COOLDOWN, DEFAULT_INTERSTITIAL_COOLDOWN); }
        // The Firebase loader writes this value once its fetch succeeds; until then, reads return
        // the 30-second default.
        set { PlayerPrefs.SetFloat(INTERSTITIAL_COOLDOWN, value); }
    }

    public override int SelectedTheme
    {
        get { return PlayerPrefs.GetInt(SELECTED_THEME, 0); }
        set { PlayerPrefs.SetInt(SELECTED_THEME, value); }
    }

    public override int SelectedSkin
    {
        get { return PlayerPrefs.GetInt(SELECTED_SKIN, 0); }
        set { PlayerPrefs.SetInt(SELECTED_SKIN, value); }
    }
}
