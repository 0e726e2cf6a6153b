/// <summary>
/// Marker command with no data; its type alone carries the request.
/// </summary>
public class StartNextTutorCommand : ICommand {
    public StartNextTutorCommand() {}
}
