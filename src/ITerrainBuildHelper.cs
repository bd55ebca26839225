/// <summary>
/// Marks a builder of level drawables; nothing is called through it yet.
/// </summary>
public interface ITerrainBuildHelper
{
}
