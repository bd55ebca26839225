/// <summary>
/// What the game keeps between runs: the level step, the interstitial cooldown and the chosen theme
/// and skin.
/// </summary>
public abstract class Storage
{
    public abstract int CurrentLevelStep { get; set; }

    /// <summary>
    /// Seconds between interstitials: Firebase's value once it answered, else a default.
    /// </summary>
    public abstract float InterstitialCooldown { get; set; }

    public abstract int SelectedTheme { get; set; }

    public abstract int SelectedSkin { get; set; }
}
