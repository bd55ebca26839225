/// <summary>
/// Marks a generated terrain; nothing is called through it yet.
/// </summary>
public interface TerrainWrapper
{
}
