/*
 * Wraps a list of child commands as one ICommand: the constructors and Append all add to the same
 * list, and Commands returns that live list rather than a copy.
 */
using System.Collections.Generic;

public class ParallelCommand : ICommand {
    private readonly List<ICommand> _commands = new List<ICommand>();

    public ParallelCommand() {
    }

    public ParallelCommand(params ICommand[] commands) {
        System.Array.ForEach(commands, command => _commands.Add(command));
    }

    public ParallelCommand(IEnumerable<ICommand> commands) {
        _commands.AddRange(commands);
    }

    public void Append(ICommand command) {
        _commands.Add(command);
    }

    public void Append(IEnumerable<ICommand> commands) {
        _commands.AddRange(commands);
    }

    public List<ICommand> Commands {
        get { return _commands; }
    }
}
