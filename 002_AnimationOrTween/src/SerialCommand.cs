/*
 * Composite command that holds other commands in the order given, so a sequence can be queued as
 * one command; nested SerialCommands are stored as they are.
 */
using System;
using System.Collections.Generic;

public class SerialCommand : ICommand {
    private readonly List<ICommand> _commands = new List<ICommand>();

    public SerialCommand() {
    }

    public SerialCommand(params ICommand[] commands) {
        // Adds each array element in order; calling it with no arguments gives an empty list.
        Array.ForEach(commands, command => _commands.Add(command));
    }

    public SerialCommand(IEnumerable<ICommand> commands) {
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
