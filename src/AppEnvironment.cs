/// <summary>
/// A process-wide flag, true by default, that UnityRunner reads to choose its production level
/// loading and its dummy cheats.
/// </summary>
public class AppEnvironment
{
    public static bool IsProduction = true;
}
