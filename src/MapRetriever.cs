using System;

/// <summary>
/// Gives the ordered list of level numbers to play.
/// </summary>
public interface MapRetriever
{
    void GetMap(Action<LevelList> onLoaded);
}
