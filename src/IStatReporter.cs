/// <summary>
/// Marks a source of gameplay statistics; nothing is read through it yet.
/// </summary>
public interface IStatReporter
{
}
