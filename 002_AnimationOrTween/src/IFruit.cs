/// <summary>
/// Marks a fruit: an ingredient that falls to an exit to be collected.
/// </summary>
public interface IFruit : ICandy
{
}
