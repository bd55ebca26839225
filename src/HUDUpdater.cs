/// <summary>
/// What the level tells the HUD while it is played.
/// </summary>
public interface HUDUpdater
{
    void SetThemesAndSkinsVisibility(bool value);
    void SetLevelCompletion(float percent);
}
