/// <summary>
/// Marks a command that the board's model queues for its view.
/// </summary>
public interface ICommand
{
}
